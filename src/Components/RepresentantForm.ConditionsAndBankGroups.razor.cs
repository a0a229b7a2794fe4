/*
 * Builds Blazor render fragments for the representative form: a mobile text box, an e-mail text
 * box, a "Pagament" group of payment conditions and a "Banc" group. Each editor reads its value
 * from Controller.EditModel when rendered and writes user changes straight back to the same
 * property through an EventCallback. Every editor asks Controller.GetIsFormReadOnly() on each
 * render, so the read-only state follows the controller. Combo boxes pull their lists from
 * controller data sources and tell the controller when their drop-down opens or closes. Captions
 * and headers are passed through Controller.BuscarTrad.
 */
using System;
using System.Linq.Expressions;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MyApp.Application.Features.BancEmpreFeatures.Projections;
using MyApp.Application.Features.FormaPagoFeatures.Projections;
using MyApp.Application.Features.ModalitatIvaFeatures.Projections;
using MyApp.BlazorComponents;
using TypeInference = __Blazor.MyApp.Representants.StdFormPlugin.Components.RepresentantForm.TypeInference;

namespace MyApp.Representants.StdFormPlugin.Components
{
    public partial class RepresentantForm : RepresentantFormBase
    {
        /// <summary>
        /// Returns a fragment for a template that is handed a context object. The text box reads
        /// and writes EditModel.Fax, so typing updates that model property directly.
        /// </summary>
        private RenderFragment CreateMobilControl(object context) => builder =>
        {
            // Blazor diffs the render tree by these sequence numbers, so each call site needs its
            // own fixed literal that rises in source order; computing them or reusing one would
            // disturb how renders are matched.
            builder.OpenComponent<AdsTextBox>(389);
            builder.AddComponentParameter(390, "name", "mobil_textbox");
            // This is evaluated on each render, not once, so a later render picks up a change in
            // the controller's read-only state.
            builder.AddComponentParameter(391, "ReadOnly", Controller.GetIsFormReadOnly());
            builder.AddComponentParameter(392, "Text", Controller.EditModel.Fax);
            // Text, TextChanged and TextExpression form a two-way binding: the callback stores the
            // new string, and the expression lets form validation identify which model field the
            // editor belongs to.
            builder.AddComponentParameter(393, "TextChanged", EventCallback.Factory.Create<string>(this, value => Controller.EditModel.Fax = value));
            builder.AddComponentParameter(394, "TextExpression", (Expression<Func<string>>)(() => Controller.EditModel.Fax));
            builder.CloseComponent();
        };

        /// <summary>
        /// Uses the same binding pattern as the mobile control, but reads and writes
        /// EditModel.Email. Its sequence numbers, 400 to 405, do not overlap the range used by the
        /// mobile control.
        /// </summary>
        private RenderFragment CreateEmailControl(object context) => builder =>
        {
            builder.OpenComponent<AdsTextBox>(400);
            builder.AddComponentParameter(401, "name", "email_textbox");
            builder.AddComponentParameter(402, "ReadOnly", Controller.GetIsFormReadOnly());
            builder.AddComponentParameter(403, "Text", Controller.EditModel.Email);
            builder.AddComponentParameter(404, "TextChanged", EventCallback.Factory.Create<string>(this, value => Controller.EditModel.Email = value));
            builder.AddComponentParameter(405, "TextExpression", (Expression<Func<string>>)(() => Controller.EditModel.Email));
            builder.CloseComponent();
        };

        /// <summary>
        /// Writes one layout group that is seven medium columns wide. The group holds five items of
        /// four columns each: forma de pagament, modalitat IVA, banc previst and the two payment
        /// days. On a medium screen they wrap as rows of three and two.
        /// </summary>
        private void BuildConditionsGroupContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DxFormLayoutGroup>(414);
            builder.AddComponentParameter(415, "ColSpanMd", 7);
            // The header is a padded div with a bottom border around an emphasised caption. This
            // is the same markup that BuildBankHeader produces for the bank group.
            builder.AddAttribute(416, "HeaderTemplate", (RenderFragment<IFormLayoutGroupInfo>)((context) => (__builder8) => {
            __builder8.OpenElement(417, "div");
            __builder8.AddAttribute(418, "class", "p-2 border-bottom");
            __builder8.OpenElement(419, "em");
            __builder8.AddContent(420, Controller.BuscarTrad("Pagament"));
            __builder8.CloseElement();
            __builder8.CloseElement();
            }
            ));
            // All five items are written into one Items fragment. The order of the calls here is
            // the on-screen order.
            builder.AddAttribute(421, "Items", (RenderFragment)((__builder8) => {
                __builder8.OpenComponent<AdsFormLayoutItem>(422);
                // The "required-caption" CSS class only styles the caption; nothing in this method
                // enforces that a value is chosen.
                __builder8.AddComponentParameter(423, "Caption", Controller.BuscarTrad("Forma de pagament"));
                __builder8.AddComponentParameter(424, "ColSpanMd", 4);
                __builder8.AddComponentParameter(425, "CaptionCssClass", "required-caption");
                __builder8.AddAttribute(426, "ChildContent", (RenderFragment<object>)((context) => (__builder9) => {
                    // Both type arguments are FormaPagoMinimalRes, so the list items and the bound
                    // value share one type. The selected object is stored in EditModel.FormaPago
                    // as a whole. The drop-down visibility callback forwards the open or closed
                    // flag to the controller. The "{0} {1}" pattern has two placeholders, matching
                    // the two columns declared in the last fragment.
                    TypeInference.CreateAdsComboBox_9<FormaPagoMinimalRes, FormaPagoMinimalRes>(__builder9, 427, 428, "formapago_combobox", 429, Controller.FormesPagoDataSource, 430, "{0} {1}", 431, EventCallback.Factory.Create<bool>(this, value => Controller.OnDropDownFormaPagoVisibleChangedAsync(value)), 432, Controller.GetIsFormReadOnly(), 433, Controller.EditModel.FormaPago, 434, EventCallback.Factory.Create<FormaPagoMinimalRes>(this, value => Controller.EditModel.FormaPago = value), 435, () => Controller.EditModel.FormaPago, 436, __builder10 => {
                    // The FieldName strings must match property names on FormaPagoMinimalRes; they
                    // are given as text, so renaming those properties will not update them.
                    __builder10.OpenComponent<DxListEditorColumn>(437);
                    __builder10.AddComponentParameter(438, "FieldName", "CodiFormaPago");
                    __builder10.AddComponentParameter(439, "Caption", Controller.BuscarTrad("Codi"));
                    __builder10.CloseComponent();
                    // Only whitespace text is added between the items; it keeps a slot in the
                    // sequence numbering.
                    __builder10.AddMarkupContent(440, "\r\n                                            ");
                    __builder10.OpenComponent<DxListEditorColumn>(441);
                    __builder10.AddComponentParameter(442, "FieldName", "NomFormaPago");
                    __builder10.AddComponentParameter(443, "Caption", Controller.BuscarTrad("Descripció"));
                    __builder10.CloseComponent();
                });
                }));
                __builder8.CloseComponent();
                __builder8.AddMarkupContent(444, "\r\n\r\n                                    ");
                __builder8.OpenComponent<AdsFormLayoutItem>(445);
                __builder8.AddComponentParameter(446, "Caption", Controller.BuscarTrad("Modalitat IVA"));
                __builder8.AddComponentParameter(447, "ColSpanMd", 4);
                __builder8.AddComponentParameter(448, "CaptionCssClass", "required-caption");
                __builder8.AddAttribute(449, "ChildContent", (RenderFragment<object>)((context) => (__builder9) => {
                    // Follows the same pattern for ModalitatIvaMinimalRes, bound to
                    // EditModel.ModalitatIva. Its columns CodiModalitatIva and Descripcio are
                    // again field names given as strings.
                    TypeInference.CreateAdsComboBox_10<ModalitatIvaMinimalRes, ModalitatIvaMinimalRes>(__builder9, 450, 451, "modiva_combobox", 452, Controller.ModIvesDataSource, 453, "{0} {1}", 454, EventCallback.Factory.Create<bool>(this, value => Controller.OnDropDownModalitatIvaVisibleChangedAsync(value)), 455, Controller.GetIsFormReadOnly(), 456, Controller.EditModel.ModalitatIva, 457, EventCallback.Factory.Create<ModalitatIvaMinimalRes>(this, value => Controller.EditModel.ModalitatIva = value), 458, () => Controller.EditModel.ModalitatIva, 459, __builder10 => {
                __builder10.OpenComponent<DxListEditorColumn>(460);
                __builder10.AddComponentParameter(461, "FieldName", "CodiModalitatIva");
                __builder10.AddComponentParameter(462, "Caption", Controller.BuscarTrad("Codi"));
                __builder10.CloseComponent();
                __builder10.AddMarkupContent(463, "\r\n                                            ");
                __builder10.OpenComponent<DxListEditorColumn>(464);
                __builder10.AddComponentParameter(465, "FieldName", "Descripcio");
                __builder10.AddComponentParameter(466, "Caption", Controller.BuscarTrad("Descripció"));
                __builder10.CloseComponent();
            });
                }));
                __builder8.CloseComponent();
                __builder8.AddMarkupContent(467, "\r\n                                    ");
                __builder8.OpenComponent<AdsFormLayoutItem>(468);
                // Unlike the two items above, this item has no required-caption class.
                __builder8.AddComponentParameter(469, "Caption", Controller.BuscarTrad("Banc previst"));
                __builder8.AddComponentParameter(470, "ColSpanMd", 4);
                __builder8.AddAttribute(471, "ChildContent", (RenderFragment<object>)((context) => (__builder9) => {
                    // The bank combo binds BancEmpreMinimalRes to EditModel.BancPrevist. Its list
                    // comes from BancsEmpreDataSource, with columns CodiBancEmpresa and NomBanc.
                    TypeInference.CreateAdsComboBox_11<BancEmpreMinimalRes, BancEmpreMinimalRes>(__builder9, 472, 473, "bancempresa_combobox", 474, Controller.BancsEmpreDataSource, 475, "{0} {1}", 476, EventCallback.Factory.Create<bool>(this, value => Controller.OnDropDownBancEmpreVisibleChangedAsync(value)), 477, Controller.GetIsFormReadOnly(), 478, Controller.EditModel.BancPrevist, 479, EventCallback.Factory.Create<BancEmpreMinimalRes>(this, value => Controller.EditModel.BancPrevist = value), 480, () => Controller.EditModel.BancPrevist, 481, __builder10 => {
                __builder10.OpenComponent<DxListEditorColumn>(482);
                __builder10.AddComponentParameter(483, "FieldName", "CodiBancEmpresa");
                __builder10.AddComponentParameter(484, "Caption", Controller.BuscarTrad("Codi"));
                __builder10.CloseComponent();
                __builder10.AddMarkupContent(485, "\r\n                                            ");
                __builder10.OpenComponent<DxListEditorColumn>(486);
                __builder10.AddComponentParameter(487, "FieldName", "NomBanc");
                __builder10.AddComponentParameter(488, "Caption", Controller.BuscarTrad("Descripció"));
                __builder10.CloseComponent();
            });
                }));
                __builder8.CloseComponent();
                __builder8.AddMarkupContent(489, "\r\n\r\n                                    ");
                __builder8.OpenComponent<AdsFormLayoutItem>(490);
                __builder8.AddComponentParameter(491, "Caption", Controller.BuscarTrad("1r dia pagament"));
                __builder8.AddComponentParameter(492, "ColSpanMd", 4);
                __builder8.AddAttribute(493, "ChildContent", (RenderFragment<object>)((context) => (__builder9) => {
                    // The spin editor binds an int to EditModel.DiaFixe1. "d2" is the standard
                    // .NET integer format that pads to two digits, so 7 becomes "07".
                    TypeInference.CreateAdsSpinEdit_12<int>(__builder9, 494, 495, "diafixe1_spinedit", 496, "d2", 497, 30, 498, Controller.GetIsFormReadOnly(), 499, Controller.EditModel.DiaFixe1, 500, EventCallback.Factory.Create<int>(this, value => Controller.EditModel.DiaFixe1 = value), 501, () => Controller.EditModel.DiaFixe1);
                }));
                __builder8.CloseComponent();
                __builder8.AddMarkupContent(502, "\r\n\r\n                                    ");
                __builder8.OpenComponent<AdsFormLayoutItem>(503);
                __builder8.AddComponentParameter(504, "Caption", Controller.BuscarTrad("2n dia pagament"));
                __builder8.AddComponentParameter(505, "ColSpanMd", 4);
                __builder8.AddAttribute(506, "ChildContent", (RenderFragment<object>)((context) => (__builder9) => {
                    // Works the same way as the first payment day, but binds to
                    // EditModel.DiaFixe2.
                    TypeInference.CreateAdsSpinEdit_13<int>(__builder9, 507, 508, "diafixe2_spinedt", 509, "d2", 510, 30, 511, Controller.GetIsFormReadOnly(), 512, Controller.EditModel.DiaFixe2, 513, EventCallback.Factory.Create<int>(this, value => Controller.EditModel.DiaFixe2 = value), 514, () => Controller.EditModel.DiaFixe2);
                }));
                __builder8.CloseComponent();
            }
            ));
            builder.CloseComponent();
        }

        /// <summary>
        /// The sequence numbers jump from 525 to 530 because 526 to 529 are used inside
        /// BuildBankHeader. Keeping the ranges apart keeps the numbers unique within this group.
        /// </summary>
        private void BuildBanksGroupContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DxFormLayoutGroup>(523);
            builder.AddComponentParameter(524, "ColSpanMd", 7);
            // The method group converts to RenderFragment<IFormLayoutGroupInfo> because
            // BuildBankHeader takes the group info and returns a RenderFragment.
            builder.AddAttribute(525, "HeaderTemplate", (RenderFragment<IFormLayoutGroupInfo>)BuildBankHeader);
            // BuildBankFields is passed as a method group and converted to a plain RenderFragment,
            // so it must accept a single RenderTreeBuilder.
            builder.AddAttribute(530, "Items", (RenderFragment)BuildBankFields);
            builder.CloseComponent();
        }

        /// <summary>
        /// Ignores the group info it is given and always writes the translated "Banc" caption
        /// inside the same bordered div used by the payment group.
        /// </summary>
        private RenderFragment BuildBankHeader(IFormLayoutGroupInfo context) => (builder) => {
            builder.OpenElement(526, "div");
            builder.AddAttribute(527, "class", "p-2 border-bottom");
            builder.OpenElement(528, "em");
            builder.AddContent(529, Controller.BuscarTrad("Banc"));
            builder.CloseElement();
            builder.CloseElement();
        };
    }
}
