/*
 * Carries the outcome of an operation as either success or an Error. Result<T> also carries a
 * value that can only be read on success. Constructors are protected, so instances come from the
 * static Ok and Fail factories. Combine reduces several outcomes to the first failure.
 */
using System.Diagnostics.CodeAnalysis;
using IAM.Shared.Interfaces.ValidationErrors;

namespace IAM.Shared.Base
{
    public class Result
    {
        /// <summary>
        /// Success and error are mutually exclusive: a failure needs a non-null error and a success
        /// must have none, otherwise construction throws; Fail(null) therefore throws.
        /// </summary>
        protected Result(bool success, Error error)
        {
            if (!success && error == null)
            {
                throw new Exception("CannotBeSuccessAndErrorHasValue");
            }

            if (success && error != null)
            {
                throw new Exception("CannotBeNotSuccessAndErrorDoesNNotHaveValue");
            }

            Success = success;
            Error = error;
        }
        public bool Success { get; }
        public Error Error { get; }

        public bool Failure => !Success;

        public static Result Fail(Error message)
        {
            return new Result(false, message);
        }

        public static Result<T> Fail<T>(Error error)
        {
            return new Result<T>(default, false, error);
        }

        public static Result Ok()
        {
            return new Result(true, null);
        }

        public static Result<T> Ok<T>(T value)
        {
            return new Result<T>(value, true, null);
        }

        /// <summary>
        /// Returns the first failing result in array order, e.g. Combine(Ok(), Fail(e1), Fail(e2))
        /// yields the Fail(e1) instance itself; an empty array gives Ok().
        /// </summary>
        public static Result Combine(params Result[] results)
        {
            foreach (Result result in results)
            {
                if (result.Failure)
                {
                    return result;
                }
            }

            return Ok();
        }
    }

    public class Result<T> : Result
    {
        protected internal Result([AllowNull] T value, bool success, Error error)
        : base(success, error)
        {
            // For a non-nullable value type T this null check is false, so Ok(0) succeeds, while
            // Ok<string>(null) throws.
            if (value == null)
            {
                if (success)
                {
                    throw new Exception("ValueMustHaveValueOrNotSuccess");
                }
            }
            Value = value;
        }

        private T _value;
        public T Value
        {
            get
            {
                if (!Success)
                {
                    throw new Exception("MustBeSuccess");
                }
                return _value;
            }
            [param: AllowNull]
            private set => _value = value;
        }
    }
}
