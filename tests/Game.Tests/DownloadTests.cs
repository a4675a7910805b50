/*
 * Tests downloading and unpacking against a local server that is started before each test. The
 * cases are a word pack saved by DownLoadUtil and unzipped by ZipUtil, and a content pack fetched
 * when the hub's UI_ShenHuaManager button is pressed. Further cases cover a failed fetch, reads
 * through IOManager and the UpdateManager's file list. Hub builds the main hub with its
 * CheckUIDown loader wired to the UI_ShenHuaManager page and a CheckZipPackage popup. The tests
 * poll with WaitFor or Frames until the coroutines finish.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host.SceneBuilder;

namespace Game.Tests
{
    /// <summary>Downloads from the server stand-in, unzipping, content packs and the update list.</summary>
    public class DownloadTests : World
    {
        /// <summary>
        /// An empty behaviour that only hosts the download coroutine, since StartCoroutine needs a
        /// MonoBehaviour.
        /// </summary>
        class Runner : MonoBehaviour { }

        public DownloadTests()
        {
            UseServer();
        }

        /// <summary>The Main scene's hub with the pack loader and the myth page (awake, so it hid itself); the myth pictures are not on disk.</summary>
        UI_MainManager Hub(out UI_ShenHuaManager myths)
        {
            InstallDatabase();
            MakeAudio();
            Make<NetworkManager>();
            // Made inactive, wired, then activated, so its Awake runs with the wired fields
            // already set.
            Wire(Make<NetWorkWindow>(active: false)).gameObject.SetActive(true);
            Global.isOpenUI = Global.isOpenVerificationUI = Global.isDragDragon = false;
            XiaolongMainController.instance = Make<XiaolongMainController>(active: false);
            Make<Camera>("Main Camera").tag = "MainCamera";
            var hub = Make<UI_MainManager>(active: false);
            hub.gameObject.AddComponent<CanvasScaler>();
            Wire(hub).ClothRoomUI = Child(hub, "cloth", false).AddComponent<UI_ClothRoomNew>();
            var down = hub.CheckUIDown = Child(hub, "CheckUIDown", false).AddComponent<CheckUIDown>();
            Host.SceneBuilder.Wire(down);
            down.spriteArray = new Sprite[5];
            down.UI_ShenHuaManager = myths = Wire(Make<UI_ShenHuaManager>(active: false));
            myths.gameObject.SetActive(true);
            Host.SceneBuilder.Add<CheckZipPackage>("CheckZipPackage");
            // The hub is activated last, after every field it uses has been assigned.
            hub.gameObject.SetActive(true);
            Frames(1);
            return hub;
        }

        [Fact]
        public void AWordPackIsDownloadedAndUnpackedWithProgress()
        {
            bool? saved = null;
            // The callback also fires with partial progress; only the call at progress 1 records
            // the outcome, so saved stays null until the download ends.
            Make<Runner>().StartCoroutine(DownLoadUtil.DownloadAndSave(GlobalDownLoadZipPath.GetSingleWordZipUrl(7, "1"),
                GlobalDownLoadZipPath.ZipFliePath(), GlobalDownLoadZipPath.GetSingleWordZipName(7, "1"), (ok, p) => { if (p == 1) saved = ok; }));
            Assert.True(WaitFor(() => saved != null));
            Assert.True(saved);
            var steps = new List<float>();
            bool unzipped = false;
            ZipUtil.UnzipFile(GlobalDownLoadZipPath.GetSingleWordZipPath(7, "1"), GlobalDownLoadZipPath.GetWordUnZipPath(), null, (ok, p) => { steps.Add(p); unzipped = ok; });
            // Unzipping reports progress four times in quarters, ending at 1.
            Assert.Equal(new[] { 0.25f, 0.5f, 0.75f, 1f }, steps);
            Assert.True(unzipped && GlobalDownLoadZipPath.CheckWordIsDown(7));
            Assert.True(File.Exists(dataDir + "/word/word7/image/wordjiaguwen/7jg"));
        }

        [Fact]
        public void AMissingContentPackIsDownloadedUnpackedAndOpened()
        {
            UI_ShenHuaManager myths;
            var hub = Hub(out myths);
            hub.shengHuaUIbutton.onClick.Invoke();
            // This passes once the page is open and the loader has hidden itself again.
            Assert.True(WaitFor(() => myths.gameObject.activeSelf && !hub.CheckUIDown.gameObject.activeSelf));
            Assert.True(File.Exists(dataDir + "/shenhuaui/image/11view") && File.Exists(dataDir + "/shenhuaui/image/11word"));
            // The downloaded zip is deleted after it is unpacked.
            Assert.False(File.Exists(GlobalDownLoadZipPath.GetShenHuaUIZipPath()));
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void AFailedPackDownloadShowsTheErrorPopupAndGoesBackToTheRoom()
        {
            UI_ShenHuaManager myths;
            var hub = Hub(out myths);
            // Pointing ResourceUrl at a path the server lacks makes the pack request fail.
            GlobalSystem.ResourceUrl = Host.ServerSetting.BaseUrl + "gone";
            hub.shengHuaUIbutton.onClick.Invoke();
            Assert.True(WaitFor(() => CheckZipPackage.instance.gameObject.activeSelf));
            // On failure neither the loader nor the page stays open, the UI flag is cleared, the
            // camera is on again and no zip is left behind.
            Assert.False(hub.CheckUIDown.gameObject.activeSelf || myths.gameObject.activeSelf || Global.isOpenUI);
            Assert.True(Camera.main.enabled);
            Assert.False(File.Exists(GlobalDownLoadZipPath.GetShenHuaUIZipPath()));
        }

        [Fact]
        public void AFileOfTheDataFolderIsReadThroughTheLoader()
        {
            IOManager.Instance.WriteFileToDataPath("notes/a.txt", Encoding.UTF8.GetBytes("山水"));
            string text = null;
            // The read is asynchronous and hands the finished request to the callback, hence the
            // wait.
            IOManager.Instance.ReadFileFromDataPath("notes/a.txt", r => text = r.downloadHandler.text);
            Assert.True(WaitFor(() => text != null));
            Assert.Equal("山水", text);
        }

        [Fact]
        public void TwoOverlappingReadsEachReportTheirOwnFile()
        {
            IOManager.Instance.WriteFileToDataPath("notes/a.txt", Encoding.UTF8.GetBytes("山"));
            IOManager.Instance.WriteFileToDataPath("notes/b.txt", Encoding.UTF8.GetBytes("水"));
            string a = null, b = null;
            // Both reads start before either finishes, and each callback must still get its own
            // file's text.
            IOManager.Instance.ReadFileFromDataPath("notes/a.txt", r => a = r.downloadHandler.text);
            IOManager.Instance.ReadFileFromDataPath("notes/b.txt", r => b = r.downloadHandler.text);
            Assert.True(WaitFor(() => a != null && b != null));
            Assert.Equal("山", a);
            Assert.Equal("水", b);
        }

        [Fact]
        public void AnUpdateListWithOneChangedFileFetchesThatFileOnly()
        {
            string folder = dataDir + "/update/";
            bool done = false;
            // The first run fetches the whole list and calls back within the same call.
            Host.SceneBuilder.Add<UpdateManager>("UpdateManager").StartRun(() => done = true);
            Assert.True(done);
            // version.txt is changed locally to show that the second run leaves it as it is.
            File.WriteAllText(folder + "version.txt", "kept");
            File.WriteAllText(folder + "config/notice.txt", "old");
            // Replacing notice.txt's line in files.txt with one ending "0 0" makes it disagree
            // with the server's list, so only that file is fetched again.
            var list = File.ReadAllLines(folder + "files.txt").Select(l => l.StartsWith("config/notice.txt") ? "config/notice.txt 0 0" : l);
            File.WriteAllLines(folder + "files.txt", list.ToArray());
            done = false;
            var update = Host.SceneBuilder.Add<UpdateManager>("UpdateManager");
            update.StartRun(() => done = true);
            Frames(1);
            // After one frame the progress bar is shown and full.
            Assert.True(done && update.jindutiao.activeSelf);
            Assert.Equal(1, update.progressSlider.fillAmount);
            Assert.Equal("stand-in update file", File.ReadAllText(folder + "config/notice.txt"));
            Assert.Equal("kept", File.ReadAllText(folder + "version.txt"));
        }
    }
}
