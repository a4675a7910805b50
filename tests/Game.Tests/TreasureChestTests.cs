using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host.SceneBuilder;

namespace Game.Tests
{
    /// <summary>A chest tapped in the level downloads its word, runs the lesson, then opens on a reward.</summary>
    public class TreasureChestTests : TreasureScene
    {
        readonly NetWorkWindow net;

        public TreasureChestTests()
        {
            net = Online();
            DataGameProgress.UpdatePlotpace(1);
            foreach (var item in DataItem.GetAllRandomItems()) Prefab("Common/Prefab/Item/" + item.id + "Item", typeof(BoxCollider), typeof(RewardItemController));
            Lesson();
        }

        /// <summary>The chest downloads the next word, the child takes its lesson (cards, one stroke, the song), the chest opens on an item.</summary>
        [Fact]
        public void ChestLessonLearnsTheWordThenGrantsAnItem()
        {
            Level();
            Loaded();
            var chest = Object.FindObjectOfType<ChestController>();
            Tap(chest);
            Assert.True(WaitFor(() => UI_WordManager.instance != null && UI_WordManager.instance.word != null, 10));
            var lesson = UI_WordManager.instance;
            Assert.Equal(1, lesson.word.id);
            Assert.True(Directory.Exists(dataDir + "/word/word1"));
            Learn(lesson);
            var before = DataItem.GetAllRandomItems().ToDictionary(p => p.id, p => Count(p.id));
            // The chest's roll, made as its closing frames end, falls on an item (eight in ten).
            int seed = 0;
            do Random.InitState(++seed); while (Random.Range(0, 10) >= 8);
            Random.InitState(seed);
            Assert.True(Until(() => !chest.gameObject.activeSelf));
            Assert.NotEqual("", ServiceWord.GetWordByID(1).learntime);
            Assert.Equal(before[lesson.word.rewarditemid] + 1, Count(lesson.word.rewarditemid));
            Assert.Contains(Global.listItems, i => i.itemSettlement == ItemSettlement.Word && i.id == 1);
            Assert.Equal(1, tm.LearnCount);
        }

        /// <summary>After the first chest's reward the player walks on to a second chest, which opens on its tap.</summary>
        [Fact]
        public void AfterAChestsRewardThePlayerWalksToTheNextChestAndOpensIt()
        {
            Level();
            Points(tm.transform.Find("ChestPoints"), "far", 1).GetChild(0).position = new Vector3(23, 0, 10);
            Loaded();
            var chests = Object.FindObjectsOfType<ChestController>();
            var first = chests.Single(c => c.transform.position.x < 10);
            var second = chests.Single(c => c != first);
            Tap(first);
            Assert.True(WaitFor(() => UI_WordManager.instance != null && UI_WordManager.instance.word != null, 10));
            Learn(UI_WordManager.instance);
            // The first chest's roll falls on an item, whose flight to the bag ends the reward.
            int seed = 0;
            do Random.InitState(++seed); while (Random.Range(0, 10) >= 8);
            Random.InitState(seed);
            Assert.True(Until(() => !first.gameObject.activeSelf));
            // The player's open clip ends (the engine's animation event); the child then holds a finger on the far chest.
            ld.SendMessage("JumpAnimaOver");
            Input.SetMouseButton(0, true);
            Assert.True(Until(() => { Input.SetMousePosition(cam.WorldToScreenPoint(second.transform.position)); return tm.IsInView(second.transform); }));
            Input.SetMouseButton(0, false);
            Frames(1);
            Tap(second);
            Assert.True(WaitFor(() => UI_WordManager.instance.word != null && UI_WordManager.instance.gameObject.activeSelf, 10));
            Assert.Equal(2, UI_WordManager.instance.word.id);
        }

        /// <summary>Without network a chest whose word is not on disk does not open; the network window shows.</summary>
        [Fact]
        public void ChestWithoutNetworkStaysShutAndShowsTheNetworkWindow()
        {
            Application.internetReachability = NetworkReachability.NotReachable;
            Level();
            Loaded();
            var chest = Object.FindObjectOfType<ChestController>();
            Tap(chest);
            Frames(5);
            Assert.True(net.nwWindow.activeSelf);
            Assert.False(Global.isOpenUI);
            Assert.False(UI_WordManager.instance.gameObject.activeSelf);
            Assert.True(chest.GetComponent<BoxCollider>().enabled);
        }

        /// <summary>The NPC's task (talk, the item found in a chest, the closing talk) earns its reward once.</summary>
        [Fact]
        public void NpcTaskItemFoundInAChestEarnsTheReward()
        {
            Level();
            var npc = Npc();
            Loaded();
            Tap(npc);
            Talk(2);
            Assert.False(Global.isOpenUI);
            Assert.Same(npc, NPCManager.instance.currentNPC);
            var chest = Object.FindObjectOfType<ChestController>();
            Tap(chest);
            Assert.True(WaitFor(() => UI_WordManager.instance != null && UI_WordManager.instance.word != null, 10));
            Learn(UI_WordManager.instance);
            // The chest's roll finds the NPC's item (one in two).
            int seed = 0;
            do Random.InitState(++seed); while (Random.Range(0, 100) > 50);
            Random.InitState(seed);
            Assert.True(Until(() => UI_TaskItemManager.instance.gameObject.activeSelf));
            Click(UI_TaskItemManager.instance.buttonClose);
            Talk(2);
            Assert.True(Until(() => UI_TaskRewardManager.instance.gameObject.activeSelf));
            Assert.Equal(1, Count(503));
            Assert.Single(DataUserNPCTask.GetUserNPCTaskByNPCID(1));
            Assert.Null(NPCManager.instance.currentNPC);
            Assert.Contains(Global.listItems, i => i.id == 503);
        }

        /// <summary>The NPC of the seeded tasks beside the player, with its voices, portraits and task items.</summary>
        NPCController Npc()
        {
            PrefabOf<UI_TaskTalkManager>("Treasure/Prefab/UI/TaskTalkUI").gameObject.AddComponent<Image>();
            PrefabOf<UI_TaskItemManager>("Treasure/Prefab/UI/TaskItemUI");
            PrefabOf<UI_TaskRewardManager>("Treasure/Prefab/UI/TaskReward");
            var m = NPCManager.instance;
            foreach (var name in new[] { "1N0", "1N1", "1N2" }) m.listHeads.Add(new Sprite { name = name });
            foreach (var name in new[] { "peach", "apple" })
            {
                m.listItems.Add(new Sprite { name = name });
                m.listItemPrefabs.Add(Prefab(null));
                m.listItemPrefabs.Last().name = name;
            }
            var npc = Build<NPCController>();
            npc.gameObject.AddComponent<Animator>();
            npc.npcid = 1;
            npc.transform.position = ld.transform.position;
            Add(npc, "bubble", typeof(NPCBubbleController));
            Add(npc, "TaskPostion");
            npc.listAudioTasks.AddRange(new[] { new AudioClip { name = "1N1" }, new AudioClip { name = "1N2" } });
            npc.listAudioRandoms.Add(new AudioClip());
            return On(npc);
        }

        /// <summary>Reads each line of the talk to its end and taps Next.</summary>
        static void Talk(int lines)
        {
            var talk = Object.FindObjectOfType<UI_TaskTalkManager>();
            for (int i = 0; i < lines; i++)
            {
                Assert.True(Until(() => talk.buttonNext.gameObject.activeSelf));
                Click(talk.buttonNext);
            }
            Assert.True(Until(() => !talk.gameObject.activeSelf));
        }

        static int Count(int id)
        {
            var p = DataUserProps.GetUserItemByprops_id(id, 1);
            return p == null ? 0 : p.Num;
        }

        /// <summary>The chest's panels: the opening frames, the lesson (cards, writing pad, song) and the word card reveal.</summary>
        static void Lesson()
        {
            var open = Prefab("Treasure/Prefab/UI/OpenUI", typeof(Image), typeof(UI_OpenWordUIController)).GetComponent<UI_OpenWordUIController>();
            open.spriteOpenWordArrs = new[] { new Sprite(), new Sprite() };
            LessonParts(Wire(Prefab("Treasure/Prefab/UI/WordUI", typeof(Canvas), typeof(UI_WordManager)).GetComponent<UI_WordManager>()));
            var magic = Wire(Prefab("Treasure/Prefab/UI/WordMagic", typeof(UI_WordMagicManager)).GetComponent<UI_WordMagicManager>());
            Add(magic, "card", typeof(Animation)).GetComponent<Animation>().clip = new AnimationClip();
            Prefab("word/word1/prefab/WordSongAnima/1Anima", typeof(Animation)).GetComponent<Animation>().clip = new AnimationClip();
            var shelf = Build<UI_BookShelfItem>();
            shelf.listItems.Add(25);
            On(shelf);
        }

        /// <summary>The lesson as a child takes it: the four cards, the one stroke of 一 left to right, the song to its end.</summary>
        static void Learn(UI_WordManager lesson)
        {
            Assert.True(Until(() => lesson.index == 9));
            foreach (var card in lesson.ui_word_1_RenArrs) card.GetComponent<Button>().onClick.Invoke();
            Assert.True(Until(() => lesson.index == 42));
            Input.SetMouseButton(0, true);
            foreach (var x in new[] { 810, 910, 1010, 1110 })
            {
                Input.SetMousePosition(new Vector2(x, 540));
                Frames(1);
            }
            Input.SetMouseButton(0, false);
            Assert.True(Until(() => !lesson.gameObject.activeSelf));
        }
    }
}
