/*
 * These tests call the plug-in's facade directly, the way the form does, with no component
 * rendered. Each test seeds rows with Seed and then checks both the Result the facade returns and
 * the rows left in the database. The session company is 1 and the records of company 2 are there
 * only to show what must stay untouched. Every test starts from its own empty database.
 */
using Xunit;
using MyApp.Application.Features.BancEmpreFeatures.Projections;
using MyApp.Application.Features.CompteFeatures.Projections;
using MyApp.Application.Features.FormaPagoFeatures.Projections;
using MyApp.Application.Features.ModalitatIvaFeatures.Projections;
using MyApp.Application.Features.SiiIdTypeFeatures.Projections;
using MyApp.Application.Features.TipusIvaFeatures.Projections;
using MyApp.Common.Enums;
using MyApp.Representants.StdFormPlugin.Data.Models;

namespace MyApp.Representants.Tests;

/// <summary>The handlers' rules, through the facade as the form calls it.</summary>
public class RepresentantFacadeTests : FormTestContext
{
    private async Task<RepresentantModel> NewModelAsync(int codi, string nom)
    {
        // InitAltaModelAsync fills the defaults of a new record, which is why the read-back below
        // finds country and language names never set here.
        var model = await Facade.InitAltaModelAsync();
        model.CodiRepresentant = codi;
        model.NomFiscal = nom;
        return model;
    }

    [Fact]
    public async Task A_new_record_is_stored_and_reads_back_for_edit_with_its_lookup_names()
    {
        var model = await NewModelAsync(10, "Nou");
        // Lookups are given by code only. The names asserted below are filled in when the record
        // is read back. Both accounts use company 1's seeded account.
        model.CompteComptable = model.CompteComisio = new CompteMinimalRes { CodiCompte = "62300000001" };
        model.TipusIva = new TipusIvaMinimalRes { CodiTipusIva = 1 };
        model.FormaPago = new FormaPagoMinimalRes { CodiFormaPago = "CO" };
        model.ModalitatIva = new ModalitatIvaMinimalRes { CodiModalitatIva = 1 };
        model.BancPrevist = new BancEmpreMinimalRes { CodiBancEmpresa = 1 };
        model.SiiIdType = new SiiIdTypeMinimalRes { CodiSiiIdType = "02" };
        model.ClasseRepresentant = new ClasseTercerTypeWrapper { Value = ClasseTercerEnum.Extracomunitari };

        var result = await Facade.AltaModelAsync(model);

        // Passing the Message makes a failing test show the handler's answer.
        Assert.True(result.Succeeded, result.Message);
        var back = await Facade.InitModificarModelAsync(result.Data.Id);
        Assert.Equal((1, 10, "Nou"), (back.CodiEmpresa, back.CodiRepresentant, back.NomFiscal));
        // Pais, Idioma and PaisBanc come from the new-record defaults, and the rest come from the
        // codes set above, each resolved to its seeded name.
        Assert.Equal(["Espanya", "Català", "Espanya", "Comissions 1", "Comissions 1", "General", "Comptat", "Règim general", "Banc empresa 1", "NIF-IVA", "Extracomunitari"],
            [back.Pais.NomPais, back.Idioma.NomIdioma, back.PaisBanc.NomPais, back.CompteComptable.NomCompte, back.CompteComisio.NomCompte, back.TipusIva.NomIva,
             back.FormaPago.NomFormaPago, back.ModalitatIva.Descripcio, back.BancPrevist.NomBanc, back.SiiIdType.NomSiiIdType, back.ClasseRepresentant.DisplayText]);
    }

    [Fact]
    public async Task An_invalid_request_stores_nothing_and_answers_its_translated_message()
    {
        var stored = Seed(1, 5);
        var edit = await Facade.InitModificarModelAsync(stored.Id);
        // The edit with an empty name, a new record with an empty name and an empty model all fail
        // validation. Each therefore answers with the same translated text.
        edit.NomFiscal = "";

        var results = new[]
        {
            (await Facade.AltaModelAsync(await NewModelAsync(6, ""))).Message,
            (await Facade.ModificarModelAsync(edit)).Message,
            (await Facade.EliminarModelAsync(new RepresentantModel())).Message,
        };

        Assert.All(results, m => Assert.Equal("Les dades no són vàlides", m));
        // Single also shows that the refused new record added no row.
        Assert.Equal("Rep 5", Assert.Single(Stored()).NomFiscal);
    }

    [Fact]
    public async Task A_missing_record_is_answered_as_not_existing()
    {
        // This record is never stored, but it is complete enough to pass validation, so modify and
        // delete reach the existence check.
        var ghost = new RepresentantModel { CodiEmpresa = 1, CodiRepresentant = 99, NomFiscal = "Ningú" };

        Assert.False(await Facade.ValiadRegistreExisteixPerSessioAsync(Guid.NewGuid()));
        // An unknown Id gives a null model rather than an exception.
        Assert.Null(await Facade.InitModificarModelAsync(Guid.NewGuid()));
        var modificar = await Facade.ModificarModelAsync(ghost);
        var eliminar = await Facade.EliminarModelAsync(ghost);
        Assert.Equal((false, "El registre no existeix"), (modificar.Succeeded, modificar.Message));
        Assert.Equal((false, "El registre no existeix"), (eliminar.Succeeded, eliminar.Message));
        Assert.Empty(Stored());
    }

    [Fact]
    public async Task Alta_refuses_a_code_the_company_already_uses_but_not_one_of_another_company()
    {
        // Code 5 is taken in company 1 and code 7 only in company 2. New records go to session
        // company 1, so 5 is refused and 7 is accepted.
        Seed(1, 5);
        Seed(2, 7);

        var used = await Facade.AltaModelAsync(await NewModelAsync(5, "Altre"));
        var free = await Facade.AltaModelAsync(await NewModelAsync(7, "Altre"));

        Assert.Equal((false, "Ja existeix un registre amb aquest codi"), (used.Succeeded, used.Message));
        Assert.True(free.Succeeded, free.Message);
        // Stored orders rows by company and then code, which gives this order.
        Assert.Equal([(1, 5, "Rep 5"), (1, 7, "Altre"), (2, 7, "Rep 7")], Stored().Select(r => (r.CodiEmpresa, r.CodiRepresentant, r.NomFiscal)));
    }

    [Fact]
    public async Task Modify_and_delete_change_only_the_session_companys_record()
    {
        var mine = Seed(1, 5);
        // Both companies use code 5, so modify and delete must also match on the company to touch
        // only company 1's row.
        Seed(2, 5);
        var theirs = Seed(2, 7);
        var model = await Facade.InitModificarModelAsync(mine.Id);
        model.NomFiscal = "Canviat";

        Assert.True((await Facade.ModificarModelAsync(model)).Succeeded);
        Assert.Equal([(1, 5, "Canviat"), (2, 5, "Rep 5"), (2, 7, "Rep 7")], Stored().Select(r => (r.CodiEmpresa, r.CodiRepresentant, r.NomFiscal)));
        Assert.True((await Facade.EliminarModelAsync(model)).Succeeded);
        Assert.Equal([(2, 5), (2, 7)], Stored().Select(r => (r.CodiEmpresa, r.CodiRepresentant)));

        // Delete takes the session's company, so a model of another company's record reaches nothing.
        var foreign = await Facade.InitModificarModelAsync(theirs.Id);
        Assert.False((await Facade.EliminarModelAsync(foreign)).Succeeded);
        // Both rows of company 2 keep their original names.
        Assert.Equal(["Rep 5", "Rep 7"], Stored().Select(r => r.NomFiscal));
    }

    [Fact]
    public async Task A_clone_saves_as_a_second_record()
    {
        var original = Seed(1, 5);

        var clone = await Facade.InitClonarModelAsync(original.Id);
        // The clone has an empty Id and code 0 but keeps the data and lookup names. It needs a
        // code before it can be stored, because code 0 does not pass validation.
        Assert.Equal((Guid.Empty, 0, "Rep 5", "França"), (clone.Id, clone.CodiRepresentant, clone.NomFiscal, clone.Pais.NomPais));
        clone.CodiRepresentant = 6;
        var result = await Facade.AltaModelAsync(clone);

        Assert.True(result.Succeeded, result.Message);
        // A new Id is assigned, so the original row is left as it was.
        Assert.NotEqual(original.Id, result.Data.Id);
        Assert.Equal([(5, "Rep 5", "FR"), (6, "Rep 5", "FR")], Stored().Select(r => (r.CodiRepresentant, r.NomFiscal, r.CodiPais)));
    }
}
