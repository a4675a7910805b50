/*
 * Drives word lessons opened from the map and the bookshelf against a scene the constructor builds
 * afresh for each test (xUnit makes one instance per test): the network window, pack checker, sync
 * server, server version list, lesson panel, map, shelf, magic panel, reward panel and the song
 * prefab. Cards, Stroke, Trace and Learn push the lesson forward by polling UI_WordManager.index,
 * first to 9 when the cards are laid out, then to 42 at the writing pad, then past it. The tests
 * then check what was saved through ServiceWord and DataUserProps, the files under dataDir, the
 * panels left on screen, and that Debug.errors stayed empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host.SceneBuilder;

namespace Game.Tests
{
    /// <summary>
    /// A word opened from the map or the bookshelf downloads its pack, then runs its
    /// lesson (cards, writing, song) through UI_WordManager.
    /// </summary>
    public class WordLessonTests : MainScene
    {
        /// <summary>
        /// The lesson panel whose index the helpers poll and whose active state marks a lesson
        /// running.
        /// </summary>
        readonly UI_WordManager lesson;
        readonly MapManager map;
        readonly UI_BookShelfController shelf;
        readonly UI_BookShelfItem reward;
        /// <summary>
        /// Kept so the download tests can see whether its nwWindow came up.
        /// </summary>
        readonly NetWorkWindow net;

        public WordLessonTests()
        {
            net = Show(Wire(Make<NetWorkWindow>(active: false)));
            Show(Wire(Make<CheckZipPackage>(active: false)));
            Make<SyncServer>();
            // The version list is static and survives between tests, so it is fetched only while
            // still empty; the next line waits until it is filled.
            if (GetServerVersion.serverAssetBunldesVersionList.Count == 0) Make<GetServerVersion>();
            Assert.True(WaitFor(() => GetServerVersion.serverAssetBunldesVersionList.Count > 0));
            lesson = Lesson();
            map = Map();
            // The same shelf is set on the hub, which opens it, and kept here for the tests to
            // inspect.
            hub.BookShelfUI = shelf = Shelf();
            var magic = Panel<UI_WordMagicManager>();
            // The magic panel's card gets an Animation with an empty clip.
            Child(magic, "card").AddComponent<Animation>().clip = new AnimationClip();
            Show(magic);
            reward = Panel<UI_BookShelfItem>();
            // Item 12 is the reward the tests later find as one unit of props id 12.
            reward.listItems.Add(12);
            Show(reward);
            // The parent stays inactive so the registered song object never runs in the scene on
            // its own.
            var prefabs = new GameObject("prefabs");
            prefabs.SetActive(false);
            var song = Child(prefabs.transform, "1Anima");
            song.AddComponent<Animation>().clip = new AnimationClip();
            // Registered under word 1's song path, where the lesson's song step looks for it.
            Resources.Register("word/word1/prefab/WordSongAnima/1Anima", song);
            // Lets the objects built above run one frame before a test starts.
            Frames(1);
        }

        /// <summary>The word map: three stages with their mascot and camera, stage 1 holding a tile per seeded word.</summary>
        MapManager Map()
        {
            var m = Panel<MapManager>();
            m.mapUI = Child(hub, "MapUI");
            Child(Child(m.mapUI.transform, "WordUIProgress").AddComponent<Image>(), "fill").AddComponent<Image>();
            m.mapToggle = Make<MapToggle>("toggles", true, m.transform);
            // Three stages, each with its map object, mascot transform and MapMove, filled by
            // index in the loop below.
            m.mapArray = new GameObject[3];
            m.xiaolongTransform = new Transform[3];
            m.mapMove = new MapMove[3];
            for (int i = 0; i < 3; i++)
            {
                m.mapArray[i] = Child(m, "Map" + i);
                m.xiaolongTransform[i] = Child(m.mapArray[i].transform, "xiaolong").transform;
                m.mapMove[i] = Wire(Make<MapMove>("move" + i, true, m.transform));
            }
            // One Toggle per stage, each named after its stage's map object.
            m.mapToggle.mapToggle = m.mapArray.Select(g => Child(m.mapToggle, g.name).AddComponent<Toggle>()).ToArray();
            // Stage 1's word tiles hang under the first map so they show with it.
            m.WordParent1.SetParent(m.mapArray[0].transform, false);
            // Twenty-one tiles, one per seeded word, the same count the bookshelf test expects.
            for (int i = 0; i < 21; i++)
            {
                var item = Wire(Make<WordItem>("word" + i, true, m.WordParent1));
                Child(item, "text").AddComponent<TextMesh>();
                item.uiFollowObject = item.gameObject.AddComponent<UIFollowObject>();
            }
            return Show(m);
        }

        /// <summary>The bookshelf: a scroll view whose content holds the word buttons, and a toggle per stage.</summary>
        UI_BookShelfController Shelf()
        {
            var s = Panel<UI_BookShelfController>();
            // Builds the scroll, view and content chain under the shelf's parent.
            Child(Child(Child(s.parent, "scroll").transform, "view").transform, "content");
            // Toggles named 1 to 3, one per stage, so listToggles[1] is stage 2.
            for (int i = 1; i <= 3; i++) s.listToggles.Add(Child(s, i.ToString()).AddComponent<Toggle>());
            // The word button prefab carries its word Text and a child Button, which the tests
            // invoke through GetComponentInChildren.
            var button = Prefab<UI_BookShelfWord>("WordButton");
            button.gameObject.AddComponent<Image>();
            Child(button, "word").AddComponent<Text>();
            Child(button, "button").AddComponent<Button>();
            s.bookshelfWordButton = button.gameObject;
            return Show(s);
        }

        /// <summary>Taps the four cards once they are laid out; the lesson then waits on the writing pad.</summary>
        void Cards()
        {
            // Index 9 is reached once the four cards are laid out; tapping earlier would not be
            // checked against this point.
            Assert.True(Engine.StepUntil(() => lesson.index == 9));
            foreach (var card in lesson.ui_word_1_RenArrs) card.GetComponent<Button>().onClick.Invoke();
            // After the four taps the lesson waits at index 42, the writing pad.
            Assert.True(Engine.StepUntil(() => lesson.index == 42));
        }

        /// <summary>The cards, the one stroke of 一 (left to right through its four points), then the song to its end.</summary>
        void Learn()
        {
            Cards();
            // 一 is one left-to-right stroke through x 810, 910, 1010 and 1110 on the middle line.
            Stroke(810, 910, 1010, 1110);
            // The accepted stroke moves the lesson past 42 into the song, which then runs until
            // the panel closes.
            Assert.True(Engine.StepUntil(() => lesson.index > 42, 5));
            Assert.True(Engine.StepUntil(() => !lesson.gameObject.activeSelf));
        }

        /// <summary>A drag along the screen's middle line: pressed at the first x, moved a frame at a time through the rest, released.</summary>
        static void Stroke(params float[] xs)
        {
            // Each x is held for one frame while the button is down, so the pad samples every
            // point; two frames after release give the lesson time to judge the stroke.
            Input.SetMouseButton(0, true);
            foreach (var x in xs)
            {
                Input.SetMousePosition(new Vector2(x, 540));
                Frames(1);
            }
            Input.SetMouseButton(0, false);
            Frames(2);
        }

        /// <summary>A drag along a stroke's guide on the pad (centred on the screen), a frame every 10 units.</summary>
        static void Trace(List<Vector2> guide)
        {
            // Guide points are relative to the pad's centre, so each is offset by (960, 540)
            // before it becomes a mouse position.
            var at = guide[0];
            Input.SetMouseButton(0, true);
            Input.SetMousePosition(new Vector2(960, 540) + at);
            Frames(1);
            foreach (var point in guide)
                while (at != point)
                {
                    // MoveTowards steps at most 10 units and lands on the target once within
                    // reach, so the loop ends; from (0,0) to (25,0) it visits 10, 20 and 25 over
                    // three frames.
                    Input.SetMousePosition(new Vector2(960, 540) + (at = Vector2.MoveTowards(at, point, 10)));
                    Frames(1);
                }
            Input.SetMouseButton(0, false);
            Frames(2);
        }

        [Fact]
        public void AWordLearnedOnTheMapIsSavedUnlocksTheNextAndGivesAReward()
        {
            hub.wordUIbutton.onClick.Invoke();
            Assert.True(map.mapUI.activeSelf);
            var items = map.wordItems_list1;
            // Word 1 starts with its download icon and word 2 locked.
            Assert.True(items[0].imageDownload.activeSelf);
            Assert.True(items[1].imageLock.activeSelf);
            Tap(items[0]);
            Assert.True(WaitFor(() => lesson.gameObject.activeSelf, 10));
            // This file on disk shows the pack for word 1 was fetched and unpacked.
            Assert.True(File.Exists(dataDir + "/word/word1/image/wordjiaguwen/1jg"));
            Learn();
            Assert.True(Engine.StepUntil(() => reward.gameObject.activeSelf));
            var word = ServiceWord.GetWordsByPackageid(1)[0];
            // Learning writes both a learn time and a review time for the word.
            Assert.NotEqual("", word.learntime);
            Assert.NotEqual("", word.reviewtime);
            // Learning word 1 unlocks word 2 and raises the map's learned count to 1.
            Assert.False(items[1].imageLock.activeSelf);
            Assert.Equal("1", map.learnCountText.text);
            Assert.Equal(1, DataUserProps.GetUserItemByprops_id(12, 1).Num);
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void ALearnedWordIsDownloadedAndReviewedFromTheBookshelf()
        {
            // Word 1 marked learned beforehand, so its shelf button shows the review badge.
            ServiceWord.ModifyWordLearntime(1);
            Tap(Room(ModelTypeFunctionExtend.BookShelf));
            var words = shelf.list_BookShelfWordsPage;
            Assert.Equal(21, words.Count);
            Assert.True(words[0].objDownload.activeSelf);
            Assert.True(words[0].imageReview.gameObject.activeSelf);
            Assert.True(words[1].imageLock.gameObject.activeSelf);
            var open = words[0].GetComponentInChildren<Button>();
            // The first click only downloads the pack, which hides the download icon; the second
            // click opens the lesson.
            open.onClick.Invoke();
            Assert.True(WaitFor(() => !words[0].objDownload.activeSelf, 10));
            open.onClick.Invoke();
            Assert.True(lesson.gameObject.activeSelf);
            // The flag is set while a shelf review runs and cleared once it ends.
            Assert.True(Global.isOpenFuxiUI);
            Learn();
            Assert.False(Global.isOpenFuxiUI);
            Assert.True(shelf.gameObject.activeSelf);
            Assert.Empty(Debug.errors);
        }

        /// <summary>A review taken from the shelf (its pack on disk) saves the review time, clears the badge and gives the reward.</summary>
        [Fact]
        public void AReviewFromTheShelfIsSavedClearsItsBadgeAndGivesTheReward()
        {
            ServiceWord.ModifyWordLearntime(1);
            // The folder and a written resource version put the pack on disk without a download.
            Directory.CreateDirectory(dataDir + "/word/word1");
            SystemUtil.WriteWordResourseVersion(1, GetServerVersion.GetResourseVersion(1, 2));
            hub.GotoBookshelf();
            var word = shelf.list_BookShelfWordsPage[0];
            Assert.True(word.imageReview.gameObject.activeSelf);
            word.GetComponentInChildren<Button>().onClick.Invoke();
            Learn();
            // A review fills in the review time and clears the badge on the same button.
            Assert.NotEqual("", ServiceWord.GetWordByID(1).reviewtime);
            Assert.False(word.imageReview.gameObject.activeSelf);
            Assert.True(Engine.StepUntil(() => reward.gameObject.activeSelf));
            Assert.Equal(1, DataUserProps.GetUserItemByprops_id(12, 1).Num);
            Assert.Empty(Debug.errors);
        }

        /// <summary>A shelf review after a map lesson in the same session leaves the word's learn time as the map saved it.</summary>
        [Fact]
        public void AShelfReviewAfterAMapLessonKeepsTheLearnTime()
        {
            hub.GotoMap();
            Tap(map.wordItems_list1[0]);
            Assert.True(WaitFor(() => lesson.gameObject.activeSelf, 10));
            Learn();
            // Kept to compare after the shelf review, which must not overwrite it.
            string learned = ServiceWord.GetWordByID(1).learntime;
            map.closeButton.onClick.Invoke();
            hub.GotoBookshelf();
            // A second on, so a learn time written again would differ.
            while (System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") == learned) System.Threading.Thread.Sleep(50);
            shelf.list_BookShelfWordsPage[0].GetComponentInChildren<Button>().onClick.Invoke();
            Learn();
            Assert.Equal(learned, ServiceWord.GetWordByID(1).learntime);
            Assert.Empty(Debug.errors);
        }

        /// <summary>A word added to stage 1 gets a new button built while the shelf is hidden; it shows its word.</summary>
        [Fact]
        public void AShelfButtonBuiltWhileTheShelfIsHiddenShowsItsWord()
        {
            // Adds 月 as word 22 of package 1 while the shelf is still hidden.
            SQLiteManager.Instance.ToDatabase("insert into words(id,word,pinyin,bihuaid,rewarditemid,packageid,sort) values(22,'月','yuè',4,-1,1,22)");
            Assert.False(shelf.gameObject.activeSelf);
            hub.GotoBookshelf();
            var words = shelf.list_BookShelfWordsPage;
            // The shelf now has one button more than the 21 seeded words, and the new last button
            // shows 月.
            Assert.Equal(22, words.Count);
            Assert.Equal("月", words[21].GetComponentInChildren<Text>().text);
            Assert.Empty(Debug.errors);
        }

        /// <summary>With one word moved to stage 2, switching to it leaves only that word's button on the page.</summary>
        [Fact]
        public void SwitchingToAStageWithFewerWordsHidesTheLeftoverButtons()
        {
            // Sort 81 moves word 21 into stage 2, whose page covers 81-160, leaving 20 words in
            // stage 1.
            SQLiteManager.Instance.ToDatabase("update words set sort=81 where id=21");
            hub.GotoBookshelf();
            var words = shelf.list_BookShelfWordsPage;
            Assert.Equal(20, words.Count(w => w.gameObject.activeSelf));
            shelf.listToggles[1].isOn = true;
            Assert.True(shelf.parent.gameObject.activeSelf);
            Assert.True(words[0].gameObject.activeSelf);
            // The one button reused for stage 2 shows word 21, and every other button is hidden.
            Assert.Equal("牛", words[0].GetComponentInChildren<Text>().text);
            Assert.All(words.Skip(1), w => Assert.False(w.gameObject.activeSelf));
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void AStrokeStartedElsewhereSkippingAPointOrRunningPastItsEndIsNotAccepted()
        {
            Directory.CreateDirectory(dataDir + "/word/word1");
            hub.GotoMap();
            Tap(map.wordItems_list1[0]);
            Cards();
            // Three strokes that must all fail: one starts at 700 before the first point, one
            // jumps from 810 to 1110 skipping two points, one runs past the end to 1190.
            Stroke(700, 810, 910, 1010, 1110);
            Stroke(810, 1110);
            Stroke(810, 910, 1010, 1110, 1190);
            Frames(5);
            // The lesson stays at the writing pad after the three bad strokes.
            Assert.Equal(42, lesson.index);
            Stroke(810, 910, 1010, 1110);
            Assert.True(Engine.StepUntil(() => lesson.index > 42, 5));
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void EachStrokeOfTwoTracedAlongItsGuideIsAccepted()
        {
            // Word 1 learned so word 2 is unlocked on the map.
            ServiceWord.ModifyWordLearntime(1);
            Directory.CreateDirectory(dataDir + "/word/word2");
            hub.GotoMap();
            Tap(map.wordItems_list1[1]);
            Cards();
            List<int> types;
            // Each stroke's guide comes from word 2's writing data and is traced in order, one
            // drag per stroke.
            foreach (var guide in JsonUtil.GetWordXieData(2, out types)) Trace(guide);
            Assert.True(Engine.StepUntil(() => lesson.index > 42, 5));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void WithoutNetworkOrServerVersionsAWordIsNotDownloaded(bool offline)
        {
            // Either no network or an empty server version list must stop the download the same
            // way.
            if (offline) Application.internetReachability = NetworkReachability.NotReachable;
            else GetServerVersion.serverAssetBunldesVersionList.Clear();
            hub.GotoMap();
            Tap(map.wordItems_list1[0]);
            Frames(30);
            // The network window appears, no pack folder is made and no lesson opens.
            Assert.True(net.nwWindow.activeSelf);
            Assert.False(Directory.Exists(dataDir + "/word/word1"));
            Assert.False(lesson.gameObject.activeSelf);
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void ALockedWordOrAnEmptyStageOpensNoLesson()
        {
            hub.GotoMap();
            // Tapping the locked second tile on the map opens nothing.
            Tap(map.wordItems_list1[1]);
            map.closeButton.onClick.Invoke();
            hub.GotoBookshelf();
            // On the shelf the locked word shows its hint with 二 and a close button instead of a
            // lesson.
            shelf.list_BookShelfWordsPage[1].GetComponentInChildren<Button>().onClick.Invoke();
            Assert.Equal("二", shelf.text_HintWord.text);
            Assert.True(shelf.button_HintClose.gameObject.activeSelf);
            // Stage 2 has no words here, so its page label reads 81-160, the empty hint shows and
            // the button parent is hidden.
            shelf.listToggles[1].isOn = true;
            Assert.Equal("81-160", shelf.text_PageWordCount.text);
            Assert.True(shelf.ImageHint.activeSelf);
            Assert.False(shelf.parent.gameObject.activeSelf);
            Frames(30);
            Assert.False(lesson.gameObject.activeSelf);
            Assert.Empty(Debug.errors);
        }
    }
}
