/*
 * Updates an existing representant record through a mediator request. Handle passes
 * MainHandleAsync, registered as MainHandleDelegate in the constructor, to the base class's
 * ExecuteHandlerAsync at ReadCommitted isolation, and receives the context and transaction wrapper
 * back. MainHandleAsync validates the request, loads the entity by its company and representant
 * codes, copies the request values onto it, and saves. It then commits or rolls back depending on
 * the save result. The save result is kept in the shared DbIResult, which is also what the failure
 * response reports as its ResultCode.
 */
using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.DbCtx.Abstractions.Transactions;
using FluentValidation;
using MediatR;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MyApp.Domain.Entities;
using System.Data;
using MyApp.Common.Wrapper;
using MyApp.Representants.StdFormPlugin.Data.Responses;
using MyApp.Representants.StdFormPlugin.Data.Requests;
using MyApp.Representants.StdFormPlugin.Infrastructure;
using MyApp.Representants.StdSharedPlugin.App.Translations;
using MyApp.Application.Infrastructure.DbMessages;

namespace MyApp.Representants.StdFormPlugin.Commands.Edit;

/// <summary>
/// Update representant record handler implementation
/// </summary>
internal class ModificarRepresentantReqHandler : ModificarReqHandlerBase<Representant, ModificarRepresentantReq, ModificarRepresentantRes>, IRequestHandler<ModificarRepresentantReq, Result<ModificarRepresentantRes>>
{
    private readonly ILogger<ModificarRepresentantReqHandler> _logger;
    private readonly IStringLocalizer<RepresentantsTranslation> _myTrad;
    private readonly IValidator<ModificarRepresentantReq> _validator;
    /// <summary>
    /// Initializes the handler connecting to the database
    /// </summary>
    /// <param name="dbCtxWrapperFactory"></param>
    /// <param name="logger"></param>
    /// <param name="trad"></param>
    /// <param name="validator"></param>
    /// <exception cref="System.ArgumentNullException"></exception>
    public ModificarRepresentantReqHandler(IDbCtxWrapperFactory dbCtxWrapperFactory, ILogger<ModificarRepresentantReqHandler> logger, IStringLocalizer<RepresentantsTranslation> trad, IValidator<ModificarRepresentantReq> validator)
        : base(dbCtxWrapperFactory)
    {
        // Each dependency is checked at construction, so a missing registration fails when the
        // handler is created rather than partway through a request.
        _logger = logger ?? throw new System.ArgumentNullException("Logger not injected!");
        _myTrad = trad ?? throw new System.ArgumentNullException("Trad not injected!");
        _validator = validator ?? throw new System.ArgumentNullException("Validator not injected!");
        // Must be assigned before Handle runs, since Handle passes this delegate to the base
        // pipeline.
        MainHandleDelegate = MainHandleAsync;
        MethodInvoker = nameof(ModificarRepresentantReqHandler);
    }

    /// <summary>
    /// Handle record change
    /// </summary>
    /// <param name="req">Request containing info to update</param>
    /// <param name="cancellationToken"></param>
    /// <returns>Result containing info of the updated record</returns>
    public async Task<Result<ModificarRepresentantRes>> Handle(ModificarRepresentantReq req, CancellationToken cancellationToken)
    {
        // ReadCommitted is the isolation level used for the lookup and the save done in
        // MainHandleAsync.
        return await ExecuteHandlerAsync(req, IsolationLevel.ReadCommitted, MainHandleDelegate, cancellationToken);
    }

    /// <summary>
    /// Process handler
    /// </summary>
    /// <param name="req">Request containing info to update</param>
    /// <param name="ctx">Db connection provider service supplied by DbCtxWrapperFactory</param>
    /// <param name="tx">Transaction wrapper for the current database operation</param>
    /// <param name="cancellationToken"></param>
    /// <returns>Result containing info of the updated record</returns>
    public async Task<Result<ModificarRepresentantRes>> MainHandleAsync(ModificarRepresentantReq req, IDbCtxWrapper ctx, ITxWrapper tx, CancellationToken cancellationToken)
    {
        var validationResult = await _validator.ValidateAsync(req);
        // An invalid request returns before any lookup, change or save, so nothing is written for
        // it.
        if (!validationResult.IsValid)
        {
            // The -1 is passed to FailedResponseAsync, but CreateFailedResponse fills ResultCode
            // from DbIResult, not from this argument.
            return await FailedResponseAsync(-1);
        }

        // The key values go in the order company code, then representant code.
        var representant = await ctx.FindAsync<Representant>([req.CodiEmpresa, req.CodiRepresentant]);
        // A missing record ends the call with a failure built from DbIResult as it stands at this
        // point, before any save or any commit or rollback here.
        if (representant == null) return await FailedResponseAsync(DbIResult);
        //Values from data model to entity
        ModificarRepresentant(representant, req);

        // The save result is stored in DbIResult so that IsDbSuccess and CreateFailedResponse both
        // see it.
        DbIResult = await ctx.SaveChangesAsync(cancellationToken);

        if (IsDbSuccess(DbIResult))
        {
            // The commit happens only after a successful save. On the other branch the transaction
            // is rolled back, so a failed save leaves no partial update.
            await tx.CommitAsync();
            return await SuccedResponseAsync();
        }
        else
        {
            await tx.RollbackAsync();
            return await FailedResponseAsync(DbIResult);
        }
    }

    /// <summary>
    /// Copies every editable field from the request onto the tracked entity, so SaveChangesAsync
    /// persists them.
    /// </summary>
    private void ModificarRepresentant(Representant representant, ModificarRepresentantReq cmd)
    {
        // The arguments are positional, so their order must follow the entity method's parameter
        // list exactly. Any field added to the request must also be added here in the matching
        // position.
        representant.ModificarRepresentant(
                 cmd.NomFiscal,
                 cmd.RaoSocial,
                 cmd.CodiAdreca,
                 cmd.CodiPais,
                 cmd.CodiPostal,
                 cmd.Poblacio,
                 cmd.Provincia,
                 cmd.Email,
                 cmd.Cif,
                 cmd.Telefon,
                 cmd.Fax,
                 cmd.CodiFormaPago,
                 cmd.DiaFixe1,
                 cmd.DiaFixe2,
                 cmd.CodiBanc,
                 cmd.Sucursal,
                 cmd.DigitControl,
                 cmd.NumCompta,
                 cmd.DireccioBanc,
                 cmd.PoblacioBanc,
                 cmd.PercentIrpf,
                 cmd.CodiTipusIva,
                 cmd.PercentComisio,
                 cmd.CodiCompteComptable,
                 cmd.CodiCompteComisio,
                 cmd.CodiModalitatIva,
                 cmd.CodiIdioma,
                 cmd.CodiBancPrevist,
                 cmd.Observacio,
                 cmd.CodiPaisBanc,
                 cmd.Iban,
                 cmd.BancEstranger,
                 cmd.NomBancEstranger,
                 cmd.BicSepa,
                 cmd.CodiIban,
                 cmd.CodiClasseRepresentant,
                 cmd.CodiSiiIdType);
    }

    /// <summary>
    /// Create Success Result
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public override ModificarRepresentantRes CreateSuccedResponse(string message)
    {
        // A success always carries ResultCode 1, whatever the save returned.
        return new ModificarRepresentantRes { ResultCode = 1, ResultMessage = message };
    }

    /// <summary>
    /// Create Failed Result
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public override ModificarRepresentantRes CreateFailedResponse(string message)
    {
        // ResultCode is the last DbIResult. After a failed save it holds the value
        // SaveChangesAsync returned.
        return new ModificarRepresentantRes { ResultCode = DbIResult, ResultMessage = message };
    }

    /// <summary>
    /// Get translation
    /// </summary>
    /// <param name="dbResult"></param>
    /// <returns></returns>
    public override string GetTranslation(int dbResult)
    {
        // The numeric database result is first mapped to a message key by DbResultsMap, then
        // localized through the representants translation resources.
        return _myTrad.GetString(DbResultsMap.GetDbMessageMap(dbResult));
    }

    /// <summary>
    /// Forwards to the injected logger so that errors raised in the base pipeline are logged under
    /// this handler's category.
    /// </summary>
    public override void LogError(Exception ex, string message)
    {
        _logger.LogError(ex, message);
    }
}
