using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Common.Wrapper;
using MyApp.Representants.StdFormPlugin.Data.Responses;
using MediatR;

namespace MyApp.Representants.StdFormPlugin.Data.Requests;

/// <summary>
/// Command record that deletes one representative by its key.
/// </summary>
public record EliminarRepresentantReq : IFeatureReq, IRequest<Result<EliminarRepresentantRes>>
{
    public int CodiEmpresa { get; init; }
    public int CodiRepresentant { get; init; }
}
