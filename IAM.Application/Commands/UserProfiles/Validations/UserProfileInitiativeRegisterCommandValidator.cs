/*
 * Checks a command that registers a user profile against a published initiative. Each of the five
 * identifiers must be present and must not equal its type's Empty value, and form content is
 * required when a form template is given. Messages are localized once, at construction, from the
 * shared IsRequired template and the localized field name.
 */
using FluentValidation;
using IAM.Application.Commands.UserProfiles.Commands;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.Validations;

public class UserProfileInitiativeRegisterCommandValidator : AbstractValidator<UserProfileInitiativeRegisterCommand>
{
    public UserProfileInitiativeRegisterCommandValidator(IStringLocalizer<SharedResource> sharedLocalizer)
    {
        // Null and Empty both produce the same IsRequired text, so the message alone doesn't show
        // which check failed.
        RuleFor(x => x.Id).NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Id"]))
            .NotEqual(Shared.Ids.InitiativeRegisterId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Id"]));
        
        RuleFor(x => x.UserId).NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserId"]))
            .NotEqual(Shared.Ids.UserId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserId"]));
        
        RuleFor(x => x.UserProfileId).NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]))
            .NotEqual(Shared.Ids.UserProfileId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["UserProfileId"]));
        
        RuleFor(x => x.InitiativePublishId).NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["InitiativePublishId"]))
            .NotEqual(Shared.Ids.InitiativePublishId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["InitiativePublishId"]));
        
        RuleFor(x => x.FormTemplateId).NotNull()
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FormTemplateId"]))
            .NotEqual(Shared.Ids.FormTemplateId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["FormTemplateId"]));
        
        // The When condition gates the NotNull check, so Fill is only demanded when the template
        // id differs from Empty. An Empty template id is already reported by the FormTemplateId
        // rule, so such a command gets one error for the template and none for Fill.
        RuleFor(x => x.Fill).NotNull()
            .When(s => s.FormTemplateId != Shared.Ids.FormTemplateId.Empty)
            .WithMessage(string.Format(sharedLocalizer["{0}IsRequired"], sharedLocalizer["Fill"]));
    }
}
