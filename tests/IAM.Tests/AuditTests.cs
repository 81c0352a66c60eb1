/*
 * Exercises auditing and command validation through the API. A create and an update of a language
 * must each leave an audit row credited to the signed-in user, and an audit view command must
 * succeed. An invalid country must come back 400 with one message per failed rule and no row
 * written.
 */
using System.Net;
using System.Text.Json.Nodes;

namespace IAM.Tests;

[Collection("api")]
public class AuditTests(ApiFactory api)
{
    [Fact]
    public async Task A_change_leaves_an_audit_row_that_the_audit_query_returns()
    {
        var user = await api.RegisterUser();
        var client = api.As(user.Id);
        var name = "Audited " + Guid.NewGuid().ToString("N")[..8];

        var id = await client.Post("CreateLanguage", new { name, isActive = true }).Ok<string>();
        await client.Post("UpdateLanguage", new { id, name = name + " renamed", isActive = false }).Ok<string>();

        // The renamed name still contains the original one, so searching on it returns both rows;
        // Order() makes the check independent of row order.
        var rows = await client.List($"/api/GetAudit?query={Uri.EscapeDataString(name)}&pageCount=50");
        Assert.Equal(new[] { "Create", "Update" }, rows.Select(r => r!["type"]!.ToString()).Order());
        Assert.All(rows, r => Assert.Equal("Ref_Languages", r!["tableName"]!.ToString()));
        Assert.All(rows, r => Assert.Equal(user.Id, r!["userId"]!.ToString()));
    }

    [Fact]
    public async Task An_audit_view_is_accepted()
    {
        await api.CreateClient().Post("CreateAuditView", new { type = 1, userId = Guid.NewGuid().ToString(), tables = new[] { "Ref_Languages" } }).Ok();
    }

    [Fact]
    public async Task An_invalid_command_comes_back_with_each_validation_error_and_changes_nothing()
    {
        var client = api.CreateClient();
        // "z" plus one hex character makes a two-character alternate name, which together with the
        // null name yields both IsRequired and IsTooShort.
        var nameAlt = "z" + Guid.NewGuid().ToString("N")[..1];

        var response = await client.Post("CreateCountry", new { name = (string?)null, nameAlt, isActive = true });

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        var errors = JsonNode.Parse(await response.Content.ReadAsStringAsync())!.AsArray().Select(e => e!["message"]!.ToString());
        Assert.Equal(new[] { "IsRequired", "IsTooShort" }, errors.Order());
        Assert.Equal(0, await api.Scalar<int>($"SELECT COUNT(*) FROM Ref_Countries WHERE NameAlt = '{nameAlt}'"));
    }
}
