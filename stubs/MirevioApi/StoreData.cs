// Stand-in for the MIREVIO backend API (not in the source): reads the sample store's data files
// (Data/*.json, shaped like the model classes, JSON names = C# property names), applies the run's
// "Store:..." settings to the store settings and gives each data set a stamp that changes with it.
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using MIREVIO.Model.Models.OperationSetup;

namespace MirevioApi;

public class StoreData
{
    // Output keeps the C# names; input matches names in any case, as the client's readers do.
    public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
    {
        PropertyNamingPolicy = null,
        PropertyNameCaseInsensitive = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        NumberHandling = JsonNumberHandling.AllowReadingFromString,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    // Settings that must never reach a browser (api-contract §1 E2).
    static readonly string[] Secrets = { "ChainUser", "ChainPwd", "TranCUser", "TranCPass", "WorldPayUserName", "WorldPayPassword", "BCC" };

    readonly IConfiguration config;

    public StoreData(IConfiguration config, string root)
    {
        this.config = config;
        Root = root;
    }

    public string Root { get; }

    public string DataDir => Path.Combine(Root, "Data");

    public string WebDir => Path.Combine(Root, "Repository", "Web");

    // The files are read on every call, so an edited data file takes effect at once.
    public string ReadText(string name) => File.ReadAllText(Path.Combine(DataDir, name + ".json"));

    public T Read<T>(string name) => JsonSerializer.Deserialize<T>(ReadText(name), Json);

    public JsonObject ReadNode(string name)
    {
        var node = JsonNode.Parse(ReadText(name)).AsObject();
        node.Remove("_about");
        return node;
    }

    // The store settings as the client gets them: data file, then the "Store:Name=value" settings
    // of this run (e.g. environment Store__OnOffSwitch=0), a repository address the browser can
    // reach, and no credentials.
    public JsonObject SetupNode(HttpRequest request)
    {
        var node = ReadNode("OperationSetup");
        foreach (var setting in config.GetSection("Store").GetChildren())
        {
            var property = typeof(OperationSetup).GetProperty(setting.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property != null && (property.PropertyType == typeof(string) || property.PropertyType == typeof(int)))
            {
                node.Remove(property.Name);
                node[property.Name] = property.PropertyType == typeof(int) ? (JsonNode)int.Parse(setting.Value, CultureInfo.InvariantCulture) : setting.Value ?? "";
            }
        }
        var repository = (string)node["Repository"] ?? "/repo";
        if (repository.StartsWith("/"))
        {
            node["Repository"] = request.Scheme + "://" + request.Host + request.PathBase + repository;
        }
        foreach (var secret in Secrets)
        {
            node.Remove(secret);
        }
        return node;
    }

    public OperationSetup Setup(HttpRequest request) => SetupNode(request).Deserialize<OperationSetup>(Json);

    public DateTime Now(OperationSetup setup) => ProcessTimeCalc.StoreNow(config, setup);

    // A short hash of a data set's JSON: the client refetches a cached set when it changes.
    public static string Stamp(string text)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).Substring(0, 12);
    }

    // A JSON answer with the C# names (200 unless the value is a result of its own).
    public static IResult Reply(object value) => Results.Json(value, Json);

    public static string Money(decimal value) => value.ToString("0.00", CultureInfo.InvariantCulture);

    public static decimal Amount(string value)
    {
        return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var amount) ? amount : 0m;
    }
}
