/*
 * Records a user's registration, through one profile, for an initiative publication, with the
 * registration time and an optional form submission attached later through SetFormSubmission.
 */
using IAM.Shared.Base;
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

public class InitiativeRegister : BaseEntity
{
    /// <summary>
    /// Set once from the clock when the instance is created, and not changeable from outside.
    /// </summary>
    public DateTimeOffset RegistrationDate { get; private set; } = DateTimeOffset.Now;

    public InitiativeRegister(InitiativePublishId initiativePublishId, string userId, UserProfileId userProfileId)
    {
        InitiativePublishId = initiativePublishId;
        UserId = userId;
        UserProfileId = userProfileId;
        Id = InitiativeRegisterId.New();
    }

    public InitiativeRegisterId Id { get; set; }

    public InitiativePublishId InitiativePublishId { get; set; }

    public FormSubmissionId? FormSubmissionId { get; private set; }
    public  FormSubmission? FormSubmission { get; private set; }

    public Result SetFormSubmission(FormSubmission formSubmission)
    {
        FormSubmission=formSubmission;
        // FormSubmissionId is copied only for a non-null submission; a null argument clears the
        // navigation and leaves the id as it was.
        if (formSubmission is not null)
        {
            FormSubmissionId = formSubmission.Id;
        }

        return  Result.Ok();
    }

    public string UserId { get; set; }
    public UserIdentity User { get; set; }


    public UserProfileId UserProfileId { get; set; }
    public UserProfile UserProfile { get; set; }

    public string? StatusUi { get; set; }
}
