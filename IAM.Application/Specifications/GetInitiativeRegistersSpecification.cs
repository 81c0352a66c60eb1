/*
 * Builds initiative-register queries in two ways. One returns a user's registers, ordered by Id,
 * with the user profile and form submission loaded. The other finds a register by a profile id and
 * publish id together.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Specifications;

public class GetInitiativeRegistersSpecification : BaseSpecification<InitiativeRegister>
{
    public GetInitiativeRegistersSpecification(UserId userId) :
        base(item => item.UserId == userId.Value)
    {
        AddOrderBy(s => s.Id);
        AddInclude(s => s.UserProfile);
        AddInclude(s => s.FormSubmission);
    }

    /// <summary>
    /// Both ids must match; nothing related is loaded.
    /// </summary>
    public GetInitiativeRegistersSpecification(UserProfileId userProfileId, InitiativePublishId initiativePublishId) :
        base(item => item.UserProfileId == userProfileId && item.InitiativePublishId == initiativePublishId)
    {
        AddOrderBy(s => s.Id);
    }
}
