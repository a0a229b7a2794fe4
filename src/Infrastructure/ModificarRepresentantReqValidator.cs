using FluentValidation;
using MyApp.Representants.StdFormPlugin.Data.Requests;

namespace MyApp.Representants.StdFormPlugin.Infrastructure;

/// <summary>
/// A changed representative keeps its key and its name.
/// </summary>
public class ModificarRepresentantReqValidator : AbstractValidator<ModificarRepresentantReq>
{
    public ModificarRepresentantReqValidator()
    {
        RuleFor(r => r.CodiEmpresa).GreaterThan(0);
        RuleFor(r => r.CodiRepresentant).GreaterThan(0);
        RuleFor(r => r.NomFiscal).NotEmpty();
    }
}
