/*
 * These tests render the registered form through RenderForm and work it by element name, as a user
 * would. They then check the title, popups, navigation and the rows stored for session company 1.
 * Saves go through MediatR and render later, so any check after Guardar waits with
 * WaitForAssertion. The database is changed directly only to set up what the form reads when it
 * loads or first opens a list.
 */
using Bunit;
using Xunit;
using Microsoft.EntityFrameworkCore;
using MyApp.Application.Features.PaisFeatures.Projections;
using MyApp.Domain.Entities;
using MyApp.NavigationPlugin.Abstractions;
using MyApp.Representants.StdFormPlugin;

namespace MyApp.Representants.Tests;

/// <summary>What the form does, driven as a user drives it, then the rules it rests on.</summary>
public class RepresentantFormTests : FormTestContext
{
    [Fact]
    public async Task The_host_lists_the_form_under_TERCERS()
    {
        // The navigation plug-in is built directly, with nothing resolved from the container, and
        // it must give exactly one item.
        var items = await new HtmlFragmentNavigationPlugin().GetNavigationItemsAsync();

        var item = Assert.Single(items);
        Assert.Equal(("TERCERS", "Representants form", "representants_form"), (item.Section, item.Text, item.Href));
    }

    [Fact]
    public void The_registered_form_renders_in_full()
    {
        var cut = RenderForm();

        Assert.Equal("Nou representant", Title(cut));
        // Toolbar buttons are matched by their name attribute, in rendered order.
        Assert.Equal(["Activar/Desactivar Groups", "Guardar", "Eliminar", "Tancar"], cut.FindAll(".page-toolbar button").Select(b => b.GetAttribute("name")));
        Assert.NotNull(cut.Find("form[name=representant_form] input[name=nomfiscal_textbox]"));
    }

    [Fact]
    public void A_new_representative_shows_the_defaults_and_is_stored_once_its_code_is_free()
    {
        // Code 5 is already stored in company 1, so the first save with code 5 is refused.
        Seed(1, 5);
        var cut = RenderForm();
        // These are the defaults before any input. No seeded account has code 00000000000, so no
        // name follows it.
        Assert.Equal(["ES Espanya", "CAT Català", "ES Espanya", "00000000000", "00000000000"],
            new[] { "pais_combobox", "idioma_combobox", "paisbanc_combobox", "compte_selector", "comptecomis_selector" }.Select(n => Shown(cut, n)));
        // A record that is not yet stored cannot be deleted.
        Assert.True(cut.Find("button[name=Eliminar]").HasAttribute("disabled"));

        Type(cut, "codi_spinedit", "5");
        Type(cut, "nomfiscal_textbox", "Nou");
        Pick(cut, "tipusiva_combobox", "1 General");
        Pick(cut, "formapago_combobox", "CO Comptat");
        Pick(cut, "modiva_combobox", "1 Règim general");
        Press(cut, "Guardar");
        // The refused save shows its message in the flyout and stores nothing beyond the seeded
        // row.
        cut.WaitForAssertion(() => Assert.Contains("Ja existeix un registre amb aquest codi", cut.Find(".validation-flyout").TextContent));
        Assert.Single(Stored());

        // Only the code changes. The other fields keep the values from the refused attempt.
        Type(cut, "codi_spinedit", "6");
        Press(cut, "Guardar");

        // Once saved, the title switches to "Representant {code} {name}".
        cut.WaitForAssertion(() => Assert.Equal("Representant 6 Nou", Title(cut)));
        var stored = Stored().Single(r => r.CodiRepresentant == 6);
        Assert.Equal((1, "Nou", "ES", "CAT", "ES", "00000000000", "00000000000", 1, "CO", 1),
            (stored.CodiEmpresa, stored.NomFiscal, stored.CodiPais, stored.CodiIdioma, stored.CodiPaisBanc, stored.CodiCompteComptable,
             stored.CodiCompteComisio, stored.CodiTipusIva, stored.CodiFormaPago, stored.CodiModalitatIva));
        Assert.Empty(cut.FindAll(".validation-flyout"));
        // The code of a stored record can no longer be edited.
        Assert.True(cut.Find("[name=codi_spinedit]").HasAttribute("readonly"));
    }

    [Fact]
    public void An_edit_loads_the_record_with_its_lookup_names_and_stores_the_changes()
    {
        var mine = Seed(1, 5);
        var cut = RenderForm(mine.Id);
        Assert.Equal("Representant 5 Rep 5", Title(cut));
        // Each combo shows the code and the name. The class shows only its text, and the bank also
        // shows its BIC.
        Assert.Equal(["FR França", "Comunitari", "02 NIF-IVA", "62300000001 Comissions 1", "1 General", "CAT Català", "CO Comptat", "1 Règim general", "1 Banc empresa 1", "2100 CaixaBank CAIXESBBXXX"],
            new[] { "pais_combobox", "classeid_combobox", "siiid_combobox", "compte_selector", "tipusiva_combobox", "idioma_combobox", "formapago_combobox", "modiva_combobox", "bancempresa_combobox", "banc_combobox" }.Select(n => Shown(cut, n)));

        var saving = new TaskCompletionSource();
        // The save is held at the pipeline, so the form can be seen in its saving state.
        Save.Until = saving.Task;
        Type(cut, "nomfiscal_textbox", "Canviat");
        Press(cut, "Guardar");
        // While the save is held, every input of the form is read-only. The input's name is the
        // failure message.
        Assert.All(cut.FindAll("form input"), input => Assert.True(input.HasAttribute("readonly"), input.GetAttribute("name")));
        saving.SetResult();

        cut.WaitForAssertion(() => Assert.Equal("Canviat", Assert.Single(Stored()).NomFiscal));
        // A record of company 2, rendered under session company 1, shows no form at all.
        Assert.Empty(RenderForm(Seed(2, 7).Id).FindAll("form"));
    }

    [Fact]
    public void A_clone_shows_the_record_as_new_and_stores_a_second_record()
    {
        var cut = RenderForm(Seed(1, 5).Id, clonar: true);
        // A clone renders as a new record: the title is "Nou representant" and the code is 0, but
        // the name and country are copied.
        Assert.Equal(("Nou representant", "0", "Rep 5", "FR França"), (Title(cut), Value(cut, "codi_spinedit"), Value(cut, "nomfiscal_textbox"), Shown(cut, "pais_combobox")));

        Type(cut, "codi_spinedit", "9");
        Press(cut, "Guardar");

        cut.WaitForAssertion(() => Assert.Equal([(5, "Rep 5", "FR"), (9, "Rep 5", "FR")], Stored().Select(r => (r.CodiRepresentant, r.NomFiscal, r.CodiPais))));
    }

    [Fact]
    public void Delete_asks_then_No_keeps_the_record_and_Si_deletes_it_and_closes()
    {
        var cut = RenderForm(Seed(1, 5).Id);

        Press(cut, "Eliminar");
        Assert.Contains("Vol eliminar aquest registre?", Popup(cut).TextContent);
        // In the confirmation popup, .btn-secondary answers No and .btn-primary answers Sí.
        Popup(cut).QuerySelector(".btn-secondary").Click();
        Assert.Null(Popup(cut));
        Assert.Single(Stored());

        Press(cut, "Eliminar");
        Popup(cut).QuerySelector(".btn-primary").Click();

        cut.WaitForAssertion(() => Assert.Empty(Stored()));
        // After deleting, the form closes by navigating back to the base URI.
        Assert.Equal(Nav.BaseUri, Nav.Uri);
    }

    [Fact]
    public void Close_asks_only_when_there_are_unsaved_changes()
    {
        var cut = RenderForm();
        Type(cut, "nomfiscal_textbox", "Nou");

        Press(cut, "Tancar");
        Assert.Contains("Hi han canvis sense guardar", Popup(cut).TextContent);
        Popup(cut).QuerySelector(".btn-secondary").Click();
        Assert.Null(Popup(cut));
        // Answering No keeps the form open at its own URI.
        Assert.EndsWith("/representants_form", Nav.Uri);
        Press(cut, "Tancar");
        Popup(cut).QuerySelector(".btn-primary").Click();
        Assert.Equal(Nav.BaseUri, Nav.Uri);

        var unchanged = RenderForm();
        Press(unchanged, "Tancar");
        // A form with no edits closes without asking.
        Assert.Null(Popup(unchanged));
        Assert.Equal(Nav.BaseUri, Nav.Uri);
    }

    [Fact]
    public void Each_combo_lists_its_lookups_when_it_opens_and_a_bank_fills_entitat_and_BIC()
    {
        var cut = RenderForm();
        var lists = new Dictionary<string, string[]>
        {
            ["pais_combobox"] = ["ES Espanya", "FR França"],
            ["paisbanc_combobox"] = ["ES Espanya", "FR França"],
            ["idioma_combobox"] = ["CAT Català"],
            ["formapago_combobox"] = ["CO Comptat"],
            ["banc_combobox"] = ["0081 Sabadell BSABESBBXXX", "2100 CaixaBank CAIXESBBXXX"],
            ["tipusiva_combobox"] = ["1 General"],
            ["compte_selector"] = ["62300000001 Comissions 1"],
            ["comptecomis_selector"] = ["62300000001 Comissions 1"],
            ["modiva_combobox"] = ["1 Règim general"],
            ["bancempresa_combobox"] = ["1 Banc empresa 1"],
            ["classeid_combobox"] = ["Nacional", "Comunitari", "Extracomunitari"],
            ["siiid_combobox"] = ["02 NIF-IVA"],
        };
        // Each list must match in content and order. The account selectors list only company 1's
        // account, even though company 2 has one too.
        foreach (var (name, items) in lists)
            Assert.True(items.SequenceEqual(Items(cut, name)), name);

        Pick(cut, "comptecomis_selector", "62300000001 Comissions 1");
        Pick(cut, "banc_combobox", "0081 Sabadell BSABESBBXXX");

        // Picking a bank copies its code and BIC into the entity and BIC fields.
        Assert.Equal(("62300000001 Comissions 1", "0081", "BSABESBBXXX"), (Shown(cut, "comptecomis_selector"), Value(cut, "codibanc_maskedinput"), Value(cut, "bicsepa_textbox")));
    }

    [Fact]
    public void Saving_with_required_fields_empty_stores_nothing_and_lists_the_messages()
    {
        var cut = RenderForm();
        // There is no Errors button until a save fails validation.
        Assert.Empty(cut.FindAll("button[name=Errors]"));

        Press(cut, "Guardar");

        cut.WaitForAssertion(() => Assert.NotNull(cut.Find("button[name=Errors]")));
        var messages = cut.FindAll(".validation-flyout p").Select(p => p.TextContent).ToList();
        Assert.Contains("El camp Nom és obligatori", messages);
        Assert.Contains("El codi ha de ser més gran que 0", messages);
        Assert.Empty(Stored());
        Press(cut, "Errors");
        // Pressing Errors hides the flyout again.
        Assert.Empty(cut.FindAll(".validation-flyout"));
    }

    [Fact]
    public void The_group_button_folds_the_groups_and_the_bank_country_picks_the_bank_fields()
    {
        var cut = RenderForm();

        Press(cut, "Activar/Desactivar Groups");
        // The button folds every group except the one holding the name, so these four fields leave
        // the markup. The second press brings all four back.
        Assert.Empty(cut.FindAll("[name=provincia_textbox], [name=formapago_combobox], [name=paisbanc_combobox], [name=observacio_memo]"));
        Assert.NotEmpty(cut.FindAll("[name=nomfiscal_textbox]"));
        Press(cut, "Activar/Desactivar Groups");
        Assert.Equal(4, cut.FindAll("[name=provincia_textbox], [name=formapago_combobox], [name=paisbanc_combobox], [name=observacio_memo]").Count);

        Assert.NotEmpty(cut.FindAll("[name=iban_maskedinput]"));
        // A foreign bank country replaces the Spanish bank fields with the two foreign bank
        // fields.
        Pick(cut, "paisbanc_combobox", "FR França");
        Assert.Empty(cut.FindAll("[name=iban_maskedinput], [name=sucursal_maskedinput], [name=bicsepa_textbox]"));
        Assert.Equal(2, cut.FindAll("[name=bance_textbox], [name=nombance_textbox]").Count);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Unsaved_changes_are_measured_against_what_was_loaded_or_last_saved(bool save)
    {
        var cut = RenderForm(Seed(1, 5).Id);
        // After a save, the saved values become the base that changes are measured against, so
        // closing asks nothing.
        if (save)
        {
            Type(cut, "nomfiscal_textbox", "Canviat");
            Press(cut, "Guardar");
            cut.WaitForAssertion(() => Assert.Equal("Canviat", Assert.Single(Stored()).NomFiscal));
        }
        else
            Pick(cut, "pais_combobox", "FR França"); // the loaded country again, a new instance from its list

        // In both cases closing neither shows a popup nor waits, which shows the comparison is by
        // value.
        Press(cut, "Tancar");

        Assert.Null(Popup(cut));
        Assert.Equal(Nav.BaseUri, Nav.Uri);
    }

    [Theory]
    [InlineData("S", 1)]
    [InlineData("N", 0)]
    [InlineData(null, 0)]
    public void The_SII_id_shows_only_where_the_companys_parameter_is_S(string valor, int shown)
    {
        // A null valor removes the parameter row, and "N" sets it. Either way the SII field is
        // hidden, because only "S" shows it. ExecuteDelete and ExecuteUpdate run straight in the
        // database.
        using (var db = Db())
            if (valor == null)
                db.Parametres.ExecuteDelete();
            else
                db.Parametres.ExecuteUpdate(s => s.SetProperty(p => p.Valor, valor));

        // The form is rendered after the change because it reads the parameter while loading.
        Assert.Equal(shown, RenderForm().FindAll("[name=siiid_combobox]").Count);
    }

    [Theory]
    [InlineData("ES", "codiibannormalitzat_maskedinput", "ES91 2100 0418 45 0200051332", nameof(Representant.CodiIban), "bance_textbox")]
    [InlineData("FR", "bance_textbox", "FR7630006000011234567890189", nameof(Representant.BancEstranger), "codiibannormalitzat_maskedinput")]
    public void The_bank_country_decides_which_bank_fields_are_edited_and_stored(string paisBanc, string field, string value, string column, string otherField)
    {
        // The seeded bank country decides the fields. ES gives the normalized IBAN field and FR
        // gives the foreign bank field, and in each case the other field is not rendered.
        var cut = RenderForm(Seed(1, 5, paisBanc).Id);
        Assert.Empty(cut.FindAll($"[name={otherField}]"));

        Type(cut, field, value);
        Press(cut, "Guardar");

        // The expected column is read by reflection from the single stored row.
        cut.WaitForAssertion(() => Assert.Equal(value, typeof(Representant).GetProperty(column).GetValue(Assert.Single(Stored()))));
    }

    [Fact]
    public void A_combo_reads_its_list_when_it_first_opens_and_only_then()
    {
        var cut = RenderForm();
        using var db = Db();
        // This row is added after the form has loaded but before the country combo is first
        // opened, so it appears in the list.
        db.Add(new PaisMinimalRes { CodiPais = "AD", NomPais = "Andorra" });
        db.SaveChanges();

        Assert.Contains("AD Andorra", Items(cut, "pais_combobox"));
        db.Add(new PaisMinimalRes { CodiPais = "PT", NomPais = "Portugal" });
        db.SaveChanges();
        // Portugal is added after the first opening and is missing, because the list read on the
        // first opening is kept.
        Assert.DoesNotContain("PT Portugal", Items(cut, "pais_combobox"));
    }
}
