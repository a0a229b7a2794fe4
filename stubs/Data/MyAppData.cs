// Stand-in for the ERP's data layer: the database (an EF Core DbContext over SQLite) and the Representant entity.
using Microsoft.EntityFrameworkCore;
using MyApp.Application.Features.BancEmpreFeatures.Projections;
using MyApp.Application.Features.BancFeatures.Projections;
using MyApp.Application.Features.CompteFeatures.Projections;
using MyApp.Application.Features.FormaPagoFeatures.Projections;
using MyApp.Application.Features.IdiomaFeatures.Projections;
using MyApp.Application.Features.ModalitatIvaFeatures.Projections;
using MyApp.Application.Features.PaisFeatures.Projections;
using MyApp.Application.Features.ParametreFeatures.Projections;
using MyApp.Application.Features.SiiIdTypeFeatures.Projections;
using MyApp.Application.Features.TipusIvaFeatures.Projections;
using MyApp.Common.Enums;
using MyApp.Domain.Entities;

namespace MyApp.Domain.Entities
{
    public class Representant
    {
        public Guid Id { get; set; }
        public int CodiEmpresa { get; set; }
        public int CodiRepresentant { get; set; }
        public string NomFiscal { get; set; } = string.Empty;
        public string RaoSocial { get; set; } = string.Empty;
        public string CodiAdreca { get; set; } = string.Empty;
        public string CodiPais { get; set; } = string.Empty;
        public string CodiPostal { get; set; } = string.Empty;
        public string Poblacio { get; set; } = string.Empty;
        public string Provincia { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string Cif { get; set; } = string.Empty;
        public string Telefon { get; set; } = string.Empty;
        public string Fax { get; set; } = string.Empty;
        public string CodiFormaPago { get; set; } = string.Empty;
        public int DiaFixe1 { get; set; }
        public int DiaFixe2 { get; set; }
        public string CodiBanc { get; set; } = string.Empty;
        public string Sucursal { get; set; } = string.Empty;
        public string DigitControl { get; set; } = string.Empty;
        public string NumCompta { get; set; } = string.Empty;
        public string DireccioBanc { get; set; } = string.Empty;
        public string PoblacioBanc { get; set; } = string.Empty;
        public decimal PercentIrpf { get; set; }
        public int CodiTipusIva { get; set; }
        public decimal PercentComisio { get; set; }
        public string CodiCompteComptable { get; set; } = string.Empty;
        public string CodiCompteComisio { get; set; } = string.Empty;
        public int CodiModalitatIva { get; set; }
        public string CodiIdioma { get; set; } = string.Empty;
        public int CodiBancPrevist { get; set; }
        public string Observacio { get; set; } = string.Empty;
        public string CodiPaisBanc { get; set; } = string.Empty;
        public string Iban { get; set; } = string.Empty;
        public string BancEstranger { get; set; } = string.Empty;
        public string NomBancEstranger { get; set; } = string.Empty;
        public string BicSepa { get; set; } = string.Empty;
        public string CodiIban { get; set; } = string.Empty;
        public ClasseTercerEnum CodiClasseRepresentant { get; set; }
        public string CodiSiiIdType { get; set; } = string.Empty;

        public void ModificarRepresentant(
            string nomFiscal,
            string raoSocial,
            string codiAdreca,
            string codiPais,
            string codiPostal,
            string poblacio,
            string provincia,
            string email,
            string cif,
            string telefon,
            string fax,
            string codiFormaPago,
            int diaFixe1,
            int diaFixe2,
            string codiBanc,
            string sucursal,
            string digitControl,
            string numCompta,
            string direccioBanc,
            string poblacioBanc,
            decimal percentIrpf,
            int codiTipusIva,
            decimal percentComisio,
            string codiCompteComptable,
            string codiCompteComisio,
            int codiModalitatIva,
            string codiIdioma,
            int codiBancPrevist,
            string observacio,
            string codiPaisBanc,
            string iban,
            string bancEstranger,
            string nomBancEstranger,
            string bicSepa,
            string codiIban,
            ClasseTercerEnum codiClasseRepresentant,
            string codiSiiIdType)
        {
            NomFiscal = nomFiscal;
            RaoSocial = raoSocial;
            CodiAdreca = codiAdreca;
            CodiPais = codiPais;
            CodiPostal = codiPostal;
            Poblacio = poblacio;
            Provincia = provincia;
            Email = email;
            Cif = cif;
            Telefon = telefon;
            Fax = fax;
            CodiFormaPago = codiFormaPago;
            DiaFixe1 = diaFixe1;
            DiaFixe2 = diaFixe2;
            CodiBanc = codiBanc;
            Sucursal = sucursal;
            DigitControl = digitControl;
            NumCompta = numCompta;
            DireccioBanc = direccioBanc;
            PoblacioBanc = poblacioBanc;
            PercentIrpf = percentIrpf;
            CodiTipusIva = codiTipusIva;
            PercentComisio = percentComisio;
            CodiCompteComptable = codiCompteComptable;
            CodiCompteComisio = codiCompteComisio;
            CodiModalitatIva = codiModalitatIva;
            CodiIdioma = codiIdioma;
            CodiBancPrevist = codiBancPrevist;
            Observacio = observacio;
            CodiPaisBanc = codiPaisBanc;
            Iban = iban;
            BancEstranger = bancEstranger;
            NomBancEstranger = nomBancEstranger;
            BicSepa = bicSepa;
            CodiIban = codiIban;
            CodiClasseRepresentant = codiClasseRepresentant;
            CodiSiiIdType = codiSiiIdType;
        }
    }
}

namespace MyApp.Infrastructure.Data
{
    public class MyAppDbContext(DbContextOptions<MyAppDbContext> options) : DbContext(options)
    {
        public DbSet<Representant> Representants { get; set; }
        public DbSet<PaisMinimalRes> Paisos { get; set; }
        public DbSet<IdiomaMinimalRes> Idiomes { get; set; }
        public DbSet<FormaPagoMinimalRes> FormesPago { get; set; }
        public DbSet<BancMinimalRes> Bancs { get; set; }
        public DbSet<TipusIvaMinimalRes> TipusIvas { get; set; }
        public DbSet<ModalitatIvaMinimalRes> ModalitatsIva { get; set; }
        public DbSet<BancEmpreMinimalRes> BancsEmpresa { get; set; }
        public DbSet<CompteMinimalRes> Comptes { get; set; }
        public DbSet<SiiIdTypeMinimalRes> SiiIdTypes { get; set; }
        public DbSet<ParametreMinimalRes> Parametres { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Representant>(e =>
            {
                e.HasKey(r => new { r.CodiEmpresa, r.CodiRepresentant });
                e.Property(r => r.CodiEmpresa).ValueGeneratedNever();
                e.Property(r => r.CodiRepresentant).ValueGeneratedNever();
                e.HasIndex(r => r.Id).IsUnique();
            });
            modelBuilder.Entity<PaisMinimalRes>().HasKey(p => p.CodiPais);
            modelBuilder.Entity<IdiomaMinimalRes>().HasKey(i => i.CodiIdioma);
            modelBuilder.Entity<FormaPagoMinimalRes>().HasKey(f => f.CodiFormaPago);
            modelBuilder.Entity<BancMinimalRes>().HasKey(b => b.CodiBanc);
            modelBuilder.Entity<TipusIvaMinimalRes>(e =>
            {
                e.HasKey(t => t.CodiTipusIva);
                e.Property(t => t.CodiTipusIva).ValueGeneratedNever();
            });
            modelBuilder.Entity<ModalitatIvaMinimalRes>(e =>
            {
                e.HasKey(m => m.CodiModalitatIva);
                e.Property(m => m.CodiModalitatIva).ValueGeneratedNever();
            });
            modelBuilder.Entity<BancEmpreMinimalRes>(e =>
            {
                e.Property<int>("CodiEmpresa").ValueGeneratedNever();
                e.Property(b => b.CodiBancEmpresa).ValueGeneratedNever();
                e.HasKey("CodiEmpresa", nameof(BancEmpreMinimalRes.CodiBancEmpresa));
            });
            modelBuilder.Entity<CompteMinimalRes>(e =>
            {
                e.Property<int>("CodiEmpresa").ValueGeneratedNever();
                e.HasKey("CodiEmpresa", nameof(CompteMinimalRes.CodiCompte));
            });
            modelBuilder.Entity<SiiIdTypeMinimalRes>().HasKey(s => s.CodiSiiIdType);
            modelBuilder.Entity<ParametreMinimalRes>(e =>
            {
                e.Property<int>("CodiEmpresa").ValueGeneratedNever();
                e.Property<int>("CodiParametre").ValueGeneratedNever();
                e.HasKey("CodiEmpresa", "CodiParametre");
            });
        }
    }
}
