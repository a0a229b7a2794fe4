// Stand-in for the ERP's application infrastructure: command interfaces, DB result messages, transactional
// request-handler bases, the session service and the facade base class.
using System.Data;
using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.DbCtx.Abstractions.Transactions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using MyApp.Application.Infrastructure.Auth;
using MyApp.Common.Wrapper;

namespace MyApp.Application.Infrastructure.Interfaces.Commands
{
    public interface IFeatureReq { }

    public interface IAltaRes { }

    public interface IEliminarRes { }

    public interface IModificarRes { }
}

namespace MyApp.Application.Infrastructure.DbMessages
{
    public static class DbResultsMap
    {
        public const int NotFound = -2;
        public const int Invalid = -1;
        public const int Duplicate = -3;
        public const int Error = -99;

        public static string GetDbMessageMap(int dbResult) => dbResult switch
        {
            NotFound => "El registre no existeix",
            Invalid => "Les dades no són vàlides",
            Duplicate => "Ja existeix un registre amb aquest codi",
            Error => "S'ha produït un error a la base de dades",
            0 => "No s'ha desat cap canvi",
            > 0 => "Operació realitzada correctament",
            _ => "S'ha produït un error a la base de dades"
        };
    }

    public abstract class ReqHandlerBase<TEntity, TReq, TRes>
    {
        private readonly IDbCtxWrapperFactory _dbCtxWrapperFactory;

        protected ReqHandlerBase(IDbCtxWrapperFactory dbCtxWrapperFactory)
        {
            _dbCtxWrapperFactory = dbCtxWrapperFactory;
        }

        protected Func<TReq, IDbCtxWrapper, ITxWrapper, CancellationToken, Task<Result<TRes>>> MainHandleDelegate { get; set; }
        protected string MethodInvoker { get; set; }
        protected int DbIResult { get; set; } = DbResultsMap.NotFound;

        protected bool IsDbSuccess(int dbResult) => dbResult > 0;

        protected async Task<Result<TRes>> ExecuteHandlerAsync(TReq req, IsolationLevel level,
            Func<TReq, IDbCtxWrapper, ITxWrapper, CancellationToken, Task<Result<TRes>>> handle, CancellationToken ct)
        {
            await using var ctx = await _dbCtxWrapperFactory.CreateAsync();
            await using var tx = await ctx.BeginTransactionAsync(level);
            try
            {
                return await handle(req, ctx, tx, ct);
            }
            catch (Exception ex)
            {
                LogError(ex, $"{MethodInvoker}: {ex.Message}");
                await tx.RollbackAsync();
                DbIResult = DbResultsMap.Error;
                return await FailedResponseAsync(DbResultsMap.Error);
            }
        }

        protected Task<Result<TRes>> FailedResponseAsync(int dbResult)
        {
            var msg = GetTranslation(dbResult);
            return Task.FromResult(Result<TRes>.Failure(CreateFailedResponse(msg), msg));
        }

        protected Task<Result<TRes>> SuccedResponseAsync()
        {
            var msg = GetTranslation(DbIResult);
            return Task.FromResult(Result<TRes>.Success(CreateSuccedResponse(msg), msg));
        }

        public abstract TRes CreateSuccedResponse(string message);
        public abstract TRes CreateFailedResponse(string message);
        public abstract string GetTranslation(int dbResult);
        public abstract void LogError(Exception ex, string message);
    }

    public abstract class AltaReqHandlerBase<TEntity, TReq, TRes>(IDbCtxWrapperFactory dbCtxWrapperFactory)
        : ReqHandlerBase<TEntity, TReq, TRes>(dbCtxWrapperFactory);

    public abstract class ModificarReqHandlerBase<TEntity, TReq, TRes>(IDbCtxWrapperFactory dbCtxWrapperFactory)
        : ReqHandlerBase<TEntity, TReq, TRes>(dbCtxWrapperFactory);

    public abstract class EliminarReqHandlerBase<TEntity, TReq, TRes>(IDbCtxWrapperFactory dbCtxWrapperFactory)
        : ReqHandlerBase<TEntity, TReq, TRes>(dbCtxWrapperFactory);
}

namespace MyApp.Application.Infrastructure.Auth
{
    public record SessioDto(int CodiEmpresa);

    public interface ISessioInfoService
    {
        SessioDto GetSessio();
    }

    public class SessioInfoService(IConfiguration configuration) : ISessioInfoService
    {
        public SessioDto GetSessio() => new(configuration.GetValue<int>("Sessio:CodiEmpresa"));
    }
}

namespace MyApp.Facade.UI
{
    public abstract class BaseFacade
    {
        protected BaseFacade(IServiceProvider provider, IHttpContextAccessor ctxAccessor, ISessioInfoService sessioInfoService)
        {
            sessioDto = sessioInfoService.GetSessio();
        }

        protected SessioDto sessioDto { get; }
    }
}
