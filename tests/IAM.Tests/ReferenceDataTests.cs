/*
 * Integration tests for the reference-data endpoints, run against the shared API host of the "api"
 * collection. Each test builds a client from the host and posts to action names formed from a
 * prefix and an entity name. A random token in the names keeps one run's rows apart from rows left
 * by other runs or tests in the same database. The two private helpers at the end turn the Create
 * response into an id string and a list response into its names.
 */
using System.Net;
using System.Text.Json.Nodes;

namespace IAM.Tests;

[Collection("api")]
public class ReferenceDataTests(ApiFactory api)
{
    /// <summary>
    /// Runs once per simple entity. All ten take the same body of name, nameAlt and isActive, so
    /// one flow of create, update, delete and list covers them.
    /// </summary>
    [Theory]
    [InlineData("Language")]
    [InlineData("LanguageLevel")]
    [InlineData("EducationLevel")]
    [InlineData("EducationalEntity")]
    [InlineData("JobLocation")]
    [InlineData("Technical")]
    [InlineData("TechnicalLevel")]
    [InlineData("ProjectType")]
    [InlineData("Nationality")]
    [InlineData("Country")]
    public async Task Create_update_delete_and_list(string entity)
    {
        var client = api.CreateClient();
        // The "N" format gives 32 hex digits with no dashes; the first 8 make the token, for
        // example "3f9a0c1b".
        var token = Guid.NewGuid().ToString("N")[..8];
        var first = await Create(client, entity, new { name = "Alpha " + token, nameAlt = "ألفا", isActive = true });
        var second = await Create(client, entity, new { name = "Beta " + token, nameAlt = "بيتا", isActive = true });

        await client.Post("Update" + entity, new { id = first, name = "Gamma " + token, nameAlt = "جاما", isActive = true }).Ok();
        await client.Post("Delete" + entity, new { id = second }).Ok();

        // The query matches all three names, since each holds the token. A single "Gamma" result
        // therefore shows that the update replaced "Alpha" and that the deleted "Beta" no longer
        // appears.
        var names = await Names(client, $"/api/Get{entity}?query={token}&pageCount=50");
        Assert.Equal(new[] { "Gamma " + token }, names);

        // A one-character name must be refused with 400 rather than stored.
        var invalid = await client.Post("Create" + entity, new { name = "x", nameAlt = "x", isActive = true });
        Assert.Equal(HttpStatusCode.BadRequest, invalid.StatusCode);
    }

    [Fact]
    public async Task Regions_and_cities_belong_to_their_country_and_region()
    {
        var client = api.CreateClient();
        var token = Guid.NewGuid().ToString("N")[..8];
        var country = await Create(client, "Country", new { name = "Country " + token, nameAlt = "دولة", isActive = true });
        // Each level takes the id of its parent: a region gets the country's id and a city gets
        // the region's id. The creates must run in this order.
        var region = await Create(client, "Region", new { countryId = country, name = "Region " + token, nameAlt = "منطقة", isActive = true });
        var city = await Create(client, "City", new { regionId = region, name = "City " + token, nameAlt = "مدينة", isActive = true });
        var other = await Create(client, "City", new { regionId = region, name = "Other " + token, nameAlt = "أخرى", isActive = true });

        // Updates repeat the parent id along with the new name.
        await client.Post("UpdateCity", new { id = city, regionId = region, name = "Town " + token, nameAlt = "بلدة", isActive = true }).Ok();
        await client.Post("DeleteCity", new { id = other }).Ok();
        await client.Post("UpdateRegion", new { id = region, countryId = country, name = "Province " + token, nameAlt = "إقليم", isActive = true }).Ok();

        Assert.Equal(new[] { "Town " + token }, await Names(client, $"/api/GetCity?query={token}"));
        Assert.Equal(new[] { "Province " + token }, await Names(client, $"/api/GetRegion?query={token}"));
        // A fresh Guid matches no region, so creating a city under it must fail with 400.
        var unknownRegion = await client.Post("CreateCity", new { regionId = Guid.NewGuid(), name = "Nowhere " + token, nameAlt = "لا", isActive = true });
        Assert.Equal(HttpStatusCode.BadRequest, unknownRegion.StatusCode);
    }

    [Fact]
    public async Task Roles_are_created_updated_listed_and_deleted()
    {
        var client = api.CreateClient();
        // Role names take the token as a suffix, for example "role3f9a0c1b". Each role's
        // normalizedName is its upper-cased name.
        var name = "role" + Guid.NewGuid().ToString("N")[..8];
        var id = await Create(client, "Role", new { name, normalizedName = name.ToUpper(), concurrencyStamp = Guid.NewGuid().ToString() });
        var other = await Create(client, "Role", new { name = name + "o", normalizedName = (name + "o").ToUpper(), concurrencyStamp = Guid.NewGuid().ToString() });
        Assert.NotEqual(id, other);
        // The server must assign real, distinct ids and not leave Guid.Empty.
        Assert.DoesNotContain(Guid.Empty.ToString(), new[] { id, other });

        await client.Post("UpdateRole", new { id, name = name + "x", normalizedName = (name + "x").ToUpper(), concurrencyStamp = Guid.NewGuid().ToString() }).Ok();
        // Both remaining names start with the base name, so the query returns both. They are
        // sorted here because the order of the list is not assumed.
        Assert.Equal(new[] { name + "o", name + "x" }, (await Names(client, $"/api/GetRole?query={name}")).Order());
        await client.Post("DeleteRole", new { id }).Ok();
        Assert.Equal(new[] { name + "o" }, await Names(client, $"/api/GetRole?query={name}"));
    }

    [Fact]
    public async Task Lookup_lists_the_active_items()
    {
        var client = api.CreateClient();
        // These names carry no token and may repeat across runs, so the check below compares ids,
        // not names.
        var active = await Create(client, "Nationality", new { name = "Active", nameAlt = "فعال", isActive = true });
        var inactive = await Create(client, "Nationality", new { name = "Inactive", nameAlt = "غير", isActive = false });

        // The lookup route takes the entity name as a path segment. The large page size lets both
        // new rows fall within one page.
        var ids = (await client.List("/api/GetLookup/Nationality?pageCount=1000"))
            .Select(i => i!["id"]!.ToString()).ToList();
        Assert.Contains(active, ids);
        Assert.DoesNotContain(inactive, ids);
    }

    /// <summary>
    /// The Create response body is read as a JSON node, and its text becomes the new row's id.
    /// </summary>
    private static async Task<string> Create(HttpClient client, string entity, object body) =>
        (await client.Post("Create" + entity, body).Ok<JsonNode>()).ToString();

    /// <summary>
    /// The null-forgiving operators assume every listed item has a "name" field.
    /// </summary>
    private static async Task<string[]> Names(HttpClient client, string url) =>
        (await client.List(url)).Select(i => i!["name"]!.ToString()).ToArray();
}
