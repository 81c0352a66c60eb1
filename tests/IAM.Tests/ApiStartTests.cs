using Microsoft.AspNetCore.Mvc.Testing;

namespace IAM.Tests;

public class ApiStartTests
{
    [Fact]
    public async Task Api_starts_on_MariaDB_and_answers_health()
    {
        await using var factory = new WebApplicationFactory<Program>();
        var response = await factory.CreateClient().GetAsync("/health");
        Assert.Equal(System.Net.HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("ok", await response.Content.ReadAsStringAsync());
    }
}
