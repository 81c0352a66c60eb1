/*
 * Holds a user's profile as an aggregate: personal fields, an optional guardian, an on/off active
 * flag, a free-form key/value list, and owned child collections for education, experience,
 * language, training, programming skills, projects and initiative registrations. Each child
 * collection lives in a private list and is exposed only as a fresh copy. Callers therefore add,
 * change or remove entries through the Add, Update and Delete methods, which find entries by id
 * and return a not-found failure carrying that id. Children take this profile's Id when they are
 * created, so Id must already hold its final value. Each mutator reports its outcome through a
 * Result.
 */
using System.Net.Mail;
using IAM.Shared.Domain;
using IAM.Shared.Enums;
using IAM.Shared.Extensions;
using IAM.Shared.Helpers;
using IAM.Shared.Ids;
using IAM.Shared.Base;
using IAM.Shared.Interfaces.ValidationErrors;
using IAM.Shared.Models;
using IAM.Shared.ValueObjects;
using Microsoft.IdentityModel.Tokens;
using System.Collections.Generic;
using System.Linq;

namespace IAM.Domain.Domains;

public class UserProfile : BaseEntity
{
    public UserProfileId Id { get; set; }
    public string? Avatar { get; set; }

    /// <summary>
    /// Links the profile to its owning identity; Register copies this value into every new
    /// initiative registration.
    /// </summary>
    public string UserId { get; set; }
    public UserIdentity User { get; set; }

    public string? FirstName { get; set; }
    public string? FatherName { get; set; }
    public string? FamilyName { get; set; }

    public string? FirstNameEn { get; set; }
    public string? FatherNameEn { get; set; }
    public string? FamilyNameEn { get; set; }

    public Gender? Gender { get; set; }
    public DateOnly? Birthdate { get; set; }

    public NationalityId? NationalityId { get; set; }
    public Nationality? Nationality { get; set; }

    public Mobile? Mobile { get; set; }
    public bool IsPublic { get; set; }

    public CityId? CityId { get; set; }
    public City? City { get; set; }
    public CountryId? CountryId { get; set; }
    public Country? Country { get; set; }
    public NationalId? NationalId { get; set; }

    public RelationTypeId? RelationTypeId { get; set; }
    public RelationType? RelationType { get; set; }

    /// <summary>
    /// Embedded guardian record. Only the detailed SetGuardian overload sets it and only
    /// RemoveGuardian clears it; the private setters keep the id and the object changing together.
    /// </summary>
    public UserProfileGuardianId? UserProfileGuardianId { get; private set; }
    public UserProfileGuardian? UserProfileGuardian { get; private set; }


    /// <summary>
    /// Alternative guardian link that points to another user identity by id. Only the
    /// single-argument SetGuardian sets it, and nothing in this class clears it. It is independent
    /// of the embedded guardian, so both can be set at once.
    /// </summary>
    public string? UserGuardianId { get; private set; }
    public UserIdentity? UserGuardian { get; private set; }

    /// <summary>
    /// Starts true and is changed only by SetIsActive, which flips it.
    /// </summary>
    public bool IsActive { get; private set; } = true;

    /// <summary>
    /// Free-form key/value pairs maintained through SetExtra, which treats keys as unique.
    /// </summary>
    public List<KeyValueDictionary> Extra { get; set; } = new();


    /// <summary>
    /// Upserts one entry. For an existing key, only the first entry with that key is touched, and a
    /// value that IsNullOrEmpty reports as empty removes it instead of storing it. For a new key, a
    /// fresh entry is appended. Example: with Extra = [(a,1)], SetExtra(a, "") leaves Extra empty,
    /// and SetExtra(b, 2) then gives [(b,2)]. Always returns Ok.
    /// </summary>
    public Result SetExtra(string key, string value)
    {
        if (Extra.Any(s => s.Key == key))
        {
            var keyValueDictionary = Extra.FirstOrDefault(s => s.Key == key);
            if (keyValueDictionary != null)
            {
                if (value.IsNullOrEmpty())
                {
                    Extra.Remove(keyValueDictionary);
                }
                else
                {
                    keyValueDictionary.Value = value;
                }
            }
        }
        else
        {
            Extra.Add(new KeyValueDictionary { Key = key, Value = value });
        }

        return Result.Ok();
    }


    /// <summary>
    /// Replaces any current embedded guardian with a new one built from these details and tied to
    /// this profile's Id. It then copies the new guardian's Id into UserProfileGuardianId so the
    /// two stay in step. UserGuardianId is left as it was.
    /// </summary>
    public Result SetGuardian(
        string firstName,
        string fatherName,
        string familyName,
        NationalId nationalId,
        EmailAddress emailAddress,
        Mobile mobile1,
        Mobile mobile2,
        RelationTypeId relationTypeId,
        NationalityId nationalityId,
        CountryId countryId,
        CityId? cityId
    )
    {
        UserProfileGuardian = new UserProfileGuardian(Id, firstName, fatherName, familyName, nationalId, emailAddress,
            mobile1, mobile2, relationTypeId, nationalityId, countryId, cityId);
        UserProfileGuardianId = UserProfileGuardian.Id;
        return Result.Ok();
    }

    /// <summary>
    /// Links a guardian who is a registered user by storing only that user's id, as given. Any
    /// embedded guardian is not cleared.
    /// </summary>
    public Result SetGuardian(
        string userGuardianId
    )
    {
        UserGuardianId = userGuardianId;
        return Result.Ok();
    }
    /// <summary>
    /// Toggles rather than sets. Starting from the default true, one call gives false and a second
    /// call gives true again, so callers that need a specific state must read IsActive first.
    /// </summary>
    public Result SetIsActive()
    {
        IsActive = !IsActive;
        return Result.Ok();
    }

    /// <summary>
    /// Looks only at the embedded guardian. A profile linked solely through UserGuardianId still
    /// gets a NotFound("Guardian") failure.
    /// </summary>
    public Result<UserProfileGuardian> GetGuardian()
    {
        if (UserProfileGuardian != null)
        {
            return Result.Ok(UserProfileGuardian);
        }

        return Result.Fail<UserProfileGuardian>(Error.NotFound("Guardian"));
    }

    /// <summary>
    /// Clears the embedded guardian and its id together, and succeeds even when none was set.
    /// UserGuardianId is not touched.
    /// </summary>
    public Result RemoveGuardian()
    {
        UserProfileGuardian = null;
        UserProfileGuardianId = null;
        return Result.Ok();
    }

    #region Education

    /// <summary>
    /// Backing list for education entries. The public property below returns a new list on each
    /// read, so adding to or removing from that copy never reaches this field.
    /// </summary>
    private readonly List<UserProfileEducation> _userProfileEducations = new();
    public IReadOnlyCollection<UserProfileEducation> UserProfileEducations => _userProfileEducations.ToList();

    /// <summary>
    /// Creates an entry tied to this profile and appends it without any duplicate check. The
    /// returned id is the one the entry generated in its constructor, and it is what
    /// UpdateEducation and DeleteEducation expect. The constructor keeps educationalEntityOther
    /// only when the chosen entity is the Other entity.
    /// </summary>
    public Result<UserProfileEducationId> AddEducation(
        EducationLevelId educationLevelId,
        CountryId? countryId,
        EducationalEntityId? educationalEntityId,
        string college,
        string educationalEntityOther,
        string speciality,
        decimal grade,
        decimal gradeOff,
        int registerYear,
        bool stillStudying,
        bool isTechnicalEducation,
        int? graduationYear = default!
    )
    {
        var profileEducation = new UserProfileEducation(
            Id,
            educationLevelId,
            countryId,
            educationalEntityId,
            college,
            educationalEntityOther,
            speciality,
            grade,
            gradeOff,
            registerYear,
            stillStudying,
            graduationYear,
            isTechnicalEducation
        );
        _userProfileEducations.Add(profileEducation);
        return Result.Ok(profileEducation.Id);
    }

    /// <summary>
    /// Overwrites every field of the matching entry, nullable ones included, so callers must pass
    /// current values for fields they do not mean to change. Unlike the constructor, this method
    /// stores the free-text entity name as given, whatever entity id is chosen.
    /// </summary>
    public Result UpdateEducation(
        UserProfileEducationId id,
        EducationLevelId educationLevelId,
        CountryId? countryId,
        EducationalEntityId? educationalEntityId,
        string college,
        string educationalEntity,
        string speciality,
        decimal grade,
        decimal gradeOff,
        int registerYear,
        bool stillStudying,
        bool isTechnicalEducation,
        int? graduationYear = default!
    )
    {
        // Searches the read-only copy. The entries in that copy are the same objects held in the
        // private list, so the assignments below change the stored entry.
        var userProfileEducation = UserProfileEducations.FirstOrDefault(s => s.Id == id);
        if (userProfileEducation == null)
        {
            // A missing id is reported as NotFound with the id's underlying value as text, and
            // nothing is changed.
            return Result.Fail(Error.NotFound(id.Value.ToString()));
        }

        userProfileEducation.EducationLevelId = educationLevelId;
        userProfileEducation.College = college;
        userProfileEducation.CountryId = countryId;
        userProfileEducation.EducationalEntityId = educationalEntityId;
        userProfileEducation.EducationalEntityOther = educationalEntity;
        userProfileEducation.Speciality = speciality;
        userProfileEducation.Grade = grade;
        userProfileEducation.GradeOff = gradeOff;
        userProfileEducation.RegisterYear = registerYear;
        userProfileEducation.StillStudying = stillStudying;
        userProfileEducation.GraduationYear = graduationYear;
        userProfileEducation.IsTechnicalEducation = isTechnicalEducation;

        return Result.Ok();
    }

    /// <summary>
    /// Finds the entry through the copy, then removes that same object from the private list.
    /// Returns NotFound if the id is absent.
    /// </summary>
    public Result DeleteEducation(UserProfileEducationId id)
    {
        var userProfileEducation = UserProfileEducations.FirstOrDefault(s => s.Id == id);
        if (userProfileEducation == null)
        {
            return Result.Fail(Error.NotFound(id.Value.ToString()));
        }

        _userProfileEducations.Remove(userProfileEducation);
        return Result.Ok();
    }

    #endregion

    #region Experience

    /// <summary>
    /// Backing list for work experience, exposed as a fresh copy like the other child collections.
    /// </summary>
    private readonly List<UserProfileExperience> _userProfileExperiences = new();

    public IReadOnlyCollection<UserProfileExperience> UserProfileExperiences => _userProfileExperiences.ToList();

    /// <summary>
    /// Appends a new experience for this profile and returns its generated id; the dates and
    /// StillWorking are stored as given.
    /// </summary>
    public Result<UserProfileExperienceId> AddExperience(
        string employer,
        string jobTitle,
        bool insideKingdom,
        bool isGovernance,
        JobLocationId jobLocationId,
        DateOnly startDate,
        bool? stillWorking,
        DateOnly? endDate,
        string jobDescription
    )
    {
        var userProfileExperience = new UserProfileExperience(
            Id,
            employer,
            jobTitle,
            insideKingdom,
            isGovernance,
            jobLocationId,
            startDate,
            stillWorking,
            endDate,
            jobDescription
        );
        _userProfileExperiences.Add(userProfileExperience);
        return Result.Ok(userProfileExperience.Id);
    }

    /// <summary>
    /// Replaces every field of the matching experience, including the nullable StillWorking and
    /// EndDate. An unknown id returns NotFound and changes nothing.
    /// </summary>
    public Result UpdateExperience(
        UserProfileExperienceId id,
        string employer,
        string jobTitle,
        bool insideKingdom,
        bool isGovernance,
        JobLocationId jobLocationId,
        DateOnly startDate,
        bool? stillWorking,
        DateOnly? endDate,
        string jobDescription
    )
    {
        // The copy holds the stored objects, so the edits below persist in the private list.
        var userProfileExperience = UserProfileExperiences.FirstOrDefault(s => s.Id == id);
        if (userProfileExperience == null)
        {
            return Result.Fail(Error.NotFound(id.Value.ToString()));
        }

        userProfileExperience.Employer = employer;
        userProfileExperience.JobTitle = jobTitle;
        userProfileExperience.InsideKingdom = insideKingdom;
        userProfileExperience.IsGovernance = isGovernance;
        userProfileExperience.JobLocationId = jobLocationId;
        userProfileExperience.StartDate = startDate;
        userProfileExperience.StillWorking = stillWorking;
        userProfileExperience.EndDate = endDate;
        userProfileExperience.JobDescription = jobDescription;

        return Result.Ok();
    }

    /// <summary>
    /// Uses the same lookup-then-remove pattern as education; an unknown id returns NotFound.
    /// </summary>
    public Result DeleteExperience(UserProfileExperienceId id)
    {
        var userProfileExperience = UserProfileExperiences.FirstOrDefault(s => s.Id == id);
        if (userProfileExperience == null)
        {
            return Result.Fail(Error.NotFound(id.Value.ToString()));
        }

        _userProfileExperiences.Remove(userProfileExperience);
        return Result.Ok();
    }

    #endregion

    #region Language

    /// <summary>
    /// Backing list for languages. AddLanguage appends without checking for an existing entry for
    /// the same language.
    /// </summary>
    private readonly List<UserProfileLanguage> _userProfileLanguages = new();

    public IReadOnlyCollection<UserProfileLanguage> UserProfileLanguages => _userProfileLanguages.ToList();

    /// <summary>
    /// Creates a language entry for this profile with the given language and level, appends it and
    /// returns its id.
    /// </summary>
    public Result<UserProfileLanguageId> AddLanguage(
        LanguageId languageId,
        LanguageLevelId languageLevelId
    )
    {
        var userProfileLanguage = new UserProfileLanguage(Id, languageId, languageLevelId);
        _userProfileLanguages.Add(userProfileLanguage);
        return Result.Ok(userProfileLanguage.Id);
    }

    /// <summary>
    /// Changes both the language and its level on the matching entry; an unknown id returns
    /// NotFound.
    /// </summary>
    public Result UpdateLanguage(UserProfileLanguageId id,
        LanguageId languageId,
        LanguageLevelId languageLevelId
    )
    {
        var userProfileLanguage = UserProfileLanguages.FirstOrDefault(s => s.Id == id);
        if (userProfileLanguage == null)
        {
            return Result.Fail(Error.NotFound(id.Value.ToString()));
        }

        userProfileLanguage.LanguageId = languageId;
        userProfileLanguage.LanguageLevelId = languageLevelId;

        return Result.Ok();
    }


    public Result DeleteLanguage(UserProfileLanguageId id)
    {
        var userProfileLanguage = UserProfileLanguages.FirstOrDefault(s => s.Id == id);
        if (userProfileLanguage == null)
        {
            return Result.Fail(Error.NotFound(id.Value.ToString()));
        }

        _userProfileLanguages.Remove(userProfileLanguage);
        return Result.Ok();
    }

    #endregion

    #region Training

    /// <summary>
    /// Backing list for training records, exposed as a fresh copy.
    /// </summary>
    private readonly List<UserProfileTraining> _userProfileTrainings = new();

    public IReadOnlyCollection<UserProfileTraining> UserProfileTrainings => _userProfileTrainings.ToList();

    /// <summary>
    /// Appends a training record and returns its id. EndDate may be null, and both dates are stored
    /// as given.
    /// </summary>
    public Result<UserProfileTrainingId> AddTraining(string name, string trainer, DateOnly startDate,
        DateOnly? endDate)
    {
        var userProfileTraining = new UserProfileTraining(Id, name, trainer, startDate, endDate);
        _userProfileTrainings.Add(userProfileTraining);
        return Result.Ok(userProfileTraining.Id);
    }

    /// <summary>
    /// Overwrites the name, trainer and both dates on the matching record; an unknown id returns
    /// NotFound.
    /// </summary>
    public Result UpdateTraining(
        UserProfileTrainingId id,
        string name,
        string trainer,
        DateOnly startDate,
        DateOnly? endDate
    )
    {
        var userProfileTraining = UserProfileTrainings.FirstOrDefault(s => s.Id == id);
        if (userProfileTraining == null)
        {
            return Result.Fail(Error.NotFound(id.Value.ToString()));
        }

        userProfileTraining.Name = name;
        userProfileTraining.Trainer = trainer;
        userProfileTraining.StartDate = startDate;
        userProfileTraining.EndDate = endDate;

        return Result.Ok();
    }

    public Result DeleteTraining(UserProfileTrainingId id)
    {
        var userProfileTraining = UserProfileTrainings.FirstOrDefault(s => s.Id == id);
        if (userProfileTraining == null)
        {
            return Result.Fail(Error.NotFound(id.Value.ToString()));
        }

        _userProfileTrainings.Remove(userProfileTraining);
        return Result.Ok();
    }

    #endregion

    #region ProgrammingSkill

    /// <summary>
    /// Backing list for programming skills, exposed as a fresh copy.
    /// </summary>
    private readonly List<UserProfileProgrammingSkill> _userProfileProgrammingSkills = new();

    public IReadOnlyCollection<UserProfileProgrammingSkill> UserProfileProgrammingSkills =>
        _userProfileProgrammingSkills.ToList();

    /// <summary>
    /// Appends a skill with its years of experience and its level, and returns the new id.
    /// </summary>
    public Result<UserProfileProgrammingSkillId> AddProgrammingSkill(
        TechnicalId technicalId,
        int years,
        TechnicalLevelId technicalLevelId
    )
    {
        var userProfileProgrammingSkill = new UserProfileProgrammingSkill(Id, technicalId, years, technicalLevelId);
        _userProfileProgrammingSkills.Add(userProfileProgrammingSkill);
        return Result.Ok(userProfileProgrammingSkill.Id);
    }

    /// <summary>
    /// Replaces the technology, years and level of the matching skill; an unknown id returns
    /// NotFound.
    /// </summary>
    public Result UpdateProgrammingSkill(
        UserProfileProgrammingSkillId id,
        TechnicalId technicalId,
        int years,
        TechnicalLevelId technicalLevelId
    )
    {
        var userProfileProgrammingSkill = UserProfileProgrammingSkills.FirstOrDefault(s => s.Id == id);
        if (userProfileProgrammingSkill == null)
        {
            return Result.Fail(Error.NotFound(id.Value.ToString()));
        }

        userProfileProgrammingSkill.TechnicalId = technicalId;
        userProfileProgrammingSkill.Years = years;
        userProfileProgrammingSkill.TechnicalLevelId = technicalLevelId;

        return Result.Ok();
    }

    public Result DeleteProgrammingSkill(UserProfileProgrammingSkillId id)
    {
        var userProfileProgrammingSkill = UserProfileProgrammingSkills.FirstOrDefault(s => s.Id == id);
        if (userProfileProgrammingSkill == null)
        {
            return Result.Fail(Error.NotFound(id.Value.ToString()));
        }

        _userProfileProgrammingSkills.Remove(userProfileProgrammingSkill);
        return Result.Ok();
    }

    #endregion

    #region Project

    /// <summary>
    /// Backing list for projects, exposed as a fresh copy.
    /// </summary>
    private readonly List<UserProfileProject> _userProfileProjects = new();

    public IReadOnlyCollection<UserProfileProject> UserProfileProjects => _userProfileProjects.ToList();

    /// <summary>
    /// Appends a project built from these values and returns its id.
    /// </summary>
    public Result<UserProfileProjectId> AddProject(
        string projectName,
        bool isPrivate,
        string sector,
        ProjectTypeId projectTypeId,
        int teamMembersCount,
        string projectUrl,
        string projectTechnical,
        string projectDescription
    )
    {
        var userProfileProject = new UserProfileProject(Id, projectName, isPrivate, sector, projectTypeId,
            teamMembersCount,
            projectUrl, projectTechnical, projectDescription);
        _userProfileProjects.Add(userProfileProject);
        return Result.Ok(userProfileProject.Id);
    }

    /// <summary>
    /// Overwrites all eight project fields on the matching entry; an unknown id returns NotFound.
    /// </summary>
    public Result UpdateProject(
        UserProfileProjectId id,
        string projectName,
        bool isPrivate,
        string sector,
        ProjectTypeId projectTypeId,
        int teamMembersCount,
        string projectUrl,
        string projectTechnical,
        string projectDescription
    )
    {
        var userProfileProject = UserProfileProjects.FirstOrDefault(s => s.Id == id);
        if (userProfileProject == null)
        {
            return Result.Fail(Error.NotFound(id.Value.ToString()));
        }

        userProfileProject.ProjectName = projectName;
        userProfileProject.IsPrivate = isPrivate;
        userProfileProject.Sector = sector;
        userProfileProject.ProjectTypeId = projectTypeId;
        userProfileProject.TeamMembersCount = teamMembersCount;
        userProfileProject.ProjectUrl = projectUrl;
        userProfileProject.ProjectTechnical = projectTechnical;
        userProfileProject.ProjectDescription = projectDescription;

        return Result.Ok();
    }

    public Result DeleteProject(UserProfileProjectId id)
    {
        var userProfileProject = UserProfileProjects.FirstOrDefault(s => s.Id == id);
        if (userProfileProject == null)
        {
            return Result.Fail(Error.NotFound(id.Value.ToString()));
        }

        _userProfileProjects.Remove(userProfileProject);
        return Result.Ok();
    }

    #endregion

    #region Initiative

    /// <summary>
    /// Registrations to published initiatives. Only Register adds to this list, and it keeps at
    /// most one entry per InitiativePublishId.
    /// </summary>
    private readonly List<InitiativeRegister> _initiativeRegisters = new();

    public IReadOnlyCollection<InitiativeRegister> InitiativeRegisters => _initiativeRegisters.ToList();


    /// <summary>
    /// Registers the profile for a published initiative, optionally with a filled form. Checks run
    /// in order. First, an existing registration for the same publish id fails with
    /// Invalid("AlreadyRegistered"). Then, a form whose Fill has any empty answer fails with
    /// Invalid carrying the form's id. Either failure leaves both the list and the form untouched.
    /// Example: a form with three answers, one of them empty, is rejected, while a form with no
    /// answers passes because Any over an empty Fill is false.
    /// </summary>
    public Result<InitiativeRegisterId> Register(InitiativePublishId initiativePublishId,
        FormSubmission? formSubmission = default!)
    {
        if (InitiativeRegisters.Any(s => s.InitiativePublishId == initiativePublishId))
            return Result.Fail<InitiativeRegisterId>(Error.Invalid("AlreadyRegistered"));


        if (formSubmission != null && formSubmission.Fill.Any(s => s.Answer.IsNullOrEmpty()))
        {
            return Result.Fail<InitiativeRegisterId>(Error.Invalid((formSubmission.Id.Value.ToString())));
        }


        // The registration records the owning user's id and this profile's id, and its own Id
        // exists from this point, which the form link below needs.
        var initiativeRegister = new InitiativeRegister(initiativePublishId, UserId, Id);
        if (formSubmission != null)
        {
            // The form is pointed at the new registration before being attached, so both sides
            // carry the same link.
            formSubmission.InitiativeRegisterId = initiativeRegister.Id;
            initiativeRegister.SetFormSubmission(formSubmission);
        }

        // Only a registration that passed both checks reaches the list.
        _initiativeRegisters.Add(initiativeRegister);


        return Result.Ok(initiativeRegister.Id);
    }

    #endregion
}
