using MySqlConnector;

var builder = WebApplication.CreateBuilder(args);
var connectionString = builder.Configuration.GetConnectionString("DefaultConnection")
    ?? throw new InvalidOperationException("ConnectionStrings:DefaultConnection is not set.");

builder.Services.AddMemoryCache();
builder.Services.AddHttpContextAccessor();
builder.Services.AddLocalization();

var app = builder.Build();

// Fails the start when MariaDB cannot be reached (later: the DbContext and its migration).
await using (var connection = new MySqlConnection(connectionString))
{
    await connection.OpenAsync();
}

app.MapGet("/health", () => "ok");

app.Run();

public partial class Program { }
