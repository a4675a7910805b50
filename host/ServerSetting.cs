using System;
using System.Net;

namespace Host
{
    /// <summary>
    /// Points the game's server fields at the server stand-in named by GAME_SERVER_URL (default
    /// http://127.0.0.1:8765/), and starts the stand-in in this process when nothing answers there.
    /// </summary>
    public static class ServerSetting
    {
        public static readonly string BaseUrl = (Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8765/").TrimEnd('/') + "/";
        public static GameServer Server { get; private set; }

        /// <summary>Sets the fields before anything builds URLs from them; returns the server started here, if any.</summary>
        public static GameServer Apply()
        {
            Global.ServerURL = BaseUrl;
            Global.ServerURL_Gen = BaseUrl + "v3/";
            Global.UpdateServer_URL = BaseUrl + "update";
            GlobalSystem.ResourceUrl = BaseUrl + "res";
            Global.VipImageURL = BaseUrl + "res/vip";
            if (Server == null && !Answers()) Server = GameServer.Start(new Uri(BaseUrl).Port);
            return Server;
        }

        static bool Answers()
        {
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(BaseUrl + "update/android");
                req.Timeout = 2000;
                using (req.GetResponse()) return true;
            }
            catch (WebException e) { return e.Response != null; }
        }
    }
}
