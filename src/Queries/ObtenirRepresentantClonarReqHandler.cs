using MediatR;
using MyApp.Common.Wrapper;
using MyApp.Representants.StdFormPlugin.Data.Models;
using MyApp.Representants.StdFormPlugin.Data.Requests;

namespace MyApp.Representants.StdFormPlugin.Queries;

/// <summary>
/// Loads one representative as the edit load does and clears its id and code, so that it saves as
/// a new record.
/// </summary>
internal class ObtenirRepresentantClonarReqHandler : IRequestHandler<ObtenirRepresentantClonarReq, Result<RepresentantModel>>
{
    private readonly IMediator _mediator;

    public ObtenirRepresentantClonarReqHandler(IMediator mediator)
    {
        _mediator = mediator ?? throw new System.ArgumentNullException("Mediator not injected!");
    }

    public async Task<Result<RepresentantModel>> Handle(ObtenirRepresentantClonarReq req, CancellationToken cancellationToken)
    {
        var result = await _mediator.Send(new ObtenirRepresentantModificarReq { Id = req.Id }, cancellationToken);
        if (result.Succeeded)
        {
            result.Data.Id = Guid.Empty;
            result.Data.CodiRepresentant = 0;
        }
        return result;
    }
}
