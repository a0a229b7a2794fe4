// Stand-in for the ERP's common library: the Result wrapper and the third-party class enum.
namespace MyApp.Common.Wrapper
{
    public class Result<T>
    {
        public bool Succeeded { get; init; }
        public string Message { get; init; } = string.Empty;
        public T Data { get; init; }

        public static Result<T> Success(T data, string message = "") => new() { Succeeded = true, Data = data, Message = message };
        public static Result<T> Failure(T data, string message) => new() { Succeeded = false, Data = data, Message = message };
    }
}

namespace MyApp.Common.Enums
{
    public enum ClasseTercerEnum { Nacional = 0, Comunitari = 1, Extracomunitari = 2 }

    public record ClasseTercerTypeWrapper
    {
        public ClasseTercerEnum Value { get; init; }
        public string DisplayText { get; init; }
    }
}
