/*
 * Tests the profile endpoints as a newly signed-in user: the main and added profiles, avatar,
 * extra values, privacy and activity, six kinds of profile entries, the guardian, and initiative
 * registration with a form submission. SignedIn prepares each test by registering a user and
 * creating the country, region, city and nationality a profile refers to. It also reads a relation
 * type from a lookup and the id of the user's one profile. Each test runs its valid calls first,
 * keeps the responses of the invalid ones, and asserts on the stored result and on every 400 at
 * the end.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using IAM.Domain.Domains;

namespace IAM.Tests;

[Collection("api")]
public class ProfileTests(ApiFactory api)
{
    [Fact]
    public async Task A_profile_is_added_updated_and_the_main_one_completed()
    {
        var (user, client, mainId, places) = await SignedIn();
        // '2' as the first digit makes a resident's id, used for the child with the non-Saudi
        // nationality that SignedIn created.
        var nationalId = ApiCalls.NewNationalId('2');
        var child = new Dictionary<string, object?>
        {
            ["userId"] = user.Id, ["firstName"] = "سارة", ["fatherName"] = "محمد", ["familyName"] = "علي", ["gender"] = "Female",
            ["birthdate"] = "2015-05-01", ["nationalityId"] = places.Nationality, ["nationalId"] = nationalId, ["firstNameEn"] = "Sara",
            ["fatherNameEn"] = "Mohammed", ["familyNameEn"] = "Ali", ["cityId"] = places.City, ["countryId"] = places.Country,
            ["relationTypeId"] = places.RelationType, ["mobile"] = "0551234567"
        };
        var childId = await client.Post("AddUserProfile", child).Ok<string>();
        // Copying the child dictionary keeps this body separate from later changes to child. This
        // copy has the Saudi nationality and an id starting with '1'.
        var saudi = new Dictionary<string, object?>(child) { ["nationalityId"] = Nationality.SaudiArabia.Id.Value, ["nationalId"] = ApiCalls.NewNationalId() };
        var saudiId = await client.Post("AddUserProfile", saudi).Ok<string>();
        // Posting the unchanged child again reuses a national id that is already stored, and must
        // be rejected.
        var sameNationalId = await client.Post("AddUserProfile", child);
        // A Saudi nationality with an id starting with '2' must be rejected.
        var saudiWithResidentId = await client.Post("AddUserProfile", new Dictionary<string, object?>(saudi) { ["nationalId"] = ApiCalls.NewNationalId('2') });

        // Turns the add body into an update of the child profile by adding its id and the two
        // mother fields, and renames the child.
        child["id"] = childId; child["firstName"] = "نورة"; child["isSaudiMother"] = false; child["motherSaudiId"] = "";
        await client.Post("UpdateUserProfile", child).Ok<string>();
        child["id"] = Guid.Empty;
        var emptyId = await client.Post("UpdateUserProfile", child);
        var complete = new Dictionary<string, object?>
        {
            ["userId"] = user.Id, ["firstName"] = "خالد", ["fatherName"] = "محمد", ["familyName"] = "علي", ["gender"] = "Male",
            ["nationalityId"] = places.Nationality, ["firstNameEn"] = "Khalid", ["fatherNameEn"] = "Mohammed", ["familyNameEn"] = "Ali",
            ["cityId"] = places.City, ["countryId"] = places.Country
        };
        // Completes the main profile, the one SignedIn read; its new first name is checked below.
        await client.Post("CompleteUserProfile", complete).Ok<string>();
        // A random city id that no city has must make the completion fail.
        complete["cityId"] = Guid.NewGuid();
        var unknownCity = await client.Post("CompleteUserProfile", complete);

        var profiles = await client.List("/api/GetUserProfile");
        JsonNode Profile(string id) => profiles.Single(p => p!["id"]!.ToString() == id)!;
        Assert.Equal("خالد", Profile(mainId)["firstName"]!.ToString());
        Assert.Equal("نورة", Profile(childId)["firstName"]!.ToString());
        Assert.Equal(nationalId, Profile(childId)["nationalId"]!.ToString());
        Assert.Equal(saudi["nationalId"], Profile(saudiId)["nationalId"]!.ToString());
        var status = (await client.List("/api/GetUserProfileStatus")).Single(p => p!["userProfileId"]!.ToString() == mainId)!;
        Assert.Contains("personal", status["completedSections"]!.AsArray().Select(s => s!.ToString()));
        Assert.Equal(HttpStatusCode.BadRequest, sameNationalId.StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, saudiWithResidentId.StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, emptyId.StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, unknownCity.StatusCode);
    }

    [Fact]
    public async Task Avatar_extra_privacy_and_activity_are_set()
    {
        var (user, client, profileId, _) = await SignedIn();

        // Avatar, extra value and privacy are set on the main profile. The profile and its status
        // are read before the activity call.
        await client.Post("SetUserProfileAvatar", new { userId = user.Id, userProfileId = profileId, avatar = "avatars/a.png" }).Ok<string>();
        await client.Post("SetUserProfileExtra", new { userId = user.Id, userProfileId = profileId, key = "resume_experience", value = "true" }).Ok<string>();
        await client.Post("SetUserProfilePrivacy", new { userId = user.Id, userProfileId = profileId, isPublic = true }).Ok<string>();
        var read = (await client.List("/api/GetUserProfile")).Single()!;
        var status = (await client.List("/api/GetUserProfileStatus")).Single()!;
        // After this call the profile is no longer listed. Further extra and avatar changes on it,
        // or on an empty profile id, return 400.
        await client.Post("SetUserProfileActivity", new { userId = user.Id, id = profileId }).Ok<string>();

        Assert.Equal("avatars/a.png", read["avatar"]!.ToString());
        Assert.True(read["isPublic"]!.GetValue<bool>());
        Assert.Contains(read["extra"]!.AsArray(), e => e!["key"]!.ToString() == "resume_experience" && e["value"]!.ToString() == "true");
        // The extra key resume_experience shows up in the status as a completed experience
        // section.
        Assert.Contains("experience", status["completedSections"]!.AsArray().Select(s => s!.ToString()));
        Assert.Empty(await client.List("/api/GetUserProfile"));
        Assert.Equal(HttpStatusCode.BadRequest, (await client.Post("SetUserProfileExtra", new { userId = user.Id, userProfileId = profileId, key = "k", value = "v" })).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await client.Post("SetUserProfileAvatar", new { userId = user.Id, userProfileId = Guid.Empty, avatar = "a" })).StatusCode);
    }

    [Theory]
    [InlineData("Education")]
    [InlineData("Experience")]
    [InlineData("Language")]
    [InlineData("ProgrammingSkill")]
    [InlineData("Project")]
    [InlineData("Training")]
    public async Task Entries_are_added_updated_and_deleted(string kind)
    {
        var (user, client, profileId, places) = await SignedIn();
        // Creates a reference entity of the named kind under a unique random name and returns its
        // id; for example, Ref("Language") posts to CreateLanguage.
        async Task<string> Ref(string entity) => await client.Post("Create" + entity, new { name = entity + Guid.NewGuid().ToString("N")[..8], nameAlt = "مرجع", isActive = true }).Ok<string>();
        // For each kind, gives the fields every add needs, the field whose value differs between
        // calls, and three values for it. It also gives one key and value that make an add
        // invalid, such as an empty profile id or a reference id that no row has.
        var (fields, vary, values, mistake) = kind switch
        {
            "Education" => (new Dictionary<string, object?> { ["educationLevelId"] = await Ref("EducationLevel"), ["countryId"] = places.Country,
                    ["educationalEntityId"] = await Ref("EducationalEntity"), ["college"] = "Science", ["educationalEntityOther"] = "", ["grade"] = 90,
                    ["gradeOff"] = 100, ["registerYear"] = 2015, ["stillStudying"] = false, ["isTechnicalEducation"] = false, ["graduationYear"] = 2019 },
                "speciality", new object[] { "Physics", "Chemistry", "Biology" }, ("userProfileId", (object)Guid.Empty)),
            "Experience" => (new() { ["jobTitle"] = "Engineer", ["insideKingdom"] = true, ["isGovernance"] = false, ["jobLocationId"] = await Ref("JobLocation"),
                    ["startDate"] = "2019-01-01", ["stillWorking"] = false, ["endDate"] = "2021-01-01", ["jobDescription"] = "Building things" },
                "employer", new object[] { "Aramco", "SABIC", "STC" }, ("jobLocationId", Guid.NewGuid())),
            "Language" => (new() { ["languageLevelId"] = await Ref("LanguageLevel") },
                "languageId", new object[] { await Ref("Language"), await Ref("Language"), await Ref("Language") }, ("languageId", Guid.NewGuid())),
            "ProgrammingSkill" => (new() { ["technicalId"] = await Ref("Technical"), ["technicalLevelId"] = await Ref("TechnicalLevel") },
                "years", new object[] { 1, 2, 3 }, ("technicalLevelId", Guid.NewGuid())),
            "Project" => (new() { ["isPrivate"] = false, ["sector"] = "Education", ["projectTypeId"] = await Ref("ProjectType"), ["teamMembersCount"] = 3,
                    ["projectUrl"] = "https://example.com", ["projectTechnical"] = "CSharp", ["projectDescription"] = "A portal" },
                "projectName", new object[] { "Portal", "Mobile app", "Website" }, ("projectTypeId", Guid.NewGuid())),
            _ => (new() { ["trainer"] = "Academy", ["startDate"] = "2020-01-01", ["endDate"] = "2020-02-01" },
                "name", new object[] { "Docker", "Kubernetes", "Azure" }, ("userProfileId", Guid.Empty)),
        };
        // The user and main profile are added after the switch, so they are in every request and
        // With can still replace them.
        fields["userId"] = user.Id;
        fields["userProfileId"] = profileId;
        // Later pairs override earlier ones: all pairs are grouped by key and the last one kept.
        // So With(("userProfileId", Guid.Empty)) sends every field, but with an empty profile id.
        Dictionary<string, object?> With(params (string Key, object? Value)[] changes) =>
            new(fields.Concat(changes.Select(c => KeyValuePair.Create(c.Key, c.Value))).GroupBy(p => p.Key).Select(g => g.Last()));

        // Two entries are added, the first is updated to values[2], and the second is deleted,
        // leaving one entry whose varied field is values[2].
        var first = await client.Post($"AddUserProfile{kind}", With((vary, values[0]))).Ok<string>();
        var second = await client.Post($"AddUserProfile{kind}", With((vary, values[1]))).Ok<string>();
        await client.Post($"UpdateUserProfile{kind}", With((vary, values[2]), ("id", first))).Ok();
        await client.Post($"DeleteUserProfile{kind}", new { id = second, userId = user.Id, userProfileId = profileId }).Ok();
        // The add with the invalid pair must return 400 and store nothing, which the Single below
        // relies on.
        var wrong = await client.Post($"AddUserProfile{kind}", With((vary, values[0]), mistake));

        // Entries are listed on the profile under userProfile plus the kind plus s, for example
        // userProfileEducations.
        var entries = (await client.List("/api/GetUserProfile")).Single()![$"userProfile{kind}s"]!.AsArray();
        Assert.Equal(first, entries.Single()!["id"]!.ToString());
        // Compared as text, so the years value 3 matches the JSON number 3 as well as plain
        // strings.
        Assert.Equal(values[2].ToString(), entries.Single()![vary]!.ToString());
        Assert.Equal(HttpStatusCode.BadRequest, wrong.StatusCode);
    }

    [Fact]
    public async Task A_guardian_is_added_updated_and_removed()
    {
        var (user, client, profileId, places) = await SignedIn();
        // The national id, email and both mobiles are sent as objects with a value property,
        // unlike the plain strings of the profile bodies.
        var guardian = new Dictionary<string, object?>
        {
            ["userProfileId"] = profileId, ["firstName"] = "أحمد", ["fatherName"] = "محمد", ["familyName"] = "علي",
            ["nationalId"] = new { value = ApiCalls.NewNationalId() }, ["emailAddress"] = new { value = "guardian@academy.example" },
            ["mobile1"] = new { value = "0551234567" }, ["mobile2"] = new { value = "0557654321" }, ["relationTypeId"] = places.RelationType,
            ["nationalityId"] = places.Nationality, ["countryId"] = places.Country, ["cityId"] = places.City
        };

        var id = await client.Post("AddUserProfileGuardian", guardian).Ok<string>();
        guardian["id"] = id; guardian["firstName"] = "سعد";
        await client.Post("UpdateUserProfileGuardian", guardian).Ok<string>();
        // The update is checked in the database itself, before the guardian is deleted.
        var firstName = await api.Scalar<string>($"SELECT FirstName FROM UserProfileGuardians WHERE Id = '{id}'");
        var read = (await client.List("/api/GetUserProfile")).Single()!;
        // A random id that names no guardian of this profile must make the update fail.
        guardian["id"] = Guid.NewGuid();
        var notHis = await client.Post("UpdateUserProfileGuardian", guardian);
        await client.Post("DeleteUserProfileGuardian", new { id, userId = user.Id, userProfileId = profileId }).Ok();

        Assert.Equal("سعد", firstName);
        Assert.Equal(id, read["userProfileGuardianId"]!.ToString());
        Assert.Null((await client.List("/api/GetUserProfile")).Single()!["userProfileGuardianId"]);
        Assert.Equal(HttpStatusCode.BadRequest, notHis.StatusCode);
    }

    [Fact]
    public async Task An_initiative_registration_is_stored_with_its_form_submission_once_and_only_when_open()
    {
        var (user, client, profileId, _) = await SignedIn();
        // Creates a form and two initiative publishes, one open and one closed, through the local
        // server's endpoints before any registration is tried.
        using var server = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:5100") };
        var form = Guid.NewGuid();
        var (open, closed) = (Guid.NewGuid(), Guid.NewGuid());
        await server.PostAsJsonAsync("/forms", new { id = form, title = "Registration" }).Ok();
        await server.PostAsJsonAsync("/initiatives/publishes", new { id = open, isRegistrationClosed = false }).Ok();
        await server.PostAsJsonAsync("/initiatives/publishes", new { id = closed, isRegistrationClosed = true }).Ok();
        // Builds a registration body for a publish with one answered question. It uses the created
        // form unless another template id is given.
        object Register(Guid publish, Guid? formTemplateId = null) => new
        {
            userId = user.Id, userProfileId = profileId, initiativePublishId = publish, formTemplateId = formTemplateId ?? form,
            fill = new[] { new { questionId = Guid.NewGuid(), question = "Why?", answer = "To learn" } }
        };

        // An unknown form, a second registration for the same open publish, a closed publish and
        // an unknown publish must each return 400. Only the second call succeeds.
        var unknownForm = await client.Post("UserProfileInitiativeRegister", Register(open, Guid.NewGuid()));
        var id = await client.Post("UserProfileInitiativeRegister", Register(open)).Ok<string>();
        var again = await client.Post("UserProfileInitiativeRegister", Register(open));
        var whenClosed = await client.Post("UserProfileInitiativeRegister", Register(closed));
        var missing = await client.Post("UserProfileInitiativeRegister", Register(Guid.NewGuid()));

        // Exactly one registration and one submission exist, linked through formSubmissionId, so
        // none of the rejected calls stored anything.
        var register = (await client.List("/api/GetInitiativeRegisters")).Single()!;
        var submission = (await client.List("/api/GetFormSubmissions")).Single()!;
        Assert.Equal(id, register["id"]!.ToString());
        Assert.Equal(open.ToString(), register["initiativePublishId"]!.ToString());
        Assert.Equal(submission["id"]!.ToString(), register["formSubmissionId"]!.ToString());
        Assert.Equal(form.ToString(), submission["formTemplateId"]!.ToString());
        Assert.Equal("To learn", submission["fill"]![0]!["answer"]!.ToString());
        Assert.All(new[] { unknownForm, again, whenClosed, missing }, r => Assert.Equal(HttpStatusCode.BadRequest, r.StatusCode));
    }

    private record Places(string Country, string Nationality, string City, string RelationType);

    /// <summary>A newly registered user, signed in, with the id of the main profile and the reference data a profile names</summary>
    private async Task<(ApiCalls.User User, HttpClient Client, string ProfileId, Places Places)> SignedIn()
    {
        var user = await api.RegisterUser();
        var client = api.As(user.Id);
        // The city needs a region and the region a country, so they are created in that order,
        // each from the id the previous call returned.
        var country = await client.Post("CreateCountry", new { name = "Country", nameAlt = "دولة", isActive = true }).Ok<string>();
        var region = await client.Post("CreateRegion", new { countryId = country, name = "Region", nameAlt = "منطقة", isActive = true }).Ok<string>();
        var city = await client.Post("CreateCity", new { regionId = region, name = "City", nameAlt = "مدينة", isActive = true }).Ok<string>();
        var nationality = await client.Post("CreateNationality", new { name = "Nationality", nameAlt = "جنسية", isActive = true }).Ok<string>();
        var relationType = (await client.List("/api/GetLookup/RelationType")).First()!["id"]!.ToString();
        // Single() holds because a newly registered user has just the one main profile.
        var profileId = (await client.List("/api/GetUserProfile")).Single()!["id"]!.ToString();
        return (user, client, profileId, new Places(country, nationality, city, relationType));
    }
}
