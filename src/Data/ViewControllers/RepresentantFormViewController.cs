/*
 * Runs one form session, and LoadAsync has to complete before anything else because most members
 * read EditModel. A copy of the model, taken on load and after each successful save, is compared
 * with EditModel to decide whether closing asks for confirmation. Each lookup list stays null
 * until its combo first opens and is then kept for the controller's life. Saving, deleting and
 * closing go through the facade and the navigation manager, and failures fill _errors and open the
 * validation flyout.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using MyApp.Application.Features.BancEmpreFeatures.Projections;
using MyApp.Application.Features.BancFeatures.Projections;
using MyApp.Application.Features.CompteFeatures.Projections;
using MyApp.Application.Features.FormaPagoFeatures.Projections;
using MyApp.Application.Features.IdiomaFeatures.Projections;
using MyApp.Application.Features.ModalitatIvaFeatures.Projections;
using MyApp.Application.Features.PaisFeatures.Projections;
using MyApp.Application.Features.SiiIdTypeFeatures.Projections;
using MyApp.Application.Features.TipusIvaFeatures.Projections;
using MyApp.Common.Enums;
using MyApp.Representants.StdFormPlugin.Data.Models;
using MyApp.Representants.StdFormPlugin.Facades;
using MyApp.Representants.StdSharedPlugin.App.Translations;

namespace MyApp.Representants.StdFormPlugin.Data.ViewControllers;

/// <summary>
/// State and actions of the representative form: loads the record, the lookup lists when their
/// combos open, saves, deletes and closes through the facade.
/// </summary>
public class RepresentantFormViewController
{
    /// <summary>
    /// Company parameter whose value "S" shows the SII id field.
    /// </summary>
    public const int CodiParametreModulSII = 1;

    private readonly IRepresentantFormFacade _facade;
    private readonly IStringLocalizer<RepresentantsTranslation> _trad;
    private readonly NavigationManager _navigation;
    private readonly Guid? _id;
    private readonly bool _clonar;
    /// <summary>
    /// Snapshot made with a with-expression; null when no model was loaded.
    /// </summary>
    private RepresentantModel _desat;
    private IEnumerable<CompteMinimalRes> _comptes;
    /// <summary>
    /// Replaced as a whole each time errors are shown, never appended to.
    /// </summary>
    private List<string> _errors = [];
    private bool _mostrarModulSII;
    /// <summary>
    /// True only while a submit awaits the facade, which makes the form read-only and blocks a
    /// second save.
    /// </summary>
    private bool _isSaving;

    public RepresentantFormViewController(IRepresentantFormFacade facade, IStringLocalizer<RepresentantsTranslation> trad, NavigationManager navigation, Guid? id, bool clonar)
    {
        _facade = facade;
        _trad = trad;
        _navigation = navigation;
        _id = id;
        _clonar = clonar;
    }

    public RepresentantModel EditModel { get; private set; }
    public int ActiveTabIndex { get; set; }
    public bool IsLoadingForm { get; private set; }
    public bool ExpandGroups { get; private set; } = true;
    public bool IsValidationFlyoutButtonVisible { get; private set; }
    public bool IsValidationFlyoutOpen { get; private set; }
    public bool MostrarEliminarModelPopupVisible { get; private set; }
    /// <summary>
    /// Deletion needs a saved record and a form that is neither loading nor saving.
    /// </summary>
    public bool IsEliminarModelButtonEnabled => EditModel.Id != Guid.Empty && !GetIsFormReadOnly();
    public char IbanPlaceHolder => '_';

    public List<PaisMinimalRes> PaisosDataSource { get; private set; }
    public List<PaisMinimalRes> PaisosBancDataSource { get; private set; }
    public List<IdiomaMinimalRes> IdiomesDataSource { get; private set; }
    public List<FormaPagoMinimalRes> FormesPagoDataSource { get; private set; }
    public List<BancMinimalRes> BancsDataSource { get; private set; }
    public List<TipusIvaMinimalRes> TipusIvasDataSource { get; private set; }
    public List<ModalitatIvaMinimalRes> ModIvesDataSource { get; private set; }
    public List<BancEmpreMinimalRes> BancsEmpreDataSource { get; private set; }
    public List<ClasseTercerTypeWrapper> ClasseTercerEnumDataSource { get; private set; }
    public List<SiiIdTypeMinimalRes> SiiIdTypeDataSource { get; private set; }

    private bool _tancarPopupVisible;

    /// <summary>
    /// Without id a new record; with an id of the session's company that record, or its clone.
    /// An id that the session's company does not hold leaves the form without a model.
    /// </summary>
    public async Task LoadAsync()
    {
        // Keeps the form read-only while the awaits below run.
        IsLoadingForm = true;
        if (_id is null)
            EditModel = await _facade.InitAltaModelAsync();
        else if (await _facade.ValiadRegistreExisteixPerSessioAsync(_id.Value))
            EditModel = _clonar ? await _facade.InitClonarModelAsync(_id.Value) : await _facade.InitModificarModelAsync(_id.Value);
        // Only the exact value "S" shows the SII field; a missing parameter reads as null and
        // hides it.
        _mostrarModulSII = (await _facade.ParametreDataAsync(CodiParametreModulSII))?.Valor == "S";
        // A with-expression would throw on a null model, so a form without a model keeps _desat
        // null.
        if (EditModel is not null)
            _desat = EditModel with { };
        IsLoadingForm = false;
    }

    public string BuscarTrad(string text) => _trad[text];

    /// <summary>
    /// For a saved record with code 7, the title is the translated "Representant", then 7, then the
    /// fiscal name, separated by spaces.
    /// </summary>
    public string SetejaToolbarTitle() => EditModel.Id == Guid.Empty
        ? BuscarTrad("Nou representant")
        : $"{BuscarTrad("Representant")} {EditModel.CodiRepresentant} {EditModel.NomFiscal}";

    /// <summary>
    /// Loading and saving both lock the form, and saving and deleting follow from this lock.
    /// </summary>
    public bool GetIsFormReadOnly() => IsLoadingForm || _isSaving;
    /// <summary>
    /// The code can be typed only for a new record, since an existing one keeps its key.
    /// </summary>
    public bool GetIsCodiReadOnly() => GetIsFormReadOnly() || EditModel.Id != Guid.Empty;
    public bool GetCanSave() => !GetIsFormReadOnly();
    public bool GetMostrarModulSII() => _mostrarModulSII;
    public bool GetTancarPopupVisible() => _tancarPopupVisible;
    /// <summary>
    /// Record equality: any property set to a different value since the last snapshot counts as a
    /// change, and setting it back to the old value clears it.
    /// </summary>
    private bool HiHaCanvisSenseGuardar() => EditModel != _desat;

    public void CanviarEstatGroups() => ExpandGroups = !ExpandGroups;
    public void CanviarEstatValidationFlyout() => IsValidationFlyoutOpen = !IsValidationFlyoutOpen;
    public void TancarValidationFlyout() => IsValidationFlyoutOpen = false;

    /// <summary>
    /// The fragment reads _errors when it renders, not when this method is called, so later errors
    /// show on the next render.
    /// </summary>
    public RenderFragment AddErrorsMessage() => builder =>
    {
        foreach (var error in _errors)
        {
            builder.OpenElement(0, "p");
            builder.AddContent(1, error);
            builder.CloseElement();
        }
    };

    public async Task HandleValidSubmitAsync()
    {
        _isSaving = true;
        // Guid.Empty chooses add; any other id chooses update.
        if (EditModel.Id == Guid.Empty)
        {
            var result = await _facade.AltaModelAsync(EditModel);
            if (result.Succeeded)
                EditModel.Id = result.Data.Id;
            MostraResultat(result.Succeeded, result.Message);
        }
        else
        {
            var result = await _facade.ModificarModelAsync(EditModel);
            MostraResultat(result.Succeeded, result.Message);
        }
        _isSaving = false;
    }

    public void HandleInvalidSubmitAsync(EditContext editContext) => MostraErrors(editContext.GetValidationMessages());

    /// <summary>
    /// A failure shows the message and keeps the old snapshot, so closing still asks for
    /// confirmation.
    /// </summary>
    private void MostraResultat(bool succeeded, string message)
    {
        if (!succeeded)
        {
            MostraErrors([message]);
            return;
        }
        // A fresh snapshot after success means closing no longer asks for confirmation.
        _desat = EditModel with { };
        _errors = [];
        IsValidationFlyoutButtonVisible = IsValidationFlyoutOpen = false;
    }

    private void MostraErrors(IEnumerable<string> errors)
    {
        _errors = errors.ToList();
        IsValidationFlyoutButtonVisible = IsValidationFlyoutOpen = true;
    }

    public void EliminarModelAsync() => MostrarEliminarModelPopupVisible = true;

    public async Task OnAcceptEliminarModelAsync()
    {
        // The popup closes before the call, whatever its outcome; success leaves the form.
        MostrarEliminarModelPopupVisible = false;
        var result = await _facade.EliminarModelAsync(EditModel);
        if (result.Succeeded)
            Tancar();
        else
            MostraErrors([result.Message]);
    }

    public void OnRejectEliminarModelAsync() => MostrarEliminarModelPopupVisible = false;

    public void TancarFormAsync()
    {
        // Unsaved changes open the confirmation popup; OnAcceptTancarAsync then leaves and
        // OnRejectTancarAsync keeps the form.
        if (HiHaCanvisSenseGuardar())
            _tancarPopupVisible = true;
        else
            Tancar();
    }

    public void OnAcceptTancarAsync() => Tancar();
    public void OnRejectTancarAsync() => _tancarPopupVisible = false;

    /// <summary>
    /// Leaving the form means going to the application's base URI.
    /// </summary>
    private void Tancar() => _navigation.NavigateTo(_navigation.BaseUri);

    /// <summary>
    /// Each combo handler stores what CarregaAsync returns, so the first opening loads the list and
    /// later openings and closings keep it; the two country combos keep separate lists, each loaded
    /// on its own.
    /// </summary>
    public async Task OnDropDownPaisVisibleChangedAsync(bool visible) => PaisosDataSource = await CarregaAsync(PaisosDataSource, visible, _facade.PaisCmbDataAsync);
    public async Task OnDropDownPaisBancVisibleChangedAsync(bool visible) => PaisosBancDataSource = await CarregaAsync(PaisosBancDataSource, visible, _facade.PaisCmbDataAsync);
    public async Task OnDropDownIdiomaVisibleChangedAsync(bool visible) => IdiomesDataSource = await CarregaAsync(IdiomesDataSource, visible, _facade.IdiomaCmbDataAsync);
    public async Task OnDropDownFormaPagoVisibleChangedAsync(bool visible) => FormesPagoDataSource = await CarregaAsync(FormesPagoDataSource, visible, _facade.FormaPagoCmbDataAsync);
    public async Task OnDropDownBancVisibleChangedAsync(bool visible) => BancsDataSource = await CarregaAsync(BancsDataSource, visible, _facade.BancCmbDataAsync);
    public async Task OnDropDownTipusIvaVisibleChangedAsync(bool visible) => TipusIvasDataSource = await CarregaAsync(TipusIvasDataSource, visible, _facade.TipusIvaCmbDataAsync);
    public async Task OnDropDownModalitatIvaVisibleChangedAsync(bool visible) => ModIvesDataSource = await CarregaAsync(ModIvesDataSource, visible, _facade.ModalitatIvaCmbDataAsync);
    public async Task OnDropDownBancEmpreVisibleChangedAsync(bool visible) => BancsEmpreDataSource = await CarregaAsync(BancsEmpreDataSource, visible, _facade.BancEmpreCmbDataAsync);
    public async Task OnDropDownClasseVisibleChangedAsync(bool visible) => ClasseTercerEnumDataSource = await CarregaAsync(ClasseTercerEnumDataSource, visible, _facade.RepresentantClasseIdEnumCmbDataAsync);
    public async Task OnDropDownSiiIdTypeVisibleChangedAsync(bool visible) => SiiIdTypeDataSource = await CarregaAsync(SiiIdTypeDataSource, visible, _facade.SiiIdTypeCmbDataAsync);

    /// <summary>
    /// Both account selectors share one list, read the first time either opens.
    /// </summary>
    public async Task<IEnumerable<CompteMinimalRes>> OnDropDownCompteVisibleChangedAsync(bool visible)
    {
        // Closing a selector that has never opened returns null.
        if (visible && _comptes is null)
            _comptes = await _facade.CompteCmbDataAsync();
        return _comptes;
    }

    public Task OnSelectedPaisEventHandlerAsync(PaisMinimalRes pais)
    {
        EditModel.Pais = pais;
        return Task.CompletedTask;
    }

    /// <summary>
    /// A picked bank fills the Spanish entity code and the BIC.
    /// </summary>
    public Task OnSelectedBancEventHandlerAsync(BancMinimalRes banc)
    {
        // A null bank clears both fields.
        EditModel.CodiBanc = banc?.CodiBanc;
        EditModel.BicSepa = banc?.BicSepa;
        return Task.CompletedTask;
    }

    /// <summary>
    /// For example, the first opening finds the list null and loads it, closing returns the list
    /// unchanged, and opening again reuses it. A list that loaded empty is not null, so it is not
    /// reloaded.
    /// </summary>
    private static async Task<List<T>> CarregaAsync<T>(List<T> actual, bool visible, Func<Task<List<T>>> carrega)
        => visible && actual is null ? await carrega() : actual;
}
