using MyApp.BlazorComponents;
using MyApp.CBComponents;
using MyApp.Representants.StdFormPlugin.Data.Models;
using MyApp.Representants.StdFormPlugin.Data.ViewControllers;

namespace MyApp.Representants.StdFormPlugin.Components;

public partial class RepresentantForm : RepresentantFormBase
{
}
