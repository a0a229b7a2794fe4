// Stand-in for the DB-context wrapper library Dotnetsvcs.DbCtx: a context/transaction wrapper over EF Core (SQLite).
using System.Data;
using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.DbCtx.Abstractions.Transactions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace Dotnetsvcs.DbCtx.Abstractions.Transactions
{
    public interface ITxWrapper : IAsyncDisposable
    {
        Task CommitAsync();
        Task RollbackAsync();
    }
}

namespace Dotnetsvcs.DbCtx.Abstractions
{
    public interface IDbCtxWrapperFactory
    {
        Task<IDbCtxWrapper> CreateAsync();
    }

    public interface IDbCtxWrapper : IAsyncDisposable
    {
        ValueTask<T> FindAsync<T>(object[] keyValues) where T : class;
        IQueryable<T> Set<T>() where T : class;
        void Add<T>(T entity) where T : class;
        void Remove<T>(T entity) where T : class;
        Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
        Task<ITxWrapper> BeginTransactionAsync(IsolationLevel isolationLevel);
    }
}

namespace MyApp.Infrastructure.Data
{
    public class DbCtxWrapperFactory(IDbContextFactory<MyAppDbContext> contextFactory) : IDbCtxWrapperFactory
    {
        public async Task<IDbCtxWrapper> CreateAsync() => new DbCtxWrapper(await contextFactory.CreateDbContextAsync());
    }

    public class DbCtxWrapper(DbContext context) : IDbCtxWrapper
    {
        public ValueTask<T> FindAsync<T>(object[] keyValues) where T : class => context.FindAsync<T>(keyValues);
        public IQueryable<T> Set<T>() where T : class => context.Set<T>();
        public void Add<T>(T entity) where T : class => context.Add(entity);
        public void Remove<T>(T entity) where T : class => context.Remove(entity);
        public Task<int> SaveChangesAsync(CancellationToken cancellationToken = default) => context.SaveChangesAsync(cancellationToken);

        public async Task<ITxWrapper> BeginTransactionAsync(IsolationLevel isolationLevel) =>
            new TxWrapper(await context.Database.BeginTransactionAsync(isolationLevel));

        public ValueTask DisposeAsync() => context.DisposeAsync();
    }

    public class TxWrapper(IDbContextTransaction transaction) : ITxWrapper
    {
        public Task CommitAsync() => transaction.CommitAsync();
        public Task RollbackAsync() => transaction.RollbackAsync();
        public ValueTask DisposeAsync() => transaction.DisposeAsync();
    }
}
