// Stand-in for the ERP's application services and MediatR queries: lookup lists read from the SQLite tables through EF Core.
using System.Linq.Expressions;
using MediatR;
using Microsoft.EntityFrameworkCore;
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
using MyApp.Application.Infrastructure.DbMessages;
using MyApp.Common.Enums;
using MyApp.Common.Wrapper;
using MyApp.Infrastructure.Data;

namespace MyApp.Infrastructure.Data
{
    public static class LookupReader
    {
        // Reads a lookup table, untracked and ordered by its code.
        public static async Task<List<T>> ReadListAsync<T, TKey>(this IDbContextFactory<MyAppDbContext> dbFactory,
            Func<MyAppDbContext, IQueryable<T>> table, Expression<Func<T, TKey>> orderBy) where T : class
        {
            await using var db = await dbFactory.CreateDbContextAsync();
            return await table(db).AsNoTracking().OrderBy(orderBy).ToListAsync();
        }
    }
}

namespace MyApp.Application.Features.PaisFeatures.Services
{
    public interface IObtenirPaisosSvc { Task<List<PaisMinimalRes>> GetPaisosMinimalAsync(); }

    public class ObtenirPaisosSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirPaisosSvc
    {
        public Task<List<PaisMinimalRes>> GetPaisosMinimalAsync() => dbFactory.ReadListAsync(db => db.Paisos, p => p.CodiPais);
    }
}

namespace MyApp.Application.Features.FormaPagoFeatures.Services
{
    public interface IObtenirFormesPagamentSvc { Task<List<FormaPagoMinimalRes>> GetFormesPagoMinimalAsync(); }

    public class ObtenirFormesPagamentSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirFormesPagamentSvc
    {
        public Task<List<FormaPagoMinimalRes>> GetFormesPagoMinimalAsync() => dbFactory.ReadListAsync(db => db.FormesPago, f => f.CodiFormaPago);
    }
}

namespace MyApp.Application.Features.BancFeatures.Services
{
    public interface IObtenirBancsSvc { Task<List<BancMinimalRes>> GetBancsMinimalAsync(); }

    public class ObtenirBancsSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirBancsSvc
    {
        public Task<List<BancMinimalRes>> GetBancsMinimalAsync() => dbFactory.ReadListAsync(db => db.Bancs, b => b.CodiBanc);
    }
}

namespace MyApp.Application.Features.TipusIvaFeatures.Services
{
    public interface IObtenirTipusIvasSvc { Task<List<TipusIvaMinimalRes>> GetTipusIvasMinimalAsync(); }

    public class ObtenirTipusIvasSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirTipusIvasSvc
    {
        public Task<List<TipusIvaMinimalRes>> GetTipusIvasMinimalAsync() => dbFactory.ReadListAsync(db => db.TipusIvas, t => t.CodiTipusIva);
    }
}

namespace MyApp.Application.Features.CompteFeatures.Services
{
    public interface IObtenirComptesSvc { Task<List<CompteMinimalRes>> GetComptesPerEmpresaMinimalAsync(int codiEmpresa); }

    public class ObtenirComptesSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirComptesSvc
    {
        public Task<List<CompteMinimalRes>> GetComptesPerEmpresaMinimalAsync(int codiEmpresa) =>
            dbFactory.ReadListAsync(db => db.Comptes.Where(c => EF.Property<int>(c, "CodiEmpresa") == codiEmpresa), c => c.CodiCompte);
    }
}

namespace MyApp.Application.Features.ModalitatIvaFeatures.Services
{
    public interface IObtenirModalitatsIvaSvc { Task<List<ModalitatIvaMinimalRes>> GetModalitatsIvaMinimalAsync(); }

    public class ObtenirModalitatsIvaSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirModalitatsIvaSvc
    {
        public Task<List<ModalitatIvaMinimalRes>> GetModalitatsIvaMinimalAsync() => dbFactory.ReadListAsync(db => db.ModalitatsIva, m => m.CodiModalitatIva);
    }
}

namespace MyApp.Application.Features.IdiomaFeatures.Services
{
    public interface IObtenirIdiomesSvc { Task<List<IdiomaMinimalRes>> GetIdiomesMinimalAsync(); }

    public class ObtenirIdiomesSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirIdiomesSvc
    {
        public Task<List<IdiomaMinimalRes>> GetIdiomesMinimalAsync() => dbFactory.ReadListAsync(db => db.Idiomes, i => i.CodiIdioma);
    }
}

namespace MyApp.Application.Features.BancEmpreFeatures.Services
{
    public interface IObtenirBancsEmpresaSvc { Task<List<BancEmpreMinimalRes>> GetMinimalAsync(int codiEmpresa); }

    public class ObtenirBancsEmpresaSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirBancsEmpresaSvc
    {
        public Task<List<BancEmpreMinimalRes>> GetMinimalAsync(int codiEmpresa) =>
            dbFactory.ReadListAsync(db => db.BancsEmpresa.Where(b => EF.Property<int>(b, "CodiEmpresa") == codiEmpresa), b => b.CodiBancEmpresa);
    }
}

namespace MyApp.Application.Features.EnumFeatures.Services
{
    public interface IObtenirEnumsSvc { Task<List<ClasseTercerTypeWrapper>> GetClasseTercerMinimalAsync(); }

    public class ObtenirEnumsSvc : IObtenirEnumsSvc
    {
        public Task<List<ClasseTercerTypeWrapper>> GetClasseTercerMinimalAsync() =>
            Task.FromResult(Enum.GetValues<ClasseTercerEnum>()
                .Select(v => new ClasseTercerTypeWrapper { Value = v, DisplayText = v.ToString() }).ToList());
    }
}

namespace MyApp.Application.Features.RepresentantFeatures.Services
{
    public interface IObtenirRepresentantsSvc { Task<bool> GetRegistreExisteixPerSessioAsync(int codiEmpresa, Guid id); }

    public class ObtenirRepresentantsSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirRepresentantsSvc
    {
        public async Task<bool> GetRegistreExisteixPerSessioAsync(int codiEmpresa, Guid id)
        {
            await using var db = await dbFactory.CreateDbContextAsync();
            return await db.Representants.AsNoTracking().AnyAsync(r => r.CodiEmpresa == codiEmpresa && r.Id == id);
        }
    }
}

namespace MyApp.Application.Features.ParametreFeatures.Queries
{
    public record GetParametreMinimalQuery(int CodiEmpresa, int CodiParametre) : IRequest<Result<ParametreMinimalRes>>;

    public class GetParametreMinimalQueryHandler(IDbContextFactory<MyAppDbContext> dbFactory)
        : IRequestHandler<GetParametreMinimalQuery, Result<ParametreMinimalRes>>
    {
        public async Task<Result<ParametreMinimalRes>> Handle(GetParametreMinimalQuery query, CancellationToken cancellationToken)
        {
            await using var db = await dbFactory.CreateDbContextAsync(cancellationToken);
            var parametre = await db.Parametres.AsNoTracking()
                .Where(p => EF.Property<int>(p, "CodiEmpresa") == query.CodiEmpresa
                         && EF.Property<int>(p, "CodiParametre") == query.CodiParametre)
                .FirstOrDefaultAsync(cancellationToken);
            return parametre is null
                ? Result<ParametreMinimalRes>.Failure(null, DbResultsMap.GetDbMessageMap(DbResultsMap.NotFound))
                : Result<ParametreMinimalRes>.Success(parametre);
        }
    }
}

namespace MyApp.Application.Features.SiiIdTypeFeatures.Queries
{
    public record GetSiiIdTypesMinimalQuery : IRequest<Result<List<SiiIdTypeMinimalRes>>>;

    public class GetSiiIdTypesMinimalQueryHandler(IDbContextFactory<MyAppDbContext> dbFactory)
        : IRequestHandler<GetSiiIdTypesMinimalQuery, Result<List<SiiIdTypeMinimalRes>>>
    {
        public async Task<Result<List<SiiIdTypeMinimalRes>>> Handle(GetSiiIdTypesMinimalQuery query, CancellationToken cancellationToken) =>
            Result<List<SiiIdTypeMinimalRes>>.Success(await dbFactory.ReadListAsync(db => db.SiiIdTypes, s => s.CodiSiiIdType));
    }
}
