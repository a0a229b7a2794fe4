/*
 * Result record returned after creating a representative: the new record's Id, its key request
 * object, a result code and a message that defaults to empty.
 */
using MyApp.Application.Infrastructure.Interfaces.Commands;
using MyApp.Representants.StdSharedPlugin.Data.Requests;

namespace MyApp.Representants.StdFormPlugin.Data.Responses;

public record AltaRepresentantRes : IAltaRes
{
    public Guid Id { get; init; }
    public RepresentantPkeysReq PkeysDto { get; init; }
    public int ResultCode { get; init; }
    public string ResultMessage { get; init; } = string.Empty;
}
