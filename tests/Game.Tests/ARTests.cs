/*
 * Drives the AR card flow end to end against a server. Scene builds the network window, the zip
 * checker, the server version list, the bookshelf, the AR panel with a camera, scene and card
 * object, and the lesson panel; each test calls it first and then fills the fields below. A scan
 * is played by setting the card object active, and a lost card by setting it inactive. Tests then
 * change Application.internetReachability or the static version list, and check the download
 * image, the network window, the lesson panel and the files written under dataDir.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host.SceneBuilder;

namespace Game.Tests
{
    public class ARTests : MainScene
    {
        /// <summary>
        /// Set by Scene; the tests read these to flip the card and check which panels are showing.
        /// </summary>
        UI_ARManager ar;
        ARAnimaManager cards;
        GameObject card;
        NetWorkWindow noNetwork;
        UI_WordManager lesson;

        /// <summary>The AR screen under the hub, the AR camera with the card of word 1 (seen once at load), and the lesson panel.</summary>
        void Scene()
        {
            UseServer();
            noNetwork = Wire(Make<NetWorkWindow>());
            // Hidden at the start, so a later assert that it is active shows the scan opened it.
            noNetwork.nwWindow.SetActive(false);
            Show(Wire(Make<CheckZipPackage>(active: false)));
            // The list is static, so it is cleared here; the wait below then sees this fetch and
            // not entries left by an earlier test.
            GetServerVersion.serverAssetBunldesVersionList.Clear();
            Make<GetServerVersion>();
            Assert.True(WaitFor(() => GetServerVersion.serverAssetBunldesVersionList.Count > 0));
            Show(Panel<UI_BookShelfItem>());
            cards = Wire(Make<ARAnimaManager>());
            ar = Panel<UI_ARManager>();
            Child(ar, "ARBG");
            // The card is named "1", and the first test expects word 1 to be downloaded under
            // word/word1 and versioned by GetWordResourseVersion(1).
            ar.arObj = Child(new GameObject("ARCamera").transform, "ARScene");
            card = Child(ar.arObj.transform, "1");
            Make<ARAnimaController>("CardModel", true, card.transform);
            lesson = Lesson();
            Show(ar);
            Frames(2);
            // Hidden after two frames, so each test's SetActive(true) counts as a fresh sighting.
            card.SetActive(false);
        }

        [Fact]
        public void AScannedCardDownloadsItsWordAndOpensTheLesson()
        {
            Scene();
            ar.Init();
            Assert.True(ar.arObj.activeInHierarchy);
            Assert.False(ar.mainObjs.activeSelf);
            card.SetActive(true);
            // Checked with no wait, so the download image must be shown in the same call that
            // activates the card.
            Assert.True(cards.imageDownload.activeSelf);
            Assert.True(WaitFor(() => lesson.gameObject.activeSelf, 10));
            Assert.Equal("一", lesson.text_Word.text);
            Assert.True(File.Exists(dataDir + "/word/word1/image/wordjiaguwen/1jg"));
            Assert.Equal("1", SystemUtil.GetWordResourseVersion(1));
            Assert.False(cards.imageDownload.activeSelf);
            Assert.True(Global.isHaveARCard);
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void WithoutNetworkAScannedCardShowsTheNetworkWindowAndNoLesson()
        {
            Scene();
            ar.Init();
            // Reachability is changed after Init, so only the scan runs offline.
            Application.internetReachability = NetworkReachability.NotReachable;
            card.SetActive(true);
            Frames(30);
            Assert.True(noNetwork.nwWindow.activeSelf);
            Assert.False(lesson.gameObject.activeSelf);
            // No word1 folder means nothing was downloaded or unzipped.
            Assert.False(Directory.Exists(dataDir + "/word/word1"));
        }

        /// <summary>A card scanned offline, or before the server's version list has come, drops its loading image and
        /// effect; scanned again once the network or the list is back, it opens its lesson.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ACardScannedOfflineOrBeforeTheVersionListOpensOnceItIsBack(bool offline)
        {
            Scene();
            ar.Init();
            var versions = GetServerVersion.serverAssetBunldesVersionList.ToArray();
            if (offline) Application.internetReachability = NetworkReachability.NotReachable;
            else GetServerVersion.serverAssetBunldesVersionList.Clear();
            card.SetActive(true);
            // The network window opens both when offline and when the version list is empty.
            Assert.True(noNetwork.nwWindow.activeSelf);
            Assert.False(cards.imageDownload.activeSelf);
            Assert.False(cards.cardEffect.activeSelf);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            if (!offline) GetServerVersion.serverAssetBunldesVersionList.AddRange(versions);
            // Hiding and then showing the card again counts as a second scan.
            card.SetActive(false);
            card.SetActive(true);
            Assert.True(WaitFor(() => lesson.gameObject.activeSelf, 10));
            Assert.Equal("一", lesson.text_Word.text);
        }

        [Fact]
        public void ACardLostBeforeItsWordArrivesOpensNoLesson()
        {
            Scene();
            ar.Init();
            card.SetActive(true);
            // The card is lost straight after the scan, before the word can arrive.
            card.SetActive(false);
            Assert.True(WaitFor(() => !cards.imageDownload.activeSelf, 10));
            Assert.False(lesson.gameObject.activeSelf);
            Assert.Null(cards.word);
        }
    }
}
