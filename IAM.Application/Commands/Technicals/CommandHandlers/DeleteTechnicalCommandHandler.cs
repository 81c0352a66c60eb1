/*
 * Deletes a technical by building an entity from the command's id instead of loading it, then
 * saves and evicts the "Technical" memory-cache entry.
 */
using IAM.Application.Commands.Technicals.Commands;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Mapster;
using Microsoft.Extensions.Caching.Memory;

namespace IAM.Application.Commands.Technicals.CommandHandlers;

public class DeleteTechnicalCommandHandler : ICommandHandler<DeleteTechnicalCommand>

{
    private readonly IMemoryCache _cache;
    private readonly IUnitOfWork _unitOfWork;

    public DeleteTechnicalCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
    }

    public async Task<Result> Handle(DeleteTechnicalCommand request, CancellationToken cancellationToken)
    {
        // Only Id comes from the command, so Delete receives a mapped instance rather than one
        // read from the store.
        var entity = request.Adapt<TechnicalDto>().ToEntity();
        _unitOfWork.Technicals?.Delete(entity);
        await _unitOfWork.SaveChangesAsync(cancellationToken);
        _cache.Remove("Technical");
        // Result.Ok is given the request id although the handler's result type is the non-generic
        // Result.
        return Result.Ok(request.Id);
    }
}
