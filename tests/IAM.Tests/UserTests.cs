/*
 * Integration tests for user accounts: registration and its uniqueness rules, admin-created users
 * with update, deactivation and activation, password reset and email confirmation through mailed
 * links, and choosing a container of an application. Mails are not read from a stub but from the
 * email notification records the API exposes, and MailedLink pulls the first href out of such a
 * record. The password check resolves UserManager from the application's own services instead of
 * going through HTTP.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using IAM.Domain.Domains;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;

namespace IAM.Tests;

[Collection("api")]
public class UserTests(ApiFactory api)
{
    [Fact]
    public async Task A_registered_user_has_a_profile_and_the_portal_container_and_national_id_and_email_stay_unique()
    {
        var user = await api.RegisterUser();
        var other = await api.RegisterUser();

        // Reading by id returns a list, and it must contain exactly one entry.
        var read = (await api.CreateClient().List($"/api/GetUserIdentity/{user.Id}")).Single()!;
        Assert.Equal(user.Email, read["email"]!.ToString());
        Assert.Equal(user.NationalId, read["userProfiles"]![0]!["nationalId"]!.ToString());
        Assert.NotEqual(other.Id, user.Id);

        var containers = await api.As(user.Id).List("/api/GetUserIdentityContainers");
        // A newly registered user must already belong to at least one container.
        Assert.NotEmpty(containers!);

        // A reused national id with a fresh email must be refused.
        var sameNationalId = await api.CreateClient().Post("RegisterUser", new
            { firstName = "أحمد", nationalId = user.NationalId, email = "x" + user.Email, phoneNumber = "0551234567", password = "Passw0rd!x", birthDate = "2000-01-01" });
        // A fresh national id with a reused email must be refused.
        var sameEmail = await api.CreateClient().Post("RegisterUser", new
            { firstName = "أحمد", nationalId = ApiCalls.NewNationalId(), email = user.Email, phoneNumber = "0551234567", password = "Passw0rd!x", birthDate = "2000-01-01" });
        Assert.Equal(HttpStatusCode.BadRequest, sameNationalId.StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, sameEmail.StatusCode);
    }

    [Fact]
    public async Task A_created_user_is_updated_deactivated_and_activated()
    {
        var client = api.CreateClient();
        // Twelve characters of a new GUID keep the address unique across runs.
        var email = $"admin{Guid.NewGuid().ToString("N")[..12]}@academy.example";
        var id = await client.Post("CreateUser", new { name = "Admin", email, phoneNumber = "0551234567", password = "Passw0rd!x", roles = Array.Empty<string>() }).Ok<string>();

        var newEmail = "new" + email;
        // Update takes the phone number under contact, not phoneNumber.
        await client.Post("UpdateUser", new { id, name = "Admin", email = newEmail, contact = "0559999999", roles = Array.Empty<string>() }).Ok<string>();
        await client.Post("DeactivateUser", new { id }).Ok();
        // Read while deactivated; this read also shows that the email change was saved.
        var deactivated = (await client.List($"/api/GetUserIdentity/{id}")).Single()!;
        await client.Post("ActivateUser", new { id }).Ok();
        var activated = (await client.List($"/api/GetUserIdentity/{id}")).Single()!;

        Assert.Equal(newEmail, deactivated["email"]!.ToString());
        Assert.False(deactivated["isActive"]!.GetValue<bool>());
        Assert.True(activated["isActive"]!.GetValue<bool>());
        // An admin-created user is still unconfirmed, so a resend succeeds; a registered user's
        // email is treated as confirmed in the test below.
        await client.Post("ResendEmailConfirmation", new { email = newEmail }).Ok<string>();
        // Changing to an email another user already holds must be refused.
        var taken = await client.Post("UpdateUser", new { id, name = "Admin", email = (await api.RegisterUser()).Email, contact = "0559999999", roles = Array.Empty<string>() });
        Assert.Equal(HttpStatusCode.BadRequest, taken.StatusCode);
    }

    [Fact]
    public async Task A_forgotten_password_is_mailed_and_the_mailed_code_resets_it()
    {
        var user = await api.RegisterUser();
        var client = api.CreateClient();

        // The national id is sent wrapped in an object under value.
        await client.Post("ForgetPassword", new { nationalId = new { value = user.NationalId } }).Ok<string>();

        var link = await MailedLink(client, user.Email);
        // The code is still URL-encoded in the link and is unescaped before it is posted.
        var code = Regex.Match(link, "code=([^&]+)").Groups[1].Value;
        // Opening the mailed link must succeed.
        await client.GetAsync(link).Ok();
        // A made-up code must be refused.
        var wrong = await client.Post("ResetPassword", new { nationalId = new { value = user.NationalId }, code = "AAAA", password = "N3wPassw0rd!" });
        await client.Post("ResetPassword", new { nationalId = new { value = user.NationalId }, code = Uri.UnescapeDataString(code), password = "N3wPassw0rd!" }).Ok<string>();

        Assert.Equal(HttpStatusCode.BadRequest, wrong.StatusCode);
        using var scope = api.Services.CreateScope();
        var users = scope.ServiceProvider.GetRequiredService<UserManager<UserIdentity>>();
        // Checks the stored hash directly, so a wrongly written password would fail here.
        Assert.True(await users.CheckPasswordAsync((await users.FindByIdAsync(user.Id))!, "N3wPassw0rd!"));
    }

    [Fact]
    public async Task A_confirmation_mail_is_sent_and_its_link_confirms_the_email()
    {
        var client = api.CreateClient();
        var email = $"teacher{Guid.NewGuid().ToString("N")[..12]}@school.example";
        var id = await client.Post("CreateUser", new { name = "Teacher One", email, phoneNumber = "0509990000", password = "T3acher#Pass", roles = Array.Empty<string>() }).Ok<string>();

        await client.Post("ResendEmailConfirmation", new { email }).Ok<string>();

        var link = await MailedLink(client, email);
        await client.GetAsync(link).Ok();
        // EmailConfirmed is read as an integer and must be 1.
        Assert.Equal(1, await api.Scalar<int>($"SELECT EmailConfirmed FROM UserIdentities WHERE Id = '{id}'"));
    }

    [Fact]
    public async Task Confirmation_mail_is_not_sent_again_to_a_confirmed_or_unknown_email()
    {
        var client = api.CreateClient();

        var confirmed = await client.Post("ResendEmailConfirmation", new { email = (await api.RegisterUser()).Email });
        var unknown = await client.Post("ResendEmailConfirmation", new { email = $"nobody{Guid.NewGuid():N}@academy.example" });

        Assert.Equal(HttpStatusCode.BadRequest, confirmed.StatusCode);
        // The error text must name the reason, not just the status code.
        Assert.Contains("AlreadyEmail", await confirmed.Content.ReadAsStringAsync());
        Assert.Contains("NotFound", await unknown.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task The_signed_in_user_selects_a_container_of_an_application()
    {
        var user = await api.RegisterUser();
        var client = api.As(user.Id);
        // A new user has exactly one container.
        var container = (await client.List("/api/GetUserIdentityContainers")).Single()!;
        var read = (await client.List($"/api/GetUserIdentity/{user.Id}")).Single()!;
        var containerId = read["containers"]![0]!["id"]!.ToString();
        var applicationId = read["containers"]![0]!["idsApplicationId"]!.GetValue<long>();

        // Both selection endpoints are called with the container and application read from the
        // user's own record.
        await client.Post("SetSelectedContainer", new { id = user.Id, idsContainerId = containerId, idsApplicationId = applicationId }).Ok();
        // Returns the application id whose selection was updated.
        var updated = await client.Post("UpdateUserIdentitySelectedContainer", new { userId = user.Id, idsApplicationId = applicationId, idsContainerId = containerId }).Ok<long>();
        var applications = await client.List("/api/GetUserIdentityApplication");
        var portal = await client.List("/api/GetIdsApplication?query=Portal");
        // A container the user does not belong to must be refused.
        var notMine = await client.Post("UpdateUserIdentitySelectedContainer", new { userId = user.Id, idsApplicationId = applicationId, idsContainerId = Guid.NewGuid() });

        Assert.Equal(containerId, container["userIdentitySelectedContainers"]![0]!["idsContainerId"]!.ToString());
        Assert.Equal(applicationId, updated);
        Assert.NotEmpty(applications);
        Assert.Equal("applications_portal", portal.Single()!["clientId"]!.ToString());
        Assert.Equal(HttpStatusCode.BadRequest, notMine.StatusCode);
    }

    /// <summary>The link in the one e-mail notification made for the address</summary>
    private static async Task<string> MailedLink(HttpClient client, string email)
    {
        // pageCount=1000 keeps the address in the result; Single requires exactly one mail to it.
        var mail = (await client.List("/api/GetEmailNotifications?pageCount=1000")).Single(n => n!["email"]!.ToString() == email)!;
        // HTML-decoding first turns &amp; in the link back into &, so the returned link can be
        // requested as it is.
        return Regex.Match(System.Net.WebUtility.HtmlDecode(mail["emailBody"]!.ToString()), "href=\"([^\"]+)\"").Groups[1].Value;
    }
}
