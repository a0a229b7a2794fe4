/*
 * Builds and runs a web app around the plug-in assembly. Before Build it registers Razor
 * components with interactive server rendering, the host services for the "MyApp" connection
 * string, and each concrete INavigationPlugin class in the assembly. After Build it creates and
 * seeds the database. It then creates each IPluginExtensions class and calls
 * InitCBComponentInstances, and only after that maps the pipeline and blocks in Run. The type list
 * is read once and serves both scans.
 */
using System.Text.Json;
using Microsoft.EntityFrameworkCore;
using MyApp.Hosting;
using MyApp.Infrastructure.Data;
using MyApp.NavigationPlugin.Abstractions;
using MyApp.Representants.Example.Components;
using MyApp.Representants.Facade.StdForm.PluginShared.Abstractions;
using MyApp.Representants.StdFormPlugin;

// A short host that does what the ERP's host does for this plug-in: registers its services,
// creates and seeds the database, starts its extensions and lists its navigation entries.
var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
var pluginAssembly = typeof(PluginExtensions).Assembly;

builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddMyAppHost(builder.Configuration.GetConnectionString("MyApp"), pluginAssembly);
var pluginTypes = pluginAssembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract).ToList();
foreach (var type in pluginTypes.Where(typeof(INavigationPlugin).IsAssignableFrom))
    builder.Services.AddSingleton(typeof(INavigationPlugin), type);

var app = builder.Build();

await using (var db = await app.Services.GetRequiredService<IDbContextFactory<MyAppDbContext>>().CreateDbContextAsync())
{
    // EnsureCreatedAsync returns true only when it has just created the database, so seeding runs
    // once and an existing database is left as it is.
    if (await db.Database.EnsureCreatedAsync())
    {
        using var seed = JsonDocument.Parse(File.ReadAllText(Path.Combine(app.Environment.ContentRootPath, "seed.json")));
        foreach (var table in seed.RootElement.EnumerateObject())
            foreach (var row in table.Value.EnumerateArray())
            {
                var columns = row.EnumerateObject().ToList();
                // Numbers become Int32 and every other value goes through GetString, so seed
                // values must be integers, strings or null.
                var values = columns.Select(c => c.Value.ValueKind == JsonValueKind.Number ? (object)c.Value.GetInt32() : c.Value.GetString()).ToArray();
                // Three columns give "{0}, {1}, {2}", which ExecuteSqlRawAsync binds to the values
                // in order.
                var placeholders = string.Join(", ", columns.Select((_, i) => $"{{{i}}}"));
#pragma warning disable EF1002 // table and column names come from the seed file; the values are parameters
                await db.Database.ExecuteSqlRawAsync($"INSERT INTO \"{table.Name}\" ({string.Join(", ", columns.Select(c => $"\"{c.Name}\""))}) VALUES ({placeholders})", values);
#pragma warning restore EF1002
            }
    }
}

foreach (var type in pluginTypes.Where(typeof(IPluginExtensions).IsAssignableFrom))
    ((IPluginExtensions)Activator.CreateInstance(type)).InitCBComponentInstances();

app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();
