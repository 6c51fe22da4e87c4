// Stand-in for the game's HTTP server (the /game/ and /game2/ index.php API): answers ConnectionManager and ConnectionCenter on 127.0.0.1.
// Usage: dotnet run --project stubs/GameServer -- [--port 8085] [--data FILE.json] [--version 1.0]
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

/// <summary>
/// Main reads flag and value pairs and calls Start, which loads the player table and opens the
/// listener, and then Serve, which handles one request at a time on the calling thread until Stop
/// closes the listener. Answer routes each GET by path, checks sig against an MD5 of the sorted
/// query values plus the api's secret, and then dispatches by api name. A change to a player is
/// saved to the store before the reply is written. An ApiError becomes its status with an empty
/// body, and only requests answered without an error are tallied in Answered.
/// </summary>
public static class GameServer
{
    const string GameApi = "/game/htdocs/index.php/api/";
    const string ConfigApi = "/game2/htdocs/index.php/api/";
    // The secrets the client appends before hashing: ConnectionManager.md5_key for /game/, ConnectionCenter.md5Key for /game2/.
    const string GameKey = "YOUR_SIGNING_KEY";
    const string ConfigKey = "YOUR_SIGNATURE_KEY";

    static UserStore store;
    static HttpListener listener;
    /// <summary>The version that /api/adv announces.</summary>
    public static string Version = "1.0";
    /// <summary>How many requests of each api (login, level, config...) were answered.</summary>
    public static readonly ConcurrentDictionary<string, int> Answered = new ConcurrentDictionary<string, int>();
    /// <summary>The player table.</summary>
    public static UserStore Users { get { return store; } }

    public static int Main(string[] args)
    {
        int port = 8085;
        string dataFile = null;
        for (int i = 0; i < args.Length; i += 2)
        {
            if (i + 1 >= args.Length || (args[i] != "--port" && args[i] != "--data" && args[i] != "--version"))
            {
                Console.Error.WriteLine("usage: GameServer [--port N] [--data FILE.json] [--version V]");
                return 2;
            }
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            if (args[i] == "--data") dataFile = args[i + 1];
            if (args[i] == "--version") Version = args[i + 1];
        }
        Start(port, dataFile);
        Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/" + (dataFile != null ? " (data: " + dataFile + ")" : ""));
        Serve();
        return 0;
    }

    /// <summary>Opens 127.0.0.1:port with the player table read from dataFile (when it names one).</summary>
    public static void Start(int port, string dataFile)
    {
        store = new UserStore(dataFile);
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
    }

    /// <summary>Answers requests, one at a time, until Stop.</summary>
    public static void Serve()
    {
        HttpListener open = listener;
        while (true)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = open.GetContext();
            }
            catch (Exception)
            {
                // Stop has closed the listener.
                return;
            }
            Handle(ctx);
        }
    }

    public static void Stop()
    {
        listener.Close();
    }

    static void Handle(HttpListenerContext ctx)
    {
        HttpListenerRequest req = ctx.Request;
        // A refused request gets its status and an empty body, which the client reads as no answer
        // (OnAdvFinished, OnRequestLoginFinished and the config all test for an empty or unreadable body).
        int status = 200;
        string body = "", error = "";
        try
        {
            body = Answer(req.HttpMethod, req.Url.AbsolutePath, req.Url.Query);
        }
        catch (ApiError e)
        {
            status = e.Status;
            error = " " + e.Message;
        }
        catch (Exception e)
        {
            status = 500;
            error = " " + e.Message;
        }
        Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + req.HttpMethod + " " + req.RawUrl + " -> " + status + error);
        try
        {
            byte[] bytes = Encoding.UTF8.GetBytes(req.HttpMethod == "HEAD" ? "" : body);
            HttpListenerResponse res = ctx.Response;
            res.StatusCode = status;
            res.ContentType = "application/json; charset=utf-8";
            res.AddHeader("Cache-Control", "no-cache");
            res.KeepAlive = false;
            res.ContentLength64 = bytes.Length;
            res.OutputStream.Write(bytes, 0, bytes.Length);
            res.Close();
        }
        catch (Exception e)
        {
            Console.WriteLine("  (reply not delivered: " + e.Message + ")");
        }
    }

    static string Answer(string method, string path, string query)
    {
        string name;
        string answer = Answer(method, path, query, out name);
        Answered.AddOrUpdate(name, 1, (k, n) => n + 1);
        return answer;
    }

    static string Answer(string method, string path, string query, out string name)
    {
        name = path;
        if (path == "/")
        {
            return Json(new Dictionary<string, object> { { "server", "GameServer" } });
        }
        if (method != "GET")
        {
            throw new ApiError(405, "only GET is served here");
        }
        string key;
        if (path.StartsWith(GameApi))
        {
            name = path.Substring(GameApi.Length);
            key = GameKey;
        }
        else if (path == ConfigApi + "config")
        {
            name = "config";
            key = ConfigKey;
        }
        else
        {
            throw new ApiError(404, "no such api: " + path);
        }

        string sig;
        Dictionary<string, string> q = ParseQuery(query, out sig);
        if (sig == null || sig != Sign(q, key))
        {
            throw new ApiError(403, "wrong signature");
        }
        if (path.StartsWith(ConfigApi))
        {
            return Json(GameConfig(Int(q, "pid")));
        }

        switch (name)
        {
            case "adv":
                return Data(new Dictionary<string, object> {
                    { "adv_status", new Dictionary<string, object> { { "chartBoost", "off" }, { "ratePopUp", "off" }, { "offerWall", "off" }, { "adMob", "off" } } },
                    { "version", Version } });
            case "login":
                return Data(Login(q));
            case "deleteuser":
                return Data(new Dictionary<string, object> { { "deleted", store.Remove(Need(q, "uuid")) ? 1 : 0 } });
            case "level":
            case "energy":
            case "tools":
            case "buy":
            case "pay":
            case "addcoins":
            case "area_lock":
            case "dayreward":
                UserRecord r = store.Get(Need(q, "uuid"));
                if (r == null)
                {
                    throw new ApiError(404, "unknown user");
                }
                object reply = Update(name, r, q);
                r.updated = UserStore.Now();
                store.Save();
                return Data(reply);
            default:
                throw new ApiError(404, "no such api: " + name);
        }
    }

    static Dictionary<string, object> Login(Dictionary<string, string> q)
    {
        string uuid = Need(q, "uuid");
        UserRecord r = store.Get(uuid);
        bool isNew = r == null;
        if (isNew)
        {
            r = store.Create(uuid, q.ContainsKey("pid") ? q["pid"] : "1");
        }
        if (q.ContainsKey("nickname")) r.nickname = q["nickname"];
        if (q.ContainsKey("openid")) r.openid = q["openid"];
        if (q.ContainsKey("area")) r.area = q["area"];
        r.CountLoginDay();
        store.Save();
        Dictionary<string, object> data = r.LoginData();
        data["new_user"] = isNew ? "1" : "0";
        data["reward"] = r.RewardData();
        return data;
    }

    static object Update(string name, UserRecord r, Dictionary<string, string> q)
    {
        switch (name)
        {
            case "level":
                int level = Int(q, "level");
                if (level > 0 && Has(q, "score"))
                {
                    r.SetLevel(level, Int(q, "score"), Has(q, "star") ? Int(q, "star") : 0);
                }
                if (Has(q, "score_sum"))
                {
                    r.score = Int(q, "score_sum");
                }
                break;
            case "energy":
                if (!Has(q, "energy") && !Has(q, "energy_time"))
                {
                    throw new ApiError(400, "missing energy or energy_time");
                }
                if (Has(q, "energy")) r.energy = Int(q, "energy");
                if (Has(q, "energy_time")) r.energy_time = Int(q, "energy_time");
                break;
            case "tools":
                r.tools = Need(q, "tools");
                break;
            case "area_lock":
                r.area_lock = Need(q, "area_lock");
                break;
            case "buy":
                r.bought = UserRecord.AddCount(r.bought, Int(q, "tool_id"), Int(q, "tool_num"));
                break;
            case "pay":
                int shop = Int(q, "shop_id");
                if (!UserRecord.ShopCoins.ContainsKey(shop))
                {
                    throw new ApiError(400, "unknown shop_id " + shop);
                }
                r.money += UserRecord.ShopCoins[shop];
                r.packs = UserRecord.AddCount(r.packs, shop, 1);
                break;
            case "addcoins":
                r.money += Int(q, "coins");
                break;
            case "dayreward":
                if (!r.TakeDayReward())
                {
                    throw new ApiError(409, "today's reward was already received");
                }
                return r.RewardData();
        }
        return r.LoginData();
    }

    // The config the client's GameConfigJsonData reads (src/GameConfig.cs), enums as ints, toggles as text, for the pid
    // (GameConfigEnum) asked, as the game ships it for that platform (src/Resources/GameConfig): the iOS ones (2, 10, 11)
    // get device iOS, the App Store and its rate dialog, the others device Android, Unibill and the Google Play rate
    // dialog; AndroidGooglePlay1 (20) has the Chartboost interstitial, the Tap for Tap offer wall and the rate dialog on,
    // the others no ads or rate dialog; none has notifications.
    static Dictionary<string, object> GameConfig(int pid)
    {
        bool ios = pid == 2 || pid == 10 || pid == 11, ads = pid == 20;
        return new Dictionary<string, object> {
            { "device", ios ? 1 : 2 }, { "store", ios ? 1 : 4 }, { "interstitial", ads ? 1 : 0 }, { "banner", 0 }, { "offerwall", ads ? 4 : 0 }, { "rate", ios ? 1 : 2 }, { "notify", 0 },
            { "toggleInterstitial", ads ? "true" : "false" }, { "toggleBanner", "false" }, { "toggleOfferWall", ads ? "true" : "false" }, { "toggleRateMe", ads ? "true" : "false" }, { "toggleNotify", "false" },
            { "interstitialKey", "" }, { "interstitialSecret", "" }, { "bannerKey", "" }, { "bannerSecret", "" }, { "offerWallKey", "" }, { "offerWallSecret", "" } };
    }

    // The query as the client builds it: key=value& pairs, values escaped by the client, then sig.
    static Dictionary<string, string> ParseQuery(string query, out string sig)
    {
        Dictionary<string, string> q = new Dictionary<string, string>();
        sig = null;
        foreach (string pair in query.TrimStart('?').Split('&'))
        {
            if (pair == "")
            {
                continue;
            }
            int i = pair.IndexOf('=');
            string k = Uri.UnescapeDataString(i < 0 ? pair : pair.Substring(0, i));
            string v = i < 0 ? "" : Uri.UnescapeDataString(pair.Substring(i + 1));
            if (k == "sig") sig = v;
            else q[k] = v;
        }
        return q;
    }

    // sig = lower-case hex MD5 (UTF-8) of the values in sorted key order (List<string>.Sort, as the client), concatenated, plus the secret.
    public static string Sign(Dictionary<string, string> q, string key)
    {
        List<string> keys = new List<string>(q.Keys);
        keys.Sort();
        StringBuilder text = new StringBuilder();
        foreach (string k in keys)
        {
            text.Append(q[k]);
        }
        text.Append(key);
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text.ToString()));
        return Convert.ToHexString(hash).ToLowerInvariant();
    }

    static bool Has(Dictionary<string, string> q, string name)
    {
        return q.ContainsKey(name) && q[name] != "";
    }

    static string Need(Dictionary<string, string> q, string name)
    {
        if (!q.ContainsKey(name))
        {
            throw new ApiError(400, "missing " + name);
        }
        return q[name];
    }

    static int Int(Dictionary<string, string> q, string name)
    {
        int value;
        if (!int.TryParse(Need(q, name), out value))
        {
            throw new ApiError(400, name + " is not a number");
        }
        return value;
    }

    static string Data(object data)
    {
        return Json(new Dictionary<string, object> { { "data", data } });
    }

    static string Json(object o)
    {
        return JsonSerializer.Serialize(o);
    }
}

public class ApiError : Exception
{
    public int Status;
    public ApiError(int status, string message) : base(message)
    {
        Status = status;
    }
}
