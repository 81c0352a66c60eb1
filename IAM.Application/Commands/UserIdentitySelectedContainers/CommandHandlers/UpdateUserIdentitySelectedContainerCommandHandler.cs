/*
 * Sets a user's selected container for an application. It first checks that the application,
 * container and user ids are not Empty, in that order, then loads the user through a specification
 * built from all three ids, calls SetSelectedContainer and saves through the unit of work. Every
 * failure, including an exception from the update or save, is returned as a failed Result whose
 * error text is a localized field name or the exception message.
 */
using IAM.Application.Commands.UserIdentitySelectedContainers.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserIdentitySelectedContainers.CommandHandlers;

public class UpdateUserIdentitySelectedContainerCommandHandler : ICommandHandler<UpdateUserIdentitySelectedContainerCommand, IdsApplicationId>
{
    private readonly IStringLocalizer<IdsApplication> _localizer;
    private readonly IUnitOfWork _unitOfWork;

    public UpdateUserIdentitySelectedContainerCommandHandler(IUnitOfWork unitOfWork,
        IStringLocalizer<IdsApplication> localizer)
    {
        _unitOfWork = unitOfWork;
        _localizer = localizer;
    }

    public async Task<Result<IdsApplicationId>> Handle(UpdateUserIdentitySelectedContainerCommand request,
        CancellationToken cancellationToken)
    {
        // Checks return on the first Empty id, so a request with both application and container
        // ids Empty reports only IdsApplicationId.
        if (request.IdsApplicationId == IdsApplicationId.Empty)
            return Result.Fail<IdsApplicationId>(Error.Invalid(_localizer["IdsApplicationId"]));
        if (request.IdsContainerId == IdsContainerId.Empty)
            return Result.Fail<IdsApplicationId>(Error.Invalid(_localizer["IdsContainerId"]));
        if (request.UserId == UserId.Empty)
            return Result.Fail<IdsApplicationId>(Error.Invalid(_localizer["UserId"]));

        // GetUsersSpecification receives all three ids; when nothing matches, FirstOrDefault gives
        // null and the handler fails with NotFound.
        var user = _unitOfWork.Users.FindWithSpecificationPattern(new GetUsersSpecification(request.UserId,
            request.IdsApplicationId, request.IdsContainerId)).FirstOrDefault();
        if (user == null)
            return Result.Fail<IdsApplicationId>(Error.NotFound(_localizer["UserId"]));
        user.SetSelectedContainer(request.IdsContainerId, request.IdsApplicationId);

        try
        {
            _unitOfWork.Users.Update(user);
            // The save uses CancellationToken.None, so the request's token cannot cancel it.
            await _unitOfWork.SaveChangesAsync(CancellationToken.None);
        }
        catch (Exception ex)
        {
            // Any exception from Update or the save becomes a failed Result carrying only its
            // message.
            return Result.Fail<IdsApplicationId>(Error.Create(ex.Message));
        }

        // On success the result is the request's application id, not the user id.
        return Result.Ok(request.IdsApplicationId);
    }
}
