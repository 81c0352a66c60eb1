/*
 * Checks that starting the API on the factory's new database answers the health endpoint with "ok"
 * and creates the schema, shown by five named tables being present in that database.
 */
namespace IAM.Tests;

[Collection("api")]
public class ApiStartTests(ApiFactory api)
{
    [Fact]
    public async Task Api_starts_on_an_empty_database_creates_the_schema_and_answers()
    {
        var response = await api.CreateClient().GetAsync("/health");

        Assert.Equal("ok", await response.Content.ReadAsStringAsync());
        var tables = await api.Scalar<int>(
            $"SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = '{api.Database}' " +
            "AND table_name IN ('Ref_Languages', 'UserIdentities', 'Noti_EmailNotifications', 'UserProfileGuardians', 'QRTZ_TRIGGERS')");
        Assert.Equal(5, tables);
    }
}
