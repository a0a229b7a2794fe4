/*
 * Rejects a deletion unless both the company code and the representative code are above zero; 0 or
 * a negative value in either fails.
 */
using FluentValidation;
using MyApp.Representants.StdFormPlugin.Data.Requests;

namespace MyApp.Representants.StdFormPlugin.Infrastructure;

/// <summary>
/// A deletion names a full key.
/// </summary>
public class EliminarRepresentantReqValidator : AbstractValidator<EliminarRepresentantReq>
{
    public EliminarRepresentantReqValidator()
    {
        RuleFor(r => r.CodiEmpresa).GreaterThan(0);
        RuleFor(r => r.CodiRepresentant).GreaterThan(0);
    }
}
