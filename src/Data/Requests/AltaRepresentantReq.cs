/*
 * Holds one set of representant form values in an immutable record that MediatR can send, with a
 * reply typed as Result<AltaRepresentantRes>. Callers fill it with an object initializer. After
 * that, the init-only properties can only change through a with-expression, which yields a new
 * copy.
 */
using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Common.Wrapper;
using MyApp.Common.Enums;
using MyApp.Representants.StdFormPlugin.Data.Responses;
using MediatR;

namespace MyApp.Representants.StdFormPlugin.Data.Requests;

/// <summary>
/// Record equality compares every property by value, so two requests with the same fields are equal
/// even if they were built separately.
/// </summary>
public record AltaRepresentantReq : IFeatureReq, IRequest<Result<AltaRepresentantRes>>
{
    /// <summary>
    /// Left unset, Id is Guid.Empty, because no default is given here.
    /// </summary>
    public Guid Id { get; init; }
    public int CodiEmpresa { get; init; }
    public int CodiRepresentant { get; init; }
    /// <summary>
    /// Each string property starts as string.Empty, so an omitted field reads as empty rather than
    /// null unless a caller sets null explicitly.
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
    /// These and the other int and decimal properties default to zero when they are omitted.
    /// </summary>
    public int DiaFixe1 { get; init; }
    public int DiaFixe2 { get; init; }
    public string CodiBanc { get; init; } = string.Empty;
    public string Sucursal { get; init; } = string.Empty;
    public string DigitControl { get; init; } = string.Empty;
    public string NumCompta { get; init; } = string.Empty;
    public string DireccioBanc { get; init; } = string.Empty;
    public string PoblacioBanc { get; init; } = string.Empty;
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
    /// Unset, this holds the enum's zero value, whether or not ClasseTercerEnum names a member for
    /// zero.
    /// </summary>
    public ClasseTercerEnum CodiClasseRepresentant { get; init; }
    public string CodiSiiIdType { get; init; } = string.Empty;
}
