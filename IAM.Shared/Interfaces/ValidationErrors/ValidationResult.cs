/*
 * Folds a set of validation errors into one failed Result whose error has code ValidationError and
 * the messages joined by ", ", so errors with messages "A" and "B" give "A, B". The separate
 * errors stay on Errors for callers that check IValidationResult, and the generic form does the
 * same with a default value.
 */
using IAM.Shared.Base;
using IAM.Shared.Enums;

namespace IAM.Shared.Interfaces.ValidationErrors;

public interface IValidationResult
{
    Error[] Errors { get; }
}

public class ValidationResult : Result, IValidationResult
{
    private ValidationResult(Error[] errors) : base(false, new Error(ErrorCode.ValidationError, string.Join(", ", errors.Select(e => e.Message))))
        => Errors = errors;

    public Error[] Errors { get; }

    public static ValidationResult WithErrors(Error[] errors) => new(errors);
}

public class ValidationResult<TValue> : Result<TValue>, IValidationResult
{
    private ValidationResult(Error[] errors) : base(default, false, new Error(ErrorCode.ValidationError, string.Join(", ", errors.Select(e => e.Message))))
        => Errors = errors;

    public Error[] Errors { get; }

    public static ValidationResult<TValue> WithErrors(Error[] errors) => new(errors);
}
