using System.Net.Http.Json;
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
    public string Database { get; } = "iam_t" + Guid.NewGuid().ToString("N")[..12];
    public string ConnectionString => Server + "Database=" + Database + ";";

    protected override void ConfigureWebHost(IWebHostBuilder builder) =>
        builder.UseSetting("ConnectionStrings:DefaultConnection", ConnectionString);

    public async Task<T> Scalar<T>(string sql)
    {
        await using var connection = new MySqlConnection(ConnectionString);
        await connection.OpenAsync();
        return (T)Convert.ChangeType((await new MySqlCommand(sql, connection).ExecuteScalarAsync())!, typeof(T));
    }

    public override async ValueTask DisposeAsync()
    {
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
}
