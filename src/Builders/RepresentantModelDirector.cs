using MyApp.Application.Features.CompteFeatures.Projections;

namespace MyApp.Representants.StdFormPlugin.Builders;

/// <summary>
/// Runs the builder's steps that every kind of representative model shares.
/// </summary>
public class RepresentantModelDirector
{
    public RepresentantModelBuilder Builder { get; set; }

    /// <summary>
    /// The minimal model takes the same account as ledger and commission account.
    /// </summary>
    public void BuildMinimal(CompteMinimalRes compta) => Builder.AssignaComptes(compta, compta);
}
