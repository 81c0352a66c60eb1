/*
 * Fills in the personal details of a user's current profile. Handle first rejects an empty user id
 * and loads the user. It then picks the profile whose id matches the user's UserProfileId and
 * checks that the requested city and nationality exist, using the unit of work's repositories.
 * Each failed check returns a failed Result with a localized message and stops before anything
 * changes. Only after every lookup succeeds are the request fields copied onto the profile, the
 * profile marked for update and the unit of work saved. The profile id is returned on success.
 */
using BT.Logger.Abstraction;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared;
using IAM.Shared.Base;
using IAM.Shared.Constants;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.CommandHandlers
{
    /// <summary>
    /// Handles CompleteUserProfileCommand and yields the id of the profile it changed, or a failed
    /// Result.
    /// </summary>
    public class CompleteUserProfileCommandHandler : ICommandHandler<CompleteUserProfileCommand, UserProfileId>
    {
        #region Private members

        private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
        private readonly IUnitOfWork _unitOfWork;
        private readonly ILoggerAdapter<CompleteUserProfileCommandHandler> _logger;
        #endregion

        #region Ctor
        public CompleteUserProfileCommandHandler(
            IStringLocalizer<SharedResource> sharedLocalizer,
            IUnitOfWork unitOfWork,
            ILoggerAdapter<CompleteUserProfileCommandHandler> logger)
        {
            _sharedLocalizer = sharedLocalizer;
            _unitOfWork = unitOfWork;
            _logger = logger;
        }
        #endregion

        #region Public 
        /// <summary>
        /// Completes the current profile of the specified user with the requested personal details.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public async Task<Result<UserProfileId>> Handle(CompleteUserProfileCommand request, CancellationToken cancellationToken)
        {
            // This guard runs before any repository call, so a request without a user costs no
            // query.
            if (request.UserId == IAM.Shared.Ids.UserId.Empty)
            {
                // The localized "{0}Invalid" template is filled by string.Format with the
                // localized field name.
                return Result
                    .Fail<UserProfileId>(Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserProfileId"])));
            }
            // FirstOrDefault takes the match from the specification query, or null when no user
            // has that id.
            var userIdentity = _unitOfWork
                .Users
                .FindWithSpecificationPattern(new GetUsersSpecification(request.UserId, true))
                .FirstOrDefault();
            if (userIdentity is null)
            {
                return Result
                    .Fail<UserProfileId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));
            }
            // A user can hold several profiles, and only the one named by the user's own
            // UserProfileId is completed. If that id is absent from the loaded collection, the
            // result is not-found rather than some other profile.
            var profile = userIdentity
                .UserProfiles
                .FirstOrDefault(s => s.Id == userIdentity.UserProfileId);

            if (profile is null)
            {
                return Result
                    .Fail<UserProfileId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserProfileId"])));
            }
            // City and nationality are loaded only to prove they exist; just their ids are copied
            // onto the profile below.
            var city = _unitOfWork
                .Cities
                .FindWithSpecificationPattern(new GetCitiesSpecification(request.CityId.Value))
                .FirstOrDefault();
            if (city is null)
            {
                return Result
                    .Fail<UserProfileId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["CityId"])));
            }
            var nationality = _unitOfWork.Nationalities
                .FindWithSpecificationPattern(new GetNationalitiesSpecification(request.NationalityId.Value))
                .FirstOrDefault();
            if (nationality is null)
            {
                return Result
                    .Fail<UserProfileId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["NationalityId"])));
            }

            // Fields are assigned only after every lookup has passed, so a failed check never
            // leaves the tracked profile half changed.
            profile.FirstName = request.FirstName;
            profile.FatherName = request.FatherName;
            profile.FamilyName = request.FamilyName;
            profile.Gender = request.Gender;
            profile.NationalityId = request.NationalityId;
            profile.CityId = request.CityId;
            profile.FirstNameEn = request.FirstNameEn;
            profile.FatherNameEn = request.FatherNameEn;
            profile.FamilyNameEn = request.FamilyNameEn;

            // Update sits outside the try, so only an exception from SaveChangesAsync is caught,
            // logged and returned as a failed Result carrying the exception message.
            _unitOfWork.UserProfiles.Update(profile);
            try
            {
                await _unitOfWork.SaveChangesAsync();
                return Result.Ok(profile.Id);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Complete Profile");
                return Result
                    .Fail<UserProfileId>(Error.Create(ex.Message));
            }
        }

        #endregion
    }
}
