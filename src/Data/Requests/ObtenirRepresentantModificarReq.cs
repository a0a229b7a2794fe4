using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Common.Wrapper;
using MyApp.Representants.StdFormPlugin.Data.Models;
using MediatR;

namespace MyApp.Representants.StdFormPlugin.Data.Requests;

/// <summary>
/// Query record that loads one representative by its id for editing.
/// </summary>
public record ObtenirRepresentantModificarReq : IFeatureReq, IRequest<Result<RepresentantModel>>
{
    public Guid Id { get; init; }
}
