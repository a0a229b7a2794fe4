// Stand-in for MyApp.BlazorComponents' page parts (toolbar, layout item, validation flyout, message popups)
// and its form register, rendered as plain HTML.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MyApp.BlazorComponents;

public class AdsPageToolbar : ComponentBase
{
    [Parameter] public string Title { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "page-toolbar");
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "class", "page-toolbar-title");
        builder.AddContent(4, Title);
        builder.CloseElement();
        builder.AddContent(5, ChildContent);
        builder.CloseElement();
    }
}

public class AdsFormLayoutItem : ComponentBase
{
    [Parameter] public string Caption { get; set; }
    [Parameter] public int ColSpanMd { get; set; }
    [Parameter] public string CaptionCssClass { get; set; }
    [Parameter] public RenderFragment<object> ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", $"col-md-{ColSpanMd}");
        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "class", CaptionCssClass);
        builder.AddContent(4, Caption);
        builder.CloseElement();
        if (ChildContent != null)
            builder.AddContent(5, ChildContent(null));
        builder.CloseElement();
    }
}

public class ValidationFlyout : ComponentBase
{
    [Parameter] public bool IsOpen { get; set; }
    [Parameter] public EventCallback FlyoutIsClosed { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!IsOpen)
            return;
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "validation-flyout");
        builder.AddContent(2, ChildContent);
        builder.OpenElement(3, "button");
        builder.AddAttribute(4, "type", "button");
        builder.AddAttribute(5, "class", "btn-close");
        builder.AddAttribute(6, "onclick", FlyoutIsClosed);
        builder.AddContent(7, "×");
        builder.CloseElement();
        builder.CloseElement();
    }
}

public class AdsMessagePopup : ComponentBase
{
    [Parameter] public bool Visible { get; set; }
    [Parameter] public string HeaderText { get; set; }
    [Parameter] public string BodyText { get; set; }
    [Parameter] public string PrimaryText { get; set; }
    [Parameter] public string SecondaryText { get; set; }
    [Parameter] public EventCallback OnClickPrimary { get; set; }
    [Parameter] public EventCallback OnClickSecondary { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!Visible)
            return;
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "message-popup");
        builder.AddAttribute(2, "role", "dialog");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "popup-header");
        builder.AddContent(5, HeaderText);
        builder.CloseElement();
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "popup-body");
        builder.AddContent(8, BodyText);
        builder.CloseElement();
        builder.OpenElement(9, "button");
        builder.AddAttribute(10, "type", "button");
        builder.AddAttribute(11, "class", "btn-primary");
        builder.AddAttribute(12, "onclick", OnClickPrimary);
        builder.AddContent(13, PrimaryText);
        builder.CloseElement();
        builder.OpenElement(14, "button");
        builder.AddAttribute(15, "type", "button");
        builder.AddAttribute(16, "class", "btn-secondary");
        builder.AddAttribute(17, "onclick", OnClickSecondary);
        builder.AddContent(18, SecondaryText);
        builder.CloseElement();
        builder.CloseElement();
    }
}

public class AdsDeleteMessagePopup : AdsMessagePopup
{
}

public record ClassEntityEntry(string Key, Type Type);

public static class ClassEntityRegister
{
    private static readonly Dictionary<string, ClassEntityEntry> Entries = new();

    public static void Register(ClassEntityEntry entry) => Entries[entry.Key] = entry;

    public static ClassEntityEntry Find(string key) => Entries.GetValueOrDefault(key);
}
