// Stand-in for MyApp.BlazorComponents' AdsComboBox: the current value's text, a toggle button and,
// while open, the list of items, each formatted through the declared columns.
using System.Linq.Expressions;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace MyApp.BlazorComponents;

public class AdsComboBox<TData, TValue> : ComponentBase, IListEditorColumnOwner
{
    private readonly List<DxListEditorColumn> _columns = new();
    private bool _open;

    [CascadingParameter] public EditContext EditContext { get; set; }
    [Parameter] public string Name { get; set; }
    [Parameter] public IEnumerable<TData> Data { get; set; }
    [Parameter] public IEnumerable<TData> DataSource { get; set; }
    [Parameter] public TValue Value { get; set; }
    [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
    [Parameter] public Expression<Func<TValue>> ValueExpression { get; set; }
    [Parameter] public bool ReadOnly { get; set; }
    [Parameter] public string DisplayFormat { get; set; }
    [Parameter] public string EditFormat { get; set; }
    [Parameter] public string InputFormat { get; set; }
    [Parameter] public string TextFieldName { get; set; }
    [Parameter] public EventCallback<bool> MyDropDownAsync { get; set; }
    [Parameter] public EventCallback<bool> DropDownVisibleChanged { get; set; }
    [Parameter] public EventCallback<TData> OnSelectedAsync { get; set; }
    [Parameter] public EventCallback<TData> SelectedItemChanged { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public RenderFragment Columns { get; set; }

    // Columns register while their fragment renders; render again so the text uses them.
    public void AddColumn(DxListEditorColumn column)
    {
        _columns.Add(column);
        StateHasChanged();
    }

    private string TextOf(object item)
    {
        if (item == null)
            return string.Empty;
        var format = DisplayFormat ?? EditFormat ?? InputFormat;
        if (format != null && _columns.Count > 0)
            return string.Format(format, _columns.Select(c => item.GetType().GetProperty(c.FieldName).GetValue(item)).ToArray());
        if (TextFieldName != null)
            return item.GetType().GetProperty(TextFieldName).GetValue(item)?.ToString();
        return item.ToString();
    }

    private async Task SetOpenAsync(bool open)
    {
        _open = open;
        await MyDropDownAsync.InvokeAsync(open);
        await DropDownVisibleChanged.InvokeAsync(open);
    }

    private async Task SelectAsync(TData item)
    {
        await ValueChanged.InvokeAsync((TValue)(object)item);
        await OnSelectedAsync.InvokeAsync(item);
        await SelectedItemChanged.InvokeAsync(item);
        if (ValueExpression != null)
            EditContext.NotifyFieldChanged(FieldIdentifier.Create(ValueExpression));
        await SetOpenAsync(false);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "name", Name);
        builder.AddAttribute(2, "class", "combobox");
        builder.OpenElement(3, "span");
        builder.AddAttribute(4, "class", "combobox-text");
        builder.AddContent(5, TextOf(Value));
        builder.CloseElement();
        builder.OpenElement(6, "button");
        builder.AddAttribute(7, "type", "button");
        builder.AddAttribute(8, "class", "dropdown-toggle");
        builder.AddAttribute(9, "disabled", ReadOnly);
        builder.AddAttribute(10, "onclick", EventCallback.Factory.Create(this, () => SetOpenAsync(!_open)));
        builder.AddContent(11, "▾");
        builder.CloseElement();
        if (_open)
        {
            builder.OpenElement(12, "ul");
            builder.AddAttribute(13, "class", "dropdown-list");
            foreach (var item in Data ?? DataSource ?? [])
            {
                builder.OpenElement(14, "li");
                builder.AddAttribute(15, "onclick", EventCallback.Factory.Create(this, () => SelectAsync(item)));
                builder.AddContent(16, TextOf(item));
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.OpenComponent<CascadingValue<IListEditorColumnOwner>>(17);
        builder.AddComponentParameter(18, "Value", this);
        builder.AddComponentParameter(19, "IsFixed", true);
        builder.AddComponentParameter(20, "ChildContent", ChildContent ?? Columns);
        builder.CloseComponent();
        builder.CloseElement();
    }
}
