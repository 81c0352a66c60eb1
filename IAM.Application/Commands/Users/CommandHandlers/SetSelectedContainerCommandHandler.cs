/*
 * Replaces a user's selected container for one application. Handle checks that the user and
 * container ids are not empty and loads the user with their selections. It deletes any selection
 * that matches the request's application id, then adds the new one, and a single save persists
 * both the deletes and the insert. Any exception is logged and returned as a server-error result.
 */
using BT.Logger.Abstraction;
using IAM.Application.Commands.Users.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Resources;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using System.Linq;

namespace IAM.Application.Commands.Users.CommandHandlers
{
    public class SetSelectedContainerCommandHandler : ICommandHandler<SetSelectedContainerCommand>
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly ILoggerAdapter<SetSelectedContainerCommandHandler> _logger;
        private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
        public SetSelectedContainerCommandHandler(IUnitOfWork unitOfWork, ILoggerAdapter<SetSelectedContainerCommandHandler> logger, IStringLocalizer<SharedResource> sharedLocalizer, IMemoryCache cache)
        {
            _unitOfWork = unitOfWork;
            _logger = logger;
            _sharedLocalizer = sharedLocalizer;
        }
        public async Task<Result> Handle(SetSelectedContainerCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Only the user and container ids are checked against Empty here; each failure
                // returns a localized "{0}Invalid" message naming the bad field.
                if (request.UserId == Shared.Ids.UserId.Empty)
                    return Result.Fail(ValidationErrors.Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserId"].Value)));

                if (request.IdsContainerId == Shared.Ids.IdsContainerId.Empty)
                    return Result.Fail(ValidationErrors.Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["ContainerId"].Value)));

                // The specification's results are materialized with ToList before FirstOrDefault,
                // so user is null when no row matches.
                var user = (_unitOfWork.Users.FindWithSpecificationPattern(new Specifications.GetUsersSpecification(request.UserId, true))).ToList().FirstOrDefault();
                // If the user was not found, the null-conditional makes this list null, so nothing
                // is deleted but the new selection is still created below.
                var selectedContainerExist = user?.UserIdentitySelectedContainers.Where(s => s.IdsApplicationId == request.IdsApplicationId.Value).ToList();
                if (selectedContainerExist != null && selectedContainerExist.Any())
                {
                    // Selections for other applications are left untouched; only rows whose
                    // application id equals the request's are removed.
                    selectedContainerExist.ForEach(s =>
                    {
                        _unitOfWork.UserIdentitySelectedContainers.Delete(s);
                    });
                }
                // The new row ties the user, container and application together and is only queued
                // here; nothing reaches the store until the save below.
                await _unitOfWork.UserIdentitySelectedContainers.CreateAsync(new UserIdentitySelectedContainer(request.UserId.Value, request.IdsContainerId,request.IdsApplicationId.Value), cancellationToken);
                // The deletes and the create are written by this one save call, so a failure here
                // leaves the old selections in place.
                await _unitOfWork.SaveChangesAsync();
                return Result.Ok();
            }
            catch (Exception x)
            {
                _logger.LogError(x, "SetSelectedContainer");
                // Exceptions from the lookup, the deletes or the save all end here and are
                // reported as a failed result instead of being rethrown.
                return Result.Fail<Shared.Ids.UserId>(ValidationErrors.Error.ServerError(x, _sharedLocalizer["ServerError"].Value));
            }
        }
    }
}
