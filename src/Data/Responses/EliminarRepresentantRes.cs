/*
 * Result of deleting a representative: a numeric result code and a message, empty by default
 * rather than null.
 */
using MyApp.Application.Infrastructure.Interfaces.Commands;

namespace MyApp.Representants.StdFormPlugin.Data.Responses;

public record EliminarRepresentantRes : IEliminarRes
{
    public int ResultCode { get; init; }
    public string ResultMessage { get; init; } = string.Empty;
}
