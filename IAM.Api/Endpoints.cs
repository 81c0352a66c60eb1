/*
 * Maps the service's HTTP surface onto MediatR. Each command type becomes a POST route named after
 * the type, whose JSON body is deserialized into the command and sent through ISender. Each query
 * becomes a GET route whose query-string arguments are built into a specification plus optional
 * page and pageCount. Both kinds pass their handler's response through the two ToHttp overloads,
 * which pick an IResult by the response's runtime type. Several GET routes take no filter from the
 * URL and build their specification from the signed-in user's id on HttpContext.User, so they
 * depend on authentication having run earlier in the pipeline.
 */
using IAM.Application.Commands.AuditViews.Commands;
using IAM.Application.Commands.Cities.Commands;
using IAM.Application.Commands.Countries.Commands;
using IAM.Application.Commands.EducationEntities.Commands;
using IAM.Application.Commands.EducationLevels.Commands;
using IAM.Application.Commands.EmailNotifications.Commands;
using IAM.Application.Commands.JobLocations.Commands;
using IAM.Application.Commands.LanguageLevels.Commands;
using IAM.Application.Commands.Languages.Commands;
using IAM.Application.Commands.Nationalities.Commands;
using IAM.Application.Commands.ProjectTypes.Commands;
using IAM.Application.Commands.Regions.Commands;
using IAM.Application.Commands.Roles.Commands;
using IAM.Application.Commands.SmsNotifications.Commands;
using IAM.Application.Commands.TechnicalLevels.Commands;
using IAM.Application.Commands.Technicals.Commands;
using IAM.Application.Commands.UserIdentitySelectedContainers.Commands;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Application.Commands.Users.Commands;
using IAM.Application.Handlers;
using IAM.Application.Persistence.Queries;
using IAM.Application.Specifications;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Extensions;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces.ValidationErrors;
using MediatR;
using Newtonsoft.Json;

namespace IAM.Api;

/// <summary>
/// One endpoint for each command (POST /api/{name} with the command as JSON) and query (GET /api/{name}):
/// the Result comes back as 200 with its value or 400 with its error (or the validators' errors).
/// </summary>
public static class Endpoints
{
    /// <summary>
    /// Registers every route on the built WebApplication and must run before Run. The two
    /// send-notification POSTs read batchId and the single notification id from the query string,
    /// not from the body. When batchId is present it wins, even if the other id is also given. When
    /// both are missing, reading .Value of the null Guid? throws InvalidOperationException before
    /// any command is sent.
    /// </summary>
    public static void MapIamEndpoints(this WebApplication app)
    {
        // AuditView
        app.Command<CreateAuditViewCommand>();
        // City
        app.Command<CreateCityCommand>();
        // The route is the type name with its last seven characters (the length of "Command") cut
        // off, so DeleteCityCommand is posted to /api/DeleteCity and renaming a command class
        // renames its route.
        app.Command<DeleteCityCommand>();
        app.Command<UpdateCityCommand>();
        // Country
        app.Command<CreateCountryCommand>();
        app.Command<DeleteCountryCommand>();
        app.Command<UpdateCountryCommand>();
        // EducationLevel
        app.Command<CreateEducationLevelCommand>();
        app.Command<DeleteEducationLevelCommand>();
        app.Command<UpdateEducationLevelCommand>();
        // EducationalEntity
        app.Command<CreateEducationalEntityCommand>();
        app.Command<DeleteEducationalEntityCommand>();
        app.Command<UpdateEducationalEntityCommand>();
        // EmailConfirmation
        app.Command<ResendEmailConfirmationCommand>();
        // EmailNotification
        app.MapPost("/api/SendEmailNotification", (Guid? batchId, Guid? emailNotificationId, ISender s) => s.Send(batchId != null ? new SendEmailNotificationCommand(batchId.Value) : new SendEmailNotificationCommand(new EmailNotificationId(emailNotificationId!.Value))).ToHttp());
        // EmailNotificationByEmails
        app.Command<CreateEmailNotificationByEmailsCommand>();
        // EmailNotificationByGroups
        app.Command<CreateEmailNotificationByGroupsCommand>();
        // JobLocation
        app.Command<CreateJobLocationCommand>();
        app.Command<DeleteJobLocationCommand>();
        app.Command<UpdateJobLocationCommand>();
        // Language
        app.Command<CreateLanguageCommand>();
        app.Command<DeleteLanguageCommand>();
        app.Command<UpdateLanguageCommand>();
        // LanguageLevel
        app.Command<CreateLanguageLevelCommand>();
        app.Command<DeleteLanguageLevelCommand>();
        app.Command<UpdateLanguageLevelCommand>();
        // Nationality
        app.Command<CreateNationalityCommand>();
        app.Command<DeleteNationalityCommand>();
        app.Command<UpdateNationalityCommand>();
        // Password
        app.Command<ForgetPasswordCommand>();
        app.Command<ResetPasswordCommand>();
        // ProjectType
        app.Command<CreateProjectTypeCommand>();
        app.Command<DeleteProjectTypeCommand>();
        app.Command<UpdateProjectTypeCommand>();
        // Region
        app.Command<CreateRegionCommand>();
        app.Command<DeleteRegionCommand>();
        app.Command<UpdateRegionCommand>();
        // Role
        app.Command<CreateRoleCommand>();
        app.Command<DeleteRoleCommand>();
        app.Command<UpdateRoleCommand>();
        // SelectedContainer
        app.Command<SetSelectedContainerCommand>();
        // SmsNotification
        app.MapPost("/api/SendSmsNotification", (Guid? batchId, Guid? smsNotificationId, ISender s) => s.Send(batchId != null ? new SendSmsNotificationCommand(batchId.Value) : new SendSmsNotificationCommand(new SmsNotificationId(smsNotificationId!.Value))).ToHttp());
        // SmsNotificationByGroups
        app.Command<CreateSmsNotificationByGroupsCommand>();
        // SmsNotificationByMobiles
        app.Command<CreateSmsNotificationByMobilesCommand>();
        // SmsNotificationByUsers
        app.Command<CreateSmsNotificationByUsersCommand>();
        // SmsOtp
        app.Command<CreateSmsOtpCommand>();
        app.Command<VerifySmsOtpCommand>();
        // Technical
        app.Command<CreateTechnicalCommand>();
        app.Command<DeleteTechnicalCommand>();
        app.Command<UpdateTechnicalCommand>();
        // TechnicalLevel
        app.Command<CreateTechnicalLevelCommand>();
        app.Command<DeleteTechnicalLevelCommand>();
        app.Command<UpdateTechnicalLevelCommand>();
        // User
        app.Command<ActivateUserCommand>();
        app.Command<CreateUserCommand>();
        app.Command<DeactivateUserCommand>();
        app.Command<RegisterUserCommand>();
        app.Command<UpdateUserCommand>();
        // UserIdentitySelectedContainer
        app.Command<UpdateUserIdentitySelectedContainerCommand>();
        // UserProfile
        app.Command<AddUserProfileCommand>();
        app.Command<CompleteUserProfileCommand>();
        app.Command<UpdateUserProfileCommand>();
        // UserProfileActivity
        app.Command<SetUserProfileActivityCommand>();
        // UserProfileAvatar
        app.Command<SetUserProfileAvatarCommand>();
        // UserProfileEducation
        app.Command<AddUserProfileEducationCommand>();
        app.Command<DeleteUserProfileEducationCommand>();
        app.Command<UpdateUserProfileEducationCommand>();
        // UserProfileExperience
        app.Command<AddUserProfileExperienceCommand>();
        app.Command<DeleteUserProfileExperienceCommand>();
        app.Command<UpdateUserProfileExperienceCommand>();
        // UserProfileExtra
        app.Command<SetUserProfileExtraCommand>();
        // UserProfileGuardian
        app.Command<AddUserProfileGuardianCommand>();
        app.Command<DeleteUserProfileGuardianCommand>();
        app.Command<UpdateUserProfileGuardianCommand>();
        // UserProfileInitiativeRegister
        app.Command<UserProfileInitiativeRegisterCommand>();
        // UserProfileLanguage
        app.Command<AddUserProfileLanguageCommand>();
        app.Command<DeleteUserProfileLanguageCommand>();
        app.Command<UpdateUserProfileLanguageCommand>();
        // UserProfilePrivacy
        app.Command<SetUserProfilePrivacyCommand>();
        // UserProfileProgrammingSkill
        app.Command<AddUserProfileProgrammingSkillCommand>();
        app.Command<DeleteUserProfileProgrammingSkillCommand>();
        app.Command<UpdateUserProfileProgrammingSkillCommand>();
        // UserProfileProject
        app.Command<AddUserProfileProjectCommand>();
        app.Command<DeleteUserProfileProjectCommand>();
        app.Command<UpdateUserProfileProjectCommand>();
        // UserProfileTraining
        app.Command<AddUserProfileTrainingCommand>();
        app.Command<DeleteUserProfileTrainingCommand>();
        app.Command<UpdateUserProfileTrainingCommand>();

        // Queries: the list of each entity, filtered by the text of `query`, paged by `page` and `pageCount`
        app.MapGet("/api/GetAudit", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetAuditQuery(new GetAuditsSpecification(query), page, pageCount)).ToHttp());
        // The list queries pass page and pageCount through unchanged, and both arrive as null when
        // left out of the URL. A missing query text reaches the specification as null.
        app.MapGet("/api/GetCity", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetCityQuery(new GetCitiesSpecification(query), page, pageCount)).ToHttp());
        app.MapGet("/api/GetCountry", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetCountryQuery(new GetCountriesSpecification(query), page, pageCount)).ToHttp());
        app.MapGet("/api/GetEducationLevel", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetEducationLevelQuery(new GetEducationLevelsSpecification(query), page, pageCount)).ToHttp());
        app.MapGet("/api/GetEducationalEntity", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetEducationalEntityQuery(new GetEducationalEntitiesSpecification(query), page, pageCount)).ToHttp());
        // The filter here is an inline predicate, not a named specification. With no batchId every
        // notification matches. With ?batchId=X only those whose NotificationBatchId equals X
        // match. batchId is captured by the lambda, so each request builds its own predicate.
        app.MapGet("/api/GetEmailNotifications", (Guid? batchId, int? page, int? pageCount, ISender s) => s.Send(new GetEmailNotificationsQuery(new BaseSpecification<EmailNotification>(e => batchId == null || e.NotificationBatchId == batchId), page, pageCount)).ToHttp());
        app.MapGet("/api/GetEmailTemplate", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetEmailTemplateQuery(new GetEmailTemplatesSpecification(query), page, pageCount)).ToHttp());
        // The only filter is the caller's own id: GetUserId on HttpContext.User supplies it,
        // wrapped in UserId, and the route takes no query text at all.
        app.MapGet("/api/GetFormSubmissions", (HttpContext c, int? page, int? pageCount, ISender s) => s.Send(new GetFormSubmissionsQuery(new GetFormSubmissionsSpecification(new UserId(c.User.GetUserId())), page, pageCount)).ToHttp());
        app.MapGet("/api/GetIdsApplication", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetIdsApplicationQuery(new GetIdsApplicationsSpecification(query), page, pageCount)).ToHttp());
        app.MapGet("/api/GetInitiativeRegisters", (HttpContext c, int? page, int? pageCount, ISender s) => s.Send(new GetInitiativeRegistersQuery(new GetInitiativeRegistersSpecification(new UserId(c.User.GetUserId())), page, pageCount)).ToHttp());
        app.MapGet("/api/GetJobLocation", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetJobLocationQuery(new GetJobLocationsSpecification(query), page, pageCount)).ToHttp());
        app.MapGet("/api/GetLanguageLevel", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetLanguageLevelQuery(new GetLanguageLevelsSpecification(query), page, pageCount)).ToHttp());
        app.MapGet("/api/GetLanguage", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetLanguageQuery(new GetLanguagesSpecification(query), page, pageCount)).ToHttp());
        // The path segment is turned into a type by name: /api/GetLookup/Nationality looks up
        // IAM.Domain.Domains.Nationality in the assembly that holds Nationality. The lookup is
        // case-sensitive. Because throwOnError is true, a name matching no type throws
        // TypeLoadException instead of giving null. The optional id is passed on as a plain
        // string.
        app.MapGet("/api/GetLookup/{entity}", (string entity, string? id, int? page, int? pageCount, ISender s) => s.Send(new GetLookupQuery(typeof(Nationality).Assembly.GetType("IAM.Domain.Domains." + entity, true)!, id, page, pageCount)).ToHttp());
        app.MapGet("/api/GetNationality", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetNationalityQuery(new GetNationalitiesSpecification(query), page, pageCount)).ToHttp());
        app.MapGet("/api/GetProjectType", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetProjectTypeQuery(new GetProjectTypesSpecification(query), page, pageCount)).ToHttp());
        app.MapGet("/api/GetRegion", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetRegionQuery(new GetRegionsSpecification(query), page, pageCount)).ToHttp());
        app.MapGet("/api/GetRole", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetRoleQuery(new GetRolesSpecification(query), page, pageCount)).ToHttp());
        app.MapGet("/api/GetSmsTemplate", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetSmsTemplateQuery(new GetSmsTemplatesSpecification(query), page, pageCount)).ToHttp());
        app.MapGet("/api/GetTechnicalLevel", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetTechnicalLevelQuery(new GetTechnicalLevelsSpecification(query), page, pageCount)).ToHttp());
        app.MapGet("/api/GetTechnical", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetTechnicalQuery(new GetTechnicalsSpecification(query), page, pageCount)).ToHttp());
        // This route and the next both reuse GetUsersSpecification keyed by the caller's UserId,
        // so the same user filter feeds the applications query and the containers query.
        app.MapGet("/api/GetUserIdentityApplication", (HttpContext c, int? page, int? pageCount, ISender s) => s.Send(new GetUserIdentityApplicationQuery(new GetUsersSpecification(new UserId(c.User.GetUserId())), page, pageCount)).ToHttp());
        app.MapGet("/api/GetUserIdentityContainers", (HttpContext c, int? page, int? pageCount, ISender s) => s.Send(new GetUserIdentityContainersQuery(new GetUsersSpecification(new UserId(c.User.GetUserId())), page, pageCount)).ToHttp());
        app.MapGet("/api/GetUserIdentityNotification", (HttpContext c, int? page, int? pageCount, ISender s) => s.Send(new GetUserIdentityNotificationQuery(new GetUserIdentityNotificationsSpecification(new UserId(c.User.GetUserId())), page, pageCount)).ToHttp());
        // Same query type as the route below; this one builds the specification from free text,
        // the next one from an id.
        app.MapGet("/api/GetUserIdentity", (string? query, int? page, int? pageCount, ISender s) => s.Send(new GetUserIdentityQuery(new GetUsersSpecification(query), page, pageCount)).ToHttp());
        // Fetches one user by the id in the path. Page 1 with pageCount 1 asks for at most one
        // row. The route string is wrapped in UserId with no parsing at this point.
        app.MapGet("/api/GetUserIdentity/{id}", (string id, ISender s) => s.Send(new GetUserIdentityQuery(new GetUsersSpecification(new UserId(id)), 1, 1)).ToHttp());
        // The profile and profile-status routes build the same specification from the caller's id
        // and two true flags. They differ only in the query type sent.
        app.MapGet("/api/GetUserProfile", (HttpContext c, int? page, int? pageCount, ISender s) => s.Send(new GetUserProfileQuery(new GetUserProfilesSpecification(new UserId(c.User.GetUserId()), true, true), page, pageCount)).ToHttp());
        app.MapGet("/api/GetUserProfileStatus", (HttpContext c, int? page, int? pageCount, ISender s) => s.Send(new GetUserProfileStatusQuery(new GetUserProfilesSpecification(new UserId(c.User.GetUserId()), true, true), page, pageCount)).ToHttp());
    }

    // the command is read with Json.NET, as the ids' converters and the commands' constructors expect
    private static void Command<T>(this WebApplication app) where T : IBaseRequest =>
        app.MapPost("/api/" + typeof(T).Name[..^"Command".Length], async (HttpRequest request, ISender sender) =>
            ToHttp(await sender.Send(JsonConvert.DeserializeObject<T>(await new StreamReader(request.Body).ReadToEndAsync())!)));

    /// <summary>
    /// Lets the GET and notification lambdas return Task&lt;IResult&gt;. It awaits the Task from
    /// ISender.Send and hands the response to the non-generic overload, so every route shares one
    /// mapping.
    /// </summary>
    private static async Task<IResult> ToHttp<T>(this Task<T> response) => ToHttp(await response);

    /// <summary>
    /// Arms are tried top to bottom, so their order is the rule. An IValidationResult is answered
    /// with its Errors list before any Result arm is checked. A failed Result gives 400 with its
    /// single Error. A successful Result whose runtime type is generic gives 200 with its Value
    /// property read by reflection. Anything else, including a non-generic success or a null
    /// response, gives an empty 200.
    /// </summary>
    private static IResult ToHttp(object? response) => response switch
    {
        IValidationResult validation => Results.BadRequest(validation.Errors),
        Result { Failure: true } failure => Results.BadRequest(failure.Error),
        Result success when success.GetType().IsGenericType => Results.Ok(success.GetType().GetProperty("Value")!.GetValue(success)),
        _ => Results.Ok()
    };
}
