// Stand-in for the Evdavex online service and its download site, which cannot be had here: an
// HttpListener on the loopback prefix given as its argument (such as http://127.0.0.1:8080/),
// answering from data.json.
//   POST api/login                        {Login, Password}: {"Data": token} or {"Error": {...}}
//   GET  api/projects                     the projects owned by the Evdavex-Token header's user
//   GET  win/proxyVersions.json           os32 and os64: the version and url of the proxy below
//   GET  win/os32|os64/evdavexProxy.exe   the bytes of stubs/evdavexProxy.exe
using System.Collections.Concurrent;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace EvdavexServer;

public sealed class Server : IDisposable
{
    private static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "ServerFiles");
    private readonly HttpListener _listener = new();
    private readonly JsonNode _data = JsonNode.Parse(File.ReadAllText(Path.Combine(Folder, "data.json")))!;
    private readonly ConcurrentDictionary<string, string> _tokens = new();
    private readonly string _prefix;

    public Server(string prefix)
    {
        _prefix = prefix;
        _listener.Prefixes.Add(prefix);
    }

    public void Start()
    {
        _listener.Start();
        Task.Run(async () =>
        {
            while (_listener.IsListening)
            {
                try
                {
                    var context = await _listener.GetContextAsync();
                    _ = Task.Run(() => Handle(context));
                }
                catch (Exception) when (!_listener.IsListening)
                {
                }
            }
        });
    }

    public void Dispose() => _listener.Close();

    private void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        using var response = context.Response;
        var route = $"{request.HttpMethod} {request.Url!.AbsolutePath}";
        if (route == "POST /api/login")
        {
            using var reader = new StreamReader(request.InputStream);
            Reply(response, Login(JsonNode.Parse(reader.ReadToEnd())));
        }
        else if (route == "GET /api/projects")
        {
            Reply(response, Projects(request.Headers["Evdavex-Token"]));
        }
        else if (route == "GET /win/proxyVersions.json")
        {
            Reply(response, new JsonObject { ["os32"] = Proxy("os32"), ["os64"] = Proxy("os64") });
        }
        else if (route is "GET /win/os32/evdavexProxy.exe" or "GET /win/os64/evdavexProxy.exe")
        {
            var bytes = File.ReadAllBytes(Path.Combine(Folder, "evdavexProxy.exe"));
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes);
        }
        else
        {
            response.StatusCode = 404;
        }
    }

    private JsonObject Login(JsonNode? credentials)
    {
        var user = _data["Users"]!.AsArray().FirstOrDefault(u =>
            (string?)u!["Email"] == (string?)credentials?["Login"] && (string?)u!["Password"] == (string?)credentials?["Password"]);
        if (user == null)
        {
            return Error("login", "Wrong email or password.");
        }
        var token = Guid.NewGuid().ToString("N");
        _tokens[token] = (string)user["Email"]!;
        return new JsonObject { ["Data"] = token };
    }

    private JsonObject Projects(string? token)
    {
        if (string.IsNullOrEmpty(token) || !_tokens.TryGetValue(token, out var email))
        {
            return Error("token", "Log in to see your projects.");
        }
        var owned = _data["Projects"]!.AsArray().Where(p => (string?)p!["Owner"] == email).Select(p => p!.DeepClone());
        return new JsonObject { ["Data"] = new JsonArray(owned.ToArray()) };
    }

    private JsonObject Proxy(string os) => new()
    {
        ["version"] = (string?)_data["ProxyVersion"],
        ["url"] = $"{_prefix}win/{os}/evdavexProxy.exe"
    };

    private static JsonObject Error(string key, string message) => new()
    {
        ["Error"] = new JsonObject { ["Key"] = key, ["Message"] = message, ["Code"] = 401 }
    };

    private static void Reply(HttpListenerResponse response, JsonObject body)
    {
        var bytes = Encoding.UTF8.GetBytes(body.ToJsonString());
        response.ContentType = "application/json";
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes);
    }
}
