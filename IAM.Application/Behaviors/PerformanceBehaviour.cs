/*
 * Times the rest of the MediatR pipeline for each request and logs a warning when the call takes
 * over 100 milliseconds. The warning names the request type, the elapsed milliseconds and the
 * current user's name, read through ICurrentUserResolver. The response is returned unchanged, and
 * nothing else about the request is altered.
 */
using BT.Logger.Abstraction;
using IAM.Application.Interfaces;
using IAM.Shared;
using IAM.Shared.Extensions;
using MediatR;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Application.Behaviors
{
    /// <summary>
    /// Performance Behaviour
    /// </summary>
    public class PerformanceBehaviour<TRequest, TResponse> : IPipelineBehavior<TRequest, TResponse>
        where TRequest : IRequest<TResponse>
    {
        private readonly Stopwatch _timer;
        private readonly ILoggerAdapter<TRequest> _logger;
        private readonly ICurrentUserResolver _currentUserService;

        /// <summary>
        /// Performance Behaviour
        /// </summary>
        public PerformanceBehaviour(ILoggerAdapter<TRequest> logger,
            ICurrentUserResolver currentUserService)
        {
            this._timer = new Stopwatch();
            this._logger = logger;
            this._currentUserService = currentUserService;
        }

        /// <summary>
        /// Performance Behaviour
        /// </summary>
        public async Task<TResponse> Handle(TRequest request, RequestHandlerDelegate<TResponse> next, CancellationToken cancellationToken)
        {
            this._timer.Start();

            // next runs any later behaviours and then the handler. If it throws, the exception
            // passes straight out and no warning is logged.
            var response = await next();

            this._timer.Stop();

            var elapsedMilliseconds = this._timer.ElapsedMilliseconds;

            // Strictly greater than: a request taking exactly 100 ms is not logged, while one
            // taking 150 ms is.
            if (elapsedMilliseconds > 100)
            {
                var requestName = typeof(TRequest).Name;
                // CurrentUser can be null when no user is resolved; the null-conditional then
                // makes userName null, and the warning is still written.
                var userName = _currentUserService.CurrentUser?.GetUsername();

                this._logger.LogWarning("Long Running Request: {Name} ({ElapsedMilliseconds} milliseconds) {@UserName}",
                    requestName, elapsedMilliseconds, userName);
            }

            return response;
        }
    }
}
