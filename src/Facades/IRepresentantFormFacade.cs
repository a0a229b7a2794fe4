/*
 * Lists the calls RepresentantFormViewController makes: checking that an id belongs to the
 * session's company, creating the model for a new, edited or cloned record, and sending add,
 * update and delete. It also covers reading one company parameter and loading each combo's list.
 * It extends IDisposable.
 */
using MyApp.Application.Features.BancEmpreFeatures.Projections;
using MyApp.Application.Features.BancFeatures.Projections;
using MyApp.Application.Features.CompteFeatures.Projections;
using MyApp.Application.Features.FormaPagoFeatures.Projections;
using MyApp.Application.Features.IdiomaFeatures.Projections;
using MyApp.Application.Features.ModalitatIvaFeatures.Projections;
using MyApp.Application.Features.PaisFeatures.Projections;
using MyApp.Application.Features.ParametreFeatures.Projections;
using MyApp.Application.Features.SiiIdTypeFeatures.Projections;
using MyApp.Application.Features.TipusIvaFeatures.Projections;
using MyApp.Common.Enums;
using MyApp.Common.Wrapper;
using MyApp.Representants.StdFormPlugin.Data.Models;
using MyApp.Representants.StdFormPlugin.Data.Responses;

namespace MyApp.Representants.StdFormPlugin.Facades;

/// <summary>
/// What the representative form asks of its facade.
/// </summary>
public interface IRepresentantFormFacade : IDisposable
{
    /// <summary>
    /// The controller asks this first and builds no model when it returns false.
    /// </summary>
    Task<bool> ValiadRegistreExisteixPerSessioAsync(Guid id);
    Task<RepresentantModel> InitAltaModelAsync();
    Task<RepresentantModel> InitModificarModelAsync(Guid id);
    Task<RepresentantModel> InitClonarModelAsync(Guid id);
    /// <summary>
    /// On success the controller takes Data.Id as the record's new id.
    /// </summary>
    Task<Result<AltaRepresentantRes>> AltaModelAsync(RepresentantModel model);
    Task<Result<ModificarRepresentantRes>> ModificarModelAsync(RepresentantModel model);
    Task<Result<EliminarRepresentantRes>> EliminarModelAsync(RepresentantModel model);
    Task<List<PaisMinimalRes>> PaisCmbDataAsync();
    Task<List<FormaPagoMinimalRes>> FormaPagoCmbDataAsync();
    Task<List<BancMinimalRes>> BancCmbDataAsync();
    Task<List<TipusIvaMinimalRes>> TipusIvaCmbDataAsync();
    /// <summary>
    /// An IEnumerable, which the controller caches and hands to both account selectors.
    /// </summary>
    Task<IEnumerable<CompteMinimalRes>> CompteCmbDataAsync();
    Task<List<ModalitatIvaMinimalRes>> ModalitatIvaCmbDataAsync();
    Task<List<IdiomaMinimalRes>> IdiomaCmbDataAsync();
    Task<List<BancEmpreMinimalRes>> BancEmpreCmbDataAsync();
    /// <summary>
    /// The controller tolerates a null result and compares Valor with "S".
    /// </summary>
    Task<ParametreMinimalRes> ParametreDataAsync(int codiParametre);
    Task<List<ClasseTercerTypeWrapper>> RepresentantClasseIdEnumCmbDataAsync();
    Task<List<SiiIdTypeMinimalRes>> SiiIdTypeCmbDataAsync();
}
