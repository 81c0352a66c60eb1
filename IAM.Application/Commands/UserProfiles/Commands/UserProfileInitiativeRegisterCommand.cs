/*
 * Carries a request to register a user profile for a published initiative. It may also include a
 * form template and the answers filled in for it. The command generates its own registration id at
 * construction.
 */
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Models;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class UserProfileInitiativeRegisterCommand : ICommand<InitiativeRegisterId>
{
    /// <summary>
    /// The form template and the answers default to null, so a registration can be made without any
    /// form.
    /// </summary>
    public UserProfileInitiativeRegisterCommand(
        UserId userId, UserProfileId userProfileId,
        InitiativePublishId initiativePublishId,
        FormTemplateId? formTemplateId = null,
        List<QuestionAnswer>? fill = null)
    {
        UserId = userId;
        UserProfileId = userProfileId;
        InitiativePublishId = initiativePublishId;
        FormTemplateId = formTemplateId;
        Fill = fill;
        // A new id is created for every instance. Two commands built from the same arguments
        // therefore carry different ids.
        Id = InitiativeRegisterId.New();
    }

    /// <summary>
    /// The private setter keeps the id generated in the constructor from being replaced by callers.
    /// </summary>
    public InitiativeRegisterId Id { get; private set; }
    public UserId UserId { get; set; }
    public UserProfileId UserProfileId { get; set; }
    public InitiativePublishId InitiativePublishId { get; set; }
    public FormTemplateId? FormTemplateId { get; set; }
    public List<QuestionAnswer>? Fill { get; set; }
}
