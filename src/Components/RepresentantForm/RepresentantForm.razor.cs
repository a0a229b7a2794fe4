using Microsoft.AspNetCore.Components;
using MyApp.BlazorComponents;
using MyApp.Representants.StdFormPlugin.Components.RepresentantForm;
using MyApp.Representants.Facade.StdForm.PluginShared.Contracts.Dtos.Commands;
using MyApp.Representants.Facade.StdForm.PluginShared.Contracts.Queries;
using MyApp.Representants.Facade.StdForm.PluginShared.Contracts.RepresentantSchema.Dtos.Components;
using MediatR;
using MyApp.Domain.Representants.StdForm.Entities;
using MyApp.Representants.StdFormPlugin.Pages.Representants;
using DevExpress.Blazor;
using MyApp.Databind.Hosting.Services.Abstractions;
using MyApp.Databind;
using MyApp.BlazorComponents.Services.Info;
using MyApp.BlazorComponents.Services;
using MyApp.StdForm.PluginShared.Contracts.RepresentantSchema.Dtos.Components;

namespace MyApp.Representants.StdFormPlugin.Components.RepresentantForm
{
    /// <summary>
    /// Edit model for a representative record. Codes are nullable so an empty or new record can
    /// have no value yet; the int name and note fields hold zero when unset.
    /// </summary>
    public class RepresentantFormEditModel
    {
        public decimal? Codi { get; set; }
        public decimal? TerCodi { get; set; }
        public int TerNom { get; set; }
        public decimal? CarCodi { get; set; }
        public int CarNom { get; set; }
        /// <summary>
        /// The rate code is a byte, so it only holds values from 0 to 255.
        /// </summary>
        public byte? TarCodi { get; set; }
        public string TarNom { get; set; }
        public int Obs { get; set; }
    }

    public partial class RepresentantForm : AdsDataRecordDetailBase
    {
    }
}
