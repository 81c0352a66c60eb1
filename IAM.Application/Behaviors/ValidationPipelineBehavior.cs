/*
 * Runs every registered FluentValidation validator for the request before the handler. If any of
 * them reports an error, it returns a failure result instead of calling the handler; otherwise it
 * passes the request on.
 */
using FluentValidation;
using IAM.Shared.Base;
using IAM.Shared.Enums;
using IAM.Shared.Interfaces.ValidationErrors;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Application.Behaviors
{

    /// <summary>
    /// Validation Pipeline Behavior
    /// </summary>
    public partial class ValidationPipelineBehavior<TRequest, TResponse> : IPipelineBehavior<TRequest, TResponse>
    where TRequest : IRequest<TResponse>
      where TResponse : Result
    {
        private readonly IEnumerable<IValidator<TRequest>> _validators;

        public ValidationPipelineBehavior(IEnumerable<IValidator<TRequest>> validators) => _validators = validators;

        public async Task<TResponse> Handle(TRequest request, RequestHandlerDelegate<TResponse> next, CancellationToken cancellationToken)
        {
            // With no validators registered, the request goes straight to next and no validation
            // work is done.
            if (!_validators.Any())
            {
                return await next();
            }

            // Validators run synchronously through Validate. Their errors are flattened, null
            // entries are removed, each message is wrapped as a ModelValidation Error, and repeats
            // are dropped by Error's equality.
            var errors = _validators.Select(v => v.Validate(request))
                .SelectMany(x => x.Errors)
                .Where(x => x != null)
                .Select(x => new Error(ErrorCode.ModelValidation ,x.ErrorMessage))
                .Distinct()
                .ToArray();

            if (errors.Any())
            {
                // Short-circuits here: next is not called, so the handler never receives a request
                // that failed validation.
                return this.CreateValidationResult<TResponse>(errors);
            }

            return await next();
        }
    }
}
