/*
 * Exceptions that wrap one Error or an array of them; the message is the Error's Message, or every
 * Message joined with ", ".
 */
using IAM.Shared.Interfaces.ValidationErrors;

namespace IAM.Shared.Exceptions;

public class IAMException(Error error) : Exception(error?.Message)
{
    public Error Error { get; } = error;
}

public class IAMValidationException(Error[] errors) : Exception(string.Join(", ", errors.Select(e => e.Message)))
{
    public Error[] Errors { get; } = errors;
}
