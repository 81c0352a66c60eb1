/*
 * Creates a language level: the command is mapped through a LanguageLevelDto into a domain entity,
 * added through the unit of work's LanguageLevels store and committed. The "LanguageLevel" cache
 * entry is then evicted, and the added entity's Id is returned.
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

public class CreateLanguageLevelCommandHandler : ICommandHandler<CreateLanguageLevelCommand, LanguageLevelId>
{
    private readonly IMemoryCache _cache;
    private readonly IUnitOfWork _unitOfWork;

    public CreateLanguageLevelCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
    }

    public async Task<Result<LanguageLevelId>> Handle(CreateLanguageLevelCommand request,
		CancellationToken cancellationToken)
    {
        // Mapster copies Name, IsActive and Id by name into the DTO, and ToEntity then builds the
        // domain object.
        var item = request.Adapt<LanguageLevelDto>().ToEntity();
        await _unitOfWork.LanguageLevels?.CreateAsync(item, cancellationToken)!;
        await _unitOfWork.SaveChangesAsync(cancellationToken);
		// Happens after the save, so an exception from saving skips the eviction.
		_cache.Remove("LanguageLevel");
		
		return Result.Ok(item.Id);
    }
}
