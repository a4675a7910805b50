/*
 * Checks that several components act on the globals and data set for them. It covers the intro's
 * skip hint for a returning player and the daily new mark on the UI_ShenHuaManager page. It also
 * covers audio loaded from local folders, prefabs loaded by folder, the treasure bubble opening
 * the treasure panel, and the parent centre's binding popup and feedback page. The constructor
 * clears the UI flags and the parent centre target, installs the database and audio, and wakes a
 * NetWorkWindow for each test.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host.SceneBuilder;

namespace Game.Tests
{
    /// <summary>Parts joined to the jobs that start them, and values read under the name they are set by.</summary>
    public class JoinTests : World
    {
        public JoinTests()
        {
            // These are static fields, so they are reset before anything reads them; otherwise one
            // test's values would carry into the next.
            Global.isOpenUI = Global.isOpenVerificationUI = Global.isDragDragon = Global.isEndPlot = Global.isGotoBuy = false;
            Global.pcEnum = ToParentCenterType.None;
            InstallDatabase();
            MakeAudio();
            Wire(Make<NetWorkWindow>(active: false)).gameObject.SetActive(true);
        }

        [Fact]
        public void AReturningPlayerIsOfferedTheTapPastTheIntro()
        {
            Global.isFristOpenAPP = false;
            var intro = Wire(Make<PlayVideoOnUGUI>(active: false));
            intro.gameObject.AddComponent<UnityEngine.Video.VideoPlayer>();
            intro.gameObject.AddComponent<RawImage>();
            intro.gameObject.SetActive(true);
            Frames(1);
            Assert.True(intro.textHint.activeSelf);
            // For a returning player the flag is only read, not changed.
            Assert.False(Global.isFristOpenAPP);
        }

        [Fact]
        public void ANewDailyMythShowsItsNewMarkAndLeavesThePoemsAlone()
        {
            // The picks for types 1 and 3 are refreshed; the page then shows its new mark while
            // the Poetry pick stays viewed.
            ServiceRandomInfo.UpdateRandomInfo(1);
            ServiceRandomInfo.UpdateRandomInfo(3);
            var time = GetServerTime.currentDate;
            // currentDate is set to now only for Init and restored afterwards.
            GetServerTime.currentDate = System.DateTime.Now;
            var m = Wire(Make<UI_ShenHuaManager>(active: false));
            m.gameObject.SetActive(true);
            m.Init();
            GetServerTime.currentDate = time;
            Assert.True(m.dayUpdateObj.activeSelf);
            Assert.True(ServiceRandomInfo.GetRandomInfoByType(VideoType.Poetry).isView);
        }

        [Fact]
        public void ClipsInTheLocalFolderLoadUnderTheirFolderName()
        {
            // Points local loading at the resource folder under the data path.
            Global.LoadFileByLocal = PathUtil.getDataPath() + "/" + Global.ZiyuanFolder;
            // One clip sits in Local/more and one in Local itself; both load under Local, so
            // subfolders are included.
            string dir = Directory.CreateDirectory(Global.LoadFileByLocal + "/Audio/Local/more").FullName;
            File.WriteAllText(dir + "/1.ogg", "");
            File.WriteAllText(dir + "/../2.mp3", "");
            Make<LoadFromFileManager>();
            var clips = ResourcesManager.GetAudioList("Local");
            // The list fills asynchronously, so its count is polled.
            Assert.True(WaitFor(() => clips.Count == 2));
            Assert.Equal(new[] { "1", "2" }, clips.Select(c => c.name).OrderBy(n => n));
        }

        [Fact]
        public void SameNamedPrefabsInTwoFoldersLoadAsTheirOwn()
        {
            var gold = new GameObject("Gold");
            var silver = new GameObject("Silver");
            Resources.Register("a/Icons/Star", gold);
            Resources.Register("b/Icons/Star", silver);
            // The folder is part of the lookup, so the same name in two folders gives two
            // different objects.
            Assert.Same(gold, ResourcesManager.LoadObject("a/Icons", "Star"));
            Assert.Same(silver, ResourcesManager.LoadObject("b/Icons", "Star"));
        }

        [Fact]
        public void TheTreasureBubbleOpensTheIslandPicker()
        {
            XiaolongMainController.instance = Make<XiaolongMainController>(active: false);
            Make<Camera>("Main Camera").tag = "MainCamera";
            var hub = Make<UI_MainManager>(active: false);
            hub.gameObject.AddComponent<CanvasScaler>();
            Wire(hub).ClothRoomUI = Child(hub, "cloth", false).AddComponent<UI_ClothRoomNew>();
            hub.ui_Treasure = Wire(Make<UI_MainTreasure>(active: false, parent: hub.transform));
            hub.ui_Treasure.gameObject.SetActive(true);
            hub.gameObject.SetActive(true);
            var bubble = Make<XiaolongBubbletController>(active: false);
            Child(bubble, "sprite").AddComponent<SpriteRenderer>();
            bubble.gameObject.SetActive(true);
            Frames(1);
            // Init with OpenUI and Treasure sets what a press opens; the press opens the panel and
            // sets isOpenUI.
            bubble.Init(BubbletType.OpenUI, BubbletUIType.Treasure);
            bubble.SendMessage("OnMouseDown");
            Assert.True(hub.ui_Treasure.gameObject.activeSelf && Global.isOpenUI);
            Assert.Empty(Debug.errors);
        }

        /// <summary>The ParentCentre scene's manager with its binding popup and feedback page, started.</summary>
        UI_ParentCentre_Manager Centre()
        {
            var m = Wire(Make<UI_ParentCentre_Manager>(active: false));
            // The popup starts hidden so that only the manager's own start can show it.
            m.bindingPopWindow.SetActive(false);
            Wire(m.bindingPopWindow.AddComponent<UI_ParentCentre_Binding>());
            m.FeedBackObj = Wire(Child(m, "feedback", false).AddComponent<UI_ParentCenter_FeedBack>());
            m.gameObject.SetActive(true);
            Frames(1);
            return m;
        }

        [Theory]
        [InlineData(ToParentCenterType.None, false)]
        [InlineData(ToParentCenterType.ToBinding, true)]
        public void ThePhoneBindingPromptLandsOnTheBindingPopup(ToParentCenterType to, bool popup)
        {
            Global.pcEnum = to;
            var m = Centre();
            // Reset right after the manager starts, since it reads the value at start.
            Global.pcEnum = ToParentCenterType.None;
            Assert.Equal(popup, m.bindingPopWindow.activeSelf);
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(42, true)]
        public void FeedbackNamesTheAccountOnlyWhenOneIsBound(int serverUserId, bool bound)
        {
            var user = DataUserInfo.Instance.GetUserInfo();
            // 0 stands for no bound account; 42 is any nonzero id.
            user.ServerUserId = serverUserId;
            DataUserInfo.SetUserInfo(user);
            var m = Centre();
            m.FeedBackBt.onClick.Invoke();
            Assert.True(m.FeedBackObj.gameObject.activeSelf);
            // isBind follows whether ServerUserId is nonzero.
            Assert.Equal(bound, m.FeedBackObj.isBind);
        }
    }
}
