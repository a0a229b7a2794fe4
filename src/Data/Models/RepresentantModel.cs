/*
 * Holds one representative as the form edits it: keys, names, address, contact, tax and bank data,
 * with each lookup kept as a minimal projection object rather than as a code. As a record, it
 * compares by the values of its fields. A copy made with a with-expression therefore stays equal
 * until a property is set to a different value. Lookup properties compare through their own types'
 * equality, and the copy shares the same lookup instances.
 */
using MyApp.Application.Features.BancEmpreFeatures.Projections;
using MyApp.Application.Features.BancFeatures.Projections;
using MyApp.Application.Features.CompteFeatures.Projections;
using MyApp.Application.Features.FormaPagoFeatures.Projections;
using MyApp.Application.Features.IdiomaFeatures.Projections;
using MyApp.Application.Features.ModalitatIvaFeatures.Projections;
using MyApp.Application.Features.PaisFeatures.Projections;
using MyApp.Application.Features.SiiIdTypeFeatures.Projections;
using MyApp.Application.Features.TipusIvaFeatures.Projections;
using MyApp.Common.Enums;

namespace MyApp.Representants.StdFormPlugin.Data.Models;

/// <summary>
/// The form's model of a representative. A record, so that a copy taken when it is loaded or saved
/// tells whether it has changed since.
/// </summary>
public record RepresentantModel
{
    /// <summary>
    /// Guid.Empty marks a representative that has not been saved yet.
    /// </summary>
    public Guid Id { get; set; }
    /// <summary>
    /// Together with CodiRepresentant, this forms the key that the add handler checks for
    /// duplicates.
    /// </summary>
    public int CodiEmpresa { get; set; }
    public int CodiRepresentant { get; set; }
    public string NomFiscal { get; set; }
    public string RaoSocial { get; set; }
    public PaisMinimalRes Pais { get; set; }
    public ClasseTercerTypeWrapper ClasseRepresentant { get; set; }
    public string Cif { get; set; }
    public SiiIdTypeMinimalRes SiiIdType { get; set; }
    public CompteMinimalRes CompteComptable { get; set; }
    public CompteMinimalRes CompteComisio { get; set; }
    public TipusIvaMinimalRes TipusIva { get; set; }
    public decimal PercentComisio { get; set; }
    public decimal PercentIrpf { get; set; }
    public string Provincia { get; set; }
    public string CodiPostal { get; set; }
    public string Poblacio { get; set; }
    public string CodiAdreca { get; set; }
    public IdiomaMinimalRes Idioma { get; set; }
    public string Telefon { get; set; }
    public string Fax { get; set; }
    public string Email { get; set; }
    public FormaPagoMinimalRes FormaPago { get; set; }
    public ModalitatIvaMinimalRes ModalitatIva { get; set; }
    public BancEmpreMinimalRes BancPrevist { get; set; }
    public int DiaFixe1 { get; set; }
    public int DiaFixe2 { get; set; }
    public PaisMinimalRes PaisBanc { get; set; }
    /// <summary>
    /// Computed from PaisBanc with no field behind it, so it is null without a bank country and
    /// takes no part in record equality.
    /// </summary>
    public string CodiPaisBanc => PaisBanc?.CodiPais;
    public BancMinimalRes Banc { get; set; }
    public string BicSepa { get; set; }
    public string Iban { get; set; }
    public string CodiBanc { get; set; }
    public string Sucursal { get; set; }
    public string DigitControl { get; set; }
    public string NumCompta { get; set; }
    /// <summary>
    /// Maps to and from the entity's CodiIban.
    /// </summary>
    public string CodiIbanNormalitzat { get; set; }
    public string BancEstranger { get; set; }
    public string NomBancEstranger { get; set; }
    public string DireccioBanc { get; set; }
    public string PoblacioBanc { get; set; }
    public string Observacio { get; set; }
}
