// Stand-in for the ERP host's service registration: database, services, session, localization, MediatR,
// AutoMapper, validators and the plug-in's facades.
using System.Reflection;
using Dotnetsvcs.DbCtx.Abstractions;
using FluentValidation;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using MyApp.Application.Features.BancEmpreFeatures.Services;
using MyApp.Application.Features.BancFeatures.Services;
using MyApp.Application.Features.CompteFeatures.Services;
using MyApp.Application.Features.EnumFeatures.Services;
using MyApp.Application.Features.FormaPagoFeatures.Services;
using MyApp.Application.Features.IdiomaFeatures.Services;
using MyApp.Application.Features.ModalitatIvaFeatures.Services;
using MyApp.Application.Features.PaisFeatures.Services;
using MyApp.Application.Features.RepresentantFeatures.Services;
using MyApp.Application.Features.TipusIvaFeatures.Services;
using MyApp.Application.Infrastructure.Auth;
using MyApp.Infrastructure.Data;

namespace MyApp.Hosting;

public static class HostingExtensions
{
    public static IServiceCollection AddMyAppHost(this IServiceCollection services, string connectionString, Assembly pluginAssembly)
    {
        services.AddDbContextFactory<MyAppDbContext>(o => o.UseSqlite(connectionString));
        services.AddSingleton<IDbCtxWrapperFactory, DbCtxWrapperFactory>();

        services.AddScoped<IObtenirPaisosSvc, ObtenirPaisosSvc>();
        services.AddScoped<IObtenirFormesPagamentSvc, ObtenirFormesPagamentSvc>();
        services.AddScoped<IObtenirBancsSvc, ObtenirBancsSvc>();
        services.AddScoped<IObtenirTipusIvasSvc, ObtenirTipusIvasSvc>();
        services.AddScoped<IObtenirComptesSvc, ObtenirComptesSvc>();
        services.AddScoped<IObtenirModalitatsIvaSvc, ObtenirModalitatsIvaSvc>();
        services.AddScoped<IObtenirIdiomesSvc, ObtenirIdiomesSvc>();
        services.AddScoped<IObtenirBancsEmpresaSvc, ObtenirBancsEmpresaSvc>();
        services.AddScoped<IObtenirEnumsSvc, ObtenirEnumsSvc>();
        services.AddScoped<IObtenirRepresentantsSvc, ObtenirRepresentantsSvc>();

        services.AddScoped<ISessioInfoService, SessioInfoService>();
        services.AddHttpContextAccessor();
        services.AddLocalization();
        services.AddLogging();

        services.AddMediatR(c => c.RegisterServicesFromAssemblies(typeof(HostingExtensions).Assembly, pluginAssembly));
        services.AddAutoMapper(pluginAssembly);
        services.AddValidatorsFromAssembly(pluginAssembly, includeInternalTypes: true);

        foreach (var facade in pluginAssembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.Name.EndsWith("Facade")))
        {
            var contract = facade.GetInterface("I" + facade.Name);
            if (contract != null)
                services.AddScoped(contract, facade);
        }

        return services;
    }
}
