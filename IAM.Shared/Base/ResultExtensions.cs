/*
 * Chains Result steps so each delegate runs only while the chain is still successful. A failure
 * passes through untouched, or has its Error rewrapped when the step must return Result<T>.
 * OnFailure and OnBoth run side effects on the outcome, and HandleFailure turns a result into a
 * thrown exception.
 */
using IAM.Shared.Exceptions;
using IAM.Shared.Interfaces.ValidationErrors;

namespace IAM.Shared.Base
{
    public static class ResultExtensions
    {
        public static Result OnSuccess(this Result result, Func<Result> func)
        {
            return result.Failure ? result : func();
        }


        public static Result OnSuccess(this Result result, Action action)
        {
            if (result.Failure)
                return result;

            action();

            return Result.Ok();
        }

        /// <summary>
        /// The value is handed to the action, but the returned Ok() is non-generic, so later steps
        /// in the chain no longer see it.
        /// </summary>
        public static Result OnSuccess<T>(this Result<T> result, Action<T> action)
        {
            if (result.Failure)
                return result;

            action(result.Value);

            return Result.Ok();
        }

        public static Result<T> OnSuccess<T>(this Result result, Func<T> func)
        {
            // Rewraps the same Error in a failed Result<T>, since the incoming non-generic failure
            // cannot be returned as that type.
            if (result.Failure)
                return Result.Fail<T>(result.Error);

            return Result.Ok(func());
        }

        public static Result<T> OnSuccess<T>(this Result result, Func<Result<T>> func)
        {
            if (result.Failure)
                return Result.Fail<T>(result.Error);

            return func();
        }

        public static Result OnSuccess<T>(this Result<T> result, Func<T, Result> func)
        {
            return result.Failure ? result : func(result.Value);
        }

        public static Result OnFailure(this Result result, Action action)
        {
            if (result.Failure)
                action();

            return result;
        }
        public static Result OnBoth(this Result result, Action<Result> action)
        {
          action(result);
          return result;
        }

        public static T OnBoth<T>(this Result result, Func<Result, T> func)
        {
          return func(result);
        }

        /// <summary>
        /// For a non-null result this never returns. A failure becomes IAMValidationException when
        /// the result implements IValidationResult, otherwise IAMException. A success throws
        /// InvalidOperationException.
        /// </summary>
        public static Exception HandleFailure(this Result result)
        {
            if (result != null)
            {
                if (!result.Success)
                {
                    if (result is IValidationResult)
                        throw new IAMValidationException((result as IValidationResult).Errors);
                    else
                        throw new IAMException(result.Error);
                }
                else
                    throw new InvalidOperationException();
            }

            throw new IAMException(result.Error);
        }
    }
}
