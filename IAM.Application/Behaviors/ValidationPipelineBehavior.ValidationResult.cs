using IAM.Shared.Base;

namespace IAM.Application.Behaviors
{
    public partial class ValidationPipelineBehavior<TRequest, TResponse>
    {
        /// <summary>
        /// The failed result of the request's type (Result or Result&lt;T&gt;) that carries the validation errors
        /// </summary>
        private TResult CreateValidationResult<TResult>(Error[] errors)
            where TResult : Result
        {
            // A plain Result needs no reflection. The cast goes through object because TResult is
            // only known to derive from Result.
            if (typeof(TResult) == typeof(Result))
                return (TResult)(object)ValidationResult.WithErrors(errors);

            // For Result<T>, T is the first generic argument, and the static
            // ValidationResult<T>.WithErrors is invoked by reflection.
            return (TResult)typeof(ValidationResult<>)
                .MakeGenericType(typeof(TResult).GenericTypeArguments[0])
                .GetMethod(nameof(ValidationResult.WithErrors))!
                .Invoke(null, new object[] { errors })!;
        }
    }
}
