// Stand-in for MyApp.CBComponents' AdsCompteSelector: shows the chosen account and a button that opens
// a popup listing the accounts returned by MyDropDownAsync.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MyApp.Application.Features.CompteFeatures.Projections;

namespace MyApp.CBComponents.Compte;

public class AdsCompteSelector : ComponentBase
{
    public delegate Task<IEnumerable<CompteMinimalRes>> MyDropDownDelegate(bool visible);

    private IEnumerable<CompteMinimalRes> _comptes;

    [Parameter] public string Name { get; set; }
    [Parameter] public string PopupTitle { get; set; }
    [Parameter] public bool ReadOnly { get; set; }
    [Parameter] public MyDropDownDelegate MyDropDownAsync { get; set; }
    [Parameter] public CompteMinimalRes Value { get; set; }
    [Parameter] public EventCallback<CompteMinimalRes> ValueChanged { get; set; }

    private async Task ToggleAsync() => _comptes = _comptes == null ? await MyDropDownAsync(true) : null;

    private async Task SelectAsync(CompteMinimalRes compte)
    {
        _comptes = null;
        await ValueChanged.InvokeAsync(compte);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "name", Name);
        builder.AddAttribute(2, "class", "compte-selector");
        builder.OpenElement(3, "span");
        builder.AddContent(4, Value == null ? string.Empty : $"{Value.CodiCompte} {Value.NomCompte}");
        builder.CloseElement();
        builder.OpenElement(5, "button");
        builder.AddAttribute(6, "type", "button");
        builder.AddAttribute(7, "disabled", ReadOnly);
        builder.AddAttribute(8, "onclick", EventCallback.Factory.Create(this, ToggleAsync));
        builder.AddContent(9, "…");
        builder.CloseElement();
        if (_comptes != null)
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "popup");
            builder.AddAttribute(12, "role", "dialog");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "popup-header");
            builder.AddContent(15, PopupTitle);
            builder.CloseElement();
            builder.OpenElement(16, "ul");
            foreach (var compte in _comptes)
            {
                builder.OpenElement(17, "li");
                builder.AddAttribute(18, "onclick", EventCallback.Factory.Create(this, () => SelectAsync(compte)));
                builder.AddContent(19, $"{compte.CodiCompte} {compte.NomCompte}");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
