/*
 * Integration tests that drive the notification endpoints over HTTP and check the results in the
 * database and in a stub service that records every outgoing SMS and SMTP message. Each test seeds
 * templates or groups with raw SQL, creates notifications under a batch id, triggers sending
 * through the Send endpoints, and then reads back what was recorded. Sending must come after
 * creation, and the stub must be read after sending. The stub keeps messages from all tests, so
 * every lookup filters on text that carries the instance's token.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace IAM.Tests;

[Collection("api")]
public class NotificationTests(ApiFactory api)
{
    /// <summary>
    /// Static and shared by every test; the stub returns its whole message history, so callers
    /// filter by body, subject or correlation id.
    /// </summary>
    private static readonly HttpClient Stub = new() { BaseAddress = new Uri("http://127.0.0.1:5100") };
    /// <summary>
    /// xUnit builds a new class instance for each test, so each test gets its own eight-character
    /// token, which the templates embed so that message lookups match only that test's messages.
    /// </summary>
    private readonly string token = Guid.NewGuid().ToString("N")[..8];

    private Task Sql(string sql) => api.Scalar<object>(sql);

    private async Task<Guid> EmailTemplate()
    {
        var id = Guid.NewGuid();
        // Positional insert: the subject 'Hello ##name## token' is what Mailed later matches once
        // ##name## is filled in, e.g. 'Hello Sara 1a2b3c4d'.
        await Sql($"INSERT INTO Noti_EmailTemplates VALUES ('{id}', 'Hello ##name## {token}', '<p>##name##</p>', '[\"##name##\"]', '[\"##name##\"]')");
        return id;
    }

    private async Task<Guid> SmsTemplate(string text = "Welcome")
    {
        var id = Guid.NewGuid();
        // The token is appended to the text, so the default template sends 'Welcome token'.
        await Sql($"INSERT INTO Noti_SmsTemplates VALUES ('{id}', '{text} {token}', 1, '[]')");
        return id;
    }

    /// <summary>
    /// Builds a ten-digit local number: "05" plus 10,000,000 to 99,999,998 (the upper bound of Next
    /// is exclusive), e.g. 0512345678.
    /// </summary>
    private static string NewMobile() => "05" + Random.Shared.Next(10_000_000, 99_999_999);
    /// <summary>
    /// Arguments go only in the query string; the POST has no body.
    /// </summary>
    private static Task<HttpResponseMessage> Send(HttpClient client, string kind, string query) => client.PostAsync($"/api/Send{kind}Notification?{query}", null);
    private async Task<JsonNode[]> Sms(string body) => (await Stub.GetFromJsonAsync<JsonArray>("/rest/SMS/messages"))!.Where(m => m!["body"]!.ToString() == body).ToArray()!;
    /// <summary>
    /// Counts the batch's rows whose SentTimeStamp has been set, i.e. rows marked as sent.
    /// </summary>
    private Task<long> SentSms(Guid batch) => api.Scalar<long>($"SELECT COUNT(*) FROM Noti_SmsNotifications WHERE NotificationBatchId = '{batch}' AND SentTimeStamp IS NOT NULL");

    /// <summary>
    /// Single requires exactly one recipient per recorded mail; sorting lets the result be compared
    /// with arrays already written in alphabetical order.
    /// </summary>
    private async Task<string[]> Mailed(string subject) => (await Stub.GetFromJsonAsync<JsonArray>("/smtp/messages"))!
        .Where(m => m!["subject"]!.ToString() == subject).Select(m => m!["recipients"]!.AsArray().Single()!.ToString()).Order().ToArray();

    [Fact]
    public async Task Emails_to_addresses_are_made_from_the_template_sent_to_the_sink_and_marked_sent()
    {
        var client = api.CreateClient();
        var template = await EmailTemplate();
        string[] emails = [$"a{token}@academy.example", $"b{token}@academy.example"];
        var args = new Dictionary<string, string> { ["##name##"] = "Sara" };
        var batch = Guid.NewGuid();

        // Leaves out bodyArgs and uses a throwaway batch; the BadRequest is checked below.
        var argLeftOut = await client.Post("CreateEmailNotificationByEmails", new { emails, emailTemplateId = template, batchId = Guid.NewGuid(), subjectArgs = args });
        await client.Post("CreateEmailNotificationByEmails", new { emails, emailTemplateId = template, batchId = batch, subjectArgs = args, bodyArgs = args }).Ok<Guid>();
        // Sends the whole batch in one call.
        await Send(client, "Email", $"batchId={batch}").Ok();

        Assert.Equal(HttpStatusCode.BadRequest, argLeftOut.StatusCode);
        Assert.Equal(emails, await Mailed($"Hello Sara {token}"));
        var rows = await client.List($"/api/GetEmailNotifications?batchId={batch}");
        Assert.Equal(2, rows.Count);
        // The body template '<p>##name##</p>' must be stored already filled in.
        Assert.All(rows, r => Assert.Equal("<p>Sara</p>", r!["emailBody"]!.ToString()));
        Assert.All(rows, r => Assert.NotNull(r!["sentTimeStamp"]));
    }

    [Fact]
    public async Task Emails_to_a_group_are_made_from_a_listed_template_and_sent_one_by_one()
    {
        var client = api.CreateClient();
        var template = await EmailTemplate();
        var group = Guid.NewGuid();
        string[] emails = [$"c{token}@academy.example", $"d{token}@academy.example"];
        await Sql($"INSERT INTO Noti_EmailGroups VALUES ('{group}', 'G {token}', NULL); INSERT INTO Noti_EmailGroupEmails VALUES ('{group}', '{emails[0]}'), ('{group}', '{emails[1]}')");
        var args = new Dictionary<string, string> { ["##name##"] = "Omar" };
        var batch = Guid.NewGuid();

        await client.Post("CreateEmailNotificationByGroups", new { groups = new[] { group }, emailTemplateId = template, batchId = batch, subjectArgs = args, bodyArgs = args }).Ok<Guid>();
        // Sends each notification of the batch on its own, by id.
        foreach (var row in await client.List($"/api/GetEmailNotifications?batchId={batch}"))
            await Send(client, "Email", $"emailNotificationId={row!["id"]}").Ok();
        // An id that matches no notification must give BadRequest.
        var unknown = await Send(client, "Email", $"emailNotificationId={Guid.NewGuid()}");

        Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
        Assert.Equal(emails, await Mailed($"Hello Omar {token}"));
        Assert.All(await client.List($"/api/GetEmailNotifications?batchId={batch}"), r => Assert.NotNull(r!["sentTimeStamp"]));
        // Searching templates by the token must find exactly the template inserted above.
        Assert.Equal(template.ToString(), (await client.List($"/api/GetEmailTemplate?query={token}")).Single()!["id"]!.ToString());
    }

    [Fact]
    public async Task Sms_to_mobiles_are_made_from_a_listed_template_and_sent_to_the_gateway()
    {
        var client = api.CreateClient();
        var template = await SmsTemplate();
        string[] mobiles = [NewMobile(), NewMobile()];
        var batch = Guid.NewGuid();

        // The SMS endpoint takes its template under the property name emailTemplateId.
        await client.Post("CreateSmsNotificationByMobiles", new { mobiles, batchId = batch, emailTemplateId = template }).Ok<Guid>();
        // A batch with no notifications still succeeds, returning an empty array.
        var unknownBatch = await Send(client, "Sms", $"batchId={Guid.NewGuid()}").Ok<JsonArray>();
        await Send(client, "Sms", $"batchId={batch}").Ok();

        Assert.Empty(unknownBatch);
        // The gateway receives each number with its leading 0 replaced by 966, e.g. 0512345678
        // becomes 966512345678.
        Assert.Equal(mobiles.Select(m => "966" + m[1..]).Order(), (await Sms($"Welcome {token}")).Select(m => m["recipient"]!.ToString()).Order());
        Assert.Equal(2, await SentSms(batch));
        Assert.Equal(template.ToString(), (await client.List($"/api/GetSmsTemplate?query={token}")).Single()!["id"]!.ToString());
    }

    [Fact]
    public async Task Sms_to_a_group_and_to_users_are_sent_by_batch_and_one_by_one()
    {
        var client = api.CreateClient();
        var template = await SmsTemplate();
        var group = Guid.NewGuid();
        await Sql($"INSERT INTO Noti_SmsGroups VALUES ('{group}', 'G {token}', 'd'); INSERT INTO Noti_SmsGroupMobiles VALUES ('{group}', '{NewMobile()}'), ('{group}', '{NewMobile()}')");
        var (groupBatch, usersBatch) = (Guid.NewGuid(), Guid.NewGuid());
        var users = new[] { (await api.RegisterUser()).Id, (await api.RegisterUser()).Id };

        // A random template id must be refused with BadRequest.
        var unknownTemplate = await client.Post("CreateSmsNotificationByGroups", new { groups = new[] { group }, batchId = Guid.NewGuid(), emailTemplateId = Guid.NewGuid() });
        await client.Post("CreateSmsNotificationByGroups", new { groups = new[] { group }, batchId = groupBatch, emailTemplateId = template }).Ok<Guid>();
        // Scheduled a day ahead and never sent; the returned Guid is the batch id, queried below
        // to check that both rows carry a Schedule.
        var scheduled = await client.Post("CreateSmsNotificationByGroups", new { groups = new[] { group }, batchId = Guid.NewGuid(), emailTemplateId = template, schedule = DateTimeOffset.Now.AddDays(1) }).Ok<Guid>();
        await client.Post("CreateSmsNotificationByUsers", new { users, batchId = usersBatch, emailTemplateId = template }).Ok<Guid>();
        // Different text, so this never-sent batch cannot be counted among the 'Welcome' messages.
        var longText = await SmsTemplate("Your account on the academy portal is ready to use today");
        await client.Post("CreateSmsNotificationByUsers", new { users, batchId = Guid.NewGuid(), emailTemplateId = longText }).Ok<Guid>();
        await Send(client, "Sms", $"batchId={groupBatch}").Ok();
        // GROUP_CONCAT joins the batch's ids with commas; each one is then sent on its own.
        foreach (var id in (await api.Scalar<string>($"SELECT GROUP_CONCAT(Id) FROM Noti_SmsNotifications WHERE NotificationBatchId = '{usersBatch}'")).Split(','))
            await Send(client, "Sms", $"smsNotificationId={id}").Ok();

        Assert.Equal(HttpStatusCode.BadRequest, unknownTemplate.StatusCode);
        // Two from the group batch plus two from the users batch; the scheduled and long-text
        // batches were never sent.
        Assert.Equal(4, (await Sms($"Welcome {token}")).Length);
        Assert.Equal(2, await SentSms(groupBatch));
        Assert.Equal(2, await SentSms(usersBatch));
        Assert.Equal(2, await api.Scalar<long>($"SELECT COUNT(Schedule) FROM Noti_SmsNotifications WHERE NotificationBatchId = '{scheduled}'"));
    }

    [Fact]
    public async Task An_otp_sent_by_sms_verifies_once_with_its_code_and_not_with_another()
    {
        var client = api.CreateClient();
        string[] mobiles = [NewMobile(), NewMobile(), NewMobile()];
        var codes = new List<string>();
        // Sends to mobiles[0], mobiles[1], then mobiles[2] three times, so codes[2] to codes[4]
        // all belong to mobiles[2].
        foreach (var mobile in mobiles[..2].Concat(Enumerable.Repeat(mobiles[2], 3)))
        {
            var batch = await client.Post("CreateSmsOtp", new { mobile }).Ok<Guid>();
            await Send(client, "Sms", $"batchId={batch}").Ok();
            // The stub records the batch id as correlationId, and Single requires exactly one
            // message for it.
            var sms = (await Stub.GetFromJsonAsync<JsonArray>("/rest/SMS/messages"))!.Single(m => m!["correlationId"]!.ToString() == batch.ToString())!;
            // The code is the first run of six digits in the message body.
            codes.Add(Regex.Match(sms["body"]!.ToString(), @"\d{6}").Value);
        }

        // A code issued to a different mobile must be refused.
        var wrong = await client.Post("VerifySmsOtp", new { mobile = mobiles[0], code = codes[1] });
        await client.Post("VerifySmsOtp", new { mobile = mobiles[0], code = codes[0] }).Ok();
        await client.Post("VerifySmsOtp", new { mobile = mobiles[1], code = codes[1] }).Ok();
        // A code that has already been verified must not verify again.
        var again = await client.Post("VerifySmsOtp", new { mobile = mobiles[0], code = codes[0] });
        // The newest of the three codes for mobiles[2] verifies.
        await client.Post("VerifySmsOtp", new { mobile = mobiles[2], code = codes[4] }).Ok();

        Assert.NotEqual(codes[0], codes[1]);
        Assert.Equal(HttpStatusCode.BadRequest, wrong.StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, again.StatusCode);
    }

    [Fact]
    public async Task A_user_reads_only_their_own_notifications()
    {
        var (user, other) = (await api.RegisterUser(), await api.RegisterUser());
        // 'Second ' is 7 characters, so the second message is 70 characters long; its TimeOffset
        // is one second later than the first.
        await Sql("INSERT INTO UserIdentityNotifications (Id, UserId, Title, Message, NotificationType, TimeOffset, IsRead) VALUES " +
                  $"(UUID(), '{user.Id}', 'One', 'First', 0, NOW(), 0), (UUID(), '{user.Id}', 'Two', REPEAT('Second ', 10), 1, NOW() + INTERVAL 1 SECOND, 0), (UUID(), '{other.Id}', 'Other', 'Not yours', 0, NOW(), 0)");

        var mine = await api.As(user.Id).List("/api/GetUserIdentityNotification");

        // Expects only this user's two rows, with One before Two.
        Assert.Equal(["One", "Two"], mine.Select(n => n!["title"]!.ToString()));
        // The full 70-character message must come back.
        Assert.Equal(70, mine[1]!["message"]!.ToString().Length);
        Assert.Equal("Other", (await api.As(other.Id).List("/api/GetUserIdentityNotification")).Single()!["title"]!.ToString());
    }
}
