/*
 * Base class for the representative tests. Each instance registers the host's services over a new
 * SQLite file, configures the session company, creates the schema, seeds lookup rows, and deletes
 * the file on dispose. Seed and Stored write and read Representant rows, each through a
 * short-lived context from the factory. RenderForm renders the form, and the other static helpers
 * then find and drive its elements by their name attributes. Every registration comes before the
 * constructor's first Db() call, which resolves services from the same container.
 */
using Xunit;
using System.Reflection;
using AngleSharp.Dom;
using Bunit;
using MediatR;
using Microsoft.AspNetCore.Components;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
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
using MyApp.BlazorComponents;
using MyApp.Common.Wrapper;
using MyApp.Common.Enums;
using MyApp.Domain.Entities;
using MyApp.Hosting;
using MyApp.Infrastructure.Data;
using MyApp.Representants.StdFormPlugin;
using MyApp.Representants.StdFormPlugin.Components;
using MyApp.Representants.StdFormPlugin.Data.Requests;
using MyApp.Representants.StdFormPlugin.Data.Responses;
using MyApp.Representants.StdFormPlugin.Data.ViewControllers;
using MyApp.Representants.StdFormPlugin.Facades;

namespace MyApp.Representants.Tests;

/// <summary>
/// The host's part for one test: the services of AddMyAppHost over a SQLite file of its own, the
/// session's company 1, a few lookup rows, and the form rendered as the example host renders it.
/// </summary>
public abstract class FormTestContext : BunitContext
{
    /// <summary>
    /// The "N" format gives 32 hex digits with no hyphens, so every test instance has its own
    /// database file and no test sees another's rows.
    /// </summary>
    private readonly string _file = Path.Combine(Path.GetTempPath(), $"representants-{Guid.NewGuid():N}.db");

    protected FormTestContext()
    {
        // The plug-in assembly passed here is the one whose handlers, mappers, validators and
        // *Facade classes AddMyAppHost scans.
        Services.AddMyAppHost($"Data Source={_file}", typeof(PluginExtensions).Assembly);
        // This is registered after AddMyAppHost, so resolving a single IConfiguration gives this
        // in-memory one.
        Services.AddSingleton<IConfiguration>(new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string> { ["Sessio:CodiEmpresa"] = "1" }).Build());
        // Save is already built by its property initializer, which runs before this constructor
        // body. Only the modify request gets this behavior, and it passes straight through until a
        // test replaces Until.
        Services.AddSingleton<IPipelineBehavior<ModificarRepresentantReq, Result<ModificarRepresentantRes>>>(Save);
        using var db = Db();
        // EnsureCreated builds the tables from the model on the empty file, so nothing else
        // prepares the schema.
        db.Database.EnsureCreated();
        // The lookup projections are stored directly as entities. The later tests expect these
        // exact rows, for example two countries in the country list.
        db.AddRange(new PaisMinimalRes { CodiPais = "ES", NomPais = "Espanya" }, new PaisMinimalRes { CodiPais = "FR", NomPais = "França" },
            new IdiomaMinimalRes { CodiIdioma = "CAT", NomIdioma = "Català" },
            new FormaPagoMinimalRes { CodiFormaPago = "CO", NomFormaPago = "Comptat" },
            new BancMinimalRes { CodiBanc = "0081", NomBanc = "Sabadell", BicSepa = "BSABESBBXXX" },
            new BancMinimalRes { CodiBanc = "2100", NomBanc = "CaixaBank", BicSepa = "CAIXESBBXXX" },
            new TipusIvaMinimalRes { CodiTipusIva = 1, NomIva = "General" },
            new ModalitatIvaMinimalRes { CodiModalitatIva = 1, Descripcio = "Règim general" },
            new SiiIdTypeMinimalRes { CodiSiiIdType = "02", NomSiiIdType = "NIF-IVA" });
        // Accounts and company banks are seeded for companies 1 and 2. Tests can then see that
        // only the session company's rows are listed. For example, company 1 gets account
        // 62300000001.
        foreach (var empresa in new[] { 1, 2 })
        {
            // CodiEmpresa is set by name through the change tracker, not as a property of the row
            // object.
            Add(db, empresa, new CompteMinimalRes { CodiCompte = $"6230000000{empresa}", NomCompte = $"Comissions {empresa}" });
            Add(db, empresa, new BancEmpreMinimalRes { CodiBancEmpresa = 1, NomBanc = $"Banc empresa {empresa}" });
        }
        // This adds company 1's parameter under the controller's own key with value "S". The SII
        // tests later update or delete it.
        Add(db, 1, new ParametreMinimalRes { Valor = "S" }).Property("CodiParametre").CurrentValue = RepresentantFormViewController.CodiParametreModulSII;
        db.SaveChanges();
    }

    /// <summary>Holds each save of a stored record until <see cref="Until"/> completes, to see the form while it saves.</summary>
    protected sealed class HeldSave : IPipelineBehavior<ModificarRepresentantReq, Result<ModificarRepresentantRes>>
    {
        /// <summary>
        /// The default is a completed task, so await returns at once. A test swaps in an unfinished
        /// task before it presses Guardar.
        /// </summary>
        public Task Until { get; set; } = Task.CompletedTask;

        public async Task<Result<ModificarRepresentantRes>> Handle(ModificarRepresentantReq request, RequestHandlerDelegate<Result<ModificarRepresentantRes>> next, CancellationToken cancellationToken)
        {
            // The rest of the pipeline, including the handler's write, starts only once Until
            // completes. The instance is a singleton, so the hold applies to every later save in
            // that test.
            await Until;
            return await next();
        }
    }

    protected HeldSave Save { get; } = new();

    /// <summary>
    /// The entry is returned so the caller can set further properties, as the parameter row does
    /// with its key.
    /// </summary>
    private static Microsoft.EntityFrameworkCore.ChangeTracking.EntityEntry Add(MyAppDbContext db, int empresa, object row)
    {
        var entry = db.Add(row);
        entry.Property("CodiEmpresa").CurrentValue = empresa;
        return entry;
    }

    /// <summary>
    /// Each call gives a new context that the caller disposes. Reads therefore come from the
    /// database and not from tracked state.
    /// </summary>
    protected MyAppDbContext Db() => Services.GetRequiredService<IDbContextFactory<MyAppDbContext>>().CreateDbContext();

    protected IRepresentantFormFacade Facade => Services.GetRequiredService<IRepresentantFormFacade>();

    protected NavigationManager Nav => Services.GetRequiredService<NavigationManager>();

    /// <summary>A stored representative of the company with every lookup set (country FR).</summary>
    protected Representant Seed(int empresa, int codi, string paisBanc = "ES")
    {
        // The lookups point at seeded rows: company empresa's account, bank 2100 (CaixaBank) and
        // company bank 1. Passing paisBanc "FR" gives a record that uses the foreign bank fields.
        var r = new Representant
        {
            Id = Guid.NewGuid(), CodiEmpresa = empresa, CodiRepresentant = codi, NomFiscal = $"Rep {codi}",
            CodiPais = "FR", CodiIdioma = "CAT", CodiFormaPago = "CO", CodiTipusIva = 1, CodiModalitatIva = 1,
            CodiBancPrevist = 1, CodiCompteComptable = $"6230000000{empresa}", CodiCompteComisio = $"6230000000{empresa}",
            CodiSiiIdType = "02", CodiBanc = "2100", CodiPaisBanc = paisBanc, CodiClasseRepresentant = ClasseTercerEnum.Comunitari,
        };
        using var db = Db();
        db.Add(r);
        db.SaveChanges();
        return r;
    }

    protected List<Representant> Stored()
    {
        using var db = Db();
        // Rows are ordered by company, then code, so tests can compare them with ordered lists.
        return db.Representants.OrderBy(r => r.CodiEmpresa).ThenBy(r => r.CodiRepresentant).ToList();
    }

    /// <summary>What the example host does: start the plug-in's extensions, resolve the registered
    /// form and render it with Id and Clonar; returns once the form has finished loading.</summary>
    protected IRenderedComponent<DynamicComponent> RenderForm(Guid? id = null, bool clonar = false)
    {
        new PluginExtensions().InitCBComponentInstances();
        // Navigating here first lets a test see that closing the form has moved Nav.Uri back to
        // BaseUri.
        Nav.NavigateTo("representants_form");
        // An Id of null gives a new record. An Id with Clonar true gives a copy of that record as
        // new.
        var cut = Render<DynamicComponent>(p => p
            .Add(d => d.Type, ClassEntityRegister.Find("StdForm.RepresentantForm").Type)
            .Add(d => d.Parameters, new Dictionary<string, object> { ["Id"] = id, ["Clonar"] = clonar }));
        // Controller is non-public on RepresentantFormBase, so it is read by reflection on the
        // component that DynamicComponent rendered.
        var controller = typeof(RepresentantFormBase).GetProperty("Controller", BindingFlags.NonPublic | BindingFlags.Instance);
        // WaitForState checks again after each render. The pattern fails while Controller is null
        // as well as while it is loading.
        cut.WaitForState(() => controller.GetValue(cut.Instance.Instance) is RepresentantFormViewController { IsLoadingForm: false });
        return cut;
    }

    protected static string Title(IRenderedComponent<DynamicComponent> cut) => cut.Find(".page-toolbar-title").TextContent;

    /// <summary>
    /// A combo or selector shows its choice as text in an inner span, for example "FR França".
    /// </summary>
    protected static string Shown(IRenderedComponent<DynamicComponent> cut, string name) => cut.Find($"[name={name}] span").TextContent.Trim();

    protected static string Value(IRenderedComponent<DynamicComponent> cut, string name) => cut.Find($"[name={name}]").GetAttribute("value");

    /// <summary>
    /// Change raises the element's change event with the value, as typing and leaving the field
    /// would.
    /// </summary>
    protected static void Type(IRenderedComponent<DynamicComponent> cut, string name, string value) => cut.Find($"[name={name}]").Change(value);

    protected static void Press(IRenderedComponent<DynamicComponent> cut, string button) => cut.Find($"button[name='{button}']").Click();

    /// <summary>Opens a combo or account selector, reads its list and closes it again.</summary>
    protected static List<string> Items(IRenderedComponent<DynamicComponent> cut, string name)
    {
        // The first click opens the list and the second closes it again, so a later Pick starts
        // from a closed control.
        cut.Find($"[name={name}] > button").Click();
        var items = cut.FindAll($"[name={name}] li").Select(li => li.TextContent).ToList();
        cut.Find($"[name={name}] > button").Click();
        return items;
    }

    protected static void Pick(IRenderedComponent<DynamicComponent> cut, string name, string item)
    {
        cut.Find($"[name={name}] > button").Click();
        // First throws when no item's text equals item exactly.
        cut.FindAll($"[name={name}] li").First(li => li.TextContent == item).Click();
    }

    /// <summary>
    /// This gives null when no popup is open and throws if more than one is.
    /// </summary>
    protected static IElement Popup(IRenderedComponent<DynamicComponent> cut) => cut.FindAll(".message-popup").SingleOrDefault();

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Pooled connections keep the SQLite file open. Clearing them lets File.Delete remove the
        // file after base disposal has released the contexts.
        SqliteConnection.ClearAllPools();
        File.Delete(_file);
    }
}
