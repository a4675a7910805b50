// Stand-in for the game's server, on 127.0.0.1 only. Routes: POST base + "v3/<route>" answers
// {"code":200,"data":...,"msg":""} from the request and the small state below (any other code is a
// failure the game reports); base + "res/<name>" serves the resource zips, built with blank
// placeholder files; base + "update/<platform>" is the update list ("path md5 size" lines) and
// base + "update/<platform>/<path>" its files. Purchases answer unpaid unless a test calls SetPaid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using LitJson;

public class GameServer
{
    /// <summary>The code getVerificationCode "sends"; bindingTelphone takes only this one.</summary>
    public const string VerificationCode = "1234";
    const string CurrentAppVersion = "1.0.9";
    const int SceneCount = 5, WordCount = 320, StageWord = 80, PictureCount = 40;
    static readonly byte[] Blank = Encoding.ASCII.GetBytes("blank");
    static readonly Dictionary<string, string> UpdateFiles = new Dictionary<string, string>
    {
        { "version.txt", CurrentAppVersion },
        { "config/notice.txt", "stand-in update file" },
    };

    HttpListener listener;
    string baseUrl;
    readonly object gate = new object();
    readonly Dictionary<string, string> lastDevice = new Dictionary<string, string>();
    readonly Dictionary<string, Dictionary<string, object>> users = new Dictionary<string, Dictionary<string, object>>();
    readonly Dictionary<string, string> phoneUser = new Dictionary<string, string>();
    readonly Dictionary<string, string> sentCodes = new Dictionary<string, string>();
    readonly Dictionary<string, string> inviter = new Dictionary<string, string>();
    readonly HashSet<string> paid = new HashSet<string>();
    int nextUserId = 10001;
    int nextTrade = 1;

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
        Start(port);
        Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public static GameServer Start(int port)
    {
        GameServer server = new GameServer();
        server.baseUrl = "http://127.0.0.1:" + port + "/";
        server.listener = new HttpListener();
        server.listener.Prefixes.Add(server.baseUrl);
        server.listener.Start();
        new Thread(server.Serve) { IsBackground = true }.Start();
        return server;
    }

    public void Stop()
    {
        listener.Close();
    }

    public void SetPaid(string userId, string goodsId)
    {
        lock (gate)
        {
            paid.Add(userId + "/" + goodsId);
        }
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Answer(context);
                context.Response.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("game server stand-in: " + ex.Message);
                context.Response.Abort();
            }
        }
    }

    void Answer(HttpListenerContext context)
    {
        string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
        string type = "application/octet-stream";
        byte[] body = null;
        if (path.StartsWith("v3/"))
        {
            string route = path.Substring(3);
            Dictionary<string, string> form = ReadForm(context.Request);
            if (route == "share" || route == "showService")
            {
                type = "text/html";
                body = Encoding.UTF8.GetBytes("<html><body>" + route + " (game server stand-in)</body></html>");
            }
            else
            {
                type = "application/json";
                string json;
                lock (gate)
                {
                    try
                    {
                        json = Route(route, form);
                    }
                    catch (Exception ex)
                    {
                        json = Fail(400, ex.Message);
                    }
                }
                body = Encoding.UTF8.GetBytes(json);
            }
        }
        else if (path.StartsWith("pay/"))
        {
            type = "text/html";
            body = Encoding.UTF8.GetBytes("<html><body>order " + path.Substring(4) + " (game server stand-in)</body></html>");
        }
        else if (path.StartsWith("res/"))
        {
            body = Zip(path.Substring(4)) ?? new byte[16];
        }
        else if (path.StartsWith("update/"))
        {
            string[] parts = path.Split(new[] { '/' }, 3);
            type = "text/plain";
            if (parts.Length == 2)
            {
                StringBuilder list = new StringBuilder();
                foreach (KeyValuePair<string, string> file in UpdateFiles)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(file.Value);
                    list.Append(file.Key + " " + Md5(bytes) + " " + bytes.Length + "\n");
                }
                body = Encoding.UTF8.GetBytes(list.ToString());
            }
            else if (UpdateFiles.ContainsKey(parts[2]))
            {
                body = Encoding.UTF8.GetBytes(UpdateFiles[parts[2]]);
            }
        }
        if (body == null)
        {
            context.Response.StatusCode = 404;
            return;
        }
        context.Response.ContentType = type;
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
    }

    string Route(string route, Dictionary<string, string> form)
    {
        string userId = Field(form, "user_id");
        string deviceId = Field(form, "device_id");
        string phone = Field(form, "telphone");
        Dictionary<string, object> user;
        List<object> list = new List<object>();
        switch (route)
        {
            case "checkUserLoginDevice":
                return Ok(Obj("is_cur_device", IsCurDevice(userId, deviceId)));
            case "setUserLearnProgress":
                GetUser(userId)["word_learn_index"] = ToInt(Field(form, "word_index"));
                return Ok(Obj("is_cur_device", IsCurDevice(userId, deviceId)));
            case "getServerTime":
                return Ok(Obj("time", DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
            case "getCurVersion":
                // type 1 = scene pack, type 2 = word pack.
                for (int i = 1; i <= SceneCount; i++)
                {
                    list.Add(Obj("index", i, "res_version", "1", "type", 1));
                }
                for (int i = 1; i <= WordCount; i++)
                {
                    list.Add(Obj("index", i, "res_version", "1", "type", 2));
                }
                return Ok(list);
            case "update":
                Version app;
                bool old = Version.TryParse(Field(form, "app_version"), out app) && app < new Version(CurrentAppVersion);
                return Ok(old ? Obj("download_url", baseUrl + "res/app.apk") : Obj());
            case "check":
                // "0": not in review mode, so purchases stay in force.
                return Ok(Obj("open", "0"));
            case "getGoodsList":
                list.Add(Obj("goods_id", "1", "name", "VIP", "is_buy", IsPaid(userId, "1") ? "1" : "0", "cur_price", "68", "old_price", "198"));
                return Ok(list);
            case "checkPayResult":
                return IsPaid(userId, Field(form, "goods_id")) ? Ok(Obj("pay_status", 1)) : Fail(402, "not paid");
            case "unifiedOrder":
                string tradeNo = "T" + DateTime.Now.ToString("yyyyMMddHHmmss") + nextTrade++;
                return Ok(Obj("url", baseUrl + "pay/" + tradeNo, "out_trade_no", tradeNo));
            case "getVerificationCode":
                if (phone.Length == 0)
                {
                    return Fail(400, "no telphone");
                }
                sentCodes[phone] = VerificationCode;
                return Ok(Obj());
            case "bindingTelphone":
                if (!sentCodes.ContainsKey(phone) || sentCodes[phone] != Field(form, "code"))
                {
                    return Fail(400, "wrong verification code");
                }
                if (!phoneUser.ContainsKey(phone))
                {
                    phoneUser[phone] = (nextUserId++).ToString();
                }
                userId = phoneUser[phone];
                lastDevice[userId] = deviceId;
                user = GetUser(userId);
                user["telphone"] = phone;
                return Ok(user);
            case "setUserInfo":
                user = GetUser(userId);
                foreach (string key in new[] { "name", "wx_id" })
                {
                    if (form.ContainsKey(key))
                    {
                        user[key] = form[key];
                    }
                }
                foreach (string key in new[] { "sex", "age", "head" })
                {
                    if (form.ContainsKey(key))
                    {
                        user[key] = ToInt(form[key]);
                    }
                }
                return Ok(user);
            case "inviteUser":
                string from = null;
                foreach (KeyValuePair<string, Dictionary<string, object>> pair in users)
                {
                    if ((string)pair.Value["invite_code"] == Field(form, "invited_code"))
                    {
                        from = pair.Key;
                    }
                }
                if (from == null || from == userId || inviter.ContainsKey(userId))
                {
                    return Fail(400, "invalid invite code");
                }
                inviter[userId] = from;
                GetUser(userId)["is_invited"] = 1;
                return Ok(Obj());
            case "inviteList":
                foreach (KeyValuePair<string, string> pair in inviter)
                {
                    if (pair.Value == userId)
                    {
                        list.Add(Obj("user_id", GetUser(pair.Key)["user_id"], "telphone", GetUser(pair.Key)["telphone"]));
                    }
                }
                return Ok(list);
            case "addPropsList":
                return JsonMapper.ToObject(Field(form, "props_list")).IsArray ? Ok(Obj()) : Fail(400, "props_list is not a list");
            case "addStatisticsRecord":
                return Field(form, "module_name").Length > 0 ? Ok(Obj()) : Fail(400, "no module_name");
            case "feedBack":
                return Field(form, "content").Length > 0 ? Ok(Obj()) : Fail(400, "empty content");
            case "getToken":
                return Ok(Obj("token", Guid.NewGuid().ToString("N")));
        }
        return Fail(404, "unknown route " + route);
    }

    /// <summary>1 when the device is the last one that logged in for the user; the first device is recorded.</summary>
    int IsCurDevice(string userId, string deviceId)
    {
        if (!lastDevice.ContainsKey(userId))
        {
            lastDevice[userId] = deviceId;
        }
        return lastDevice[userId] == deviceId ? 1 : 0;
    }

    /// <summary>Paid only for the user a test set paid; getGoodsList sends no user_id, so it answers unpaid.</summary>
    bool IsPaid(string userId, string goodsId)
    {
        return paid.Contains(userId + "/" + goodsId);
    }

    /// <summary>The fields of the game's sz_user row, as bindingTelphone and setUserInfo answer them.</summary>
    Dictionary<string, object> GetUser(string userId)
    {
        if (!users.ContainsKey(userId))
        {
            long id;
            long.TryParse(userId, out id);
            users[userId] = Obj("user_id", id, "telphone", "", "name", "", "sex", 0, "age", 0, "head", 0, "wx_id", "",
                "word_learn_index", 0, "invite_code", "C" + userId, "coin_num", 0, "is_invited", 0);
        }
        return users[userId];
    }

    /// <summary>
    /// scene&lt;n&gt;: scene&lt;n&gt;/Treasure&lt;n&gt;.unity3d (unzipped into &lt;data&gt;/scene);
    /// word&lt;n&gt;: word&lt;n&gt;/... and wordpackage&lt;n&gt;: the word folders of stage n (into &lt;data&gt;/word);
    /// &lt;ui&gt;_&lt;platform&gt;.zip: image/&lt;picture&gt; (into &lt;data&gt;/&lt;ui&gt;). Null for any other name.
    /// </summary>
    static byte[] Zip(string name)
    {
        List<string> entries = new List<string>();
        Match match = Regex.Match(name, @"^(scene|wordpackage|word)(\d+)_[a-z]+.*\.zip$");
        if (match.Success)
        {
            int index = int.Parse(match.Groups[2].Value);
            if (match.Groups[1].Value == "scene")
            {
                entries.Add("scene" + index + "/Treasure" + index + ".unity3d");
            }
            else if (match.Groups[1].Value == "word")
            {
                AddWord(entries, index);
            }
            else
            {
                for (int i = (index - 1) * StageWord + 1; i <= index * StageWord; i++)
                {
                    AddWord(entries, i);
                }
            }
        }
        else
        {
            match = Regex.Match(name, @"^(musicui|cygsui|poetryui|storyui|shenhuaui)_[a-z]+\.zip$");
            if (!match.Success)
            {
                return null;
            }
            for (int i = 1; i <= PictureCount; i++)
            {
                switch (match.Groups[1].Value)
                {
                    case "musicui":
                        for (int group = 1; group <= 4; group++)
                        {
                            entries.Add("image/00" + group + "song" + i);
                        }
                        break;
                    case "cygsui":
                        entries.Add("image/idiom" + i);
                        break;
                    case "poetryui":
                        entries.Add("image/poetry" + i);
                        break;
                    case "storyui":
                        entries.Add("image/picturebook" + i);
                        break;
                    case "shenhuaui":
                        entries.Add("image/" + i + "view");
                        entries.Add("image/" + i + "word");
                        break;
                }
            }
        }
        MemoryStream memory = new MemoryStream();
        using (ZipOutputStream zip = new ZipOutputStream(memory))
        {
            foreach (string entry in entries)
            {
                zip.PutNextEntry(new ZipEntry(entry));
                zip.Write(Blank, 0, Blank.Length);
            }
        }
        return memory.ToArray();
    }

    /// <summary>The word's bundle files the game loads by fixed names (lower-case, as its loader asks).</summary>
    static void AddWord(List<string> entries, int id)
    {
        entries.Add("word" + id + "/audio/word/" + id);
        entries.Add("word" + id + "/audio/word/" + id + "m");
        entries.Add("word" + id + "/image/wordjiaguwen/" + id + "jg");
        entries.Add("word" + id + "/image/wordwritebackground/" + id + "d");
    }

    static Dictionary<string, string> ReadForm(HttpListenerRequest request)
    {
        string text = request.Url.Query.TrimStart('?');
        if (request.HasEntityBody)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                text += "&" + reader.ReadToEnd();
            }
        }
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (string pair in text.Split('&'))
        {
            int equals = pair.IndexOf('=');
            if (equals > 0)
            {
                form[Unescape(pair.Substring(0, equals))] = Unescape(pair.Substring(equals + 1));
            }
        }
        return form;
    }

    static string Unescape(string text)
    {
        return Uri.UnescapeDataString(text.Replace('+', ' '));
    }

    static string Field(Dictionary<string, string> form, string key)
    {
        return form.ContainsKey(key) ? form[key] : "";
    }

    static int ToInt(string text)
    {
        int value;
        int.TryParse(text, out value);
        return value;
    }

    static string Md5(byte[] bytes)
    {
        using (MD5 md5 = MD5.Create())
        {
            return BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", "").ToLowerInvariant();
        }
    }

    static Dictionary<string, object> Obj(params object[] pairs)
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        for (int i = 0; i < pairs.Length; i += 2)
        {
            result[(string)pairs[i]] = pairs[i + 1];
        }
        return result;
    }

    static string Ok(object data)
    {
        return JsonMapper.ToJson(Obj("code", 200, "data", data, "msg", ""));
    }

    static string Fail(int code, string msg)
    {
        return JsonMapper.ToJson(Obj("code", code, "data", Obj(), "msg", msg));
    }
}
