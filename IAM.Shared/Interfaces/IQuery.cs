/*
 * Queries are answered with Result<TResponse>, and the constraint binds each handler to its
 * query's response type.
 */
using IAM.Shared.Base;
using MediatR;

namespace IAM.Shared.Interfaces;

public interface IQuery<TResponse> : IRequest<Result<TResponse>>
{
}

public interface IQueryHandler<TQuery, TResponse> : IRequestHandler<TQuery, Result<TResponse>>
    where TQuery : IQuery<TResponse>
{
}
