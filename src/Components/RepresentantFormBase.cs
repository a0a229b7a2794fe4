using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MyApp.Representants.StdFormPlugin.Data.ViewControllers;
using MyApp.Representants.StdFormPlugin.Facades;
using MyApp.Representants.StdSharedPlugin.App.Translations;

namespace MyApp.Representants.StdFormPlugin.Components;

/// <summary>
/// Base of the representative form: takes the record id and the clone flag, and creates and loads
/// the view controller that the form's parts bind to.
/// </summary>
public abstract class RepresentantFormBase : ComponentBase
{
    [Parameter] public Guid? Id { get; set; }
    [Parameter] public bool Clonar { get; set; }

    [Inject] protected IRepresentantFormFacade Facade { get; set; }
    [Inject] protected IStringLocalizer<RepresentantsTranslation> Trad { get; set; }
    [Inject] protected NavigationManager Navigation { get; set; }

    protected RepresentantFormViewController Controller { get; private set; }

    protected override async Task OnInitializedAsync()
    {
        Controller = new RepresentantFormViewController(Facade, Trad, Navigation, Id, Clonar);
        await Controller.LoadAsync();
    }
}
