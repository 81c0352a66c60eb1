/*
 * Deletes a language level by building an entity from the command's Id through a LanguageLevelDto,
 * then marking it deleted in the unit of work. The change is committed and the "LanguageLevel"
 * cache entry is evicted.
 */
using IAM.Application.Commands.LanguageLevels.Commands;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Mapster;
using Microsoft.Extensions.Caching.Memory;

namespace IAM.Application.Commands.LanguageLevels.CommandHandlers;

public class DeleteLanguageLevelCommandHandler : ICommandHandler<DeleteLanguageLevelCommand>
{
    private readonly IMemoryCache _cache;
    private readonly IUnitOfWork _unitOfWork;

    public DeleteLanguageLevelCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
    }

    public async Task<Result> Handle(DeleteLanguageLevelCommand request, CancellationToken cancellationToken)
    {
        // No lookup happens first; the entity holds only the Id taken from the command.
        var entity = request.Adapt<LanguageLevelDto>().ToEntity();
        _unitOfWork.LanguageLevels?.Delete(entity);
        await _unitOfWork.SaveChangesAsync(cancellationToken);
        _cache.Remove("LanguageLevel");

        return Result.Ok(request.Id);
    }
}
