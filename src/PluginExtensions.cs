/*
 * Registers the RepresentantForm component type under the name "StdForm.RepresentantForm", so that
 * code resolving components through ClassEntityRegister can find it by that key.
 */
using MyApp.BlazorComponents;
using MyApp.Representants.Facade.StdForm.PluginShared.Abstractions;
using MyApp.Representants.StdFormPlugin.Components;

namespace MyApp.Representants.StdFormPlugin
{
    public class PluginExtensions : IPluginExtensions
    {
        public void InitCBComponentInstances()
        {
            ClassEntityRegister
                .Register(new ClassEntityEntry("StdForm.RepresentantForm", typeof(RepresentantForm)));
        }
    }
}
