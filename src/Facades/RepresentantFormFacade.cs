/*
 * Backs the representative form by building the starting model for the new, edit and clone
 * screens, sending create, update and delete commands, and serving the lists behind its combo
 * boxes. The new-record model is put together locally with a builder and a director from fixed
 * defaults. Edit and clone models come from MediatR queries. Create and update map the form model
 * to a request with AutoMapper, while delete builds its request by hand. Calls tied to a company
 * take the company code from the session data held by the base class.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Http;
using MyApp.Application.Features.BancEmpreFeatures.Services;
using MyApp.Application.Features.BancFeatures.Services;
using MyApp.Application.Features.CompteFeatures.Services;
using MyApp.Application.Features.EnumFeatures.Services;
using MyApp.Application.Features.FormaPagoFeatures.Services;
using MyApp.Application.Features.IdiomaFeatures.Services;
using MyApp.Application.Features.ModalitatIvaFeatures.Services;
using MyApp.Application.Features.ParametreFeatures.Projections;
using MyApp.Application.Features.ParametreFeatures.Queries;
using MyApp.Application.Features.PaisFeatures.Services;
using MyApp.Application.Features.RepresentantFeatures.Services;
using MyApp.Application.Features.SiiIdTypeFeatures.Queries;
using MyApp.Application.Features.TipusIvaFeatures.Services;
using MyApp.Application.Infrastructure.Auth;
using MyApp.Common.Enums;
using MyApp.Common.Wrapper;
using MyApp.Facade.UI;
using MyApp.Representants.StdFormPlugin.Builders;
using MyApp.Representants.StdFormPlugin.Data.Models;
using MyApp.Representants.StdFormPlugin.Data.Requests;
using MyApp.Representants.StdFormPlugin.Data.Responses;

namespace MyApp.Representants.StdFormPlugin.Facades;

/// <summary>
/// Inherits sessioDto from BaseFacade, and every company-scoped call reads CodiEmpresa from it, so
/// the session must be filled before those calls run.
/// </summary>
public class RepresentantFormFacade : BaseFacade,
    IRepresentantFormFacade
{
    //Infrastructure 
    private IMediator _mediator { get; set; }
    /// <summary>
    /// Used only to turn the form model into create and update requests.
    /// </summary>
    private IMapper _mapper { get; set; }


    /// <summary>
    /// Each lookup service below feeds one combo list or the existence check, and only the accounts
    /// and company-bank services take a company code.
    /// </summary>
    private IObtenirRepresentantsSvc _obtenirRepresentantsSvc { get; set; }
    private IObtenirPaisosSvc _obtenirPaisosSvc { get; set; }
    private IObtenirBancsSvc _obtenirBancsSvc { get; set; }
    private IObtenirTipusIvasSvc _obtenirTipusIvasSvc { get; set; }
    private IObtenirIdiomesSvc _obtenirIdiomesSvc { get; set; }
    private IObtenirBancsEmpresaSvc _obtenirBancsEmpresaSvc { get; set; }
    private IObtenirFormesPagamentSvc _obtenirFormaPagamentsSvc { get; set; }
    private IObtenirModalitatsIvaSvc _obtenirModalitatsIvaSvc { get; set; }
    private IObtenirComptesSvc _obtenirComptesSvc { get; set; }
    private IObtenirEnumsSvc _obtenirEnumsSvc { get; set; }


    public RepresentantFormFacade(
        IMediator mediator,
        IMapper mapper,
        IServiceProvider provider,
        IHttpContextAccessor ctxAccessor,
        ISessioInfoService sessioInfoService,
        IObtenirRepresentantsSvc obtenirRepresentantsSvc,
        IObtenirPaisosSvc obtenirPaisosSvc,
        IObtenirFormesPagamentSvc obtenirFormaPagamentsSvc,
        IObtenirBancsSvc obtenirBancsSvc,
        IObtenirTipusIvasSvc obtenirTipusIvasSvc,
        IObtenirComptesSvc obtenirComptesSvc,
        IObtenirModalitatsIvaSvc obtenirModalitatsIvaSvc,
        IObtenirIdiomesSvc obtenirIdiomesSvc,
        IObtenirBancsEmpresaSvc obtenirBancsEmpresaSvc,
        IObtenirEnumsSvc obtenirEnumsSvc)
        : base(provider, ctxAccessor, sessioInfoService)
    {
        // Every dependency is checked for null at construction, so a missing registration fails
        // here instead of on first use.
        _mediator = mediator ?? throw new ArgumentNullException("Mediator not injected!");
        _mapper = mapper ?? throw new ArgumentNullException("Mapper not injected!");

        // The three base-class dependencies are only checked here, not stored, and the base
        // constructor has already received them.
        if (provider is null)
            throw new ArgumentNullException("ServiceProvider not injected!");
        if (ctxAccessor is null)
            throw new ArgumentNullException("HttpContextAccessor not injected!");
        if (sessioInfoService is null)
            throw new ArgumentNullException("SessioInfoService not injected!");


        _obtenirRepresentantsSvc = obtenirRepresentantsSvc
    ?? throw new ArgumentNullException("RepresentantsSvc not injected!");
        _obtenirPaisosSvc = obtenirPaisosSvc
    ?? throw new ArgumentNullException("PaisosSvc not injected!");
        _obtenirFormaPagamentsSvc = obtenirFormaPagamentsSvc
    ?? throw new ArgumentNullException("FormesPagoSvc not injected!");
        _obtenirBancsSvc = obtenirBancsSvc
    ?? throw new ArgumentNullException("BancsSvc not injected!");
        _obtenirTipusIvasSvc = obtenirTipusIvasSvc
    ?? throw new ArgumentNullException("TipusIvasSvc not injected!");
        _obtenirComptesSvc = obtenirComptesSvc
    ?? throw new ArgumentNullException("ComptesSvc not injected!");
        _obtenirModalitatsIvaSvc = obtenirModalitatsIvaSvc
    ?? throw new ArgumentNullException("ModalitatsIvaSvc not injected!");
        _obtenirIdiomesSvc = obtenirIdiomesSvc
   ?? throw new ArgumentNullException("IdiomesSvc not injected!");
        _obtenirBancsEmpresaSvc = obtenirBancsEmpresaSvc
    ?? throw new ArgumentNullException("BancsEmpresaSvc not injected!");
        _obtenirEnumsSvc = obtenirEnumsSvc
    ?? throw new ArgumentNullException("EnumsSvc not injected!");
    }


    /// <summary>
    /// Asks whether a record with this id exists for the session's company and returns the service
    /// answer unchanged.
    /// </summary>
    public async Task<bool> ValiadRegistreExisteixPerSessioAsync(Guid id)
    {
        var result = await _obtenirRepresentantsSvc.GetRegistreExisteixPerSessioAsync(sessioDto.CodiEmpresa, id);
        return result;
    }

    public async Task<RepresentantModel> InitAltaModelAsync()
    {
        // Completes at once, because the method does no asynchronous work and builds the model in
        // memory.
        await Task.CompletedTask;

        var model_director = new RepresentantModelDirector();
        var model_builder = new RepresentantModelBuilder();


        // Default nationality is country ES with language CAT, and the same country is passed
        // again for the bank data below.
        var pais = new MyApp.Application.Features.PaisFeatures.Projections.PaisMinimalRes
        {
            CodiPais = "ES",
            NomPais = "Espanya"
        };

        var idioma = new MyApp.Application.Features.IdiomaFeatures.Projections.IdiomaMinimalRes
        {
            CodiIdioma = "CAT",
            NomIdioma = "Català"
        };
        // Placeholder account with a fixed all-zero code and an empty name, handed to
        // BuildMinimal.
        var compta = new MyApp.Application.Features.CompteFeatures.Projections.CompteMinimalRes
        {
            CodiCompte = "00000000000",
            NomCompte = String.Empty

        };

        // The builder steps run first, using the session company code; then the director is given
        // that builder and runs BuildMinimal, and the model is read back from the builder, not the
        // director.
        model_builder.AssignaDadesTreball(sessioDto.CodiEmpresa);
        model_builder.AssignaNacionalitat(pais, idioma);
        model_builder.AssignaDadesBancaries(new MyApp.Application.Features.PaisFeatures.Projections.PaisMinimalRes
        {
            CodiPais = "ES",
            NomPais = "Espanya"
        });

        model_director.Builder = model_builder;
        model_director.BuildMinimal(compta);

        var result = model_builder.GetModel();
        return result;
    }


    public async Task<RepresentantModel> InitModificarModelAsync(Guid id)
    {
        // Loads the stored record through a mediator query and returns only Data, dropping any
        // other part of the response.
        var result = await _mediator.Send(new ObtenirRepresentantModificarReq { Id = id });
        return result.Data;
    }

    public async Task<RepresentantModel> InitClonarModelAsync(Guid id)
    {
        // Same pattern as the edit load but with the clone query, whose handler decides what the
        // model holds.
        var result = await _mediator.Send(new ObtenirRepresentantClonarReq { Id = id });
        return result.Data;
    }

    public async Task<Result<AltaRepresentantRes>> AltaModelAsync(RepresentantModel model)
    {
        // Maps the form model to the create request and returns the whole Result, so the caller
        // receives the outcome and not just the data.
        var result = await _mediator.Send(_mapper.Map<AltaRepresentantReq>(model));
        return result;
    }
    public async Task<Result<ModificarRepresentantRes>> ModificarModelAsync(RepresentantModel model)
    {
        // Same as create, but mapped to the update request.
        var result = await _mediator.Send(_mapper.Map<ModificarRepresentantReq>(model));
        return result;
    }
    public async Task<Result<EliminarRepresentantRes>> EliminarModelAsync(RepresentantModel model)
    {
        // Delete reads only the session company and the representative code, and no other field of
        // the model is used.
        var result = await _mediator.Send(new EliminarRepresentantReq
        {
            CodiEmpresa = sessioDto.CodiEmpresa,
            CodiRepresentant = model.CodiRepresentant
        });
        return result;
    }

    public async Task<List<MyApp.Application.Features.PaisFeatures.Projections.PaisMinimalRes>>
    PaisCmbDataAsync()
    {
        // The combo-data methods pass each service list straight through, with no filtering or
        // sorting here.
        var result = await _obtenirPaisosSvc.GetPaisosMinimalAsync();
        return result;
    }
    public async Task<List<MyApp.Application.Features.FormaPagoFeatures.Projections.FormaPagoMinimalRes>>
    FormaPagoCmbDataAsync()
    {
        var result = await _obtenirFormaPagamentsSvc.GetFormesPagoMinimalAsync();
        return result;
    }
    public async Task<List<MyApp.Application.Features.BancFeatures.Projections.BancMinimalRes>>
    BancCmbDataAsync()
    {
        var result = await _obtenirBancsSvc.GetBancsMinimalAsync();
        return result;
    }
    public async Task<List<MyApp.Application.Features.TipusIvaFeatures.Projections.TipusIvaMinimalRes>>
    TipusIvaCmbDataAsync()
    {
        var result = await _obtenirTipusIvasSvc.GetTipusIvasMinimalAsync();
        return result;
    }
    public async
        Task<IEnumerable<MyApp.Application.Features.CompteFeatures.Projections.CompteMinimalRes>>
    CompteCmbDataAsync()
    {
        // Accounts are fetched for the session company, unlike the lists above, which take no
        // company argument.
        var result = await _obtenirComptesSvc.GetComptesPerEmpresaMinimalAsync(sessioDto.CodiEmpresa);
        return result;
    }
    public async
    Task<List<MyApp.Application.Features.ModalitatIvaFeatures.Projections.ModalitatIvaMinimalRes>>
    ModalitatIvaCmbDataAsync()
    {
        var result = await _obtenirModalitatsIvaSvc.GetModalitatsIvaMinimalAsync();
        return result;
    }
    public async Task<List<MyApp.Application.Features.IdiomaFeatures.Projections.IdiomaMinimalRes>>
    IdiomaCmbDataAsync()
    {
        var result = await _obtenirIdiomesSvc.GetIdiomesMinimalAsync();
        return result;
    }
    public async Task<List<MyApp.Application.Features.BancEmpreFeatures.Projections.BancEmpreMinimalRes>>
    BancEmpreCmbDataAsync()
    {

        // Company banks are fetched per session company, like the accounts.
        var result = await _obtenirBancsEmpresaSvc.GetMinimalAsync(sessioDto.CodiEmpresa);
        return result;
    }
    public async Task<ParametreMinimalRes> ParametreDataAsync(int codiParametre)
    {
        // Looks up one parameter by session company and parameter number, and returns only Data.
        var parm = new GetParametreMinimalQuery(sessioDto.CodiEmpresa, codiParametre);
        var result = await _mediator.Send(parm);
        return result.Data;
    }
    public async Task<List<ClasseTercerTypeWrapper>>
    RepresentantClasseIdEnumCmbDataAsync()
    {
        // Third-party class types come from the enum service as wrapper objects for the combo.
        var result = await _obtenirEnumsSvc.GetClasseTercerMinimalAsync();
        return result;
    }
    public async Task<List<MyApp.Application.Features.SiiIdTypeFeatures.Projections.SiiIdTypeMinimalRes>>
    SiiIdTypeCmbDataAsync()
    {
        // Unlike the other lists, SII id types come from a mediator query, and only its Data is
        // returned.
        var result = await _mediator.Send(new GetSiiIdTypesMinimalQuery());
        return result.Data;
    }
    /// <summary>
    /// Empty: the injected services are not disposed here.
    /// </summary>
    public void Dispose()
    {
    }
}
