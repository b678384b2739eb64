// Stand-in for the MIREVIO backend API, which is not in the source. One process serves, on
// http://localhost:{Port} (default 5080): the api/... paths the client calls (computed from the
// sample store's Data/*.json), the store's repository files under /repo (OperationSetup.Repository),
// the third-party script stand-ins under /thirdparty, and the built Blazor client itself. On
// http://localhost:{IPPort} (default 5081) "/" echoes the caller's address as jsonip.com would.
// Settings (command line --Name=value or environment Name=value): Port, IPPort, StoreNow (a fixed
// store clock, e.g. 2026-06-02T14:05), Store__<OperationSetup property> (environment; --Store:<property>= on the command line; e.g. Store__OnOffSwitch=0,
// Store__BlockUI=1) overriding Data/OperationSetup.json, Outbox (folder for the mails, default
// outbox/ here), StubRoot (folder holding Data/).
using System.Reflection;
using System.Text.Json.Nodes;
using MIREVIO.Model.Models.ShiftPayment;
using Microsoft.Extensions.FileProviders;
using MirevioApi;

var root = Environment.GetEnvironmentVariable("StubRoot")
    ?? typeof(StoreData).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "StubRoot").Value;
var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = root });
var port = builder.Configuration["Port"] ?? "5080";
var ipPort = builder.Configuration["IPPort"] ?? "5081";
builder.WebHost.UseUrls("http://localhost:" + port, "http://localhost:" + ipPort);
#if HOST_CLIENT
// The client's files come from its project's build output (static web assets), in every environment.
builder.WebHost.UseStaticWebAssets();
#endif
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
builder.Services.AddSingleton<CardProcessor>();
builder.Services.AddCors(options => options.AddDefaultPolicy(policy => policy.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod()));

var app = builder.Build();
var data = new StoreData(app.Configuration, root);
var members = new Members(data);
var outbox = new Outbox(app.Configuration["Outbox"] ?? Path.Combine(root, "outbox"));

app.UseCors();
#if HOST_CLIENT
app.UseBlazorFrameworkFiles();
#endif
app.UseStaticFiles();
app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(Path.Combine(root, "Repository")), RequestPath = "/repo" });
app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(Path.Combine(root, "thirdparty")), RequestPath = "/thirdparty" });

// The "IP" client's address source: the caller's own address in jsonip.com's shape.
app.MapGet("/", (HttpContext context) =>
{
    var address = context.Connection.RemoteIpAddress;
    var ip = address == null ? "" : (address.IsIPv4MappedToIPv6 ? address.MapToIPv4() : address).ToString();
    return StoreData.Reply(new IPAddress { IP = ip, GeoIP = "not available from the stand-in", APIHelp = "stubs/MirevioApi/Program.cs" });
}).RequireHost("*:" + ipPort);

// The client reads only the settings files its build lists: its own appsettings.json is served with
// IPSource added, which points its "IP" client at the port above.
app.MapGet("/appsettings.json", (HttpRequest request) =>
{
    var file = app.Environment.WebRootFileProvider.GetFileInfo("appsettings.json");
    var settings = file.Exists ? JsonNode.Parse(file.CreateReadStream()).AsObject() : new JsonObject();
    settings["IPSource"] = request.Scheme + "://" + request.Host.Host + ":" + ipPort;
    return Results.Text(settings.ToJsonString(), "application/json");
});

app.MapSetupApi(data);
app.MapMenuApi(data);
app.MapDeliveryApi(data);
app.MapCartApi(data, members);
app.MapUserApi(data, members, outbox);
app.MapReservationApi(data);
app.MapPaymentApi(data, app.Services.GetRequiredService<CardProcessor>());

// An api path the stand-in does not serve is a 404, never the client's index page.
app.Map("api/{**rest}", () => Results.NotFound());
#if HOST_CLIENT
app.MapFallbackToFile("index.html");
#endif

app.Run();
