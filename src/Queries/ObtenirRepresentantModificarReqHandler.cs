/*
 * Loads one representative by id and builds the form model from it. AutoMapper copies the entity's
 * own fields, and then each lookup property is filled with the minimal projection found by the
 * code stored on the entity, so the form can show each choice with its code and name. Every read
 * goes through one context that is created for the call and disposed when Handle returns. The
 * clone handler sends this same request and then clears id and code on a successful result.
 */
using AutoMapper;
using Dotnetsvcs.DbCtx.Abstractions;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using MyApp.Application.Features.BancEmpreFeatures.Projections;
using MyApp.Application.Features.BancFeatures.Projections;
using MyApp.Application.Features.CompteFeatures.Projections;
using MyApp.Application.Features.EnumFeatures.Services;
using MyApp.Application.Features.FormaPagoFeatures.Projections;
using MyApp.Application.Features.IdiomaFeatures.Projections;
using MyApp.Application.Features.ModalitatIvaFeatures.Projections;
using MyApp.Application.Features.PaisFeatures.Projections;
using MyApp.Application.Features.SiiIdTypeFeatures.Projections;
using MyApp.Application.Features.TipusIvaFeatures.Projections;
using MyApp.Application.Infrastructure.DbMessages;
using MyApp.Common.Wrapper;
using MyApp.Domain.Entities;
using MyApp.Representants.StdFormPlugin.Data.Models;
using MyApp.Representants.StdFormPlugin.Data.Requests;
using MyApp.Representants.StdSharedPlugin.App.Translations;

namespace MyApp.Representants.StdFormPlugin.Queries;

/// <summary>
/// Loads one representative by its id into the form's model, each lookup with its code and name
/// as its list shows it.
/// </summary>
internal class ObtenirRepresentantModificarReqHandler : IRequestHandler<ObtenirRepresentantModificarReq, Result<RepresentantModel>>
{
    private readonly IDbCtxWrapperFactory _dbCtxWrapperFactory;
    private readonly IStringLocalizer<RepresentantsTranslation> _myTrad;
    private readonly IMapper _mapper;
    private readonly IObtenirEnumsSvc _obtenirEnumsSvc;

    /// <summary>
    /// A missing dependency throws ArgumentNullException, and the text passed becomes its parameter
    /// name.
    /// </summary>
    public ObtenirRepresentantModificarReqHandler(IDbCtxWrapperFactory dbCtxWrapperFactory, IStringLocalizer<RepresentantsTranslation> trad, IMapper mapper, IObtenirEnumsSvc obtenirEnumsSvc)
    {
        _dbCtxWrapperFactory = dbCtxWrapperFactory ?? throw new System.ArgumentNullException("DbCtxWrapperFactory not injected!");
        _myTrad = trad ?? throw new System.ArgumentNullException("Trad not injected!");
        _mapper = mapper ?? throw new System.ArgumentNullException("Mapper not injected!");
        _obtenirEnumsSvc = obtenirEnumsSvc ?? throw new System.ArgumentNullException("EnumsSvc not injected!");
    }

    public async Task<Result<RepresentantModel>> Handle(ObtenirRepresentantModificarReq req, CancellationToken cancellationToken)
    {
        // await using keeps this single context open until Handle returns, so the entity read and
        // every FindAsync below share it.
        await using var ctx = await _dbCtxWrapperFactory.CreateAsync();
        // Looks up by Id alone. The company code then comes from the loaded row and keys the
        // company-scoped lookups further down.
        var representant = await ctx.Set<Representant>().FirstOrDefaultAsync(r => r.Id == req.Id, cancellationToken);
        // When no row matches, the result has a null value and the translated not-found message,
        // and no lookup is read.
        if (representant == null)
            return Result<RepresentantModel>.Failure(null, _myTrad.GetString(DbResultsMap.GetDbMessageMap(DbResultsMap.NotFound)));

        // The lookups are assigned after the mapping, so they replace any value the mapping gave
        // those properties.
        var model = _mapper.Map<RepresentantModel>(representant);
        // Each key is passed as an array of key values; these lookups are keyed by one code of the
        // entity.
        model.Pais = await ctx.FindAsync<PaisMinimalRes>([representant.CodiPais]);
        model.PaisBanc = await ctx.FindAsync<PaisMinimalRes>([representant.CodiPaisBanc]);
        model.Idioma = await ctx.FindAsync<IdiomaMinimalRes>([representant.CodiIdioma]);
        model.FormaPago = await ctx.FindAsync<FormaPagoMinimalRes>([representant.CodiFormaPago]);
        model.Banc = await ctx.FindAsync<BancMinimalRes>([representant.CodiBanc]);
        model.TipusIva = await ctx.FindAsync<TipusIvaMinimalRes>([representant.CodiTipusIva]);
        model.ModalitatIva = await ctx.FindAsync<ModalitatIvaMinimalRes>([representant.CodiModalitatIva]);
        // Company banks and accounts have two-part keys, so the company code goes first and the
        // row's code second.
        model.BancPrevist = await ctx.FindAsync<BancEmpreMinimalRes>([representant.CodiEmpresa, representant.CodiBancPrevist]);
        model.CompteComptable = await ctx.FindAsync<CompteMinimalRes>([representant.CodiEmpresa, representant.CodiCompteComptable]);
        // The accounting account and the commission account come from the same projection and
        // differ only in which code of the entity keys them.
        model.CompteComisio = await ctx.FindAsync<CompteMinimalRes>([representant.CodiEmpresa, representant.CodiCompteComisio]);
        model.SiiIdType = await ctx.FindAsync<SiiIdTypeMinimalRes>([representant.CodiSiiIdType]);
        // Not a table read. The enums service builds the class list, and the entry whose Value
        // equals the stored code is taken; FirstOrDefault leaves the property null when none
        // matches.
        model.ClasseRepresentant = (await _obtenirEnumsSvc.GetClasseTercerMinimalAsync()).FirstOrDefault(c => c.Value == representant.CodiClasseRepresentant);
        return Result<RepresentantModel>.Success(model);
    }
}
