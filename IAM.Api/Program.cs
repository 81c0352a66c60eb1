/*
 * Composes and starts the service host. It registers settings, MediatR handlers with their
 * pipeline behaviors and validators, Mapster rules, EF Core over MySQL, ASP.NET Identity and a
 * header-based authentication scheme. The built app then applies pending migrations, adds the
 * authentication and authorization middleware, and maps the Razor pages, a health check and the
 * IAM endpoints. Mapster's strongly typed id rules are generated at startup by reflection and
 * expression trees, one pair per id type.
 */
using System.Linq.Expressions;
using System.Text.Json.Serialization;
using BT.Logger.Abstraction;
using FluentValidation;
using IAM.Api;
using IAM.Api.Stubs;
using IAM.Application;
using IAM.Application.Behaviors;
using IAM.Application.Interfaces;
using IAM.Application.Services;
using IAM.Application.Settings;
using IAM.Domain.Domains;
using IAM.Infrastructure.Implementations;
using IAM.Infrastructure.Persistence.Ef;
using IAM.Infrastructure.Persistence.Ef.Implementations;
using IAM.Infrastructure.Persistence.Ef.Interceptors;
using IAM.Shared.Ids;
using IAM.Shared.Models;
using IAM.Shared.Settings;
using Mapster;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.UI.Services;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using NotificationService.Abstraction;

var builder = WebApplication.CreateBuilder(args);
var configuration = builder.Configuration;
var connectionString = configuration.GetConnectionString("DefaultConnection")
    ?? throw new InvalidOperationException("ConnectionStrings:DefaultConnection is not set.");

// Settings
builder.Services.Configure<IAMSettings>(configuration.GetSection(nameof(IAMSettings)));
builder.Services.Configure<IAMCacheSettings>(configuration.GetSection(nameof(IAMCacheSettings)));
// The plain IAMCacheSettings is read from CurrentValue once, when the singleton is first resolved.
// Later configuration reloads reach only code that asks for IOptionsMonitor.
builder.Services.AddSingleton(sp => sp.GetRequiredService<IOptionsMonitor<IAMCacheSettings>>().CurrentValue);
builder.Services.AddSingleton(configuration.GetSection(nameof(SmsOptions)).Get<SmsOptions>() ?? new SmsOptions());

// Application: Dapper, the Forms and Initiatives API clients, MediatR with its handlers, validators and pipeline
builder.Services.AddApplicationServices(configuration);
builder.Services.AddMediatR(cfg =>
{
    cfg.RegisterServicesFromAssemblies(typeof(ApplicationServicesExtension).Assembly, typeof(EmailSender).Assembly);
    // MediatR nests behaviors in registration order, with the first one outermost: validation
    // wraps the performance behavior, which in turn wraps the handler.
    cfg.AddOpenBehavior(typeof(ValidationPipelineBehavior<,>));
    cfg.AddOpenBehavior(typeof(PerformanceBehaviour<,>));
});
builder.Services.AddValidatorsFromAssembly(typeof(ApplicationServicesExtension).Assembly);
TypeAdapterConfig.GlobalSettings.Default.MapToConstructor(true).PreserveReference(true).MaxDepth(4);
TypeAdapterConfig.GlobalSettings.Scan(typeof(ApplicationServicesExtension).Assembly);
MapStronglyTypedIds(TypeAdapterConfig.GlobalSettings);

// These System.Text.Json options shape only responses, such as Results.Ok bodies. Command bodies
// are read by Json.NET, so nothing set here changes how requests are parsed. With IgnoreCycles, a
// reference that would close a cycle is written as null.
builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.ReferenceHandler = ReferenceHandler.IgnoreCycles);
builder.Services.AddHttpContextAccessor();
builder.Services.AddMemoryCache();
builder.Services.AddLazyCache();
builder.Services.AddLocalization();
builder.Services.AddSingleton<MyMemoryCache>();
builder.Services.AddSingleton(typeof(ILoggerAdapter<>), typeof(LoggerAdapter<>));
builder.Services.AddScoped<ICurrentUserResolver, CurrentUserResolver>();
builder.Services.AddScoped<ITemplateResolver, TemplateResolver>();
builder.Services.AddScoped<IEmailNotificationsApi, EmailNotificationsApi>();

// Persistence on MariaDB
builder.Services.AddDbContext<ApplicationDbContext>(options => options
    .UseMySql(connectionString, ServerVersion.AutoDetect(connectionString))
    .AddInterceptors(new AuditReadInterceptor()));
builder.Services.AddScoped<IUnitOfWork, UnitOfWork>();
// Keys kept in the database survive restarts and are shared by every instance using that database.
// The tokens from AddDefaultTokenProviders are protected with these keys.
builder.Services.AddDataProtection().PersistKeysToDbContext<ApplicationDbContext>();

// ASP.NET Identity with its UI pages, e-mail through FluentEmail's SMTP sender
builder.Services.AddIdentity<UserIdentity, UserIdentityRole>()
    .AddEntityFrameworkStores<ApplicationDbContext>()
    .AddDefaultTokenProviders()
    .AddDefaultUI();
builder.Services.AddRazorPages();
builder.Services.AddTransient<IEmailSender, EmailSender>();
builder.Services.AddFluentEmail(configuration["Email:From"])
    .AddSmtpSender(configuration["Email:Host"], configuration.GetValue<int>("Email:Port"));

// Sign-in stand-in: the caller named in the X-User-Id header
builder.Services.AddAuthentication(options =>
    {
        options.DefaultScheme = HeaderAuthenticationHandler.SchemeName;
        options.DefaultAuthenticateScheme = HeaderAuthenticationHandler.SchemeName;
        options.DefaultChallengeScheme = HeaderAuthenticationHandler.SchemeName;
    })
    .AddScheme<AuthenticationSchemeOptions, HeaderAuthenticationHandler>(HeaderAuthenticationHandler.SchemeName, null);

var app = builder.Build();

using (var scope = app.Services.CreateScope())
{
    // Pending migrations run before the app accepts requests, so an unreachable database makes
    // startup fail here. The scope exists only to obtain the scoped DbContext and is disposed
    // right after.
    await scope.ServiceProvider.GetRequiredService<ApplicationDbContext>().Database.MigrateAsync();
}

app.UseAuthentication();
app.UseAuthorization();
app.MapRazorPages();
app.MapGet("/health", () => "ok");
app.MapIamEndpoints();

app.Run();

// Mapster: each strongly typed id maps to and from the value it wraps (the DTOs carry the plain value)
static void MapStronglyTypedIds(TypeAdapterConfig config)
{
    // Turns the two local functions into open generic definitions. The Guid type arguments only
    // let the delegates be formed and are replaced per id type by MakeGenericMethod. The local
    // functions are static, so Invoke takes null as its target.
    var map = ((Action<TypeAdapterConfig>)MapId<Guid, Guid>).Method.GetGenericMethodDefinition();
    var mapNullable = ((Action<TypeAdapterConfig>)MapNullableId<Guid, Guid?>).Method.GetGenericMethodDefinition();
    foreach (var id in typeof(UserProfileId).Assembly.GetTypes().Where(t => t.Namespace == typeof(UserProfileId).Namespace && t.IsValueType))
    {
        var valueType = id.GetProperty("Value")!.PropertyType;
        map.MakeGenericMethod(id, valueType).Invoke(null, new object[] { config });
        // the string ids (UserId) are GUID strings: their nullable DTO value is a Guid?
        mapNullable.MakeGenericMethod(id, typeof(Nullable<>).MakeGenericType(valueType == typeof(string) ? typeof(Guid) : valueType))
            .Invoke(null, new object[] { config });
    }
}

static void MapNullableId<TId, TValue>(TypeAdapterConfig config) where TId : struct
{
    // Builds id => id.HasValue ? (TValue)id.Value.Value : null. For a UserId? holding a GUID
    // string, the inner string goes through Guid.Parse and then converts to Guid?. A null id gives
    // null. A string that is not a GUID makes Guid.Parse throw FormatException during mapping.
    var id = Expression.Parameter(typeof(TId?));
    Expression value = Expression.Property(Expression.Property(id, "Value"), "Value");
    if (value.Type == typeof(string)) value = Expression.Call(typeof(Guid).GetMethod(nameof(Guid.Parse), new[] { typeof(string) })!, value);
    config.NewConfig<TId?, TValue>().MapWith(Expression.Lambda<Func<TId?, TValue>>(Expression.Condition(Expression.Property(id, "HasValue"),
        Expression.Convert(value, typeof(TValue)), Expression.Constant(null, typeof(TValue))), id));
}

static void MapId<TId, TValue>(TypeAdapterConfig config)
{
    var id = Expression.Parameter(typeof(TId));
    config.NewConfig<TId, TValue>().MapWith(Expression.Lambda<Func<TId, TValue>>(Expression.Property(id, "Value"), id));
    // an empty value (the DTO of a new item) gets a new id, where the id type makes them
    var value = Expression.Parameter(typeof(TValue));
    Expression create = Expression.New(typeof(TId).GetConstructor(new[] { typeof(TValue) })!, value);
    // A New method on the id type, which Expression.Call here requires to be static and
    // parameterless, turns the default value into a fresh id. For Guid-valued ids, Guid.Empty maps
    // to New() and any other Guid g to new TId(g). For string-valued ids the default is null, so
    // an empty string still goes through the constructor.
    if (typeof(TId).GetMethod("New") is { } newId)
        create = Expression.Condition(Expression.Equal(value, Expression.Default(typeof(TValue))), Expression.Call(newId), create);
    config.NewConfig<TValue, TId>().MapWith(Expression.Lambda<Func<TValue, TId>>(create, value));
}

public partial class Program { }
