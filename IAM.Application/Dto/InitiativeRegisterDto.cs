/*
 * Data-transfer shape bound to InitiativeRegister, recording a user's registration for a published
 * initiative with its form submission, profile, registration date and a status text.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;

namespace IAM.Application.Dto;

public class InitiativeRegisterDto : BaseDto<InitiativeRegisterDto,InitiativeRegister>
{
    public Guid Id { get; set; }

    // Initiative
    public Guid InitiativePublishId { get; set; }


    public Guid? FormSubmissionId { get; set; }
    public FormSubmissionDto FormSubmission { get; set; }

    // Registration
    public Guid UserId { get; set; }
    /// <summary>
    /// Both the user id and the user profile id are kept, along with the profile DTO itself.
    /// </summary>
    public Guid UserProfileId { get; set; }
    public UserProfileDto UserProfile { get; set; }

    public DateTimeOffset RegistrationDate { get; set; }

    //Approval
    public string? StatusUi { get; set; }
}
