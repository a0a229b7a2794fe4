using FluentValidation;
using MyApp.Representants.StdFormPlugin.Data.Requests;

namespace MyApp.Representants.StdFormPlugin.Infrastructure;

/// <summary>
/// A new representative needs its key and its name.
/// </summary>
public class AltaRepresentantReqValidator : AbstractValidator<AltaRepresentantReq>
{
    public AltaRepresentantReqValidator()
    {
        RuleFor(r => r.CodiEmpresa).GreaterThan(0);
        RuleFor(r => r.CodiRepresentant).GreaterThan(0);
        RuleFor(r => r.NomFiscal).NotEmpty();
    }
}
