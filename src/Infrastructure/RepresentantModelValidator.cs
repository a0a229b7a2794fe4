/*
 * Validates the representative form model with FluentValidation: the code must be above zero, the
 * fiscal name non-empty and six lookups chosen. Required-field messages come from Obligatori,
 * which puts the translated caption into the translated template.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;
using MyApp.Representants.StdFormPlugin.Data.Models;
using MyApp.Representants.StdSharedPlugin.App.Translations;

namespace MyApp.Representants.StdFormPlugin.Infrastructure;

/// <summary>
/// The form's rules: the fields whose caption is marked required, and a code above 0.
/// </summary>
public class RepresentantModelValidator : AbstractValidator<RepresentantModel>
{
    private readonly IStringLocalizer<RepresentantsTranslation> _trad;

    public RepresentantModelValidator(IStringLocalizer<RepresentantsTranslation> trad)
    {
        // Assigned before the rules because each message is computed right here, once, in the
        // culture current when the validator is built.
        _trad = trad;
        RuleFor(m => m.CodiRepresentant).GreaterThan(0).WithMessage(_trad["El codi ha de ser més gran que 0"]);
        RuleFor(m => m.NomFiscal).NotEmpty().WithMessage(Obligatori("Nom"));
        RuleFor(m => m.Pais).NotNull().WithMessage(Obligatori("País"));
        RuleFor(m => m.CompteComisio).NotNull().WithMessage(Obligatori("Compta comis."));
        RuleFor(m => m.TipusIva).NotNull().WithMessage(Obligatori("Tipus d'IVA"));
        RuleFor(m => m.FormaPago).NotNull().WithMessage(Obligatori("Forma de pagament"));
        RuleFor(m => m.ModalitatIva).NotNull().WithMessage(Obligatori("Modalitat IVA"));
        // Uses the caption País, as the Pais rule does, so both messages read alike.
        RuleFor(m => m.PaisBanc).NotNull().WithMessage(Obligatori("País"));
    }

    private string Obligatori(string camp) => _trad["El camp {0} és obligatori", _trad[camp]];
}
