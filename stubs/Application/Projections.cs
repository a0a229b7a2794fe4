// Stand-in for the ERP's shared application library: the minimal projections of its lookup tables.
// Records, so that a loaded value equals the item of its list.

namespace MyApp.Application.Features.PaisFeatures.Projections
{
    public record PaisMinimalRes { public string CodiPais { get; init; } public string NomPais { get; init; } }
}

namespace MyApp.Application.Features.IdiomaFeatures.Projections
{
    public record IdiomaMinimalRes { public string CodiIdioma { get; init; } public string NomIdioma { get; init; } }
}

namespace MyApp.Application.Features.CompteFeatures.Projections
{
    public record CompteMinimalRes { public string CodiCompte { get; init; } public string NomCompte { get; init; } }
}

namespace MyApp.Application.Features.FormaPagoFeatures.Projections
{
    public record FormaPagoMinimalRes { public string CodiFormaPago { get; init; } public string NomFormaPago { get; init; } }
}

namespace MyApp.Application.Features.BancFeatures.Projections
{
    public record BancMinimalRes { public string CodiBanc { get; init; } public string NomBanc { get; init; } public string BicSepa { get; init; } }
}

namespace MyApp.Application.Features.TipusIvaFeatures.Projections
{
    public record TipusIvaMinimalRes { public int CodiTipusIva { get; init; } public string NomIva { get; init; } }
}

namespace MyApp.Application.Features.ModalitatIvaFeatures.Projections
{
    public record ModalitatIvaMinimalRes { public int CodiModalitatIva { get; init; } public string Descripcio { get; init; } }
}

namespace MyApp.Application.Features.BancEmpreFeatures.Projections
{
    public record BancEmpreMinimalRes { public int CodiBancEmpresa { get; init; } public string NomBanc { get; init; } }
}

namespace MyApp.Application.Features.SiiIdTypeFeatures.Projections
{
    public record SiiIdTypeMinimalRes { public string CodiSiiIdType { get; init; } public string NomSiiIdType { get; init; } }
}

namespace MyApp.Application.Features.ParametreFeatures.Projections
{
    public record ParametreMinimalRes { public string Valor { get; init; } }
}
