/*
 * Builds the representative edit form's markup in code by writing directly to the Blazor render
 * tree. The form has a FluentValidation validator followed by a single on-demand tab page. That
 * page holds a General group and four collapsible groups: address, conditions, banks and
 * observations. Each builder method opens components and hands the next level down as a
 * RenderFragment delegate, so the tree is produced lazily as each parent renders its content. The
 * active tab index and group expansion come from the shared Controller, and editors read and write
 * Controller.EditModel.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Forms;
using MyApp.BlazorComponents;
using MyApp.Representants.StdFormPlugin.Data.Models;
using DevExpress.Blazor;
using Blazored.FluentValidation;


namespace MyApp.Representants.StdFormPlugin.Components
{
    public partial class RepresentantForm: RepresentantFormBase
    {
        /// <summary>
        /// Writes the top of the edit form's content. The validator comes first so it is present
        /// inside the form alongside the tab container. Every sequence number passed to the builder
        /// must stay a unique, unchanging constant so that Blazor's diff can match frames between
        /// renders.
        /// </summary>
        private void BuildEditFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FluentValidationValidator>(80);
            // With assembly scanning disabled, the validator component does not search loaded
            // assemblies for a matching validator type.
            builder.AddComponentParameter(81, "DisableAssemblyScanning", true);
            builder.CloseComponent();
            builder.AddMarkupContent(82, "\r\n\r\n                ");
            builder.OpenComponent<DxFormLayoutTabPages>(83);
            builder.AddComponentParameter(84, "RenderMode", TabsRenderMode.OnDemand);
            // Value and change callback form a two-way binding: the tab container shows
            // Controller.ActiveTabIndex, and a user's tab switch is written back through
            // SetActiveTabIndex, so the selection survives re-renders.
            builder.AddComponentParameter(85, "ActiveTabIndex", Controller.ActiveTabIndex);
            builder.AddComponentParameter(86, "ActiveTabIndexChanged", EventCallback.Factory.Create<int>(this, SetActiveTabIndex));
            // The tab pages are passed as a method group cast to RenderFragment, so BuildTabPages
            // only runs when the tab container renders its children.
            builder.AddAttribute(87, "ChildContent", (RenderFragment)BuildTabPages);
            builder.CloseComponent();
        }

        /// <summary>
        /// Stores the index the tab container reports; the next render passes it back in as
        /// ActiveTabIndex.
        /// </summary>
        private void SetActiveTabIndex(int value) => Controller.ActiveTabIndex = value;

        /// <summary>
        /// Only one tab page is emitted, captioned through Controller.BuscarTrad, and its body is
        /// deferred to BuildFormTabContent.
        /// </summary>
        private void BuildTabPages(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DxFormLayoutTabPage>(88);
            builder.AddComponentParameter(89, "Caption", Controller.BuscarTrad("Formulari"));
            builder.AddAttribute(90, "ChildContent", (RenderFragment)BuildFormTabContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Stacks five groups vertically, each with ColSpanMd 12 so it takes the full row width on
        /// medium screens. The four groups after General share the same expand button position and
        /// slide animation, and all read their expanded state from the single
        /// Controller.ExpandGroups flag. Toggling that flag therefore opens or closes all of them
        /// together on the next render.
        /// </summary>
        private void BuildFormTabContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DxFormLayoutGroup>(91);
            builder.AddComponentParameter(92, "ColSpanMd", 12);
            // The General group uses a custom header template instead of a Caption, and it
            // supplies its fields through Items rather than ChildContent.
            builder.AddAttribute(93, "HeaderTemplate", (RenderFragment<IFormLayoutGroupInfo>)BuildGeneralHeader);
            builder.AddAttribute(98, "Items", (RenderFragment)BuildGeneralItems);
            builder.CloseComponent();
            builder.AddMarkupContent(297, "\r\n\r\n                         ");
            builder.OpenComponent<DxFormLayoutGroup>(298);
            builder.AddComponentParameter(299, "ColSpanMd", 12);
            builder.AddComponentParameter(300, "Caption", Controller.BuscarTrad("Adreça"));
            builder.AddComponentParameter(301, "ExpandButtonDisplayMode", GroupExpandButtonDisplayMode.Start);
            builder.AddComponentParameter(302, "AnimationType", LayoutAnimationType.Slide);
            builder.AddComponentParameter(303, "Expanded", Controller.ExpandGroups);
            builder.AddAttribute(304, "Items", (RenderFragment)BuildAddressGroupItems);
            builder.CloseComponent();
            builder.AddMarkupContent(406, "\r\n\r\n                        ");
            builder.OpenComponent<DxFormLayoutGroup>(407);
            builder.AddComponentParameter(408, "ColSpanMd", 12);
            // These captions are literal strings, not passed through Controller.BuscarTrad, so
            // they appear as written whatever translation the other captions get.
            builder.AddComponentParameter(409, "Caption", "Condicions");
            builder.AddComponentParameter(410, "ExpandButtonDisplayMode", GroupExpandButtonDisplayMode.Start);
            builder.AddComponentParameter(411, "AnimationType", LayoutAnimationType.Slide);
            builder.AddComponentParameter(412, "Expanded", Controller.ExpandGroups);
            builder.AddAttribute(413, "ChildContent", (RenderFragment)BuildConditionsGroupContent);
            builder.CloseComponent();
            builder.AddMarkupContent(515, "\r\n\r\n                        ");
            builder.OpenComponent<DxFormLayoutGroup>(516);
            builder.AddComponentParameter(517, "ColSpanMd", 12);
            builder.AddComponentParameter(518, "Caption", "Bancs-Sepa");
            builder.AddComponentParameter(519, "ExpandButtonDisplayMode", GroupExpandButtonDisplayMode.Start);
            builder.AddComponentParameter(520, "AnimationType", LayoutAnimationType.Slide);
            builder.AddComponentParameter(521, "Expanded", Controller.ExpandGroups);
            builder.AddAttribute(522, "ChildContent", (RenderFragment)BuildBanksGroupContent);
            builder.CloseComponent();
            builder.AddMarkupContent(702, "\r\n\r\n\r\n                        ");
            builder.OpenComponent<DxFormLayoutGroup>(703);
            builder.AddComponentParameter(704, "ColSpanMd", 12);
            builder.AddComponentParameter(705, "Caption", "Observacions");
            builder.AddComponentParameter(706, "ExpandButtonDisplayMode", GroupExpandButtonDisplayMode.Start);
            builder.AddComponentParameter(707, "AnimationType", LayoutAnimationType.Slide);
            builder.AddComponentParameter(708, "Expanded", Controller.ExpandGroups);
            // The observations group's body comes from RenderInformacioObservacionsDetalls.
            builder.AddAttribute(709, "ChildContent", (RenderFragment)RenderInformacioObservacionsDetalls);
            builder.CloseComponent();
        }

        /// <summary>
        /// The group info context is not used. The header is a padded div with a bottom border that
        /// wraps the translated "General" label in emphasis.
        /// </summary>
        private RenderFragment BuildGeneralHeader(IFormLayoutGroupInfo context) => builder =>
        {
            builder.OpenElement(94, "div");
            builder.AddAttribute(95, "class", "p-2 border-bottom");
            builder.OpenElement(96, "em");
            builder.AddContent(97, Controller.BuscarTrad("General"));
            builder.CloseElement();
            builder.CloseElement();
        };

        /// <summary>
        /// Lays out the General fields on a 12-column grid, and each row's ColSpanMd values add up
        /// to 12. For example, Codi 2 + Nom 2 + Raó social 2 + an empty 6 = 12. Empty caption-less
        /// items pad rows so the next field starts on a new line. Items with the required-caption
        /// class only get a caption style here; the rule itself is not enforced in this method.
        /// </summary>
        private void BuildGeneralItems(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AdsFormLayoutItem>(99);
            builder.AddComponentParameter(100, "Caption", Controller.BuscarTrad("Codi"));
            builder.AddComponentParameter(101, "ColSpanMd", 2);
            builder.AddAttribute(102, "ChildContent", (RenderFragment<object>)BuildCodiEditor);
            builder.CloseComponent();
            builder.AddMarkupContent(111, "\r\n\r\n                                ");
            builder.OpenComponent<AdsFormLayoutItem>(112);
            builder.AddComponentParameter(113, "Caption", Controller.BuscarTrad("Nom"));
            builder.AddComponentParameter(114, "ColSpanMd", 2);
            builder.AddComponentParameter(115, "CaptionCssClass", "required-caption");
            builder.AddAttribute(116, "ChildContent", (RenderFragment<object>)BuildNomFiscalEditor);
            builder.CloseComponent();
            builder.AddMarkupContent(123, "\r\n\r\n                                ");
            builder.OpenComponent<AdsFormLayoutItem>(124);
            builder.AddComponentParameter(125, "Caption", Controller.BuscarTrad("Raó social"));
            builder.AddComponentParameter(126, "ColSpanMd", 2);
            builder.AddAttribute(127, "ChildContent", (RenderFragment<object>)RaoSocialEditor);
            builder.CloseComponent();
            builder.AddMarkupContent(134, "\r\n\r\n                                ");
            builder.OpenComponent<AdsFormLayoutItem>(135);
            // Caption-less spacer that fills the rest of the first row, so País starts a new one.
            builder.AddComponentParameter(136, "ColSpanMd", 6);
            builder.CloseComponent();
            builder.AddMarkupContent(137, "\r\n\r\n                                ");
            builder.OpenComponent<AdsFormLayoutItem>(138);
            builder.AddComponentParameter(139, "Caption", Controller.BuscarTrad("País"));
            builder.AddComponentParameter(140, "ColSpanMd", 2);
            builder.AddComponentParameter(141, "CaptionCssClass", "required-caption");
            builder.AddAttribute(142, "ChildContent", (RenderFragment<object>)PaisEditor);
            builder.CloseComponent();
            builder.AddMarkupContent(161, "\r\n\r\n                                ");
            builder.OpenComponent<AdsFormLayoutItem>(162);
            builder.AddComponentParameter(163, "Caption", Controller.BuscarTrad("Classe id."));
            builder.AddComponentParameter(164, "ColSpanMd", 2);
            builder.AddAttribute(165, "ChildContent", (RenderFragment<object>)ClasseEditor);
            builder.CloseComponent();
            builder.AddMarkupContent(175, "\r\n\r\n                                ");
            builder.OpenComponent<AdsFormLayoutItem>(176);
            builder.AddComponentParameter(177, "Caption", Controller.BuscarTrad("NIF/CIF"));
            builder.AddComponentParameter(178, "ColSpanMd", 2);
            builder.AddAttribute(179, "ChildContent", (RenderFragment<object>)NifEditor);
            builder.CloseComponent();
            // The SII identifier only appears when the controller enables that module. Both
            // branches fill the same 6 columns after NIF: SII 3 + blank 3, or a single blank 6.
            // Compta therefore always starts a new row. The two branches use distinct sequence
            // numbers, so switching the flag replaces the items instead of patching one into the
            // other.
            if (Controller.GetMostrarModulSII())
            {
                builder.OpenComponent<AdsFormLayoutItem>(189);
                builder.AddComponentParameter(190, "Caption", Controller.BuscarTrad("SII id."));
                builder.AddComponentParameter(191, "ColSpanMd", 3);
                builder.AddComponentParameter(192, "CaptionCssClass", "required-caption");
                builder.AddAttribute(193, "ChildContent", (RenderFragment<object>)SiiIdTypeEditor);
                builder.CloseComponent();
                builder.AddMarkupContent(211, "\r\n                                    ");
                builder.OpenComponent<AdsFormLayoutItem>(212);
                builder.AddComponentParameter(213, "Caption", "");
                builder.AddComponentParameter(214, "ColSpanMd", 3);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<AdsFormLayoutItem>(215);
                builder.AddComponentParameter(216, "Caption", "");
                builder.AddComponentParameter(217, "ColSpanMd", 6);
                builder.CloseComponent();
            }
            builder.OpenComponent<AdsFormLayoutItem>(218);
            builder.AddComponentParameter(219, "Caption", Controller.BuscarTrad("Compta"));
            builder.AddComponentParameter(220, "ColSpanMd", 4);
            builder.AddAttribute(221, "ChildContent", (RenderFragment<object>)CompteComptableEditor);
            builder.CloseComponent();
            builder.AddMarkupContent(229, "\r\n\r\n                                ");
            // Spacer of 8 beside the 4-wide account field, completing a 12-column row so the
            // commission account sits on its own line.
            builder.OpenComponent<AdsFormLayoutItem>(230);
            builder.AddComponentParameter(231, "Caption", "");
            builder.AddComponentParameter(232, "ColSpanMd", 8);
            builder.CloseComponent();
            builder.AddMarkupContent(233, "\r\n\r\n                                ");
            builder.OpenComponent<AdsFormLayoutItem>(234);
            builder.AddComponentParameter(235, "Caption", Controller.BuscarTrad("Compta comis."));
            builder.AddComponentParameter(236, "ColSpanMd", 4);
            builder.AddComponentParameter(237, "CaptionCssClass", "required-caption");
            builder.AddAttribute(238, "ChildContent", (RenderFragment<object>)CompteComisioEditor);
            builder.CloseComponent();
            builder.AddMarkupContent(246, "\r\n\r\n                                ");
            builder.OpenComponent<AdsFormLayoutItem>(247);
            builder.AddComponentParameter(248, "Caption", "");
            builder.AddComponentParameter(249, "ColSpanMd", 8);
            builder.CloseComponent();
            builder.AddMarkupContent(250, "\r\n\r\n                                ");
            // The last row is Tipus d'IVA 2 + % comis. 1 + % IRPF 1, using 4 of the 12 columns
            // with no trailing spacer.
            builder.OpenComponent<AdsFormLayoutItem>(251);
            builder.AddComponentParameter(252, "Caption", Controller.BuscarTrad("Tipus d'IVA"));
            builder.AddComponentParameter(253, "ColSpanMd", 2);
            builder.AddComponentParameter(254, "CaptionCssClass", "required-caption");
            builder.AddAttribute(255, "ChildContent", (RenderFragment<object>)TipusIvaEditor);
            builder.CloseComponent();
            builder.AddMarkupContent(273, "\r\n\r\n                                ");
            builder.OpenComponent<AdsFormLayoutItem>(274);
            builder.AddComponentParameter(275, "Caption", Controller.BuscarTrad("% comis."));
            builder.AddComponentParameter(276, "ColSpanMd", 1);
            builder.AddAttribute(277, "ChildContent", (RenderFragment<object>)BuildCommissionPercentEditor);
            builder.CloseComponent();
            builder.AddMarkupContent(285, "\r\n\r\n                                ");
            builder.OpenComponent<AdsFormLayoutItem>(286);
            builder.AddComponentParameter(287, "Caption", Controller.BuscarTrad("% IRPF"));
            builder.AddComponentParameter(288, "ColSpanMd", 1);
            builder.AddAttribute(289, "ChildContent", (RenderFragment<object>)BuildIrpfPercentEditor);
            builder.CloseComponent();
        }

        /// <summary>
        /// Integer editor bound two-way to EditModel.CodiRepresentant through Value, ValueChanged
        /// and ValueExpression. The expression tells the edit context which field this is, so
        /// validation messages for the code attach to this editor.
        /// </summary>
        private RenderFragment BuildCodiEditor(object context) => builder =>
        {
            builder.OpenComponent<AdsSpinEdit<int>>(103);
            builder.AddComponentParameter(104, "name", "codi_spinedit");
            // The d7 format pads to seven digits when displayed; a code of 42 shows as 0000042.
            builder.AddComponentParameter(105, "DisplayFormat", "d7");
            builder.AddComponentParameter(106, "ShowSpinButtons", true);
            // The code's read-only state has its own controller check, separate from the
            // whole-form read-only flag used by the name editor.
            builder.AddComponentParameter(107, "ReadOnly", Controller.GetIsCodiReadOnly());
            builder.AddComponentParameter(108, "Value", Controller.EditModel.CodiRepresentant);
            builder.AddComponentParameter(109, "ValueChanged", EventCallback.Factory.Create<int>(this, value => Controller.EditModel.CodiRepresentant = value));
            builder.AddComponentParameter(110, "ValueExpression", (Expression<Func<int>>)(() => Controller.EditModel.CodiRepresentant));
            builder.CloseComponent();
        };

        /// <summary>
        /// Text box bound two-way to EditModel.NomFiscal; each TextChanged assigns the new string
        /// straight into the model. It becomes read-only when the controller reports the whole form
        /// as read-only.
        /// </summary>
        private RenderFragment BuildNomFiscalEditor(object context) => builder =>
        {
            builder.OpenComponent<AdsTextBox>(117);
            builder.AddComponentParameter(118, "name", "nomfiscal_textbox");
            builder.AddComponentParameter(119, "ReadOnly", Controller.GetIsFormReadOnly());
            builder.AddComponentParameter(120, "Text", Controller.EditModel.NomFiscal);
            builder.AddComponentParameter(121, "TextChanged", EventCallback.Factory.Create<string>(this, value => Controller.EditModel.NomFiscal = value));
            // The expression identifies NomFiscal to the edit context, so the validator's messages
            // for that property are linked to this text box.
            builder.AddComponentParameter(122, "TextExpression", (Expression<Func<string>>)(() => Controller.EditModel.NomFiscal));
            builder.CloseComponent();
        };
    }

}
