/*
 * Pairs an ErrorCode with a message as a record, so two errors with the same code and message
 * compare equal; each factory only presets the code, except Create(code, message), which takes any
 * code.
 */
using IAM.Shared.Enums;

namespace IAM.Shared.Interfaces.ValidationErrors;

public record Error(ErrorCode Code, string Message)
{
    public static Error NotFound(string message) => new(ErrorCode.NotFound, message);
    public static Error Invalid(string message) => new(ErrorCode.Invalid, message);
    public static Error Create(string message) => new(ErrorCode.Create, message);
    public static Error Create(ErrorCode code, string message) => new(code, message);
    public static Error Already(string message) => new(ErrorCode.Already, message);
    public static Error Exist(string message) => new(ErrorCode.Exist, message);
    public static Error ServerError(Exception exception, string message) => new(ErrorCode.ServerError, message);
}
