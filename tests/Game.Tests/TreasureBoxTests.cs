using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>J25: the unknown box, shown after ten words, downloads a learned word and opens its three rounds.</summary>
    public class TreasureBoxTests : TreasureScene
    {
        readonly NetWorkWindow net;
        readonly UnKnownBoxController box;

        public TreasureBoxTests()
        {
            net = Online();
            for (int id = 1; id <= 8; id++) ServiceWord.ModifyWordLearntime(id);
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(dataDir, "Braravo.db")))
            {
                db.Open();
                var learn = db.CreateCommand();
                learn.CommandText = "insert into words(id,word,pinyin,bihuaid,learntime,rewarditemid,packageid,sort) values(1001,'字','zì',1,@t,-1,2,1001),(1002,'字','zì',1,@t,-1,2,1002)";
                learn.Parameters.AddWithValue("@t", "2024-01-01");
                learn.ExecuteNonQuery();
            }
            DataGameProgress.UpdatePlotpace(1);
            DataGameProgress.UpdateUnknownCount(1);
            Rounds();
            Level();
            Loaded();
            box = Object.FindObjectOfType<UnKnownBoxController>();
        }

        /// <summary>J25: the tapped box downloads its word, the jigsaw of round one leads to round two; closing lets the box roam again.</summary>
        [Fact]
        public void BoxDownloadsItsWordAndPlaysItsRounds()
        {
            Tap(box);
            var ui = (UI_UnknownBoxManager)null;
            Assert.True(WaitFor(() => (ui = Object.FindObjectOfType<UI_UnknownBoxManager>()) != null && ui.ui_First.gameObject.activeSelf, 10));
            Assert.Contains(ServiceWord.GetWordsByPackageid(1), w => w.word == ui.ui_First.TextWord.text);
            int id = int.Parse(Path.GetFileName(Directory.GetDirectories(dataDir + "/word").Single()).Substring(4));
            Assert.NotEqual("", SystemUtil.GetWordResourseVersion(id));
            Click(ui.ui_First.buttonBeginGame);
            foreach (var piece in ui.ui_First.ui_jigsaws)
            {
                var slot = ui.ui_First.transformParentPostions.Find(piece.rightID.ToString());
                piece.OnPointerDown(null);
                Input.SetMousePosition(Input.mousePosition + slot.position - piece.transform.position);
                Frames(1);
                piece.OnPointerUp(null);
                Assert.True(piece.isDone);
            }
            Assert.True(Until(() => ui.ui_Two.gameObject.activeSelf));
            Assert.False(ui.ui_First.gameObject.activeSelf);
            Click(ui.buttonClose);
            Assert.False(ui.gameObject.activeSelf);
            Assert.False(Global.isOpenUI);
            Assert.True(box.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled);
        }

        /// <summary>J25: without network the box does not open; the network window shows and the box can be tapped again.</summary>
        [Fact]
        public void BoxWithoutNetworkStaysShut()
        {
            Application.internetReachability = NetworkReachability.NotReachable;
            Tap(box);
            Frames(5);
            Assert.True(net.nwWindow.activeSelf);
            Assert.Null(Object.FindObjectOfType<UI_UnknownBoxManager>());
            Assert.False(Global.isOpenUI);
        }

        /// <summary>The box's panel: round one's four jigsaw pieces and their numbered slots, round two's hammer and rings, round three.</summary>
        static void Rounds()
        {
            var m = PrefabOf<UI_UnknownBoxManager>("Treasure/Prefab/UI/UnknownBox");
            var first = m.ui_First;
            first.gameObject.AddComponent<Image>();
            first.transformParentPintus.SetParent(Child(first, "game").transform);
            for (int i = 0; i < 4; i++)
            {
                Child(first.transformParentPostions, i.ToString()).transform.localPosition = new Vector3(200 * i - 300, 0);
                var piece = Add(first.transformParentPintus, "piece" + i, typeof(Image));
                piece.transform.localPosition = new Vector3(200 * i - 300, -300);
                Add(Add(piece.transform, "back").transform, "word", typeof(Text));
                piece.AddComponent<UI_JigsawDragController>();
            }
            var two = m.ui_Two;
            two.ui_Hammer.gameObject.AddComponent<Image>();
            Child(two.ui_Hammer, "head");
            two.ui_disk.spriteRights = new[] { new Sprite(), new Sprite(), new Sprite() };
            for (int i = 0; i < 3; i++) Add(Add(Add(two.ui_disk, "ring" + i, typeof(Image)).transform, "frame").transform, "word", typeof(Image));
        }
    }
}
