/*
 * Creates a role: Mapster maps the command into a role DTO, which becomes an entity that is added
 * through the unit of work and saved, after which the cache entry keyed by the UserIdentityRole
 * type name is removed.
 */
using IAM.Application.Commands.Roles.Commands;
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Mapster;
using MediatR;
using Microsoft.Extensions.Caching.Memory;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Application.Commands.Roles.CommandHandlers;

public class CreateRoleCommandHandler : ICommandHandler<CreateRoleCommand, RoleId>
{
    private readonly IMemoryCache _cache;
    private readonly IUnitOfWork _unitOfWork;

    public CreateRoleCommandHandler(IUnitOfWork unitOfWork, IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _cache = cache;
    }

    public async Task<Result<RoleId>> Handle(CreateRoleCommand request, CancellationToken cancellationToken)
    {
        // A caller-supplied Id is kept; only an empty Guid is replaced with a new one, and this
        // happens before mapping so the entity carries it.
        if (request.Id == Guid.Empty) request.Id = Guid.NewGuid();
        var entity = request.Adapt<UserIdentityRoleDto>().ToEntity();

        await _unitOfWork.Roles?.CreateAsync(entity, cancellationToken);

        await _unitOfWork.SaveChangesAsync(cancellationToken);
        _cache.Remove(nameof(UserIdentityRole));
        // The returned RoleId wraps the id the saved entity holds.
        return Result.Ok(new RoleId(entity.Id));
    }
}
