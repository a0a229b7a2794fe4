/*
 * Fills one RepresentantModel, created together with the builder, through setter steps that may
 * run in any order; a repeated step overwrites the earlier values. GetModel hands back that same
 * instance rather than a copy, so steps run after it still change the model the caller holds.
 */
using MyApp.Application.Features.CompteFeatures.Projections;
using MyApp.Application.Features.IdiomaFeatures.Projections;
using MyApp.Application.Features.PaisFeatures.Projections;
using MyApp.Representants.StdFormPlugin.Data.Models;

namespace MyApp.Representants.StdFormPlugin.Builders;

/// <summary>
/// Builds a representative model step by step.
/// </summary>
public class RepresentantModelBuilder
{
    private readonly RepresentantModel _model = new();

    public void AssignaDadesTreball(int codiEmpresa) => _model.CodiEmpresa = codiEmpresa;

    public void AssignaNacionalitat(PaisMinimalRes pais, IdiomaMinimalRes idioma)
    {
        _model.Pais = pais;
        _model.Idioma = idioma;
    }

    public void AssignaDadesBancaries(PaisMinimalRes paisBanc) => _model.PaisBanc = paisBanc;

    public void AssignaComptes(CompteMinimalRes compteComptable, CompteMinimalRes compteComisio)
    {
        _model.CompteComptable = compteComptable;
        _model.CompteComisio = compteComisio;
    }

    public RepresentantModel GetModel() => _model;
}
