/*
 * Builds user-profile queries for the base specification in four shapes: a text search across
 * names, a user's profiles by active state, a lookup by national id, and one profile of one user
 * with chosen collections loaded. The shapes differ mostly in which related data they include, so
 * the caller picks a constructor to control how much comes back.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;
using IAM.Shared.ValueObjects;

namespace IAM.Application.Specifications;

public class GetUserProfilesSpecification : BaseSpecification<UserProfile>
{
    /// <summary>
    /// A null or empty query keeps every profile; otherwise one of the three name fields or one of
    /// their En counterparts must contain it, ignoring case.
    /// </summary>
    public GetUserProfilesSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.FirstName.ToLower().Contains(query.ToLower()) ||
                      item.FatherName.ToLower().Contains(query.ToLower()) ||
                      item.FamilyName.ToLower().Contains(query.ToLower()) ||
                      item.FirstNameEn.ToLower().Contains(query.ToLower()) ||
                      item.FatherNameEn.ToLower().Contains(query.ToLower()) ||
                      item.FamilyNameEn.ToLower().Contains(query.ToLower())
        )
    {
        AddOrderBy(s => s.Id);
        AddInclude(s => s.User);
        AddInclude(s => s.Nationality);
        AddInclude(s => s.City);
        AddInclude("City.Region");
        AddInclude(s => s.Country);
    }
    
    /// <summary>
    /// isActive is matched exactly. The default returns only active profiles and false returns only
    /// inactive ones; neither value returns both. Setting all adds the six profile detail
    /// collections.
    /// </summary>
    public GetUserProfilesSpecification(UserId id, bool isActive = true, bool all = false) :
        base(s => s.UserId == id.Value && s.IsActive == isActive )
    {
        AddOrderBy(s => s.Id);
        AddInclude(s => s.User);
        AddInclude(s => s.Nationality);
        AddInclude(s => s.City);
        AddInclude("City.Region");
        AddInclude(s => s.Country);
        AddInclude(s => s.InitiativeRegisters);
        if (all)
        {
            AddInclude(s => s.UserProfileExperiences);
            AddInclude(s => s.UserProfileEducations);
            AddInclude(s => s.UserProfileTrainings);
            AddInclude(s => s.UserProfileLanguages);
            AddInclude(s => s.UserProfileProjects);
            AddInclude(s => s.UserProfileProgrammingSkills);
        }
    }

    /// <summary>
    /// Compares the NationalId value object for equality. Only ordering is set; no related data is
    /// loaded.
    /// </summary>
    public GetUserProfilesSpecification(NationalId nationalId) :
        base(s => s.NationalId == nationalId)
    {
        AddOrderBy(s => s.Id);
    }

    /// <summary>
    /// Both userId and id must match, so a profile id that belongs to another user finds nothing.
    /// Each flag adds one collection. all turns on every flag and also loads UserProfileGuardian,
    /// which no single flag does. For example, educations and skills set to true give two includes.
    /// </summary>
    public GetUserProfilesSpecification(UserId userId, UserProfileId id, bool all = false, bool educations = false,
        bool experiences = false, bool trainings = false, bool languages = false, bool projects = false,
        bool skills = false, bool initiativeRegisters = false) :
        base(s => s.UserId == userId.Value && s.Id == id)
    {
        AddOrderBy(s => s.Id);
        if (all || educations) AddInclude(s => s.UserProfileEducations);
        if (all || experiences) AddInclude(s => s.UserProfileExperiences);
        if (all || trainings) AddInclude(s => s.UserProfileTrainings);
        if (all || languages) AddInclude(s => s.UserProfileLanguages);
        if (all || projects) AddInclude(s => s.UserProfileProjects);
        if (all || skills) AddInclude(s => s.UserProfileProgrammingSkills);
        if (all || initiativeRegisters) AddInclude(s => s.InitiativeRegisters);
        if (all) AddInclude(s => s.UserProfileGuardian);
    }
}
