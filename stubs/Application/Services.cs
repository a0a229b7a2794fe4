// Stand-in for the ERP's application services and MediatR queries: lookup lists read from the SQLite tables through EF Core.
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

namespace MyApp.Application.Features.PaisFeatures.Services
{
    public interface IObtenirPaisosSvc { Task<List<PaisMinimalRes>> GetPaisosMinimalAsync(); }

    public class ObtenirPaisosSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirPaisosSvc
    {
        public async Task<List<PaisMinimalRes>> GetPaisosMinimalAsync()
        {
            await using var db = await dbFactory.CreateDbContextAsync();
            return await db.Paisos.AsNoTracking().OrderBy(p => p.CodiPais).ToListAsync();
        }
    }
}

namespace MyApp.Application.Features.FormaPagoFeatures.Services
{
    public interface IObtenirFormesPagamentSvc { Task<List<FormaPagoMinimalRes>> GetFormesPagoMinimalAsync(); }

    public class ObtenirFormesPagamentSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirFormesPagamentSvc
    {
        public async Task<List<FormaPagoMinimalRes>> GetFormesPagoMinimalAsync()
        {
            await using var db = await dbFactory.CreateDbContextAsync();
            return await db.FormesPago.AsNoTracking().OrderBy(f => f.CodiFormaPago).ToListAsync();
        }
    }
}

namespace MyApp.Application.Features.BancFeatures.Services
{
    public interface IObtenirBancsSvc { Task<List<BancMinimalRes>> GetBancsMinimalAsync(); }

    public class ObtenirBancsSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirBancsSvc
    {
        public async Task<List<BancMinimalRes>> GetBancsMinimalAsync()
        {
            await using var db = await dbFactory.CreateDbContextAsync();
            return await db.Bancs.AsNoTracking().OrderBy(b => b.CodiBanc).ToListAsync();
        }
    }
}

namespace MyApp.Application.Features.TipusIvaFeatures.Services
{
    public interface IObtenirTipusIvasSvc { Task<List<TipusIvaMinimalRes>> GetTipusIvasMinimalAsync(); }

    public class ObtenirTipusIvasSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirTipusIvasSvc
    {
        public async Task<List<TipusIvaMinimalRes>> GetTipusIvasMinimalAsync()
        {
            await using var db = await dbFactory.CreateDbContextAsync();
            return await db.TipusIvas.AsNoTracking().OrderBy(t => t.CodiTipusIva).ToListAsync();
        }
    }
}

namespace MyApp.Application.Features.CompteFeatures.Services
{
    public interface IObtenirComptesSvc { Task<List<CompteMinimalRes>> GetComptesPerEmpresaMinimalAsync(int codiEmpresa); }

    public class ObtenirComptesSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirComptesSvc
    {
        public async Task<List<CompteMinimalRes>> GetComptesPerEmpresaMinimalAsync(int codiEmpresa)
        {
            await using var db = await dbFactory.CreateDbContextAsync();
            return await db.Comptes.AsNoTracking()
                .Where(c => EF.Property<int>(c, "CodiEmpresa") == codiEmpresa)
                .OrderBy(c => c.CodiCompte).ToListAsync();
        }
    }
}

namespace MyApp.Application.Features.ModalitatIvaFeatures.Services
{
    public interface IObtenirModalitatsIvaSvc { Task<List<ModalitatIvaMinimalRes>> GetModalitatsIvaMinimalAsync(); }

    public class ObtenirModalitatsIvaSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirModalitatsIvaSvc
    {
        public async Task<List<ModalitatIvaMinimalRes>> GetModalitatsIvaMinimalAsync()
        {
            await using var db = await dbFactory.CreateDbContextAsync();
            return await db.ModalitatsIva.AsNoTracking().OrderBy(m => m.CodiModalitatIva).ToListAsync();
        }
    }
}

namespace MyApp.Application.Features.IdiomaFeatures.Services
{
    public interface IObtenirIdiomesSvc { Task<List<IdiomaMinimalRes>> GetIdiomesMinimalAsync(); }

    public class ObtenirIdiomesSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirIdiomesSvc
    {
        public async Task<List<IdiomaMinimalRes>> GetIdiomesMinimalAsync()
        {
            await using var db = await dbFactory.CreateDbContextAsync();
            return await db.Idiomes.AsNoTracking().OrderBy(i => i.CodiIdioma).ToListAsync();
        }
    }
}

namespace MyApp.Application.Features.BancEmpreFeatures.Services
{
    public interface IObtenirBancsEmpresaSvc { Task<List<BancEmpreMinimalRes>> GetMinimalAsync(int codiEmpresa); }

    public class ObtenirBancsEmpresaSvc(IDbContextFactory<MyAppDbContext> dbFactory) : IObtenirBancsEmpresaSvc
    {
        public async Task<List<BancEmpreMinimalRes>> GetMinimalAsync(int codiEmpresa)
        {
            await using var db = await dbFactory.CreateDbContextAsync();
            return await db.BancsEmpresa.AsNoTracking()
                .Where(b => EF.Property<int>(b, "CodiEmpresa") == codiEmpresa)
                .OrderBy(b => b.CodiBancEmpresa).ToListAsync();
        }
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
        public async Task<Result<List<SiiIdTypeMinimalRes>>> Handle(GetSiiIdTypesMinimalQuery query, CancellationToken cancellationToken)
        {
            await using var db = await dbFactory.CreateDbContextAsync(cancellationToken);
            var list = await db.SiiIdTypes.AsNoTracking().OrderBy(s => s.CodiSiiIdType).ToListAsync(cancellationToken);
            return Result<List<SiiIdTypeMinimalRes>>.Success(list);
        }
    }
}
