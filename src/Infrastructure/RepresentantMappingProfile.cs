/*
 * Registers AutoMapper maps: the form's model to the add and update requests through MapRequest,
 * the add request to the entity by matching member names, and the entity back to the model with
 * CodiIban read into CodiIbanNormalitzat.
 */
using AutoMapper;
using MyApp.Domain.Entities;
using MyApp.Representants.StdFormPlugin.Data.Models;
using MyApp.Representants.StdFormPlugin.Data.Requests;

namespace MyApp.Representants.StdFormPlugin.Infrastructure;

/// <summary>
/// Maps the form's model to the command requests (each lookup to its code), a new request to its
/// entity, and an entity back to the model.
/// </summary>
public class RepresentantMappingProfile : Profile
{
    public RepresentantMappingProfile()
    {
        MapRequest<AltaRepresentantReq>();
        MapRequest<ModificarRepresentantReq>();
        CreateMap<AltaRepresentantReq, Representant>();
        CreateMap<Representant, RepresentantModel>()
            .ForMember(m => m.CodiIbanNormalitzat, o => o.MapFrom(r => r.CodiIban));
    }

    /// <summary>
    /// Destination members are named by string, so each request type needs every listed member.
    /// AutoMapper's MapFrom expressions yield the default at a null lookup instead of throwing, so
    /// a model with no Pais gives the default CodiPais.
    /// </summary>
    private void MapRequest<TReq>() => CreateMap<RepresentantModel, TReq>()
        .ForMember("CodiPais", o => o.MapFrom(m => m.Pais.CodiPais))
        .ForMember("CodiIdioma", o => o.MapFrom(m => m.Idioma.CodiIdioma))
        .ForMember("CodiFormaPago", o => o.MapFrom(m => m.FormaPago.CodiFormaPago))
        .ForMember("CodiTipusIva", o => o.MapFrom(m => m.TipusIva.CodiTipusIva))
        .ForMember("CodiModalitatIva", o => o.MapFrom(m => m.ModalitatIva.CodiModalitatIva))
        .ForMember("CodiBancPrevist", o => o.MapFrom(m => m.BancPrevist.CodiBancEmpresa))
        .ForMember("CodiCompteComptable", o => o.MapFrom(m => m.CompteComptable.CodiCompte))
        .ForMember("CodiCompteComisio", o => o.MapFrom(m => m.CompteComisio.CodiCompte))
        .ForMember("CodiSiiIdType", o => o.MapFrom(m => m.SiiIdType.CodiSiiIdType))
        .ForMember("CodiClasseRepresentant", o => o.MapFrom(m => m.ClasseRepresentant.Value))
        .ForMember("CodiIban", o => o.MapFrom(m => m.CodiIbanNormalitzat));
}
