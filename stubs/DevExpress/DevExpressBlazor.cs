// Stand-in for DevExpress.Blazor: the enums, toolbar item, loading panel, form layout (tabs, groups),
// list editor column and RegEx mask properties the plug-in uses, rendered as plain HTML.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DevExpress.Blazor;

public enum CaptionPosition { Vertical }
public enum ToolbarItemAlignment { Left, Right }
public enum ButtonRenderStyle { Danger, Success, Secondary }
public enum ToolbarItemRenderStyleMode { Outline }
public enum TabsRenderMode { OnDemand }
public enum GroupExpandButtonDisplayMode { Start }
public enum LayoutAnimationType { Slide }
public enum MaskMode { RegEx }
public enum MaskAutoCompleteMode { Strong }
public enum MemoResizeMode { Disabled }

public class DxLoadingPanel : ComponentBase
{
    [Parameter] public bool Visible { get; set; }
    [Parameter] public string Text { get; set; }
    [Parameter] public string CssClass { get; set; }
    [Parameter] public bool IsContentVisible { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", CssClass);
        if (Visible)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "loading-panel");
            builder.AddContent(4, Text);
            builder.CloseElement();
        }
        if (!Visible || IsContentVisible)
            builder.AddContent(5, ChildContent);
        builder.CloseElement();
    }
}

public class DxToolbarItem : ComponentBase
{
    [Parameter] public string Id { get; set; }
    [Parameter] public bool BeginGroup { get; set; }
    [Parameter] public string Name { get; set; }
    [Parameter] public string Text { get; set; }
    [Parameter] public string IconCssClass { get; set; }
    [Parameter] public string Tooltip { get; set; }
    [Parameter] public string AdaptiveText { get; set; }
    [Parameter] public ToolbarItemAlignment Alignment { get; set; }
    [Parameter] public EventCallback Click { get; set; }
    [Parameter] public ButtonRenderStyle RenderStyle { get; set; }
    [Parameter] public ToolbarItemRenderStyleMode RenderStyleMode { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public bool Visible { get; set; } = true;
    [Parameter] public bool SubmitFormOnClick { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!Visible)
            return;
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", SubmitFormOnClick ? "submit" : "button");
        builder.AddAttribute(2, "id", Id);
        builder.AddAttribute(3, "name", Name);
        builder.AddAttribute(4, "title", Tooltip);
        builder.AddAttribute(5, "class", $"toolbar-item {IconCssClass}");
        builder.AddAttribute(6, "disabled", !Enabled);
        builder.AddAttribute(7, "onclick", Click);
        builder.AddContent(8, Text ?? AdaptiveText);
        builder.CloseElement();
    }
}

public class DxFormLayout : ComponentBase
{
    [Parameter] public CaptionPosition CaptionPosition { get; set; }
    [Parameter] public string CssClass { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", $"form-layout row {CssClass}");
        builder.AddContent(2, ChildContent);
        builder.CloseElement();
    }
}

public class DxFormLayoutTabPages : ComponentBase
{
    private readonly List<DxFormLayoutTabPage> _pages = new();

    [Parameter] public TabsRenderMode RenderMode { get; set; }
    [Parameter] public int ActiveTabIndex { get; set; }
    [Parameter] public EventCallback<int> ActiveTabIndexChanged { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    internal void AddPage(DxFormLayoutTabPage page)
    {
        _pages.Add(page);
        StateHasChanged();
    }

    internal bool IsActive(DxFormLayoutTabPage page) => _pages.IndexOf(page) == ActiveTabIndex;

    private async Task SelectAsync(int index)
    {
        ActiveTabIndex = index;
        await ActiveTabIndexChanged.InvokeAsync(index);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "tab-headers");
        for (var i = 0; i < _pages.Count; i++)
        {
            var index = i;
            builder.OpenElement(2, "button");
            builder.AddAttribute(3, "type", "button");
            builder.AddAttribute(4, "class", index == ActiveTabIndex ? "tab-header active" : "tab-header");
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create(this, () => SelectAsync(index)));
            builder.AddContent(6, _pages[i].Caption);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.OpenComponent<CascadingValue<DxFormLayoutTabPages>>(7);
        builder.AddComponentParameter(8, "Value", this);
        builder.AddComponentParameter(9, "IsFixed", true);
        builder.AddComponentParameter(10, "ChildContent", ChildContent);
        builder.CloseComponent();
    }
}

public class DxFormLayoutTabPage : ComponentBase
{
    [CascadingParameter] public DxFormLayoutTabPages Owner { get; set; }
    [Parameter] public string Caption { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void OnInitialized() => Owner.AddPage(this);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Owner.IsActive(this))
            builder.AddContent(0, ChildContent);
    }
}

public interface IFormLayoutGroupInfo { }

public class DxFormLayoutGroup : ComponentBase, IFormLayoutGroupInfo
{
    [Parameter] public int ColSpanMd { get; set; }
    [Parameter] public string Caption { get; set; }
    [Parameter] public RenderFragment<IFormLayoutGroupInfo> HeaderTemplate { get; set; }
    [Parameter] public RenderFragment Items { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public GroupExpandButtonDisplayMode ExpandButtonDisplayMode { get; set; }
    [Parameter] public LayoutAnimationType AnimationType { get; set; }
    [Parameter] public bool Expanded { get; set; } = true;

    /// <summary>
    /// The stub ignores ExpandButtonDisplayMode and AnimationType and renders no expand button, so
    /// a group collapses only when its parent sets Expanded to false; the DevExpress group draws a
    /// button that lets the user collapse and expand it.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", $"form-layout-group col-md-{ColSpanMd}");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "group-header");
        if (HeaderTemplate != null)
            builder.AddContent(4, HeaderTemplate(this));
        else
            builder.AddContent(5, Caption);
        builder.CloseElement();
        if (Expanded)
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "group-body row");
            builder.AddContent(8, Items ?? ChildContent);
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}

public interface IListEditorColumnOwner
{
    void AddColumn(DxListEditorColumn column);
}

public class DxListEditorColumn : ComponentBase
{
    [CascadingParameter] public IListEditorColumnOwner Owner { get; set; }
    [Parameter] public string FieldName { get; set; }
    [Parameter] public string Caption { get; set; }
    [Parameter] public string Width { get; set; }

    protected override void OnInitialized() => Owner.AddColumn(this);
}

/// <summary>
/// This stub renders nothing and hands its settings to no editor, so the placeholder and
/// auto-complete settings have no effect; the DevExpress component applies them to the mask of the
/// editor that contains it.
/// </summary>
public class DxRegExMaskProperties : ComponentBase
{
    [Parameter] public char Placeholder { get; set; }
    [Parameter] public bool PlaceholdersVisible { get; set; }
    [Parameter] public MaskAutoCompleteMode MaskAutoCompleteMode { get; set; }
}
