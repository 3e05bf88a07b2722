// Stands in for the app's HTTP back end (API host, its test host, image, model and data-set hosts): a minimal API on 127.0.0.1, reached through HTTP_PROXY.
// Requests arrive in absolute form; routes match the path, case-insensitively, whatever the host. Every answer is computed from data/ and the request.
// data/*.json (plain JSON): sellers.json (stores), products.json (sellerId, category/subcat, status online|offline, hasRealView/hasComplete/modelName),
// pictures.json (murals; a frameList object means it has a frame), suits.json (furniture groups), categories.json (first-level categories with sub_cat),
// home.json (hot feed order and banner codes), app.json (current app version and its URL; `--version X` or APP_VERSION=X overrides it),
// datasets.json (Vuforia data set name -> its image target names).
// Lists: from/to are 1-based and inclusive; `message` is the total count as a string; an empty page is the body `null`.
using System.Globalization;
using System.IO.Compression;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
if (builder.Configuration["urls"] == null) builder.WebHost.UseUrls("http://127.0.0.1:5123");
var app = builder.Build();

var dir = Path.Combine(AppContext.BaseDirectory, "data");
JsonNode Load(string name) => JsonNode.Parse(File.ReadAllText(Path.Combine(dir, name + ".json")));
List<JsonObject> Objects(string name) => Load(name).AsArray().Select(n => n.AsObject()).ToList();
var sellers = Objects("sellers");
var products = Objects("products");
var pictures = Objects("pictures");
var suits = Objects("suits");
var categories = Load("categories").AsArray();
var home = Load("home");
var appInfo = Load("app");
var datasets = Load("datasets").AsObject();
int at = Array.IndexOf(args, "--version");
string version = at >= 0 && at + 1 < args.Length ? args[at + 1]
    : Environment.GetEnvironmentVariable("APP_VERSION") ?? (string)appInfo["version_number"];

var gate = new object();
var clicks = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
var feedback = new List<string>();
var catalog = products.Concat(pictures).ToList();

string S(JsonNode n, string key) => n[key]?.ToString() ?? "";
bool Is(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
JsonObject Find(IEnumerable<JsonObject> list, string key, string code) => list.FirstOrDefault(o => Is(S(o, key), code));
JsonObject FindItem(string code) =>
    Find(products, "productCode", code) ?? Find(pictures, "pictureCode", code) ?? Find(suits, "furnitureGroupCode", code);
bool Offline(JsonObject o) => S(o, "status") == "offline";

// The wire form of a product (type 0), picture (type 1) or furniture suit (type 2): the data plus its seller's fields.
JsonObject Out(JsonObject o)
{
    var r = o.DeepClone().AsObject();
    var s = Find(sellers, "sellerId", S(o, "sellerId"));
    r["type"] = o.ContainsKey("productCode") ? "0" : o.ContainsKey("pictureCode") ? "1" : "2";
    r["isdelete"] = Offline(o);
    if (o.ContainsKey("productCode")) r["hasView"] = (bool)o["hasRealView"];
    if (o.ContainsKey("pictureCode")) { r["hasPictureFrame"] = o.ContainsKey("frameList"); r["banner_img"] = S(o, "bannerImage"); }
    foreach (var (to, from) in new[] { ("sellerName", "sellerName"), ("seller", "sellerName"), ("sellerPhone", "sellerPhone"), ("storePhone", "sellerPhone"),
        ("sellerMobile", "sellerMobile"), ("storeMobile", "sellerMobile"), ("sellerAddress", "sellerAddress"), ("storeAddress", "sellerAddress"), ("sellerLogo", "sellerIcon") })
        r[to] = S(s, from);
    return r;
}

IResult Json(JsonNode n) => Results.Text(n.ToJsonString(), "application/json");
IResult NullBody() => Results.Text("null", "application/json");
int Num(HttpRequest r, string key, int dflt) => int.TryParse(r.Query[key], out var v) ? v : dflt;
IResult Page(HttpRequest r, List<JsonObject> all)
{
    int from = Math.Max(Num(r, "from", 1), 1), to = Num(r, "to", all.Count);
    var page = all.Skip(from - 1).Take(Math.Max(to - from + 1, 0)).ToArray();
    if (page.Length == 0) return NullBody();
    return Json(new JsonObject { ["code"] = "0", ["message"] = all.Count.ToString(), ["data"] = new JsonArray(page) });
}
bool Matches(JsonObject o, string kw) => o.Any(p => p.Value is JsonValue v && v.ToString() is var t
    && !t.StartsWith("http") && !t.StartsWith("/") && t.Contains(kw, StringComparison.OrdinalIgnoreCase));
IResult Listed(HttpRequest r, IEnumerable<JsonObject> items)
{
    lock (gate) return Page(r, items.Select(Out).ToList());
}
IResult Detail(JsonObject o)
{
    if (o == null) return NullBody();
    lock (gate) return Json(new JsonObject { ["code"] = Offline(o) ? "4" : "0", ["message"] = Offline(o) ? "offline" : "1", ["data"] = Out(o) });
}
async Task<Dictionary<string, string>> Fields(HttpRequest r)
{
    var d = r.Query.ToDictionary(q => q.Key, q => q.Value.ToString());
    if (r.HasFormContentType) foreach (var f in await r.ReadFormAsync()) d[f.Key] = f.Value.ToString();
    return d;
}

app.MapPost("/master/version", async (HttpRequest r) =>
{
    var f = await Fields(r);
    var data = new JsonObject { ["version_number"] = version, ["url"] = S(appInfo, "url") };
    if (!f.TryGetValue("version_number", out var sent) || !decimal.TryParse(sent, NumberStyles.Number, CultureInfo.InvariantCulture, out var v))
        return Json(new JsonObject { ["code"] = "1000", ["message"] = "version_number missing" });
    bool newer = decimal.Parse(version, CultureInfo.InvariantCulture) > v;
    return Json(new JsonObject { ["code"] = newer ? "1002" : "1001", ["message"] = newer ? "new version" : "up to date", ["data"] = data });
});
app.MapGet("/master/gethotproductlist", (HttpRequest r) =>
    Listed(r, home["hot"].AsArray().Select(c => FindItem((string)c)).Where(o => o != null && !Offline(o))));
app.MapGet("/master/gethotbannerlist", (HttpRequest r) =>
    Listed(r, home["banners"].AsArray().Select(c => FindItem((string)c)).Where(o => o != null && !Offline(o))));
app.MapGet("/master/getsellerlist", (HttpRequest r) => Page(r, sellers.Select(s => s.DeepClone().AsObject()).ToList()));
app.MapGet("/master/getproductlist", (HttpRequest r) => Listed(r, catalog.Where(o => Is(S(o, "sellerId"), r.Query["brandid"]))));
app.MapGet("/master/searcharea", (HttpRequest r) => Listed(r, catalog.Where(o =>
    Is(S(o, "category"), r.Query["place"]) && (string.IsNullOrEmpty(r.Query["type"]) || Is(S(o, "subcat"), r.Query["type"])))));
app.MapGet("/master/search", (HttpRequest r) =>
{
    string kw = r.Query["keyword"].ToString().Trim(), type = r.Query["type"];
    if (Is(type, "seller")) return Page(r, sellers.Where(s => Matches(s, kw)).Select(s => s.DeepClone().AsObject()).ToList());
    if (!Is(type, "product")) return NullBody();
    lock (gate) return Page(r, catalog.Select(Out).Where(o => Matches(o, kw)).ToList());
});
app.MapGet("/master/goodscategory", () =>
    Json(new JsonObject { ["code"] = "1001", ["message"] = categories.Count.ToString(), ["data"] = new JsonObject { ["list"] = categories.DeepClone() } }));
app.MapGet("/master/getproduct", (HttpRequest r) => Detail(Find(products, "productCode", r.Query["code"])));
app.MapGet("/master/getpicturedetails", (HttpRequest r) => Detail(Find(pictures, "pictureCode", r.Query["code"])));
app.MapGet("/master/clickproduct", (HttpRequest r) =>
{
    string code = r.Query["code"];
    if ((Find(products, "productCode", code) ?? Find(pictures, "pictureCode", code)) == null) return Results.NotFound();
    int n;
    lock (gate) n = clicks[code] = clicks.GetValueOrDefault(code) + 1;
    Console.WriteLine($"[click] {code} {n}");
    return Json(new JsonObject { ["code"] = "0", ["message"] = n.ToString() });
});
app.MapGet("/master/addfavorite", (HttpRequest r) =>
{
    // The app's remove call sends "addfavorite?removefavorite?all=1&code=...": its first key starts with "removefavorite".
    var o = Find(products, "productCode", r.Query["code"]) ?? Find(pictures, "pictureCode", r.Query["code"]);
    if (o == null) return Results.NotFound();
    bool remove = r.Query.Keys.Any(k => k.StartsWith("removefavorite", StringComparison.OrdinalIgnoreCase));
    lock (gate) o["favorite"] = Math.Max((int)o["favorite"] + (remove ? -1 : 1), 0);
    return Json(new JsonObject { ["code"] = "0", ["message"] = o["favorite"].ToString() });
});
app.MapGet("/master/feedback", (HttpRequest r) =>
{
    string msg = r.Query["msg"], contact = r.Query["contact"];
    if (string.IsNullOrWhiteSpace(msg) || string.IsNullOrWhiteSpace(contact)) return Results.BadRequest();
    int n;
    lock (gate) { feedback.Add($"type={r.Query["type"]} contact={contact} user={r.Query["userCode"]} msg={msg}"); n = feedback.Count; }
    Console.WriteLine($"[feedback] #{n} {feedback[n - 1]}");
    return Json(new JsonObject { ["code"] = "0", ["message"] = n.ToString() });
});
app.MapPost("/master/get_collect", async (HttpRequest r) =>
{
    // Form fields: favourite code -> "0" (product) or "1" (picture).
    var list = new JsonArray();
    var f = await Fields(r);
    lock (gate)
        foreach (var (code, kind) in f)
        {
            var p = Find(products, "productCode", code);
            var w = Find(pictures, "pictureCode", code);
            if (p != null && kind != "1")
                list.Add(new JsonObject { ["type"] = "0", ["productCode"] = S(p, "productCode"), ["modelName"] = S(p, "modelName"), ["status"] = S(p, "status"), ["favorite"] = S(p, "favorite") });
            else if (w != null && kind != "0")
                list.Add(new JsonObject { ["type"] = "1", ["pictureCode"] = S(w, "pictureCode"), ["pictureUrl"] = S(w, "pictureUrl"), ["status"] = S(w, "status"), ["favorite"] = S(w, "favorite") });
        }
    return Json(new JsonObject { ["code"] = 0, ["message"] = list.Count.ToString(), ["data"] = list });
});

// Images named anywhere in the data (and the model icons StaticFunctionList.getFurnitureIconAddr builds), model bundles, data sets.
var images = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
void Collect(JsonNode n)
{
    if (n is JsonObject o) foreach (var p in o) Collect(p.Value);
    else if (n is JsonArray a) foreach (var e in a) Collect(e);
    else if (n is JsonValue v && v.ToString() is var t && (t.StartsWith("http") || t.StartsWith("/")) && Regex.IsMatch(t, @"\.(png|jpe?g)$", RegexOptions.IgnoreCase))
        images.Add(t.StartsWith("/") ? t : new Uri(t).AbsolutePath);
}
foreach (var f in new[] { "sellers", "products", "pictures", "suits", "categories" }) Collect(Load(f));
foreach (var p in products.Where(p => S(p, "modelName") != "")) images.Add("/icon/" + S(p, "modelName").ToLowerInvariant() + "icon.jpg");

app.MapGet("/android54/{file}", (string file) =>
{
    var name = file.EndsWith(".assetBundle", StringComparison.OrdinalIgnoreCase) ? file[..^".assetBundle".Length] : null;
    var p = products.FirstOrDefault(p => S(p, "modelName") == name && (bool)p["hasComplete"]);
    // A model bundle weighs about 1.5 MB: the asset name, then blank lines (which a text bundle skips) up to that size.
    return p == null ? Results.NotFound() : Results.Bytes(Encoding.UTF8.GetBytes((name + "\n").PadRight(1500000, '\n')), "application/octet-stream");
});
app.MapGet("/recodata/{file}", (string file) =>
{
    var name = Path.GetFileNameWithoutExtension(file);
    var ext = Path.GetExtension(file).ToLowerInvariant();
    if (!datasets.ContainsKey(name) || (ext != ".xml" && ext != ".dat")) return Results.NotFound();
    var xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<QCARConfig xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"qcar_config.xsd\">\n  <Tracking>\n"
        + string.Concat(datasets[name].AsArray().Select(t => $"    <ImageTarget name=\"{t}\" size=\"0.155 0.077\" />\n")) + "  </Tracking>\n</QCARConfig>\n";
    if (ext == ".xml") return Results.Text(xml, "text/xml");
    var ms = new MemoryStream();
    using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
    using (var w = new StreamWriter(zip.CreateEntry("config.xml").Open())) w.Write(xml);
    return Results.Bytes(ms.ToArray(), "application/octet-stream");
});
app.MapFallback("{**path}", (HttpContext c) => HttpMethods.IsGet(c.Request.Method) && images.Contains(c.Request.Path.Value)
    ? Results.Bytes(Png(c.Request.Path.Value), "image/png") : Results.NotFound());

app.Run();

// A plain 16x16 RGB PNG, its colour taken from the name: zlib-compressed rows, each chunk with its CRC.
static byte[] Png(string name)
{
    uint h = 2166136261;
    foreach (char ch in name.ToLowerInvariant()) h = (h ^ ch) * 16777619;
    var raw = new byte[16 * 49];
    for (int i = 0; i < raw.Length; i++) raw[i] = i % 49 == 0 ? (byte)0 : (byte)(h >> (8 * ((i % 49 - 1) % 3)));
    var z = new MemoryStream();
    using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw);
    var png = new MemoryStream();
    png.Write([137, 80, 78, 71, 13, 10, 26, 10]);
    void Chunk(string type, byte[] data)
    {
        var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        uint crc = 0xFFFFFFFF;
        foreach (var b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
        png.Write(BigEndian((uint)data.Length));
        png.Write(body);
        png.Write(BigEndian(~crc));
    }
    Chunk("IHDR", [0, 0, 0, 16, 0, 0, 0, 16, 8, 2, 0, 0, 0]);
    Chunk("IDAT", z.ToArray());
    Chunk("IEND", []);
    return png.ToArray();
}
static byte[] BigEndian(uint v) => [(byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v];
