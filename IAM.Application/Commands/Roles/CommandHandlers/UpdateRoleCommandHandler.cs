/*
 * Updates a role's name, normalized name and concurrency stamp from the command: it finds the role
 * by its string id, returns a failed Result with localized text when the id is null or empty or
 * the role is missing, then saves and removes the cache entry keyed by the UserIdentityRole name.
 */
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Application.Commands.Roles.Commands;
using IAM.Application.Interfaces;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using System.Threading;
using System.Threading.Tasks;
using IAM.Shared.Interfaces.ValidationErrors;

namespace IAM.Application.Commands.Roles.CommandHandlers;

public class UpdateRoleCommandHandler : ICommandHandler<UpdateRoleCommand, RoleId>
{
    private readonly IMemoryCache _cache;
    private readonly IStringLocalizer<UserIdentityRole> _localizer;
    private readonly IUnitOfWork _unitOfWork;

    public UpdateRoleCommandHandler(IUnitOfWork unitOfWork, IStringLocalizer<UserIdentityRole> localizer,
        IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _localizer = localizer;
        _cache = cache;
    }

    public async Task<Result<RoleId>> Handle(UpdateRoleCommand request, CancellationToken cancellationToken)
    {
        if (string.IsNullOrEmpty(request.Id))
        {
            return Result.Fail<RoleId>(Error.Invalid(_localizer["RoleId"]));
        }

        // Unlike the delete handler, the id here is a plain string passed directly to
        // GetByIdAsync, with no cancellation token.
        var entity = await _unitOfWork.Roles.GetByIdAsync(request.Id);

        if (entity is null)
        {
            return Result.Fail<RoleId>(Error.NotFound(_localizer[nameof(UserIdentityRole)]));
        }

        // Id is reassigned the same value that found the entity, and ConcurrencyStamp is copied
        // from the request as given rather than generated here.
        entity.Id = request.Id;
        entity.Name = request.Name;
        entity.NormalizedName = request.NormalizedName;
        entity.ConcurrencyStamp = request.ConcurrencyStamp;
        _unitOfWork.Roles.Update(entity);
        await _unitOfWork.SaveChangesAsync(cancellationToken);
        _cache.Remove(nameof(UserIdentityRole));
        // Because entity.Id was just set from request.Id, the returned RoleId wraps the requested
        // id.
        return Result.Ok(new RoleId(entity.Id));
    }
}
