/*
 * Holds the form's editable values as settable properties: nullable decimal codes, a nullable byte
 * code, a string name and integer fields. It also declares RepresentantForm as a partial class
 * deriving from RepresentantFormBase.
 */
using Microsoft.AspNetCore.Components;
using MyApp.BlazorComponents;
using MediatR;
using DevExpress.Blazor;

namespace MyApp.Representants.StdFormPlugin.Components
{
    public class RepresentantFormEditModel
    {
        public decimal? Codi { get; set; }
        public decimal? TerCodi { get; set; }
        public int TerNom { get; set; }
        public decimal? CarCodi { get; set; }
        public int CarNom { get; set; }
        /// <summary>
        /// Being a nullable byte, this code is either null or in the range 0 to 255.
        /// </summary>
        public byte? TarCodi { get; set; }
        public string TarNom { get; set; }
        public int Obs { get; set; }
    }

    public partial class RepresentantForm : RepresentantFormBase
    {
    }
}
