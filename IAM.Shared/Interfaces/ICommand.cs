/*
 * Layers MediatR requests over the shared Result type: a command without payload is answered with
 * Result, one with payload with Result<TResponse>, and the handler constraints bind each handler
 * to the matching shape.
 */
using IAM.Shared.Base;
using MediatR;

namespace IAM.Shared.Interfaces;

public interface ICommand : IRequest<Result>
{
}

public interface ICommand<TResponse> : IRequest<Result<TResponse>>
{
}

public interface ICommandHandler<TCommand> : IRequestHandler<TCommand, Result>
    where TCommand : ICommand
{
}

public interface ICommandHandler<TCommand, TResponse> : IRequestHandler<TCommand, Result<TResponse>>
    where TCommand : ICommand<TResponse>
{
}
