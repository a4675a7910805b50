/*
 * Tests the video features of the Main scene and of a treasure level: the poetry shelf with its
 * daily pick, song downloads, and the rules that send an offline or unbought tap to the network
 * window or the parent gate. It also checks a video NPC whose bubble plays its clip. Player builds
 * the shared video player, gate and network window on top of the MainScene hub, and Poetry adds
 * the shelf after it. Downloads come from the test server into the data dir, so those steps wait
 * with WaitFor.
 */
using System;
using System.IO;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host.SceneBuilder;

namespace Game.Tests
{
    public class MediaTests : MainScene
    {
        /// <summary>
        /// Set by Player and Poetry, then read by each test's assertions.
        /// </summary>
        PoetryManager poetry;
        VideoManager video;
        NetWorkWindow noNetwork;
        UI_ParentCentre_Verification gate;

        /// <summary>The video player under the hub, with the parent gate and the network window.</summary>
        void Player()
        {
            UseServer();
            // Shield off and the Word order marked unbought, the state the shelf's buy checks
            // start from.
            Global.isShield = false;
            Global.dicUserOrder[UserOrderType.Word].isBuy = false;
            noNetwork = Wire(Make<NetWorkWindow>());
            noNetwork.nwWindow.SetActive(false);
            gate = Make<UI_ParentCentre_Verification>("Gate", false, hub.transform);
            gate.gameObject.AddComponent<Button>();
            Wire(gate);
            // Ten code toggles, so toggle i is the gate's key for digit i.
            for (int i = 0; i < 10; i++) gate.listToggleCode.Add(Child(gate, "code" + i).AddComponent<Toggle>());
            Show(gate);
            Make<MediaPlayer>();
            video = Panel<VideoManager>();
            video.buttonPlay.gameObject.AddComponent<Image>();
            Make<DisplayUGUI>("Display", true, video.transform);
            Child(video.gameObjLoad.transform, "Spinner");
            Show(video);
        }

        /// <summary>The poetry shelf, opened after today's pick was made some days ago (or never).</summary>
        PoetryListItem[] Poetry(int pickedDaysAgo = -1)
        {
            Player();
            // The shelf dates its daily pick against the server date, so that date is pinned to
            // now.
            GetServerTime.currentDate = DateTime.Now;
            // A negative value stores no pick, so Init makes a fresh one; otherwise id 3 is stored
            // as picked that many days back.
            if (pickedDaysAgo >= 0) ServiceRandomInfo.UpdateRandomInfo((int)VideoType.Poetry, 3, DateTime.Now.AddDays(-pickedDaysAgo));
            poetry = Panel<PoetryManager>();
            var item = Prefab<PoetryListItem>();
            item.uiButton.gameObject.AddComponent<Image>();
            Child(item.fillImage, "Fill").AddComponent<Image>();
            poetry.itemPoetry = item.gameObject;
            Show(poetry);
            // One frame after Show before Init, and one after it so the spawned items exist when
            // they are read.
            Frames(1);
            poetry.Init();
            Frames(1);
            return poetry.itemPoetryParent.GetComponentsInChildren<PoetryListItem>();
        }

        /// <summary>
        /// Reads the stored poetry pick: currentID is the poem on show and isView whether it was
        /// played.
        /// </summary>
        static SzRandomInfo Pick() { return ServiceRandomInfo.GetRandomInfoByType(VideoType.Poetry); }

        [Fact]
        public void TodaysPoemIsPickedDownloadedAndPlayedToTheEnd()
        {
            var items = Poetry();
            Assert.Equal(8, items.Length);
            Assert.Equal(7, Pick().currentID);
            Assert.True(items[0].dayUpdateUI.activeSelf);
            // The first tap on an item not yet on disk starts its download; the test waits for the
            // file and for the fill bar to hide.
            items[0].uiButton.onClick.Invoke();
            string file = dataDir + "/poetry/poetry7.mp4";
            Assert.True(WaitFor(() => File.Exists(file) && !items[0].fillImage.gameObject.activeSelf));
            // A second tap on the downloaded item opens the player instead of downloading again.
            items[0].uiButton.onClick.Invoke();
            Assert.True(video.gameObject.activeSelf);
            Assert.Equal("登鹳雀楼", video.textName.text);
            Assert.True(Pick().isView);
            // After 50 frames the clip is at 00:05 of 00:10, and 60 more carry it past its end, at
            // which point the player closes.
            Frames(50);
            Assert.Equal("00:05/00:10", video.textTime.text);
            Frames(60);
            Assert.False(video.gameObject.activeSelf);
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void ASongOfTheFirstGroupIsDownloadedPlayedAndMarkedSeen()
        {
            Player();
            var music = Panel<MusicList>();
            // Three new markers and three song groups, one for each tab.
            music.newUI = new[] { Child(music, "new1"), Child(music, "new2"), Child(music, "new3") };
            music.songObj = new[] { Child(music, "songs1"), Child(music, "songs2"), Child(music, "songs3") };
            var tabs = music.toggleTransform = Wire(Make<ToggleTransform>("Tabs", true, music.transform));
            tabs.toggleGroup = new Toggle[3];
            tabs.toggleTransform = new Transform[3];
            tabs.ideObj = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                tabs.toggleGroup[i] = Child(tabs, "tab" + i).AddComponent<Toggle>();
                tabs.toggleTransform[i] = tabs.toggleGroup[i].transform;
                tabs.ideObj[i] = Child(tabs, "side" + i);
            }
            var item = Prefab<MusicItem>();
            item.uiButton.gameObject.AddComponent<Image>();
            Child(item.fillImage, "Fill").AddComponent<Image>();
            // All three item templates share one prefab, so every group spawns the same kind of
            // item.
            music.ItemMusic = music.ItemMusic1 = music.ItemMusic2 = item.gameObject;
            Show(music);
            Frames(1);
            music.Init();
            var songs = music.ItemParent.GetComponentsInChildren<MusicItem>();
            // The first group holds two songs.
            Assert.Equal(2, songs.Length);
            songs[0].uiButton.onClick.Invoke();
            Assert.True(WaitFor(() => songs[0].playButton.gameObject.activeSelf));
            // Once the play button shows, the download is on disk as music1.mp4.
            Assert.True(File.Exists(dataDir + "/music/music1.mp4"));
            songs[0].playButton.onClick.Invoke();
            Assert.True(video.gameObject.activeSelf);
            Assert.Equal("小星星", video.textName.text);
            // Playing marks the song seen in the stored music list read for 1.
            Assert.True(DataUserMusic.GetUserMusicList(1)[0].IsView);
        }

        /// <summary>
        /// A pick made today (0) keeps id 3; one made a day ago (1) is renewed to 7, the same id a
        /// fresh pick gives in the first test.
        /// </summary>
        [Theory]
        [InlineData(0, 3)]
        [InlineData(1, 7)]
        public void TheDailyPickIsKeptForItsIntervalThenRenewed(int pickedDaysAgo, int shown)
        {
            Poetry(pickedDaysAgo);
            Assert.Equal(shown, Pick().currentID);
            Assert.Equal(shown, poetry.poetrylist[0].id);
        }

        [Fact]
        public void AnOwnedPoemNeedsTheNetworkAndAnUnboughtOneTheParentGate()
        {
            var items = Poetry();
            // Offline, item 1 brings up the network window and item 7 the parent gate; neither tap
            // creates the poetry folder.
            Application.internetReachability = NetworkReachability.NotReachable;
            items[1].uiButton.onClick.Invoke();
            Assert.True(noNetwork.nwWindow.activeSelf);
            Assert.False(gate.gameObject.activeSelf);
            items[7].uiButton.onClick.Invoke();
            Assert.True(gate.gameObject.activeSelf);
            Assert.False(Directory.Exists(dataDir + "/poetry"));
        }
    }

    /// <summary>
    /// Builds a level's video player from its prefab and an NPC placed at ld's position; once it
    /// talks, a tap on its bubble opens the player, downloads the clip and plays it. The player
    /// then closes by itself and clears isOpenUI.
    /// </summary>
    public class VideoNpcTests : TreasureScene
    {
        [Fact]
        public void AVideoNpcTalksNearTheHeroAndItsBubblePlaysItsVideo()
        {
            UseServer();
            Make<MediaPlayer>();
            On(Build<NetWorkWindow>());
            var player = PrefabOf<VideoManager>("Treasure/Prefab/UI/UIVideo");
            player.isMain = false;
            Add(player, "Display", typeof(DisplayUGUI));
            Add(player.gameObjLoad.transform, "Spinner");
            player.buttonPlay.gameObject.AddComponent<Image>();
            DataGameProgress.UpdatePlotpace(1);
            Level();
            Loaded();
            var npc = Build<VideoNPCController>();
            npc.type = VideoType.Poetry;
            npc.id = 1;
            npc.listRandoms = Clips(1);
            var talk = Add(npc, "Model", typeof(Animator)).GetComponent<Animator>();
            var bubble = On(Build<VideoNPCBubbleController>(npc.transform));
            // Placed on ld's position so the NPC is in range at once.
            npc.transform.position = ld.transform.position;
            On(npc);
            // Steps until the NPC sets the Animator's isTalk flag.
            Assert.True(Until(() => talk.GetBool("isTalk")));
            Tap(bubble);
            Assert.True(VideoManager.instance.gameObject.activeSelf);
            Assert.Equal("静夜思", VideoManager.instance.textName.text);
            Assert.True(Global.isOpenUI);
            Assert.True(WaitFor(() => File.Exists(dataDir + "/poetry/poetry1.mp4")));
            Assert.True(Until(() => !VideoManager.instance.gameObject.activeSelf));
            Assert.False(Global.isOpenUI);
            Assert.Empty(Debug.errors);
        }
    }
}
