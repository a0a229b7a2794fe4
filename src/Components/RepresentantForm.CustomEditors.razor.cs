/*
 * Builds the hand-written editors for the representant form as render fragments: masked inputs for
 * branch, control digit, account number and IBAN, text boxes for foreign bank data, and a memo for
 * observations. Each editor binds two-way to a property of Controller.EditModel through a value, a
 * change callback and a binding expression. Each one also becomes read-only whenever
 * Controller.GetIsFormReadOnly() returns true. Sequence numbers are fixed literals inside each
 * fragment, which Blazor needs in order to diff renders consistently.
 */
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq.Expressions;
using MyApp.BlazorComponents;
using MyApp.Representants.StdFormPlugin.Data.Models;
using MyApp.Representants.StdSharedPlugin.App.Translations;

namespace MyApp.Representants.StdFormPlugin.Components;

/// <summary>
/// Representant form page internal elements controller that implements a base component.
/// </summary>
public partial class RepresentantForm : RepresentantFormBase
{
	/// <summary>
	/// Obtain validation summary when validation errors occur
	/// </summary>
	RenderFragment ValidationSummaryTemplate()
	{
		return builder =>
		{
			// ValidationSummary gets no parameters. It takes its messages from the EditContext
			// cascaded by the surrounding form, so it shows nothing outside one.
			builder.OpenComponent<ValidationSummary>(0);
			builder.CloseComponent();
		};
	}

	/// <summary>
	/// Custom editor "codi iban normalitzat"
	/// </summary>
	/// <param name="context"></param>
	/// <returns></returns>
	RenderFragment IbanSepaItemContent(object context)
		=> builder =>
		{
			// Value, ValueChanged and ValueExpression together form the two-way binding. The
			// expression lets form validation tie messages to CodiIbanNormalitzat.
			builder.OpenComponent<AdsMaskedInput<string>>(0);
			builder.AddComponentParameter(1, "Name", "codiibannormalitzat_maskedinput");
			// The IBAN mask fixes the country prefix and groups digits as 2, 4, 4, 2 and 10, so a
			// full value has 24 characters plus spaces, e.g. "ES12 3456 7890 12 0123456789".
			builder.AddComponentParameter(2, "Mask", "ES\\d{2} \\d{4} \\d{4} \\d{2} \\d{10}");
			builder.AddComponentParameter(3, "MaskMode", MaskMode.RegEx);
			// The masked input allows an empty value, so the IBAN can be left blank.
			builder.AddComponentParameter(4, "AllowEmptyValue", true);
			builder.AddComponentParameter(5, "Value", Controller.EditModel.CodiIbanNormalitzat);
			// Passing this as the receiver makes the form re-render after the model is updated.
			builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Controller.EditModel.CodiIbanNormalitzat = value));
			builder.AddComponentParameter(7, "ValueExpression", (Expression<Func<string>>)(() => Controller.EditModel.CodiIbanNormalitzat));
			builder.AddComponentParameter(8, "ReadOnly", Controller.GetIsFormReadOnly());
			builder.CloseComponent();
		};

	/// <summary>
	/// Custom editor "codi sucursal"
	/// </summary>
	/// <param name="context"></param>
	/// <returns></returns>
	RenderFragment SucursalItemContent(object context)
		=> builder =>
		{
			builder.OpenComponent<AdsMaskedInput<string>>(0);
			builder.AddComponentParameter(1, "Name", "sucursal_maskedinput");
			builder.AddComponentParameter(2, "MaskMode", MaskMode.RegEx);
			// The whole group is optional, so the mask accepts either an empty value or exactly
			// four digits, e.g. "0123". Three digits such as "012" do not complete it.
			builder.AddComponentParameter(3, "Mask", "([0-9][0-9][0-9][0-9])?");
			builder.AddComponentParameter(4, "ReadOnly", Controller.GetIsFormReadOnly());
			builder.AddComponentParameter(5, "Value", Controller.EditModel.Sucursal);
			builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Controller.EditModel.Sucursal = value));
			builder.AddComponentParameter(7, "ValueExpression", (Expression<Func<string>>)(() => Controller.EditModel.Sucursal));
			builder.CloseComponent();
		};

	/// <summary>
	/// Custom editor "digit control"
	/// </summary>
	/// <param name="context"></param>
	/// <returns></returns>
	RenderFragment DigitControlItemContent(object context)
		=> builder =>
		{
			builder.OpenComponent<AdsMaskedInput<string>>(0);
			builder.AddComponentParameter(1, "Name", "digctrl_maskedinput");
			builder.AddComponentParameter(2, "MaskMode", MaskMode.RegEx);
			// The field is either empty or exactly two digits, e.g. "07".
			builder.AddComponentParameter(3, "Mask", "([0-9][0-9])?");
			builder.AddComponentParameter(4, "ReadOnly", Controller.GetIsFormReadOnly());
			builder.AddComponentParameter(5, "Value", Controller.EditModel.DigitControl);
			builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Controller.EditModel.DigitControl = value));
			builder.AddComponentParameter(7, "ValueExpression", (Expression<Func<string>>)(() => Controller.EditModel.DigitControl));
			builder.CloseComponent();
		};
	
	/// <summary>
	/// Custom editor "numero xifrat compte" (nombre de comptabilitat)
	/// </summary>	
	/// <param name="context"></param>
	/// <returns></returns>
	RenderFragment NumCompteItemContent(object context)
		=> builder =>
		{
			builder.OpenComponent<AdsMaskedInput<string>>(0);
			builder.AddComponentParameter(1, "Name", "numcompta_maskedinput");
			builder.AddComponentParameter(2, "MaskMode", MaskMode.RegEx);
			// The field is either empty or exactly ten digits, e.g. "0123456789".
			builder.AddComponentParameter(3, "Mask", "([0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9])?");
			builder.AddComponentParameter(4, "ReadOnly", Controller.GetIsFormReadOnly());
			builder.AddComponentParameter(5, "Value", Controller.EditModel.NumCompta);
			builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Controller.EditModel.NumCompta = value));
			builder.AddComponentParameter(7, "ValueExpression", (Expression<Func<string>>)(() => Controller.EditModel.NumCompta));
			builder.CloseComponent();
		};

	/// <summary>
	/// Custom editor "banc estranger"
	/// </summary>
	/// <param name="context"></param>
	/// <returns></returns>
	RenderFragment ForeignNumCompteItemContent(object context) =>
		builder =>
		{
			// AdsTextBox binds through Text, TextChanged and TextExpression instead of Value, and
			// has no mask, so the foreign bank field takes free text.
			builder.OpenComponent<AdsTextBox>(0);
			builder.AddComponentParameter(1, "name", "bance_textbox");
			builder.AddComponentParameter(2, "ReadOnly", Controller.GetIsFormReadOnly());
			builder.AddComponentParameter(3, "Text", Controller.EditModel.BancEstranger);
			builder.AddComponentParameter(4, "TextChanged", EventCallback.Factory.Create<string>(this, value => Controller.EditModel.BancEstranger = value));
			builder.AddComponentParameter(5, "TextExpression", (Expression<Func<string>>)(() => Controller.EditModel.BancEstranger));
			builder.CloseComponent();
		};

	/// <summary>
	/// Custom editor "nom banc estranger"
	/// </summary>
	/// <param name="context"></param>
	/// <returns></returns>
	RenderFragment ForeignBancItemContent(object context) =>
		builder =>
		{
			builder.OpenComponent<AdsTextBox>(0);
			builder.AddComponentParameter(1, "name", "nombance_textbox");
			builder.AddComponentParameter(2, "ReadOnly", Controller.GetIsFormReadOnly());
			builder.AddComponentParameter(3, "Text", Controller.EditModel.NomBancEstranger);
			builder.AddComponentParameter(4, "TextChanged", EventCallback.Factory.Create<string>(this, value => Controller.EditModel.NomBancEstranger = value));
			builder.AddComponentParameter(5, "TextExpression", (Expression<Func<string>>)(() => Controller.EditModel.NomBancEstranger));
			builder.CloseComponent();
		};

	/// <summary>
	/// Custom editor "observacions" rendered below default fields
	/// </summary>
	void RenderInformacioObservacionsDetalls(RenderTreeBuilder builder)
	{
		// The memo is wrapped in its own layout item. With ColSpanMd set to 12, it spans a full
		// 12-column row on medium screens.
		builder.OpenComponent<AdsFormLayoutItem>(0);
		builder.AddComponentParameter(1, "Caption", Controller.BuscarTrad("Observ."));
		builder.AddComponentParameter(2, "ColSpanMd", 12);
		// The child content is passed as a RenderFragment<object> that ignores its context. Its
		// sequence numbers continue from 4 so that they do not overlap the outer ones.
		builder.AddAttribute(3, "ChildContent", (RenderFragment<object>)(context => childBuilder =>
		{
			childBuilder.OpenComponent<AdsMemo>(4);
			childBuilder.AddComponentParameter(5, "name", "observacio_memo");
			// Resizing is disabled, so the memo stays at a fixed height of 6 rows.
			childBuilder.AddComponentParameter(6, "ResizeMode", MemoResizeMode.Disabled);
			childBuilder.AddComponentParameter(7, "Rows", 6);
			childBuilder.AddComponentParameter(8, "ReadOnly", Controller.GetIsFormReadOnly());
			childBuilder.AddComponentParameter(9, "Text", Controller.EditModel.Observacio);
			childBuilder.AddComponentParameter(10, "TextChanged", EventCallback.Factory.Create<string>(this, value => Controller.EditModel.Observacio = value));
			childBuilder.AddComponentParameter(11, "TextExpression", (Expression<Func<string>>)(() => Controller.EditModel.Observacio));
			childBuilder.CloseComponent();
		}));
		// The child lambda runs only when the layout item renders its content, so
		// EditModel.Observacio and the read-only flag are read at that time.
		builder.CloseComponent();
	}
}
