/*
 * Starts the API in memory against a database named for this factory, points its SMS base URL at
 * the local server the tests also read, and drops that database when disposed. The xUnit
 * collection fixture shares one factory, and so one database, across every test class in the "api"
 * collection, which is why the tests give their data random names. The ApiCalls extensions build
 * clients with or without the X-User-Id header and post JSON to /api/{name}. They also turn a
 * non-success response into a failed assertion that carries the response body.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using MySqlConnector;

namespace IAM.Tests;

/// <summary>
/// IAM.Api in-process on a new, empty MariaDB database of its own (dropped at the end); the stand-in server
/// (stubs/Server) runs at the addresses of appsettings.json.
/// </summary>
public class ApiFactory : WebApplicationFactory<Program>
{
    private const string Server = "Server=127.0.0.1;Port=3306;User=iam;Password=iam;";
    /// <summary>
    /// Twelve hex characters of a new Guid follow the iam_t prefix, giving a 17-character name
    /// unique to this factory instance.
    /// </summary>
    public string Database { get; } = "iam_t" + Guid.NewGuid().ToString("N")[..12];
    public string ConnectionString => Server + "Database=" + Database + ";";

    protected override void ConfigureWebHost(IWebHostBuilder builder) =>
        builder.UseSetting("ConnectionStrings:DefaultConnection", ConnectionString)
            .UseSetting("SmsOptions:BaseUrl", "http://127.0.0.1:5100");

    public async Task<T> Scalar<T>(string sql)
    {
        await using var connection = new MySqlConnection(ConnectionString);
        await connection.OpenAsync();
        // ExecuteScalarAsync gives the first column of the first row, and Convert.ChangeType
        // turns, for example, the long of COUNT(*) into int. The null that a statement with no
        // result set returns passes only when T is a reference type such as object; a value type
        // throws.
        return (T)Convert.ChangeType((await new MySqlCommand(sql, connection).ExecuteScalarAsync())!, typeof(T));
    }

    public override async ValueTask DisposeAsync()
    {
        // The app host is stopped before the drop. The connection then uses only the server part,
        // because the database it would name is the one being dropped.
        await base.DisposeAsync();
        await using var connection = new MySqlConnection(Server);
        await connection.OpenAsync();
        await new MySqlCommand($"DROP DATABASE IF EXISTS `{Database}`", connection).ExecuteNonQueryAsync();
    }
}

[CollectionDefinition("api")]
public class ApiCollection : ICollectionFixture<ApiFactory>;

/// <summary>
/// Calls of the API as a signed-in user (the X-User-Id header of the sign-in stand-in)
/// </summary>
public static class ApiCalls
{
    public static HttpClient As(this ApiFactory api, string? userId = null)
    {
        var client = api.CreateClient();
        if (userId != null) client.DefaultRequestHeaders.Add("X-User-Id", userId);
        return client;
    }

    public static Task<HttpResponseMessage> Post(this HttpClient client, string name, object body) =>
        client.PostAsJsonAsync("/api/" + name, body);

    public static async Task<T> Ok<T>(this Task<HttpResponseMessage> call)
    {
        var response = await call;
        Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
        return (await response.Content.ReadFromJsonAsync<T>())!;
    }

    public static async Task Ok(this Task<HttpResponseMessage> call)
    {
        var response = await call;
        Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
    }

    public static Task<JsonArray> List(this HttpClient client, string url) => client.GetAsync(url).Ok<JsonArray>();

    /// <summary>A valid Saudi national id (ten digits, Luhn check digit; '2' first for a resident's) that no test used before</summary>
    public static string NewNationalId(char first = '1')
    {
        var digits = $"{first}{Random.Shared.NextInt64(10_000_000, 99_999_999)}0";
        // Digits at positions 0, 2, 4, 6 and 8 are doubled, less 9 when above 9, and odd positions
        // are kept. For 1234567890 the sum is 2+2+6+4+1+6+5+8+9 = 43, so the trailing 0 is
        // replaced by (10 - 3) % 10 = 7.
        var sum = digits.Take(9).Select((c, i) => i % 2 == 1 ? c - '0' : (c - '0') * 2 > 9 ? (c - '0') * 2 - 9 : (c - '0') * 2).Sum();
        return digits[..9] + (10 - sum % 10) % 10;
    }

    public record User(string Id, string NationalId, string Email, string Password);

    public static async Task<User> RegisterUser(this ApiFactory api)
    {
        var nationalId = NewNationalId();
        var email = $"u{nationalId}@academy.example";
        var id = await api.CreateClient().Post("RegisterUser", new
        {
            firstName = "محمد", nationalId, email, phoneNumber = "0551234567", password = "Passw0rd!x", birthDate = "2000-01-01"
        }).Ok<string>();
        return new User(id, nationalId, email, "Passw0rd!x");
    }
}
