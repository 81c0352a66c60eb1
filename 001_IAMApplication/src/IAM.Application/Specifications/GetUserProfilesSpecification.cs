using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Specifications;

public class GetUserProfilesSpecification : BaseSpecification<UserProfile>
{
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
}
