/*
 * Supplies one fixed navigation entry, the representants form under "TERCERS". The list is built
 * once in the constructor and handed back on every request.
 */
using MyApp.NavigationPlugin.Abstractions;

namespace MyApp.Representants.StdFormPlugin;

public sealed class HtmlFragmentNavigationPlugin : INavigationPlugin
{
    private readonly IReadOnlyList<NavigationItem> _navigationItems;

    public HtmlFragmentNavigationPlugin()
    {
        _navigationItems = [new("TERCERS", 0, "Representants form", "representants_form", String.Empty)];
    }

    /// <summary>
    /// Wraps the stored list in an already completed task, so each call returns the same list
    /// instance without doing any asynchronous work.
    /// </summary>
    public Task<IReadOnlyList<NavigationItem>> GetNavigationItemsAsync() => Task.FromResult(_navigationItems);
}
