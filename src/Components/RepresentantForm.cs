/*
 * Builds the editors of a representative form as Blazor render fragments, each writing one input
 * component into a RenderTreeBuilder. Every editor reads its current value from a property of
 * Controller.EditModel and writes changes back to that property through a ValueChanged or
 * TextChanged callback, and takes its read-only state from Controller.GetIsFormReadOnly(). The
 * combo boxes and account selectors take their data sources and dropdown-visibility handlers from
 * the same Controller, and column captions pass through Controller.BuscarTrad. Each fragment
 * accepts a context object that none of them uses.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MyApp.Application.Features.CompteFeatures.Projections;
using MyApp.Application.Features.PaisFeatures.Projections;
using MyApp.Application.Features.SiiIdTypeFeatures.Projections;
using MyApp.Application.Features.TipusIvaFeatures.Projections;
using MyApp.BlazorComponents;
using MyApp.CBComponents.Compte;
using MyApp.Common.Enums;

namespace MyApp.Representants.StdFormPlugin.Components
{
    public partial class RepresentantForm : RepresentantFormBase
    {
        /// <summary>
        /// The lambda reads Controller.EditModel.RaoSocial each time it renders, not when the
        /// fragment is created, so every render shows the model's current value.
        /// </summary>
        private RenderFragment RaoSocialEditor(object context) => builder =>
        {
            // Blazor's diff matches frames between renders by these literal sequence numbers, so
            // each one must stay a fixed constant that is unique within its fragment; computing
            // them or reusing one would make the diff pair the wrong frames.
            builder.OpenComponent<AdsTextBox>(128);
            builder.AddComponentParameter(129, "name", "raosocial_textbox");
            builder.AddComponentParameter(130, "ReadOnly", Controller.GetIsFormReadOnly());
            builder.AddComponentParameter(131, "Text", Controller.EditModel.RaoSocial);
            builder.AddComponentParameter(132, "TextChanged", EventCallback.Factory.Create<string>(this, value => Controller.EditModel.RaoSocial = value));
            // The expression names the bound property, as @bind generates, so the text box can
            // identify which model field it edits.
            builder.AddComponentParameter(133, "TextExpression", (Expression<Func<string>>)(() => Controller.EditModel.RaoSocial));
            builder.CloseComponent();
        };

        /// <summary>
        /// The method group converts to a RenderFragment, giving the same result as the inline
        /// lambdas below but with named helper methods.
        /// </summary>
        private RenderFragment PaisEditor(object context) => BuildPaisComboBox;

        private void BuildPaisComboBox(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AdsComboBox<PaisMinimalRes, PaisMinimalRes>>(143);
            builder.AddComponentParameter(144, "name", "pais_combobox");
            builder.AddComponentParameter(145, "DataSource", Controller.PaisosDataSource);
            // The callback is created with this as receiver and wraps a method that awaits the
            // controller, so the asynchronous work finishes before the EventCallback completes.
            builder.AddComponentParameter(146, "MyDropDownAsync", EventCallback.Factory.Create<bool>(this, OnPaisDropDownAsync));
            builder.AddComponentParameter(147, "OnSelectedAsync", EventCallback.Factory.Create<PaisMinimalRes>(this, OnPaisSelectedAsync));
            // A composite format with two placeholders, so the displayed text is two values joined
            // by one space.
            builder.AddComponentParameter(148, "DisplayFormat", "{0} {1}");
            builder.AddComponentParameter(149, "ReadOnly", Controller.GetIsFormReadOnly());
            builder.AddComponentParameter(150, "Value", Controller.EditModel.Pais);
            // SetPais only stores the new value in the model; any further reaction to a selection
            // goes through OnSelectedAsync instead.
            builder.AddComponentParameter(151, "ValueChanged", EventCallback.Factory.Create<PaisMinimalRes>(this, SetPais));
            builder.AddComponentParameter(152, "ValueExpression", (Expression<Func<PaisMinimalRes>>)(() => Controller.EditModel.Pais));
            // The columns are built by a separate builder method and passed as the combo box's
            // child content, so they render inside it.
            builder.AddComponentParameter(153, "ChildContent", new RenderFragment(BuildPaisColumns));
            builder.CloseComponent();
        }

        /// <summary>
        /// Thin wrapper that forwards the dropdown's visibility flag (true when opening, false when
        /// closing) to the controller.
        /// </summary>
        private async Task OnPaisDropDownAsync(bool value)
        {
            await Controller.OnDropDownPaisVisibleChangedAsync(value);
        }

        /// <summary>
        /// Forwards the selected country to the controller's handler and awaits it, so any
        /// exception from the handler surfaces through the EventCallback.
        /// </summary>
        private async Task OnPaisSelectedAsync(PaisMinimalRes value)
        {
            await Controller.OnSelectedPaisEventHandlerAsync(value);
        }

        private void SetPais(PaisMinimalRes value) => Controller.EditModel.Pais = value;

        /// <summary>
        /// Each FieldName string must match a property name of PaisMinimalRes exactly, or the
        /// column has nothing to show. Captions are looked up through BuscarTrad on every render.
        /// </summary>
        private void BuildPaisColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DxListEditorColumn>(154);
            builder.AddComponentParameter(155, "FieldName", "CodiPais");
            builder.AddComponentParameter(156, "Caption", Controller.BuscarTrad("Codi"));
            builder.CloseComponent();
            builder.OpenComponent<DxListEditorColumn>(158);
            builder.AddComponentParameter(159, "FieldName", "NomPais");
            builder.AddComponentParameter(160, "Caption", Controller.BuscarTrad("Descripció"));
            builder.CloseComponent();
        }

        /// <summary>
        /// Unlike the country and VAT boxes, this combo box shows the DisplayText field of each
        /// item through TextFieldName and defines no columns.
        /// </summary>
        private RenderFragment ClasseEditor(object context) => builder =>
        {
            builder.OpenComponent<AdsComboBox<ClasseTercerTypeWrapper, ClasseTercerTypeWrapper>>(166);
            builder.AddComponentParameter(167, "name", "classeid_combobox");
            builder.AddComponentParameter(168, "DataSource", Controller.ClasseTercerEnumDataSource);
            builder.AddComponentParameter(169, "TextFieldName", "DisplayText");
            // The lambda returns the controller's Task directly, so the EventCallback still awaits
            // it without a wrapper method.
            builder.AddComponentParameter(170, "MyDropDownAsync", EventCallback.Factory.Create<bool>(this, value => Controller.OnDropDownClasseVisibleChangedAsync(value)));
            builder.AddComponentParameter(171, "ReadOnly", Controller.GetIsFormReadOnly());
            builder.AddComponentParameter(172, "Value", Controller.EditModel.ClasseRepresentant);
            builder.AddComponentParameter(173, "ValueChanged", EventCallback.Factory.Create<ClasseTercerTypeWrapper>(this, value => Controller.EditModel.ClasseRepresentant = value));
            builder.AddComponentParameter(174, "ValueExpression", (Expression<Func<ClasseTercerTypeWrapper>>)(() => Controller.EditModel.ClasseRepresentant));
            builder.CloseComponent();
        };

        /// <summary>
        /// The NIF editor is a masked input bound to EditModel.Cif, with the mask mode set to
        /// regular expressions.
        /// </summary>
        private RenderFragment NifEditor(object context) => builder =>
        {
            builder.OpenComponent<AdsMaskedInput<string>>(180);
            builder.AddComponentParameter(181, "name", "nif_maskedinput");
            builder.AddComponentParameter(182, "Mask", "cif");
            builder.AddComponentParameter(183, "MaskMode", MaskMode.RegEx);
            // The pattern accepts 0 to 20 characters, each a digit or an uppercase letter A to Z.
            // For example "B12345678" fits with nine characters, while "b1" does not, because
            // lowercase letters are outside the class.
            builder.AddComponentParameter(184, "EditorFormat", "[0-9A-Z]{0,20}?");
            builder.AddComponentParameter(185, "ReadOnly", Controller.GetIsFormReadOnly());
            builder.AddComponentParameter(186, "Value", Controller.EditModel.Cif);
            builder.AddComponentParameter(187, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Controller.EditModel.Cif = value));
            builder.AddComponentParameter(188, "ValueExpression", (Expression<Func<string>>)(() => Controller.EditModel.Cif));
            builder.CloseComponent();
        };

        /// <summary>
        /// Follows the same structure as the country combo box but defines its columns inline and
        /// sets no OnSelectedAsync handler.
        /// </summary>
        private RenderFragment SiiIdTypeEditor(object context) => builder =>
        {
            builder.OpenComponent<AdsComboBox<SiiIdTypeMinimalRes, SiiIdTypeMinimalRes>>(194);
            builder.AddComponentParameter(195, "name", "siiid_combobox");
            builder.AddComponentParameter(196, "DataSource", Controller.SiiIdTypeDataSource);
            builder.AddComponentParameter(197, "DisplayFormat", "{0} {1}");
            builder.AddComponentParameter(198, "MyDropDownAsync", EventCallback.Factory.Create<bool>(this, value => Controller.OnDropDownSiiIdTypeVisibleChangedAsync(value)));
            builder.AddComponentParameter(199, "ReadOnly", Controller.GetIsFormReadOnly());
            builder.AddComponentParameter(200, "Value", Controller.EditModel.SiiIdType);
            builder.AddComponentParameter(201, "ValueChanged", EventCallback.Factory.Create<SiiIdTypeMinimalRes>(this, value => Controller.EditModel.SiiIdType = value));
            builder.AddComponentParameter(202, "ValueExpression", (Expression<Func<SiiIdTypeMinimalRes>>)(() => Controller.EditModel.SiiIdType));
            // The cast is needed because AddComponentParameter takes an object, and a lambda has
            // no type until it is converted. The columns parameter is the child content's own
            // builder.
            builder.AddComponentParameter(203, "ChildContent", (RenderFragment)(columns =>
            {
                columns.OpenComponent<DxListEditorColumn>(204);
                columns.AddComponentParameter(205, "FieldName", "CodiSiiIdType");
                columns.AddComponentParameter(206, "Caption", Controller.BuscarTrad("Codi"));
                columns.CloseComponent();
                columns.OpenComponent<DxListEditorColumn>(208);
                columns.AddComponentParameter(209, "FieldName", "NomSiiIdType");
                columns.AddComponentParameter(210, "Caption", Controller.BuscarTrad("Descripció"));
                columns.CloseComponent();
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// The account selector takes a MyDropDownDelegate built from the controller method, not an
        /// EventCallback, and no ValueExpression is passed to it.
        /// </summary>
        private RenderFragment CompteComptableEditor(object context) => builder =>
        {
            builder.OpenComponent<AdsCompteSelector>(222);
            builder.AddComponentParameter(223, "name", "compte_selector");
            builder.AddComponentParameter(224, "PopupTitle", Controller.BuscarTrad("Escull Compta Comptable"));
            builder.AddComponentParameter(225, "ReadOnly", Controller.GetIsFormReadOnly());
            // Both account selectors pass the same controller handler for dropdown visibility.
            builder.AddComponentParameter(226, "MyDropDownAsync", new AdsCompteSelector.MyDropDownDelegate(Controller.OnDropDownCompteVisibleChangedAsync));
            builder.AddComponentParameter(227, "Value", Controller.EditModel.CompteComptable);
            builder.AddComponentParameter(228, "ValueChanged", EventCallback.Factory.Create<CompteMinimalRes>(this, value => Controller.EditModel.CompteComptable = value));
            builder.CloseComponent();
        };

        /// <summary>
        /// Mirrors the ledger-account selector, but binds to EditModel.CompteComisio with its own
        /// name and popup title.
        /// </summary>
        private RenderFragment CompteComisioEditor(object context) => builder =>
        {
            builder.OpenComponent<AdsCompteSelector>(239);
            builder.AddComponentParameter(240, "name", "comptecomis_selector");
            builder.AddComponentParameter(241, "PopupTitle", Controller.BuscarTrad("Escull Compta Comisió"));
            builder.AddComponentParameter(242, "ReadOnly", Controller.GetIsFormReadOnly());
            builder.AddComponentParameter(243, "MyDropDownAsync", new AdsCompteSelector.MyDropDownDelegate(Controller.OnDropDownCompteVisibleChangedAsync));
            builder.AddComponentParameter(244, "Value", Controller.EditModel.CompteComisio);
            builder.AddComponentParameter(245, "ValueChanged", EventCallback.Factory.Create<CompteMinimalRes>(this, value => Controller.EditModel.CompteComisio = value));
            builder.CloseComponent();
        };

        /// <summary>
        /// Built like the country editor, with a named builder method, wrappers and columns, but
        /// without an OnSelectedAsync handler.
        /// </summary>
        private RenderFragment TipusIvaEditor(object context) => BuildTipusIvaComboBox;

        private void BuildTipusIvaComboBox(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AdsComboBox<TipusIvaMinimalRes, TipusIvaMinimalRes>>(256);
            builder.AddComponentParameter(257, "name", "tipusiva_combobox");
            builder.AddComponentParameter(258, "DataSource", Controller.TipusIvasDataSource);
            builder.AddComponentParameter(259, "MyDropDownAsync", EventCallback.Factory.Create<bool>(this, OnTipusIvaDropDownAsync));
            builder.AddComponentParameter(260, "DisplayFormat", "{0} {1}");
            builder.AddComponentParameter(261, "ReadOnly", Controller.GetIsFormReadOnly());
            builder.AddComponentParameter(262, "Value", Controller.EditModel.TipusIva);
            builder.AddComponentParameter(263, "ValueChanged", EventCallback.Factory.Create<TipusIvaMinimalRes>(this, SetTipusIva));
            builder.AddComponentParameter(264, "ValueExpression", (Expression<Func<TipusIvaMinimalRes>>)(() => Controller.EditModel.TipusIva));
            builder.AddComponentParameter(265, "ChildContent", new RenderFragment(BuildTipusIvaColumns));
            builder.CloseComponent();
        }

        /// <summary>
        /// Awaits the controller so the EventCallback completes only after the controller's
        /// visibility handling finishes.
        /// </summary>
        private async Task OnTipusIvaDropDownAsync(bool value)
        {
            await Controller.OnDropDownTipusIvaVisibleChangedAsync(value);
        }

        /// <summary>
        /// Only assigns the chosen VAT type to the model. No controller handler is called on
        /// selection.
        /// </summary>
        private void SetTipusIva(TipusIvaMinimalRes value) => Controller.EditModel.TipusIva = value;

        /// <summary>
        /// As with the country columns, each FieldName must match a property of TipusIvaMinimalRes,
        /// and the two captions are translated on every render.
        /// </summary>
        private void BuildTipusIvaColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DxListEditorColumn>(266);
            builder.AddComponentParameter(267, "FieldName", "CodiTipusIva");
            builder.AddComponentParameter(268, "Caption", Controller.BuscarTrad("Codi"));
            builder.CloseComponent();
            builder.OpenComponent<DxListEditorColumn>(270);
            builder.AddComponentParameter(271, "FieldName", "NomIva");
            builder.AddComponentParameter(272, "Caption", Controller.BuscarTrad("Descripció"));
            builder.CloseComponent();
        }
    }
}
