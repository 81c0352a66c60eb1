/*
 * Registers a user profile for a published initiative and returns the new registration id. Local
 * checks run first: the profile id must not be Empty, the user and the profile must exist, and the
 * profile must not already be registered for the same publish. Two remote calls follow. The forms
 * API must return the requested form template, and the initiative integrations API must return the
 * same publish with registration not closed. Only then does userProfile.Register create the
 * registration with a FormSubmission, which is saved through the unit of work. Save exceptions are
 * logged and returned as a failed Result.
 */
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Extensions;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Localization;
using SDKIntegration;
using InitiativesIntegrationsSDK;
using SDKIntegration.Models.Question;
using Microsoft.Extensions.Logging;
using System.Threading;
using IAM.Application;

namespace IAM.Application.Commands.UserProfiles.CommandHandlers;
public class UserProfileInitiativeRegisterCommandHandler : ICommandHandler<UserProfileInitiativeRegisterCommand, InitiativeRegisterId>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;
    private readonly ILogger<UserProfileInitiativeRegisterCommandHandler> _logger;
    private readonly IFormsApi _formsApi;
    private readonly IInitiativeIntegrationsApi _initiativeIntegrationsApi;

    public UserProfileInitiativeRegisterCommandHandler(IStringLocalizer<SharedResource> sharedLocalizer, IUnitOfWork unitOfWork, ILogger<UserProfileInitiativeRegisterCommandHandler> logger, IFormsApi formsApi, IInitiativeIntegrationsApi initiativeIntegrationsApi)
    {
        _sharedLocalizer = sharedLocalizer;
        _unitOfWork = unitOfWork;
        _logger = logger;
        _formsApi = formsApi;
        _initiativeIntegrationsApi = initiativeIntegrationsApi;
    }

    public async Task<Result<InitiativeRegisterId>> Handle(UserProfileInitiativeRegisterCommand request,
        CancellationToken cancellationToken)
    {
        if (request.UserProfileId == UserProfileId.Empty)
        {
            return Result.Fail<InitiativeRegisterId>(Error.Invalid(_sharedLocalizer["{0}Invalid", _sharedLocalizer["UserProfileId"]]));
        }
        var user = _unitOfWork.Users.FindWithSpecificationPattern(new GetUsersSpecification(request.UserId, true))
            .FirstOrDefault();

        if (user == null)
        {
            return Result.Fail<InitiativeRegisterId>(Error.NotFound(_sharedLocalizer["{0}NotFound", _sharedLocalizer["UserId"]]));
        }
        // initiativeRegisters: true asks the specification to load the profile's existing
        // registrations along with it.
        var userProfile = _unitOfWork.UserProfiles.FindWithSpecificationPattern(
            new GetUserProfilesSpecification(request.UserId, request.UserProfileId, initiativeRegisters: true)).FirstOrDefault();

        if (userProfile == null)
        {
            return Result.Fail<InitiativeRegisterId>(Error.NotFound(_sharedLocalizer["{0}NotFound", _sharedLocalizer["userProfile"]]));
        }

        // The duplicate check runs before any remote call, so a repeated request fails with
        // AlreadyRegistered without calling either API.
        if (_unitOfWork.InitiativeRegisters.FindWithSpecificationPattern(
            new GetInitiativeRegistersSpecification(userProfile.Id, request.InitiativePublishId)).Any())
        {
            return Result.Fail<InitiativeRegisterId>(Error.Already(_sharedLocalizer["AlreadyRegistered"]));
        }

        // Every path that leaves formSubmission null returns early, so Register always receives a
        // submission built from the fetched template.
        FormSubmission? formSubmission = null;
        if (request.FormTemplateId.HasValue)
        {
            // The first .Value unwraps the nullable FormTemplateId, and the second yields the
            // underlying value that the forms API takes.
            var formTemplateApi = await _formsApi.GetFormTemplate(request.FormTemplateId.Value.Value);
            if (formTemplateApi.IsSuccessStatusCode)
            {
                // The template id is taken from the API response content, not from the request,
                // and it is paired with the request's Fill data.
                formSubmission = new FormSubmission(new FormTemplateId(formTemplateApi.Content.Id), request.Fill);

            }
            else
            {
                return Result.Fail<InitiativeRegisterId>(Error.NotFound(_sharedLocalizer["Form"]));
            }
        }
        else
        {
            // A missing FormTemplateId is treated the same as a template the API could not return:
            // NotFound with the Form label.
            return Result.Fail<InitiativeRegisterId>(Error.NotFound(_sharedLocalizer["Form"]));
        }

        // A non-success status from the initiative API maps to NotFound with the Initiative label.
        var api = await _initiativeIntegrationsApi.GetInitiativePublish(request.InitiativePublishId.Value);
        if (api.IsSuccessStatusCode)
        {
            var cnt = api.Content;
            // Rejects an empty response body and a response whose publish id differs from the
            // requested one.
            if (cnt == null || cnt.Id != request.InitiativePublishId.Value)
            {
                return Result.Fail<InitiativeRegisterId>(Error.NotFound(_sharedLocalizer["InitiativePublish"]));
            }
            // Only an explicit true closes registration, and it is reported as an Already error
            // with the RegistrationClosed text.
            if (cnt != null && cnt.IsRegistrationClosed == true)
            {
                return Result.Fail<InitiativeRegisterId>(Error.Already(_sharedLocalizer["RegistrationClosed"]));
            }
        }
        else
        {
            return Result.Fail<InitiativeRegisterId>(Error.NotFound(_sharedLocalizer["Initiative"]));
        }


        // On success, addResult.Value holds the new InitiativeRegisterId, which is returned after
        // saving.
        var addResult = userProfile.Register(request.InitiativePublishId, formSubmission);

        if (addResult.Success)
        {
            try
            {
                // An exception from Update or SaveChangesAsync is logged as "Register Initiative"
                // and returned as a failed Result carrying the exception message.
                _unitOfWork.UserProfiles.Update(userProfile);
                await _unitOfWork.SaveChangesAsync();


                return Result.Ok(addResult.Value);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Register Initiative");
                return Result.Fail<InitiativeRegisterId>(Error.Create(ex.Message));
            }
        }
        else
        {
            return Result.Fail<InitiativeRegisterId>(addResult.Error);
        }
    }
}
