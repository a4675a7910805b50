/*
 * Drives the island picker against a server. Picker writes learned words straight into the SQLite
 * database, fetches the server version list, then builds four islands with the child objects the
 * island component looks up, shows the picker and calls Init. Tests tap island buttons and check
 * the per-island counts, the lock, the download icon, the files under dataDir/scene and the scenes
 * asked of SceneManager. Loaded follows a scene request through the loading scene to the name of
 * the scene it was sent to. Application.internetReachability and the static version list are set
 * per test.
 */
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Host.SceneBuilder;

namespace Game.Tests
{
    public class IslandTests : MainScene
    {
        UI_MainTreasure picker;
        NetWorkWindow noNetwork;

        /// <summary>The island picker with four islands, after the user has learned some words.</summary>
        UI_MainTreasureIsLand[] Picker(int learned)
        {
            UseServer();
            // The rows are written before the picker is built, so Init reads the new learned
            // count.
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(dataDir, "Braravo.db")))
            {
                db.Open();
                var learn = db.CreateCommand();
                // Recursive query: the anchor row is i = 1001 and each step adds 1 while i < 1000
                // + count. So count 85 inserts ids 1001 to 1085, and count 0 still inserts the one
                // anchor row. Every row gets a learntime value.
                learn.CommandText = "with recursive n(i) as (select 1001 union all select i + 1 from n where i < 1000 + @count) "
                    + "insert into words(id,word,pinyin,bihuaid,learntime,rewarditemid,packageid,sort) select i,'字','zì',1,'2024-01-01',0,1,i from n";
                learn.Parameters.AddWithValue("@count", learned);
                learn.ExecuteNonQuery();
            }
            // Cleared because the list is static; the wait that follows then sees this fetch.
            GetServerVersion.serverAssetBunldesVersionList.Clear();
            Make<GetServerVersion>();
            Assert.True(WaitFor(() => GetServerVersion.serverAssetBunldesVersionList.Count > 0));
            noNetwork = Wire(Make<NetWorkWindow>());
            // Hidden first, so later asserts that it is active show that a tap opened it.
            noNetwork.nwWindow.SetActive(false);
            picker = Panel<UI_MainTreasure>();
            var islands = new UI_MainTreasureIsLand[4];
            for (int i = 0; i < 4; i++)
            {
                var island = islands[i] = Make<UI_MainTreasureIsLand>("Island" + (i + 1), false, picker.transformIslandParent);
                island.gameObject.AddComponent<Button>();
                island.gameObject.AddComponent<Image>();
                // Each of these children gets an Image; NewButton and Download also get Buttons on
                // the next lines.
                foreach (var name in new[] { "Lock", "PassUI", "Shopping", "NewButton", "Download", "ImagePoint1", "ImagePoint2" })
                    Child(island, name).AddComponent<Image>();
                island.transform.Find("NewButton").gameObject.AddComponent<Button>();
                island.transform.Find("Download").gameObject.AddComponent<Button>();
                // ImageInfo/TextNowCount is the path Count reads.
                Child(Child(island, "ImageInfo").transform, "TextNowCount").AddComponent<Text>();
                Child(Child(island, "JindutiaoBG").transform, "JindutiaoScene").AddComponent<Image>();
                island.waitOpen = Child(island, "WaitOpen");
                island.gameObject.SetActive(true);
            }
            Show(picker);
            Frames(1);
            // Init runs after one frame of the shown panel, so the islands have already been
            // enabled.
            picker.Init();
            return islands;
        }

        /// <summary>The loading scene the game asked for, which then asks for the scene it was sent to.</summary>
        static string Loaded()
        {
            // Continues only once the load scene has been requested. It then adds a
            // LoadSceneManager named "Loading" and runs two frames, so the last request in the
            // list is the scene the load scene goes on to.
            Assert.True(WaitFor(() => SceneManager.requested.Contains(Global.Scene_Load)));
            Wire(Make<LoadSceneManager>("Loading"));
            Frames(2);
            return SceneManager.requested[SceneManager.requested.Count - 1];
        }

        static string Count(UI_MainTreasureIsLand island) { return island.transform.Find("ImageInfo/TextNowCount").GetComponent<Text>().text; }

        [Fact]
        public void TheNextIslandsSceneIsDownloadedAndOpened()
        {
            var islands = Picker(85);
            // With 85 words learned, the first island shows 80 and the second shows 5.
            Assert.Equal(new[] { "80", "5" }, new[] { Count(islands[0]), Count(islands[1]) });
            Assert.False(islands[1].isLock);
            Assert.True(islands[1].downloadIcon.activeSelf);
            islands[1].GetComponent<Button>().onClick.Invoke();
            string scene = Path.Combine(dataDir, "scene/scene2/Treasure2.unity3d");
            // Waits for the unpacked scene file and for the picker's zhedang object to be inactive
            // again.
            Assert.True(WaitFor(() => File.Exists(scene) && !picker.zhedang.activeSelf));
            Assert.Equal("1", SystemUtil.GetSceneResourseVersion(2));
            Assert.False(islands[1].downloadIcon.activeSelf);
            // The same island's button now loads its scene instead of downloading it.
            islands[1].GetComponent<Button>().onClick.Invoke();
            Assert.Equal("Treasure2", Loaded());
            Assert.Empty(Debug.errors);
        }

        /// <summary>A scene package that cannot be unzipped shows the download icon again and unblocks the screen.</summary>
        [Fact]
        public void ASceneThatFailsToUnzipCanBeDownloadedAgain()
        {
            Directory.CreateDirectory(Path.Combine(dataDir, "scene"));
            // An empty file takes the scene/scene2 path before the picker is built.
            File.WriteAllText(Path.Combine(dataDir, "scene/scene2"), "");
            var islands = Picker(85);
            islands[1].GetComponent<Button>().onClick.Invoke();
            // zhedang is shown while the download is under way; after the unzip fails, the
            // download icon returns and zhedang is hidden again.
            Assert.True(WaitFor(() => picker.zhedang.activeSelf));
            Assert.True(WaitFor(() => islands[1].downloadIcon.activeSelf));
            Assert.False(picker.zhedang.activeSelf);
        }

        [Fact]
        public void TheFirstIslandNeedsNoDownloadWhileALockedOneOpensNothing()
        {
            // With no count given, only the anchor row is inserted, and the second island is
            // locked.
            var islands = Picker(0);
            Assert.True(islands[1].isLock);
            islands[1].GetComponent<Button>().onClick.Invoke();
            Frames(5);
            // Five frames after tapping the locked island, no scene has been requested at all.
            Assert.Empty(SceneManager.requested);
            Assert.False(islands[0].downloadIcon.activeSelf);
            islands[0].GetComponent<Button>().onClick.Invoke();
            Assert.Equal("Treasure1", Loaded());
        }

        /// <summary>An island whose scene is on disk, tapped offline, opens on a tap once the network is back; one whose
        /// scene file fails to load opens on a tap once the file is there.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AnIslandThatCouldNotOpenItsSceneOpensOnTheNextTap(bool offline)
        {
            // The scene folder and version "1" are written before Picker, so the second island
            // shows no download icon. Only the offline case also writes the scene file.
            Directory.CreateDirectory(Path.Combine(dataDir, "scene/scene2"));
            string scene = Path.Combine(dataDir, "scene/scene2/Treasure2.unity3d");
            if (offline) File.WriteAllText(scene, "");
            SystemUtil.WriteSceneResourseVersion(2, "1");
            var islands = Picker(85);
            Assert.False(islands[1].downloadIcon.activeSelf);
            if (offline) Application.internetReachability = NetworkReachability.NotReachable;
            islands[1].GetComponent<Button>().onClick.Invoke();
            if (offline) Assert.True(noNetwork.nwWindow.activeSelf);
            else Frames(5);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // The file is written in both cases, so the second tap finds it on disk.
            File.WriteAllText(scene, "");
            islands[1].GetComponent<Button>().onClick.Invoke();
            Assert.Equal("Treasure2", Loaded());
        }

        [Fact]
        public void WithoutNetworkAnIslandNeedingItsSceneShowsTheNetworkWindow()
        {
            var islands = Picker(85);
            Application.internetReachability = NetworkReachability.NotReachable;
            islands[1].GetComponent<Button>().onClick.Invoke();
            Frames(5);
            Assert.True(noNetwork.nwWindow.activeSelf);
            Assert.False(picker.zhedang.activeSelf);
            // The offline tap created no scene2 folder, so nothing was fetched.
            Assert.False(Directory.Exists(Path.Combine(dataDir, "scene/scene2")));
            Assert.Empty(SceneManager.requested);
        }
    }
}
