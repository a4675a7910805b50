/*
 * Covers several unrelated game parts: an island's progress text, a download answered with 404,
 * the stored trade table, the random task-item roll in ChestController, and the stay-time
 * statistics upload. Serve gives the network tests a loopback HTTP server that answers one request
 * and hands back that request's body as a task. Urls reaches Global's private route table, so a
 * test can point it at that server and restore it afterwards.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Rules that downloads, trades, islands and task items once broke.</summary>
    public class SlipTests : World
    {
        /// <summary>
        /// An empty behaviour whose only use is to host coroutines.
        /// </summary>
        class Runner : MonoBehaviour { }

        /// <summary>A full island shows the words of a stage, Global.StageWord.</summary>
        [Fact]
        public void AFullIslandShowsTheWordsOfAStage()
        {
            // The island is built inactive so that every named child below exists before it is
            // activated.
            var island = Make<UI_MainTreasureIsLand>(active: false);
            island.gameObject.AddComponent<Button>();
            island.gameObject.AddComponent<Image>();
            foreach (var name in new[] { "Lock", "PassUI" }) Child(island, name);
            foreach (var name in new[] { "NewButton", "Download" }) Child(island, name).AddComponent<Button>();
            foreach (var name in new[] { "ImagePoint1", "ImagePoint2" }) Child(island, name).AddComponent<Image>();
            var text = Child(Child(island, "ImageInfo").transform, "TextNowCount").AddComponent<Text>();
            Child(Child(island, "JindutiaoBG").transform, "JindutiaoScene").AddComponent<Image>();
            island.waitOpen = Child(island, "WaitOpen");
            island.gameObject.SetActive(true);
            // A count of 4 * StageWord across 4 stages makes the island full, and the text must
            // then show StageWord, the word count of one stage.
            island.Init(null, 4, false, 4 * Global.StageWord, 5);
            Assert.Equal(Global.StageWord.ToString(), text.text);
        }

        /// <summary>A download answered with an HTTP error is reported as failed and not saved.</summary>
        [Fact]
        public void AFailedDownloadIsReportedAsFailure()
        {
            string url;
            // The returned task is ignored here; only the URL is needed.
            Serve(404, out url);
            bool? result = null;
            // The callback's second argument is progress, and only the call at progress 1 records
            // the outcome.
            Make<Runner>().StartCoroutine(DownLoadUtil.DownloadAndSave(url + "x.zip", dataDir, "x.zip", (ok, p) => { if (p == 1) result = ok; }));
            Assert.True(Engine.StepUntil(() => result != null));
            // The two extra frames let any late write finish before the test checks that no file
            // exists.
            Frames(2);
            Assert.False(result);
            Assert.False(File.Exists(Path.Combine(dataDir, "x.zip")));
        }

        /// <summary>A trade saved while paying is found again to be checked.</summary>
        [Fact]
        public void ASavedTradeIsFoundAgain()
        {
            InstallDatabase();
            DataTempTrade.InsertTrade("T1", "7");
            Assert.Equal("T1", DataTempTrade.GetUnDoneTrade().tradenum);
        }

        /// <summary>The task item roll is random: at a find rate of 50 some chests give it and some do not.</summary>
        [Fact]
        public void TheTaskItemRollFollowsTheFindRate()
        {
            // A fixed seed makes the 20 rolls repeat, so the range check gives the same result on
            // every run.
            UnityEngine.Random.InitState(1);
            PlayerLDController.instance = Make<PlayerLDController>(active: false);
            PlayerLDController.instance.anima = PlayerLDController.instance.gameObject.AddComponent<Animator>();
            TreasureManager.instance = Make<TreasureManager>(active: false);
            UI_WordManager.instance = Make<UI_WordManager>(active: false);
            UI_WordManager.instance.word = new Word { rewarditemid = -1 };
            var npc = NPCManager.instance = Make<NPCManager>(active: false);
            npc.currentNPC = Make<NPCController>(active: false);
            var chest = Make<ChestController>(active: false);
            int misses = 0;
            for (int i = 0; i < 20; i++)
            {
                // The rate is reset to 50 before every opening, because a roll counts as a miss
                // when ChestOpened leaves it at 100.
                npc.nowFindRate = 50;
                chest.ChestOpened();
                if (npc.nowFindRate == 100) misses++;
            }
            // A range of 1 to 19 passes only if at least one roll missed and at least one did not.
            Assert.InRange(misses, 1, 19);
        }

        /// <summary>A stay of 90 seconds is sent as 1.5 minutes.</summary>
        [Fact]
        public void TheStayTimeIsSentInMinutes()
        {
            string url, gen = Global.ServerURL_Gen;
            var form = Serve(200, out url);
            Global.ServerURL_Gen = url;
            // The table is cleared so it is built again from the test URL; finally clears it again
            // so later tests rebuild it from the restored URL.
            Urls().Clear();
            try
            {
                Make<NetworkManager>();
                var stats = StatisticsManager.GetInstance();
                // beginTime is private; it is set 90 seconds into the past, converted to the
                // field's own type, so the stay becomes 90 / 60 = 1.5 minutes.
                var begin = typeof(StatisticsManager).GetField("beginTime", BindingFlags.NonPublic | BindingFlags.Instance);
                begin.SetValue(stats, Convert.ChangeType(TimeUtil.GetCurTimestamp() - 90, begin.FieldType));
                stats.CommitStatisticsData("3");
                // Waits up to 5 seconds for the server to receive the posted form.
                Assert.True(form.Wait(5000), "no stay record sent");
                Assert.Contains("duration=1.5", form.Result);
            }
            finally
            {
                Global.ServerURL_Gen = gen;
                Urls().Clear();
            }
        }

        /// <summary>Global's route table, built once from ServerURL_Gen.</summary>
        static IDictionary Urls()
        {
            return (IDictionary)typeof(Global).GetField("uRLInfo", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        /// <summary>A one-request HTTP server on 127.0.0.1 answering the status with a short body; gives the request's body.</summary>
        static Task<string> Serve(int status, out string url)
        {
            // Binding to port 0 lets the operating system pick a free port; the listener is
            // stopped so HttpListener can take that port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            var http = new HttpListener();
            http.Prefixes.Add(url);
            http.Start();
            return Task.Run(() =>
            {
                // GetContext blocks on a pool thread until a request arrives, and only that first
                // request is answered.
                var c = http.GetContext();
                string body = new StreamReader(c.Request.InputStream).ReadToEnd();
                c.Response.StatusCode = status;
                c.Response.OutputStream.Write(new byte[] { 1, 2, 3 }, 0, 3);
                c.Response.Close();
                return body;
            });
        }
    }
}
