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

namespace MyApp.Representants.StdFormPlugin.Commands.Delete;

/// <summary>
/// Delete existing representant record handler implementation
/// </summary>
internal class EliminarRepresentantReqHandler : EliminarReqHandlerBase<Representant, EliminarRepresentantReq, EliminarRepresentantRes>, IRequestHandler<EliminarRepresentantReq, Result<EliminarRepresentantRes>>
{
    private readonly ILogger<EliminarRepresentantReqHandler> _logger;
    private readonly IStringLocalizer<RepresentantsTranslation> _myTrad;
    private readonly IValidator<EliminarRepresentantReq> _validator;

    /// <summary>
    /// Initializes the handler connecting to the database
    /// </summary>
    /// <param name="dbCtxWrapperFactory"></param>
    /// <param name="logger"></param>
    /// <param name="trad"></param>
    /// <param name="validator"></param>
    /// <exception cref="System.ArgumentNullException"></exception>
    public EliminarRepresentantReqHandler(IDbCtxWrapperFactory dbCtxWrapperFactory, ILogger<EliminarRepresentantReqHandler> logger, IStringLocalizer<RepresentantsTranslation> trad, IValidator<EliminarRepresentantReq> validator) : base(dbCtxWrapperFactory)
    {
        _logger = logger ?? throw new System.ArgumentNullException("Logger not injected!");
        _myTrad = trad ?? throw new System.ArgumentNullException("Trad not injected!");
        _validator = validator ?? throw new System.ArgumentNullException("Validator not injected!");
        // MainHandleDelegate must be set here, because Handle passes it to ExecuteHandlerAsync,
        // which invokes it inside the transaction.
        MainHandleDelegate = MainHandleAsync;
        MethodInvoker = nameof(EliminarRepresentantReqHandler);
    }

    /// <summary>
    /// Handle record deletion
    /// </summary>
    /// <param name="req">Request from the form page controller containing info to process</param>
    /// <param name="cancellationToken"></param>
    /// <returns>Result containing the operation result for the deleted record</returns>
    public async Task<Result<EliminarRepresentantRes>> Handle(EliminarRepresentantReq req, CancellationToken cancellationToken)
    {
        return await ExecuteHandlerAsync(req, IsolationLevel.ReadCommitted, MainHandleDelegate, cancellationToken);
    }

    /// <summary>
    /// Process handler
    /// </summary>
    /// <param name="req">Request containing info to remove</param>
    /// <param name="ctx">Db connection provider service supplied by DbCtxWrapperFactory</param>
    /// <param name="tx">Transaction wrapper for the current database operation</param>
    /// <param name="cancellationToken"></param>
    /// <returns>Result containing the operation result for the deleted record</returns>
    public async Task<Result<EliminarRepresentantRes>> MainHandleAsync(EliminarRepresentantReq req, IDbCtxWrapper ctx, ITxWrapper tx, CancellationToken cancellationToken)
    {
        var validationResult = await _validator.ValidateAsync(req);
        if (!validationResult.IsValid)
        {
            // Invalid requests fail with -1 before anything touches the database.
            return await FailedResponseAsync(-1);
        }

        // The composite key is read as company then representant, in the order the entity defines.
        var representant = await ctx.FindAsync<Representant>([req.CodiEmpresa, req.CodiRepresentant]);
        // A missing record returns the current DbIResult, which is the value the base class or an
        // earlier call left in it.
        if (representant == null) return await FailedResponseAsync(DbIResult);
        // Remove only marks the entity as deleted; nothing is sent to the database until
        // SaveChangesAsync runs.
        ctx.Remove(representant);

        // The save result decides the outcome and also becomes the result code of any failure
        // response.
        DbIResult = await ctx.SaveChangesAsync(cancellationToken);

        if (IsDbSuccess(DbIResult))
        {
            await tx.CommitAsync();
            return await SuccedResponseAsync();
        }
        else
        {
            // An unsuccessful save is rolled back so the deletion is not left pending in the open
            // transaction.
            await tx.RollbackAsync();
            return await FailedResponseAsync(DbIResult);
        }
    }

    /// <summary>
    /// Create Success Result
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public override EliminarRepresentantRes CreateSuccedResponse(string message)
    {
        return new EliminarRepresentantRes { ResultCode = 1, ResultMessage = message };
    }

    /// <summary>
    /// Create Failed Result
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public override EliminarRepresentantRes CreateFailedResponse(string message)
    {
        // The failure ResultCode comes from DbIResult, so it carries the last database result
        // instead of a fixed error value.
        return new EliminarRepresentantRes { ResultCode = DbIResult, ResultMessage = message };
    }

    /// <summary>
    /// Get translation
    /// </summary>
    /// <param name="dbResult"></param>
    /// <returns></returns>
    public override string GetTranslation(int dbResult)
    {
        return _myTrad.GetString(DbResultsMap.GetDbMessageMap(dbResult));
    }

    public override void LogError(Exception ex, string message)
    {
        _logger.LogError(ex, message);
    }
}
