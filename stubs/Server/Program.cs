// Stand-in for outside servers that can't be had here: the Mitatia Forms API, the Mitatia Initiatives API
// and the Unifonic SMS gateway (HTTP, below), plus an SMTP server (SmtpSink.cs). All kept in memory.
// Start: dotnet run --project stubs/Server --urls http://127.0.0.1:5100   (SMTP on Smtp:Port, default 2525)
using System.Collections.Concurrent;
using System.Text.Json.Nodes;
using Stubs.Server;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
    builder.WebHost.UseUrls("http://127.0.0.1:5100");
builder.Services.AddSingleton<Store>();
builder.Services.AddHostedService<SmtpSink>();
var app = builder.Build();

// Forms API (client: SDKIntegration.IFormsApi) and Initiatives API (client: InitiativesIntegrationsSDK.IInitiativeIntegrationsApi).
MapJsonStore(app, "/forms", s => s.Forms);
MapJsonStore(app, "/initiatives/publishes", s => s.InitiativePublishes);

// Unifonic SMS gateway, as SendSmsNotificationCommandHandler calls it: form-urlencoded POST.
app.MapPost("/rest/SMS/messages", async (HttpRequest req, Store store) =>
{
    var form = req.HasFormContentType ? await req.ReadFormAsync() : null;
    string Get(string name) => form?[name].FirstOrDefault() ?? req.Query[name].FirstOrDefault();
    var recipient = Get("Recipient");
    var body = Get("Body");
    if (string.IsNullOrWhiteSpace(recipient) || string.IsNullOrEmpty(body))
        return Results.Json(new JsonObject
        {
            ["success"] = false,
            ["message"] = string.IsNullOrWhiteSpace(recipient) ? "Recipient is required" : "Body is required",
            ["errorCode"] = "ER-02",
            ["data"] = null,
        }, statusCode: 400);

    var sms = new SmsMessage(Interlocked.Increment(ref store.LastSmsId), recipient, body,
        Get("CorrelationID"), Get("SenderID"), Get("AppSid"), DateTimeOffset.UtcNow);
    store.Sms.Enqueue(sms);
    return Results.Json(new JsonObject
    {
        ["success"] = true,
        ["message"] = "",
        ["errorCode"] = "ER-00",
        ["data"] = new JsonObject
        {
            ["MessageID"] = sms.MessageId,
            ["CorrelationID"] = sms.CorrelationId,
            ["Status"] = "Sent",
            ["NumberOfUnits"] = 1,
            ["Recipient"] = sms.Recipient,
            ["TimeCreated"] = sms.ReceivedAt.ToString("yyyy-MM-dd HH:mm:ss"),
        },
    });
});
app.MapGet("/rest/SMS/messages", (Store store) => store.Sms.ToArray());

// SMTP sink: what SmtpSink received.
app.MapGet("/smtp/messages", (Store store) => store.Mails.ToArray());

app.Run();

// GET {prefix}/{id}: the stored JSON object or 404; POST {prefix}: store the posted JSON object under its "id".
static void MapJsonStore(WebApplication app, string prefix, Func<Store, ConcurrentDictionary<Guid, JsonObject>> pick)
{
    app.MapGet(prefix + "/{id:guid}", (Guid id, Store store) =>
        pick(store).TryGetValue(id, out var item) ? Results.Json(item) : Results.NotFound());
    app.MapPost(prefix, (JsonObject item, Store store) =>
    {
        item = (JsonObject)CamelCase(item);
        if (!Guid.TryParse(item["id"]?.ToString(), out var id))
            return Results.BadRequest(new { error = "the body needs an \"id\" (a GUID)" });
        pick(store)[id] = item;
        return Results.Json(item);
    });
}

// A copy of the JSON with every property name in camelCase, as the Refit clients read it.
static JsonNode CamelCase(JsonNode node) => node switch
{
    JsonObject o => new JsonObject(o.Select(p => KeyValuePair.Create(
        p.Key.Length == 0 ? p.Key : char.ToLowerInvariant(p.Key[0]) + p.Key[1..],
        p.Value is null ? null : CamelCase(p.Value)))),
    JsonArray a => new JsonArray(a.Select(v => v is null ? null : CamelCase(v)).ToArray()),
    _ => node.DeepClone(),
};

namespace Stubs.Server
{
    public record SmsMessage(long MessageId, string Recipient, string Body, string CorrelationId, string SenderId, string AppSid, DateTimeOffset ReceivedAt);

    public record MailMessageRecord(string From, string[] Recipients, string Subject, string Data, DateTimeOffset ReceivedAt);

    public class Store
    {
        public readonly ConcurrentDictionary<Guid, JsonObject> Forms = new();
        public readonly ConcurrentDictionary<Guid, JsonObject> InitiativePublishes = new();
        public readonly ConcurrentQueue<SmsMessage> Sms = new();
        public readonly ConcurrentQueue<MailMessageRecord> Mails = new();
        public long LastSmsId;
    }
}
