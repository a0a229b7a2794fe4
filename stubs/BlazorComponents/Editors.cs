// Stand-in for MyApp.BlazorComponents' editors (AdsTextBox, AdsMemo, AdsSpinEdit, AdsMaskedInput):
// plain inputs that write through their ...Changed callback and notify the cascaded EditContext.
using System.Globalization;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace MyApp.BlazorComponents;

public abstract class AdsEditorBase : ComponentBase
{
    [CascadingParameter] public EditContext EditContext { get; set; }
    [Parameter] public string Name { get; set; }
    [Parameter] public bool ReadOnly { get; set; }

    protected async Task WriteAsync<T>(EventCallback<T> changed, Expression<Func<T>> expression, T value)
    {
        await changed.InvokeAsync(value);
        if (expression != null)
            EditContext.NotifyFieldChanged(FieldIdentifier.Create(expression));
    }
}

public class AdsTextBox : AdsEditorBase
{
    [Parameter] public string Text { get; set; }
    [Parameter] public EventCallback<string> TextChanged { get; set; }
    [Parameter] public Expression<Func<string>> TextExpression { get; set; }
    [Parameter(CaptureUnmatchedValues = true)] public IReadOnlyDictionary<string, object> Attributes { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddMultipleAttributes(1, Attributes);
        builder.AddAttribute(2, "type", "text");
        builder.AddAttribute(3, "name", Name);
        builder.AddAttribute(4, "readonly", ReadOnly);
        builder.AddAttribute(5, "value", Text);
        builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => WriteAsync(TextChanged, TextExpression, (string)e.Value)));
        builder.CloseElement();
    }
}

public class AdsMemo : AdsEditorBase
{
    [Parameter] public MemoResizeMode ResizeMode { get; set; }
    [Parameter] public int Rows { get; set; }
    [Parameter] public string Text { get; set; }
    [Parameter] public EventCallback<string> TextChanged { get; set; }
    [Parameter] public Expression<Func<string>> TextExpression { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "textarea");
        builder.AddAttribute(1, "name", Name);
        builder.AddAttribute(2, "rows", Rows);
        builder.AddAttribute(3, "style", ResizeMode == MemoResizeMode.Disabled ? "resize:none" : null);
        builder.AddAttribute(4, "readonly", ReadOnly);
        builder.AddAttribute(5, "value", Text);
        builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => WriteAsync(TextChanged, TextExpression, (string)e.Value)));
        builder.CloseElement();
    }
}

public class AdsSpinEdit<T> : AdsEditorBase
{
    [Parameter] public string DisplayFormat { get; set; }
    [Parameter] public bool ShowSpinButtons { get; set; }
    [Parameter] public T Value { get; set; }
    [Parameter] public EventCallback<T> ValueChanged { get; set; }
    [Parameter] public Expression<Func<T>> ValueExpression { get; set; }
    [Parameter] public T MaxValue { get; set; }

    // A MaxValue left at default(T) means no maximum.
    private bool HasMax => !EqualityComparer<T>.Default.Equals(MaxValue, default);

    private Task OnChangeAsync(ChangeEventArgs e)
    {
        if (!BindConverter.TryConvertTo<T>(e.Value, CultureInfo.InvariantCulture, out var value))
            return Task.CompletedTask;
        if (HasMax && Comparer<T>.Default.Compare(value, MaxValue) > 0)
            value = MaxValue;
        return WriteAsync(ValueChanged, ValueExpression, value);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", "number");
        builder.AddAttribute(2, "name", Name);
        builder.AddAttribute(3, "max", HasMax ? BindConverter.FormatValue(MaxValue, CultureInfo.InvariantCulture) : null);
        builder.AddAttribute(4, "readonly", ReadOnly);
        builder.AddAttribute(5, "value", BindConverter.FormatValue(Value, CultureInfo.InvariantCulture));
        builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChangeAsync));
        builder.CloseElement();
    }
}

public class AdsMaskedInput<T> : AdsEditorBase
{
    [Parameter] public string Mask { get; set; }
    [Parameter] public MaskMode MaskMode { get; set; }
    [Parameter] public string EditorFormat { get; set; }
    [Parameter] public bool AllowEmptyValue { get; set; }
    [Parameter] public T Value { get; set; }
    [Parameter] public EventCallback<T> ValueChanged { get; set; }
    [Parameter] public Expression<Func<T>> ValueExpression { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    // A refused value is not written; the re-render puts the old value back in the input.
    private Task OnChangeAsync(ChangeEventArgs e)
    {
        var text = (string)e.Value;
        var pattern = $"^(?:{EditorFormat ?? Mask})$";
        var accepted = (text.Length == 0 && AllowEmptyValue) || Regex.IsMatch(text, pattern);
        if (!accepted || !BindConverter.TryConvertTo<T>(text, CultureInfo.InvariantCulture, out var value))
            return Task.CompletedTask;
        return WriteAsync(ValueChanged, ValueExpression, value);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", "text");
        builder.AddAttribute(2, "name", Name);
        builder.AddAttribute(3, "readonly", ReadOnly);
        builder.AddAttribute(4, "value", BindConverter.FormatValue(Value, CultureInfo.InvariantCulture));
        builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChangeAsync));
        builder.CloseElement();
        builder.AddContent(6, ChildContent);
    }
}
