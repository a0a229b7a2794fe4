/*
 * Carries the values for modifying a representant as an immutable MediatR request. Sending it
 * through the mediator is typed to yield a Result that wraps a ModificarRepresentantRes. It also
 * implements IFeatureReq.
 */
using MediatR;
using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Common.Enums;
using MyApp.Common.Wrapper;
using MyApp.Representants.StdFormPlugin.Data.Responses;
using System.ComponentModel.DataAnnotations;

namespace MyApp.Representants.StdFormPlugin.Data.Requests;

/// <summary>
/// As a record with only init-only properties, two requests holding equal values compare equal, and
/// a with expression produces an altered copy instead of changing this one.
/// </summary>
public record ModificarRepresentantReq : IFeatureReq, IRequest<Result<ModificarRepresentantRes>>
{            
    public Guid Id { get; init; }
    public int CodiEmpresa { get; init; }
    public int CodiRepresentant { get; init; }
    /// <summary>
    /// Every string property starts as an empty string, so a request built without it still holds a
    /// non-null value unless a caller sets null explicitly.
    /// </summary>
    public string NomFiscal { get; init; } = string.Empty;
    public string RaoSocial { get; init; } = string.Empty;
    public string CodiAdreca { get; init; } = string.Empty;
    public string CodiPais { get; init; } = string.Empty;
    public string CodiPostal { get; init; } = string.Empty;
    public string Poblacio { get; init; } = string.Empty;
    public string Provincia { get; init; } = string.Empty;
    public string Email { get; init; } = string.Empty;
    public string Cif { get; init; } = string.Empty;
    public string Telefon { get; init; } = string.Empty;
    public string Fax { get; init; } = string.Empty;
    public string CodiFormaPago { get; init; } = string.Empty;
    /// <summary>
    /// Integer properties default to 0 when omitted, so an unset value and an explicit 0 look the
    /// same here.
    /// </summary>
    public int DiaFixe1 { get; init; }
    public int DiaFixe2 { get; init; }
    public string CodiBanc { get; init; } = string.Empty;
    public string Sucursal { get; init; } = string.Empty;
    public string DigitControl { get; init; } = string.Empty;
    public string NumCompta { get; init; } = string.Empty;
    public string DireccioBanc { get; init; } = string.Empty;
    public string PoblacioBanc { get; init; } = string.Empty;
    /// <summary>
    /// Percentages use decimal, which keeps base-10 values such as 21.5 exact instead of storing a
    /// binary approximation.
    /// </summary>
    public decimal PercentIrpf { get; init; }
    public int CodiTipusIva { get; init; }
    public decimal PercentComisio { get; init; }
    public string CodiCompteComptable { get; init; } = string.Empty;
    public string CodiCompteComisio { get; init; } = string.Empty;
    public int CodiModalitatIva { get; init; }
    public string CodiIdioma { get; init; } = string.Empty;
    public int CodiBancPrevist { get; init; }
    public string Observacio { get; init; } = string.Empty;
    public string CodiPaisBanc { get; init; } = string.Empty;
    public string Iban { get; init; } = string.Empty;
    public string BancEstranger { get; init; } = string.Empty;
    public string NomBancEstranger { get; init; } = string.Empty;
    public string BicSepa { get; init; } = string.Empty;
    public string CodiIban { get; init; } = string.Empty;
    /// <summary>
    /// If not set, this holds the enum's zero value, whether or not a named member has that value.
    /// </summary>
    public ClasseTercerEnum CodiClasseRepresentant { get; init; }
    public string CodiSiiIdType { get; init; } = string.Empty;
}
