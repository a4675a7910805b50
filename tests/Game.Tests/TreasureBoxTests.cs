/*
 * Tests the unknown box in a treasure level by tapping it and playing its panel as a child would.
 * The constructor goes online, marks words 1 to 10 as learnt, sets plot pace and the unknown count
 * to 1, registers the panel prefab, then builds the level and waits until it has spawned. Each
 * test then taps the box directly or through Open, which waits for the download and round one. The
 * `net` and `box` fields are shared by the tests, and Rounds gives the panel the children its
 * three rounds look up.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The unknown box, shown after ten words, downloads a learned word and opens its three rounds.</summary>
    public class TreasureBoxTests : TreasureScene
    {
        /// <summary>
        /// The network window from Online; only the no-network test checks it.
        /// </summary>
        readonly NetWorkWindow net;
        readonly UnKnownBoxController box;

        public TreasureBoxTests()
        {
            net = Online();
            for (int id = 1; id <= 10; id++) ServiceWord.ModifyWordLearntime(id);
            DataGameProgress.UpdatePlotpace(1);
            // One box pending; after a win the count drops back to 0.
            DataGameProgress.UpdateUnknownCount(1);
            // The panel prefab is registered before the level is built, so it exists before any
            // tap.
            Rounds();
            Level();
            Loaded();
            box = Object.FindObjectOfType<UnKnownBoxController>();
        }

        /// <summary>The tapped box downloads its word; the jigsaw, the ice door and rings, and three right spells win it; it frees three animals.</summary>
        [Fact]
        public void BoxWonInThreeRoundsFreesThreeAnimals()
        {
            var ui = Open();
            // The download leaves exactly one folder under word, named "word" plus the id;
            // `Single` fails if there are more, and Substring(4) turns "word7" into 7.
            int id = int.Parse(Path.GetFileName(Directory.GetDirectories(dataDir + "/word").Single()).Substring(4));
            Assert.NotEqual("", SystemUtil.GetWordResourseVersion(id));
            Assert.Contains(ServiceWord.GetWordsByPackageid(1), w => w.word == ui.ui_First.TextWord.text);
            Click(ui.ui_First.buttonBeginGame);
            foreach (var piece in ui.ui_First.ui_jigsaws)
            {
                // The slot named after the piece's rightID; Rounds creates slots "0" to "3".
                var slot = ui.ui_First.transformParentPostions.Find(piece.rightID.ToString());
                piece.OnPointerDown(null);
                // Moves the pointer by the offset from the piece to its slot, so the next frame's
                // drag ends over the slot.
                Input.SetMousePosition(Input.mousePosition + slot.position - piece.transform.position);
                Frames(1);
                piece.OnPointerUp(null);
                Assert.True(piece.isDone);
            }
            var two = ui.ui_Two;
            Assert.True(Until(() => two.gameObject.activeSelf));
            Click(two.buttonStart);
            two.ui_Hammer.OnPointerDown(null);
            two.ui_Hammer.OnPointerUp(null);
            Click(two.iceDoorButton);
            Frames(40);
            // Rounds sizes the rings 600, 400 and 200 wide. A point 250 from the centre is inside
            // ring 0's radius of 300 but outside ring 1's radius of 200. A point 150 away is
            // inside ring 1 but outside ring 2's radius of 100. Ring 2 is never turned.
            Turn(two.ui_disk, 0, 250);
            Turn(two.ui_disk, 1, 150);
            var three = ui.ui_Three;
            Assert.True(Until(() => three.gameObject.activeSelf));
            // The animal count is taken before the win, so the three freed animals can be checked
            // against it.
            int animals = Object.FindObjectsOfType<AnimalController>().Length;
            for (int i = 0; i < 3; i++)
            {
                // Each new question is awaited through the first spell's button becoming enabled
                // again.
                Assert.True(Until(() => three.ui_Magics[0].buttonCheck.enabled));
                // `Single` fails unless exactly one spell shows the weakness word.
                Click(three.ui_Magics.Single(m => m.textWord.text == three.text_WeaknessWord.text).buttonCheck);
            }
            Assert.True(Until(() => UI_GameWin.instance.gameObject.activeSelf));
            Assert.True(UI_GameWin.instance.boxWin.activeSelf);
            Assert.Equal(0, DataGameProgress.GetGameProgress().nowunknownboxcount);
            Click(UI_GameWin.instance.buttonClose);
            Assert.True(Until(() => Object.FindObjectsOfType<AnimalController>().Length == animals + 3));
            Assert.False(box.gameObject.activeSelf);
            Assert.False(Global.isOpenUI);
        }

        /// <summary>The box closed before its rounds are done roams again.</summary>
        [Fact]
        public void BoxClosedEarlyRoamsAgain()
        {
            var ui = Open();
            Click(ui.buttonClose);
            Assert.False(ui.gameObject.activeSelf);
            Assert.False(Global.isOpenUI);
            // The agent being enabled again shows the box has gone back to roaming.
            Assert.True(box.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled);
            Assert.True(box.gameObject.activeSelf);
        }

        /// <summary>A box whose words are already downloaded and up to date opens its panel without a download.</summary>
        [Fact]
        public void BoxWithItsWordAlreadyDownloadedOpens()
        {
            // Creates folders word1 to word10 and records each server version, so the tap finds
            // every word present and current.
            for (int id = 1; id <= 10; id++)
            {
                Directory.CreateDirectory(dataDir + "/word/word" + id);
                SystemUtil.WriteWordResourseVersion(id, GetServerVersion.GetResourseVersion(id, 2));
            }
            var ui = Open();
            Assert.Contains(ServiceWord.GetWordsByPackageid(1), w => w.word == ui.ui_First.TextWord.text);
            Assert.True(Global.isOpenUI);
        }

        /// <summary>The box closed while its first fog is still coming in does not start round one.</summary>
        [Fact]
        public void BoxClosedDuringItsFirstFogLeavesRoundOneUnstarted()
        {
            // Taps directly, since Open would wait for round one, which this test expects never to
            // show.
            Tap(box);
            UI_UnknownBoxManager ui = null;
            Assert.True(WaitFor(() => (ui = Object.FindObjectOfType<UI_UnknownBoxManager>()) != null, 10));
            // The panel exists but round one is still hidden.
            Assert.False(ui.ui_First.gameObject.activeSelf);
            Click(ui.buttonClose);
            // Gives the fog any frames it needs, so a late start of round one would show up in the
            // checks below.
            Frames(100);
            Assert.False(ui.gameObject.activeSelf);
            Assert.False(ui.ui_First.gameObject.activeSelf);
            Assert.False(Global.isOpenUI);
        }

        /// <summary>Without network the box does not open; the network window shows and the box can be tapped again.</summary>
        [Fact]
        public void BoxWithoutNetworkStaysShut()
        {
            // Reachability is cut before the tap, so the box's network check fails.
            Application.internetReachability = NetworkReachability.NotReachable;
            Tap(box);
            Frames(5);
            Assert.True(net.nwWindow.activeSelf);
            Assert.Null(Object.FindObjectOfType<UI_UnknownBoxManager>());
            Assert.False(Global.isOpenUI);
        }

        /// <summary>Taps the box and waits for its download and the first round.</summary>
        UI_UnknownBoxManager Open()
        {
            Tap(box);
            UI_UnknownBoxManager ui = null;
            // Waits for both the panel and its first round. The assignment inside the lambda hands
            // the found panel out to the caller.
            Assert.True(WaitFor(() => (ui = Object.FindObjectOfType<UI_UnknownBoxManager>()) != null && ui.ui_First.gameObject.activeSelf, 10));
            return ui;
        }

        /// <summary>Drags round a ring of the disk (at that distance from its centre) until it locks upright.</summary>
        static void Turn(UI_DiskController disk, int ring, float distance)
        {
            // The press lands `distance` right of and 10 above the disk centre, and the distance
            // decides which ring it picks.
            Input.SetMousePosition(disk.transform.position + new Vector3(distance, 10));
            disk.OnPointerDown(null);
            Assert.True(Until(() =>
            {
                // Each frame moves the pointer one pixel right until the ring shows its right
                // sprite, for up to 60 frames.
                Input.SetMousePosition(Input.mousePosition + Vector3.right);
                return disk.imageHuans[ring].sprite == disk.spriteRights[ring];
            }, 60));
            disk.OnPointerUp(null);
        }

        /// <summary>The box's panel: round one's jigsaw pieces and numbered slots, round two's hammer and rings, round three's spells and health bars.</summary>
        static void Rounds()
        {
            // Fills in the registered panel prefab with the children its three rounds need.
            var m = PrefabOf<UI_UnknownBoxManager>("Treasure/Prefab/UI/UnknownBox");
            var first = m.ui_First;
            first.gameObject.AddComponent<Image>();
            // The pieces are moved under the round's "game" child.
            first.transformParentPintus.SetParent(Child(first, "game").transform);
            for (int i = 0; i < 4; i++)
            {
                // Slots and pieces share x = 200·i − 300, giving −300, −100, 100 and 300; the
                // pieces sit 300 lower, at y = −300.
                Child(first.transformParentPostions, i.ToString()).transform.localPosition = new Vector3(200 * i - 300, 0);
                var piece = Add(first.transformParentPintus, "piece" + i, typeof(Image));
                piece.transform.localPosition = new Vector3(200 * i - 300, -300);
                Add(Add(piece.transform, "back").transform, "word", typeof(Text));
                piece.AddComponent<UI_JigsawDragController>();
            }
            var two = m.ui_Two;
            two.ui_Hammer.gameObject.AddComponent<Image>();
            Child(two.ui_Hammer, "head");
            // One right sprite per ring, the sprite a ring shows when it locks.
            two.ui_disk.spriteRights = new[] { new Sprite(), new Sprite(), new Sprite() };
            for (int i = 0; i < 3; i++)
            {
                var ring = Add(two.ui_disk, "ring" + i, typeof(Image));
                ((RectTransform)ring.transform).sizeDelta = Vector2.one * (600 - 200 * i);
                Add(Add(ring.transform, "frame").transform, "word", typeof(Image));
            }
            var three = m.ui_Three;
            three.rect_HundunHP.sizeDelta = three.rect_DragonHP.sizeDelta = new Vector2(300, 20);
            three.transform_Dragon.localPosition = new Vector3(-500, 0);
            three.transform_Hundun.localPosition = new Vector3(500, 0);
            // Four spells replace the empty array that wiring gave.
            three.ui_Magics = new UI_MagicWordController[4];
            for (int i = 0; i < 4; i++)
            {
                var magic = Add(three, "magic" + i, typeof(Button));
                magic.transform.localPosition = new Vector3(200 * i - 300, -200);
                Add(magic.transform, "word", typeof(Text));
                three.ui_Magics[i] = magic.AddComponent<UI_MagicWordController>();
            }
        }
    }
}
