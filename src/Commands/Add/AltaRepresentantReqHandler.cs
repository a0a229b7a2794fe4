/*
 * Creates one representative inside the base class's transaction. Handle passes MainHandleAsync,
 * wired as MainHandleDelegate in the constructor, to ExecuteHandlerAsync at ReadCommitted.
 * MainHandleAsync validates the request, refuses a key already stored and maps the request to a
 * new entity with a fresh Guid. It then saves and commits or rolls back depending on the save
 * result. The overrides supply the base class with responses, translations and logging. The
 * success response reads the entity kept in _representant and the failure response reads
 * DbIResult, so both depend on state that MainHandleAsync set earlier.
 */
using AutoMapper;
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
using MyApp.Representants.StdSharedPlugin.App.Translations;
using MyApp.Representants.StdSharedPlugin.Data.Requests;
using MyApp.Application.Infrastructure.DbMessages;

namespace MyApp.Representants.StdFormPlugin.Commands.Add;

/// <summary>
/// Create representant record handler implementation
/// </summary>
internal class AltaRepresentantReqHandler : AltaReqHandlerBase<Representant, AltaRepresentantReq, AltaRepresentantRes>, IRequestHandler<AltaRepresentantReq, Result<AltaRepresentantRes>>
{
    private readonly ILogger<AltaRepresentantReqHandler> _logger;
    private readonly IStringLocalizer<RepresentantsTranslation> _myTrad;
    private readonly IValidator<AltaRepresentantReq> _validator;
    private readonly IMapper _mapper;
    /// <summary>
    /// Set by MainHandleAsync just before the entity is added; it is null until then and is read by
    /// CreateSuccedResponse.
    /// </summary>
    private Representant _representant;

    public AltaRepresentantReqHandler(IDbCtxWrapperFactory dbCtxWrapperFactory, ILogger<AltaRepresentantReqHandler> logger, IStringLocalizer<RepresentantsTranslation> trad, IValidator<AltaRepresentantReq> validator, IMapper mapper)
        : base(dbCtxWrapperFactory)
    {
        _logger = logger ?? throw new System.ArgumentNullException("Logger not injected!");
        _myTrad = trad ?? throw new System.ArgumentNullException("Trad not injected!");
        _validator = validator ?? throw new System.ArgumentNullException("Validator not injected!");
        _mapper = mapper ?? throw new System.ArgumentNullException("Mapper not injected!");
        // Handle passes this delegate on, so it has to be set before any request is handled.
        MainHandleDelegate = MainHandleAsync;
        MethodInvoker = nameof(AltaRepresentantReqHandler);
    }

    /// <summary>
    /// Handle record creation
    /// </summary>
    public async Task<Result<AltaRepresentantRes>> Handle(AltaRepresentantReq req, CancellationToken cancellationToken)
    {
        return await ExecuteHandlerAsync(req, IsolationLevel.ReadCommitted, MainHandleDelegate, cancellationToken);
    }

    /// <summary>
    /// Process handler: a key (company, code) already used is refused.
    /// </summary>
    public async Task<Result<AltaRepresentantRes>> MainHandleAsync(AltaRepresentantReq req, IDbCtxWrapper ctx, ITxWrapper tx, CancellationToken cancellationToken)
    {
        var validationResult = await _validator.ValidateAsync(req);
        if (!validationResult.IsValid)
        {
            return await FailedResponseAsync(-1);
        }

        // The key values go in the order company, then representative code; a match sets the
        // duplicate result and nothing is added.
        if (await ctx.FindAsync<Representant>([req.CodiEmpresa, req.CodiRepresentant]) != null)
        {
            DbIResult = DbResultsMap.Duplicate;
            return await FailedResponseAsync(DbIResult);
        }

        _representant = _mapper.Map<Representant>(req);
        _representant.Id = Guid.NewGuid();
        ctx.Add(_representant);

        // The save result stays in DbIResult, where IsDbSuccess judges it and CreateFailedResponse
        // reports it.
        DbIResult = await ctx.SaveChangesAsync(cancellationToken);

        if (IsDbSuccess(DbIResult))
        {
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
    /// Success carries ResultCode 1, the new Id and the composite key taken from the saved entity.
    /// </summary>
    public override AltaRepresentantRes CreateSuccedResponse(string message)
    {
        return new AltaRepresentantRes
        {
            Id = _representant.Id,
            PkeysDto = new RepresentantPkeysReq { CodiEmpresa = _representant.CodiEmpresa, CodiRepresentant = _representant.CodiRepresentant },
            ResultCode = 1,
            ResultMessage = message
        };
    }

    public override AltaRepresentantRes CreateFailedResponse(string message)
    {
        return new AltaRepresentantRes { ResultCode = DbIResult, ResultMessage = message };
    }

    public override string GetTranslation(int dbResult)
    {
        // The db result code picks a message key, which the representatives' translations turn
        // into text.
        return _myTrad.GetString(DbResultsMap.GetDbMessageMap(dbResult));
    }

    public override void LogError(Exception ex, string message)
    {
        _logger.LogError(ex, message);
    }
}
