// Stand-in for the ERP's shared plug-in libraries: translation marker, primary-key request, navigation and plug-in abstractions.
namespace MyApp.Representants.StdSharedPlugin.App.Translations
{
    public class RepresentantsTranslation { }
}

namespace MyApp.Representants.StdSharedPlugin.Data.Requests
{
    public record RepresentantPkeysReq
    {
        public int CodiEmpresa { get; init; }
        public int CodiRepresentant { get; init; }
    }
}

namespace MyApp.NavigationPlugin.Abstractions
{
    public interface INavigationPlugin
    {
        Task<IReadOnlyList<NavigationItem>> GetNavigationItemsAsync();
    }

    public record NavigationItem(string Section, int Order, string Text, string Href, string HtmlFragment);
}

namespace MyApp.Representants.Facade.StdForm.PluginShared.Abstractions
{
    public interface IPluginExtensions
    {
        void InitCBComponentInstances();
    }
}
