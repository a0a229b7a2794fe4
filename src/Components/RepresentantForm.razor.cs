using MyApp.Representants.StdFormPlugin.Data.Models;

namespace MyApp.Representants.StdFormPlugin.Components;

public partial class RepresentantForm : RepresentantFormBase
{
}
