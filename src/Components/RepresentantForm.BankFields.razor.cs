/*
 * Builds the bank-details section of the representative form as a hand-written render tree inside
 * a partial component class. BuildBankFields lays out country and bank combo boxes, then branches
 * on the bank country code: "ES" gets BIC, IBAN prefix, entity, branch, check digit, account
 * number and SEPA IBAN fields, while any other value gets a wide account number and bank pair.
 * Field contents are produced by methods that ignore their context and return builder delegates
 * bound to Controller.EditModel through Value, ValueChanged and ValueExpression parameters.
 * Dropdown and selection events go to the Controller, which also supplies data sources, translated
 * captions through BuscarTrad, and the read-only state.
 */
using DevExpress.Blazor;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.EntityFrameworkCore;
using MyApp.Application.Features.BancFeatures.Projections;
using MyApp.Application.Features.PaisFeatures.Projections;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Components.Forms;
using MyApp.Representants.StdFormPlugin.Data.Models;
using MyApp.BlazorComponents;
using Microsoft.EntityFrameworkCore.Internal;
using System.Linq.Expressions;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Primitives;
using System.Web;

namespace MyApp.Representants.StdFormPlugin.Components;

public partial class RepresentantForm : RepresentantFormBase
{
	/// <summary>
	/// Sequence numbers are fixed literals that Blazor's diff uses to match frames between renders,
	/// so they must stay constant and unique. Each branch below uses its own range, so switching
	/// country replaces the branch's frames instead of patching one layout into the other.
	/// </summary>
	private void BuildBankFields(RenderTreeBuilder builder)
	{
		// The country item is the only one here given the required-caption CSS class, which marks
		// it visually as mandatory.
		builder.OpenComponent<AdsFormLayoutItem>(531);
		builder.AddComponentParameter(532, "Caption", Controller.BuscarTrad("País"));
		builder.AddComponentParameter(533, "ColSpanMd", 4);
		builder.AddComponentParameter(534, "CaptionCssClass", "required-caption");
		builder.AddAttribute(535, "ChildContent", new RenderFragment<object>(PaisBancItemContent));
		builder.CloseComponent();
		// The whitespace markup keeps the same text nodes between items that Razor markup would
		// emit.
		builder.AddMarkupContent(555, "\r\n                                    ");
		builder.OpenComponent<AdsFormLayoutItem>(556);
		builder.AddComponentParameter(557, "Caption", Controller.BuscarTrad("Banc"));
		builder.AddComponentParameter(558, "ColSpanMd", 4);
		builder.AddAttribute(559, "ChildContent", new RenderFragment<object>(BancItemContent));
		builder.CloseComponent();

		// The comparison is ordinal and case-sensitive, so "es", null or empty all take the else
		// branch. Both branches fill the same width: BIC at 2 plus an empty spacer at 2 gives 4,
		// matching the single 4-wide spacer, so the country, bank and this slot total 4+4+4 = 12
		// columns.
		if (Controller.EditModel.CodiPaisBanc == "ES")
		{
			builder.OpenComponent<AdsFormLayoutItem>(582);
			builder.AddComponentParameter(583, "Caption", Controller.BuscarTrad("BIC"));
			builder.AddComponentParameter(584, "ColSpanMd", 2);
			builder.AddAttribute(585, "ChildContent", new RenderFragment<object>(BicSepaItemContent));
			builder.CloseComponent();
			builder.AddMarkupContent(594, "\r\n                                        ");
			builder.OpenComponent<AdsFormLayoutItem>(595);
			builder.AddComponentParameter(596, "ColSpanMd", 2);
			builder.CloseComponent();
		}
		else
		{
			builder.OpenComponent<AdsFormLayoutItem>(597);
			builder.AddComponentParameter(598, "ColSpanMd", 4);
			builder.CloseComponent();
		}

		// The same test is repeated to emit the account rows after the first row is closed. In the
		// ES branch, IBAN, entity, branch and check digit take 2 each and the account number takes
		// 4, which fills one 12-column row. The foreign branch uses 12 for each item, giving one
		// field per row.
		if (Controller.EditModel.CodiPaisBanc == "ES")
		{
			builder.OpenComponent<AdsFormLayoutItem>(599);
			builder.AddComponentParameter(600, "Caption", Controller.BuscarTrad("Iban"));
			builder.AddComponentParameter(601, "ColSpanMd", 2);
			builder.AddAttribute(602, "ChildContent", new RenderFragment<object>(IbanItemContent));
			builder.CloseComponent();
			builder.AddMarkupContent(616, "\r\n                                        ");
			builder.OpenComponent<AdsFormLayoutItem>(617);
			builder.AddComponentParameter(618, "Caption", Controller.BuscarTrad("Entitat"));
			builder.AddComponentParameter(619, "ColSpanMd", 2);
			builder.AddAttribute(620, "ChildContent", new RenderFragment<object>(CodiBancItemContent));
			builder.CloseComponent();
			builder.AddMarkupContent(629, "\r\n                                        ");
			builder.OpenComponent<AdsFormLayoutItem>(630);
			builder.AddComponentParameter(631, "Caption", Controller.BuscarTrad("Sucursal"));
			builder.AddComponentParameter(632, "ColSpanMd", 2);
			builder.AddAttribute(633, "ChildContent", new RenderFragment<object>(SucursalItemContent));
			builder.CloseComponent();
			builder.AddMarkupContent(642, "\r\n                                        ");
			builder.OpenComponent<AdsFormLayoutItem>(643);
			builder.AddComponentParameter(644, "Caption", Controller.BuscarTrad("Dígit control"));
			builder.AddComponentParameter(645, "ColSpanMd", 2);
			builder.AddAttribute(646, "ChildContent", new RenderFragment<object>(DigitControlItemContent));
			builder.CloseComponent();
			builder.AddMarkupContent(655, "\r\n                                        ");
			builder.OpenComponent<AdsFormLayoutItem>(656);
			builder.AddComponentParameter(657, "Caption", Controller.BuscarTrad("Núm. compta"));
			builder.AddComponentParameter(658, "ColSpanMd", 4);
			builder.AddAttribute(659, "ChildContent", new RenderFragment<object>(NumCompteItemContent));
			builder.CloseComponent();
			builder.AddMarkupContent(668, "\r\n                                        ");
			builder.OpenComponent<AdsFormLayoutItem>(669);
			builder.AddComponentParameter(670, "Caption", Controller.BuscarTrad("IBAN SEPA"));
			builder.AddComponentParameter(671, "ColSpanMd", 4);
			builder.AddAttribute(672, "ChildContent", new RenderFragment<object>(IbanSepaItemContent));
			builder.CloseComponent();
		}
		else
		{
			builder.OpenComponent<AdsFormLayoutItem>(681);
			builder.AddComponentParameter(682, "Caption", Controller.BuscarTrad("Núm. compta"));
			builder.AddComponentParameter(683, "ColSpanMd", 12);
			builder.AddAttribute(684, "ChildContent", new RenderFragment<object>(ForeignNumCompteItemContent));
			builder.CloseComponent();
			builder.AddMarkupContent(691, "\r\n                                        ");
			builder.OpenComponent<AdsFormLayoutItem>(692);
			builder.AddComponentParameter(693, "Caption", Controller.BuscarTrad("Banc"));
			builder.AddComponentParameter(694, "ColSpanMd", 12);
			builder.AddAttribute(695, "ChildContent", new RenderFragment<object>(ForeignBancItemContent));
			builder.CloseComponent();
		}
	}

	/// <summary>
	/// The layout item's context argument is unused. The method group converts to a RenderFragment
	/// that draws the country combo box.
	/// </summary>
	private RenderFragment PaisBancItemContent(object context) => BuildPaisBancComboBox;

	private void BuildPaisBancComboBox(RenderTreeBuilder builder)
	{
		// Input components use ValueExpression to build the field identifier that the edit context
		// uses for validation messages. It must point at the same property that Value reads and
		// ValueChanged writes.
		Expression<Func<PaisMinimalRes>> valueExpression = () => Controller.EditModel.PaisBanc;

		builder.OpenComponent<AdsComboBox<PaisMinimalRes, PaisMinimalRes>>(536);
		builder.AddComponentParameter(537, "name", "paisbanc_combobox");
		builder.AddComponentParameter(538, "Data", Controller.PaisosBancDataSource);
		// Opening or closing the dropdown is forwarded to the Controller with the new visibility
		// flag.
		builder.AddComponentParameter(539, "DropDownVisibleChanged", EventCallback.Factory.Create<bool>(this, OnPaisBancDropDownVisibleChangedAsync));
		// EditFormat fills its placeholders from the columns in declaration order, so {0} is
		// CodiPais and {1} is NomPais from BuildPaisBancColumns. For example, a code and a name
		// show as "code name".
		builder.AddComponentParameter(540, "EditFormat", "{0} {1}");
		builder.AddComponentParameter(541, "ReadOnly", Controller.GetIsFormReadOnly());
		builder.AddComponentParameter(542, "Value", Controller.EditModel.PaisBanc);
		// Together with Value, this callback forms a manual two-way binding. A selection writes
		// straight into EditModel.PaisBanc, and the next render reads it back, including the
		// CodiPaisBanc test in BuildBankFields.
		builder.AddComponentParameter(543, "ValueChanged", EventCallback.Factory.Create<PaisMinimalRes>(this, SetPaisBanc));
		builder.AddComponentParameter(544, "ValueExpression", valueExpression);
		builder.AddComponentParameter(545, "Columns", (RenderFragment)BuildPaisBancColumns);
		builder.CloseComponent();
	}

	private async Task OnPaisBancDropDownVisibleChangedAsync(bool value)
	{
		await Controller.OnDropDownPaisBancVisibleChangedAsync(value);
	}

	private void SetPaisBanc(PaisMinimalRes value) => Controller.EditModel.PaisBanc = value;

	/// <summary>
	/// The order of these columns defines the placeholder indexes used by the country combo box's
	/// EditFormat.
	/// </summary>
	private void BuildPaisBancColumns(RenderTreeBuilder builder)
	{
		builder.OpenComponent<DxListEditorColumn>(546);
		builder.AddComponentParameter(547, "FieldName", "CodiPais");
		builder.AddComponentParameter(548, "Caption", Controller.BuscarTrad("Codi"));
		builder.AddComponentParameter(549, "Width", "15px");
		builder.CloseComponent();
		builder.AddMarkupContent(550, "\r\n                                                ");
		builder.OpenComponent<DxListEditorColumn>(551);
		builder.AddComponentParameter(552, "FieldName", "NomPais");
		builder.AddComponentParameter(553, "Caption", Controller.BuscarTrad("Descripció"));
		builder.AddComponentParameter(554, "Width", "50px");
		builder.CloseComponent();
	}

	private RenderFragment BancItemContent(object context) => BuildBancComboBox;

	private void BuildBancComboBox(RenderTreeBuilder builder)
	{
		Expression<Func<BancMinimalRes>> valueExpression = () => Controller.EditModel.Banc;

		builder.OpenComponent<AdsComboBox<BancMinimalRes, BancMinimalRes>>(560);
		builder.AddComponentParameter(561, "name", "banc_combobox");
		builder.AddComponentParameter(562, "Data", Controller.BancsDataSource);
		// The three placeholders map to CodiBanc, NomBanc and BicSepa in the order
		// BuildBancColumns declares them.
		builder.AddComponentParameter(563, "EditFormat", "{0} {1} {2}");
		builder.AddComponentParameter(564, "DropDownVisibleChanged", EventCallback.Factory.Create<bool>(this, OnBancDropDownVisibleChanged));
		// Unlike the country combo box, the bank combo box also passes selection changes to the
		// Controller handler. ValueChanged stores the value separately through SetBanc.
		builder.AddComponentParameter(565, "SelectedItemChanged", EventCallback.Factory.Create<BancMinimalRes>(this, OnSelectedBancAsync));
		builder.AddComponentParameter(566, "ReadOnly", Controller.GetIsFormReadOnly());
		builder.AddComponentParameter(567, "Value", Controller.EditModel.Banc);
		builder.AddComponentParameter(568, "ValueChanged", EventCallback.Factory.Create<BancMinimalRes>(this, SetBanc));
		builder.AddComponentParameter(569, "ValueExpression", valueExpression);
		builder.AddComponentParameter(570, "Columns", (RenderFragment)BuildBancColumns);
		builder.CloseComponent();
	}

	private Task OnBancDropDownVisibleChanged(bool value) => Controller.OnDropDownBancVisibleChangedAsync(value);

	private async Task OnSelectedBancAsync(BancMinimalRes value)
	{
		await Controller.OnSelectedBancEventHandlerAsync(value);
	}

	private void SetBanc(BancMinimalRes value) => Controller.EditModel.Banc = value;

	/// <summary>
	/// Unlike the country columns, these columns set no width.
	/// </summary>
	private void BuildBancColumns(RenderTreeBuilder builder)
	{
		builder.OpenComponent<DxListEditorColumn>(571);
		builder.AddComponentParameter(572, "FieldName", "CodiBanc");
		builder.AddComponentParameter(573, "Caption", Controller.BuscarTrad("Codi"));
		builder.CloseComponent();
		builder.AddMarkupContent(574, "\r\n                                            ");
		builder.OpenComponent<DxListEditorColumn>(575);
		builder.AddComponentParameter(576, "FieldName", "NomBanc");
		builder.AddComponentParameter(577, "Caption", Controller.BuscarTrad("Descripció"));
		builder.CloseComponent();
		builder.AddMarkupContent(578, "\r\n                                            ");
		builder.OpenComponent<DxListEditorColumn>(579);
		builder.AddComponentParameter(580, "FieldName", "BicSepa");
		builder.AddComponentParameter(581, "Caption", Controller.BuscarTrad("BIC"));
		builder.CloseComponent();
	}

	/// <summary>
	/// minlength 8 and maxlength 11 are passed through as component parameters, which bounds the
	/// BIC to between 8 and 11 characters.
	/// </summary>
	private RenderFragment BicSepaItemContent(object context) => builder =>
	{
		Expression<Func<string>> textExpression = () => Controller.EditModel.BicSepa;

		builder.OpenComponent<AdsTextBox>(586);
		builder.AddComponentParameter(587, "name", "bicsepa_textbox");
		builder.AddComponentParameter(588, "minlength", "8");
		builder.AddComponentParameter(589, "maxlength", "11");
		builder.AddComponentParameter(590, "ReadOnly", Controller.GetIsFormReadOnly());
		builder.AddComponentParameter(591, "Text", Controller.EditModel.BicSepa);
		// The inline lambda writes the typed text straight into EditModel.BicSepa, with no
		// trimming or case change.
		builder.AddComponentParameter(592, "TextChanged", EventCallback.Factory.Create<string>(this, value => Controller.EditModel.BicSepa = value));
		builder.AddComponentParameter(593, "TextExpression", textExpression);
		builder.CloseComponent();
	};

	private RenderFragment IbanItemContent(object context) => builder =>
	{
		Expression<Func<string>> valueExpression = () => Controller.EditModel.Iban;

		// A RegEx mask restricts what can be typed into the IBAN prefix.
		builder.OpenComponent<AdsMaskedInput<string>>(603);
		builder.AddComponentParameter(604, "name", "iban_maskedinput");
		builder.AddComponentParameter(605, "MaskMode", MaskMode.RegEx);
		// The C# string holds the regex (ES\d{2})?, so the whole value is optional. Otherwise it
		// must be "ES" followed by exactly two digits, for example "ES12", which is four
		// characters.
		builder.AddComponentParameter(606, "Mask", "(ES\\d{2})?");
		builder.AddComponentParameter(607, "ReadOnly", Controller.GetIsFormReadOnly());
		builder.AddComponentParameter(608, "Value", Controller.EditModel.Iban);
		builder.AddComponentParameter(609, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Controller.EditModel.Iban = value));
		builder.AddComponentParameter(610, "ValueExpression", valueExpression);
		// The mask properties go in as child content, because DxRegExMaskProperties configures the
		// enclosing masked input rather than rendering a field of its own.
		builder.AddComponentParameter(611, "ChildContent", (RenderFragment)(maskBuilder =>
		{
			maskBuilder.OpenComponent<DxRegExMaskProperties>(612);
			// Placeholders stay visible, showing the Controller's text in the unfilled positions.
			// Strong auto-complete lets the mask insert fixed characters as the user types.
			maskBuilder.AddComponentParameter(613, "Placeholder", Controller.IbanPlaceHolder);
			maskBuilder.AddComponentParameter(614, "PlaceholdersVisible", true);
			maskBuilder.AddComponentParameter(615, "MaskAutoCompleteMode", MaskAutoCompleteMode.Strong);
			maskBuilder.CloseComponent();
		}));
		builder.CloseComponent();
	};

	private RenderFragment CodiBancItemContent(object context) => builder =>
	{
		Expression<Func<string>> valueExpression = () => Controller.EditModel.CodiBanc;

		builder.OpenComponent<AdsMaskedInput<string>>(621);
		builder.AddComponentParameter(622, "name", "codibanc_maskedinput");
		builder.AddComponentParameter(623, "MaskMode", MaskMode.RegEx);
		// The mask accepts either nothing or exactly four digits, for example "0049".
		builder.AddComponentParameter(624, "Mask", "([0-9][0-9][0-9][0-9])?");
		// ReadOnly is fixed to true here, unlike the other fields, which follow GetIsFormReadOnly.
		// The user cannot type an entity code, but the ValueChanged binding still exists if the
		// component raises it.
		builder.AddComponentParameter(625, "ReadOnly", true);
		builder.AddComponentParameter(626, "Value", Controller.EditModel.CodiBanc);
		builder.AddComponentParameter(627, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Controller.EditModel.CodiBanc = value));
		builder.AddComponentParameter(628, "ValueExpression", valueExpression);
		builder.CloseComponent();
	};
}
