using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Host
{
    /// <summary>
    /// The game's start outside Unity: builds the first scene's objects with the game's own classes,
    /// then runs frames until the game asks for the Main scene, printing each step.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Application.persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Application.dataPath, "persistent");
            Console.WriteLine("data folder: " + Application.persistentDataPath);
            Console.WriteLine("first start: " + !File.Exists(Path.Combine(Application.persistentDataPath, "Braravo.db")));
            Console.WriteLine((ServerSetting.Apply() != null ? "started the server stand-in at " : "server at ") + ServerSetting.BaseUrl);
            bool reached = Run(Console.WriteLine);
            if (ServerSetting.Server != null) ServerSetting.Server.Stop();
            return reached ? 0 : 1;
        }

        /// <summary>
        /// Builds the first scene and runs frames of 0.1 s, paced at 5 ms of real time so that server
        /// answers arrive while the game waits, until Main is asked for or a minute has passed.
        /// </summary>
        public static bool Run(Action<string> print)
        {
            var start = BuildFirstScene();
            string db = Path.Combine(Application.persistentDataPath, "Braravo.db");
            var steps = new Func<bool>[]
            {
                () => start.CheckAssetsLoad.activeSelf,
                () => GetServerTime.currentDate.Year > 1970,
                () => File.Exists(db) && SystemUtil.GetCurrentVersion() == GlobalSystem.GameVersion,
            };
            var names = new[] { "intro over: StartGameController.Check runs the version check", "server time received", "database in place, version config " + GlobalSystem.GameVersion };
            var done = new bool[steps.Length];
            int seen = 0;
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < 60)
            {
                Engine.Step(0.1f);
                System.Threading.Thread.Sleep(5);
                for (int i = 0; i < steps.Length; i++)
                    if (!done[i] && (done[i] = steps[i]())) print("t=" + Time.time.ToString("0.0") + "s: " + names[i]);
                foreach (var scene in SceneManager.requested.Skip(seen).ToArray())
                {
                    seen++;
                    print("t=" + Time.time.ToString("0.0") + "s: the game asks for scene " + scene);
                    if (scene == Global.Scene_Load) BuildLoadingScene();
                    if (scene == Global.Scene_Main)
                    {
                        print("version config " + SystemUtil.GetCurrentVersion() + ", user " + DataUserInfo.GetUserId() + ", shield " + Global.isShield);
                        return true;
                    }
                }
            }
            print("Main was not reached");
            return false;
        }

        /// <summary>The Start scene: intro video, startup controller, update bar and the managers kept across scenes.</summary>
        public static StartGameController BuildFirstScene()
        {
            var managers = new GameObject("Managers");
            SceneBuilder.Add<NetworkManager>("NetworkManager", managers.transform);
            SceneBuilder.Add<NetWorkWindow>("NetWorkWindow", managers.transform);
            SceneBuilder.Add<VersionCheckWindow>("VersionCheckWindow", managers.transform);
            SceneBuilder.Add<GetServerCheck>("GetServerCheck", managers.transform);
            SceneBuilder.Add<GetServerTime>("GetServerTime", managers.transform);
            SceneBuilder.Add<GetServerVersion>("GetServerVersion", managers.transform);
            SceneBuilder.Add<CheckUserLoginDevice>("CheckUserLoginDevice", managers.transform);
            SceneBuilder.Add<PhoneBind>("PhoneBind", managers.transform);
            SceneBuilder.Add<SQLiteManager>("SQLiteManager", managers.transform);
            var audio = SceneBuilder.Add<AudioManager>("AudioManager", managers.transform);
            audio.audioPlayBox.AddComponent<AudioSource>();

            var start = SceneBuilder.Add<StartGameController>("StartGameController");
            start.managers = managers;
            start.updateManager = SceneBuilder.Add<UpdateManager>("UpdateManager");

            var video = new GameObject("IntroVideo");
            video.SetActive(false);
            video.AddComponent<VideoPlayer>();
            video.AddComponent<RawImage>();
            var intro = video.AddComponent<PlayVideoOnUGUI>();
            SceneBuilder.Wire(intro);
            intro.startGameController = start;
            video.SetActive(true);
            return start;
        }

        /// <summary>The Loading scene: its loading screen, which then asks for the scene the game chose.</summary>
        public static LoadSceneManager BuildLoadingScene()
        {
            return SceneBuilder.Add<LoadSceneManager>("LoadSceneManager");
        }
    }
}
