/*
 * Updates a user's email, phone number and surname claim. An email is rejected if any other user
 * already has it, compared case-insensitively. The email and phone fields are only overwritten,
 * and their confirmation flags cleared, when the value really differs. All changes are written in
 * one save, and on success the user's id is returned.
 */
using BT.Logger.Abstraction;
using IAM.Application.Commands.Users.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Resources;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using Microsoft.Extensions.Localization;
using System.Linq;
using System.Security.Claims;

namespace IAM.Application.Commands.Users.CommandHandlers
{
    public class UpdateUserCommandHandler : ICommandHandler<UpdateUserCommand, Shared.Ids.UserId>
    {
        private readonly IStringLocalizer<UserIdentity> _localizer;
        private readonly IUnitOfWork _unitOfWork;
        private readonly ILoggerAdapter<UpdateUserCommandHandler> _logger;
        private readonly IStringLocalizer<SharedResource> _sharedLocalizer;

        public UpdateUserCommandHandler(IUnitOfWork unitOfWork,
            ILoggerAdapter<UpdateUserCommandHandler> logger, IStringLocalizer<SharedResource> sharedLocalizer)
        {
            _unitOfWork = unitOfWork;
            _logger = logger;
            _sharedLocalizer = sharedLocalizer;
        }
        public async Task<Result<Shared.Ids.UserId>> Handle(UpdateUserCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // An empty id fails before any query runs.
                if (request.UserId == Shared.Ids.UserId.Empty)
                    return Result.Fail<Shared.Ids.UserId>(ValidationErrors.Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserId"].Value)));
                var userWithThisEmail = _unitOfWork.Users.GetAll(true).FirstOrDefault(s => s.Email.ToLower() == request.Email.ToLower());
                if (userWithThisEmail != null && userWithThisEmail.Id != request.UserId.Value)
                    return Result.Fail<Shared.Ids.UserId>(ValidationErrors.Error.Exist(string.Format(_sharedLocalizer["{0}Exist"], _sharedLocalizer["Email"].Value)));
                var user = _unitOfWork.Users.GetAll(true).FirstOrDefault(s => s.Id == request.UserId.Value);
                if (user is null)
                {
                    return Result.Fail<Shared.Ids.UserId>(ValidationErrors.Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"].Value, _sharedLocalizer["UserIdentity"].Value)));
                }
                if (user.Email?.ToLower() != request.Email.ToLower())
                {
                    user.Email = request.Email;
                    user.EmailConfirmed = false;
                    user.UserName = request.Email;
                    user.NormalizedEmail = request.Email.ToUpper();
                    user.NormalizedUserName = request.Email.ToUpper();
                }
                // The phone number is compared the same case-insensitive way; a change replaces it
                // and marks it unconfirmed.
                if (user.PhoneNumber?.ToLower() != request.Contact.ToLower())
                {
                    user.PhoneNumber = request.Contact;
                    user.PhoneNumberConfirmed = false;
                }
                _unitOfWork.Users.Update(user);

                await _unitOfWork.UserClaims.GetAllAsync(s => s.UserId == request.UserId.ToString(), true);
                // The request's Name is written into an existing Surname claim; if the user has no
                // such claim, none is created and the name is not stored.
                var nameSurnameClaim = _unitOfWork.UserClaims.GetAll(s => s.UserId == user.Id && s.ClaimType == ClaimTypes.Surname, true).FirstOrDefault();
                if (nameSurnameClaim != null)
                {
                    nameSurnameClaim.ClaimValue = request.Name;
                    _unitOfWork.UserClaims.Update(nameSurnameClaim);
                }
                // The user and claim updates are persisted together by this one save call.
                await _unitOfWork.SaveChangesAsync();
                return Result.Ok(new Shared.Ids.UserId(user.Id));
            }
            catch (Exception x)
            {
                // Any exception is logged under "UpdateUser" and returned as a localized
                // server-error result rather than thrown.
                _logger.LogError(x, "UpdateUser");
                return Result.Fail<Shared.Ids.UserId>(ValidationErrors.Error.ServerError(x, _sharedLocalizer["ServerError"].Value));
            }
        }
    }
}
