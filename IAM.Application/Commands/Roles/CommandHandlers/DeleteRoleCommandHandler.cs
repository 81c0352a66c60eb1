/*
 * Deletes a role by id, returning a failed Result rather than throwing when the id is empty or no
 * role matches; error texts come from the role localizer.
 */
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using IAM.Application.Commands.Roles.Commands;
using IAM.Application.Interfaces;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Application.Commands.Roles.CommandHandlers;

public class DeleteRoleCommandHandler : ICommandHandler<DeleteRoleCommand>
{
    private readonly IMemoryCache _cache;
    private readonly IStringLocalizer<UserIdentityRole> _localizer;
    private readonly IUnitOfWork _unitOfWork;

    public DeleteRoleCommandHandler(IUnitOfWork unitOfWork, IStringLocalizer<UserIdentityRole> localizer,
        IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _localizer = localizer;
        _cache = cache;
    }

    public async Task<Result> Handle(DeleteRoleCommand request, CancellationToken cancellationToken)
    {
        if (request.Id == RoleId.Empty)
        {
            return Result.Fail(Error.Invalid(_localizer["RoleId"]));
        }

        // The lookup receives the raw value wrapped by RoleId, and no cancellation token is passed
        // to it.
        var entity = await _unitOfWork.Roles.GetByIdAsync(request.Id.Value);

        if (entity is null)
        {
            return Result.Fail(Error.NotFound(_localizer[nameof(UserIdentityRole)]));
        }

        // Delete only stages the removal and SaveChangesAsync persists it; the cache entry is
        // removed after the save completes, so an exception during the save leaves the cache
        // untouched.
        _unitOfWork.Roles.Delete(entity);
        await _unitOfWork.SaveChangesAsync(cancellationToken);
        _cache.Remove(nameof(UserIdentityRole));
        return Result.Ok();
    }
}
