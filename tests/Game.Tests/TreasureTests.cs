using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The treasure level and what its chests, stones, bridges and story do.</summary>
    public class TreasureTests : TreasureScene
    {
        /// <summary>The level spawns its bridges, chest, animals and boxes from the saved progress.</summary>
        [Fact]
        public void LevelSpawnsBridgesChestsAnimalsAndBoxes()
        {
            DataGameProgress.UpdatePlotpace(1);
            Level();
            Loaded();
            Assert.Equal(2, DataObstacle.GetObstacle(1, 1).Count);
            var qiaos = Object.FindObjectsOfType<QiaoController>();
            Assert.Equal(2, qiaos.Length);
            Assert.All(qiaos, q => Assert.True(q.qiaoWell.activeSelf));
            var chest = Object.FindObjectOfType<ChestController>();
            Assert.Equal(new Vector3(3, 0, 10), chest.transform.position);
            Assert.True(chest.obj_Baoxiangguai.activeSelf);
            Assert.NotNull(Object.FindObjectOfType<QiongqiController>());
            Assert.NotNull(Object.FindObjectOfType<JiController>());
            Assert.Null(Object.FindObjectOfType<UnKnownBoxController>());
            Assert.Equal(new Vector2(3, 10), new Vector2(ld.transform.position.x, ld.transform.position.z));
        }

        /// <summary>Each fifth word a chest gives adds an animal to the island, each tenth an unknown box.</summary>
        [Fact]
        public void EveryFifthWordBringsAnAnimalAndEveryTenthABox()
        {
            DataGameProgress.UpdatePlotpace(1);
            for (int id = 1; id <= 4; id++) ServiceWord.ModifyWordLearntime(id);
            Level();
            Loaded();
            int animals = DataUserAnimal.GetUserAnimalList(1).Count;
            for (int word = 5; word <= 10; word++) tm.UpdateChestStatus();
            Assert.Equal(animals + 2, DataUserAnimal.GetUserAnimalList(1).Count);
            Assert.Equal(1, DataGameProgress.GetGameProgress().nowunknownboxcount);
            Assert.Equal(10, tm.LearnCount);
        }

        /// <summary>A chest tapped when a review falls due (every fourth word) calls Hundun, who turns the chests to stone.</summary>
        [Fact]
        public void ChestTappedWhenAReviewIsDueTurnsToStone()
        {
            DataGameProgress.UpdatePlotpace(1);
            for (int id = 1; id <= 8; id++) ServiceWord.ModifyWordLearntime(id);
            PlotUI();
            Level();
            Loaded();
            var chest = Object.FindObjectOfType<ChestController>();
            Tap(chest);
            Assert.True(DataGameProgress.GetGameProgress().isneedreview);
            Assert.True(Until(() => chest.GetComponentInChildren<StoneController>(true).gameObject.activeSelf));
            Assert.False(chest.obj_Baoxiangguai.activeSelf);
            Assert.Null(Object.FindObjectOfType<UI_OpenWordUIController>());
            Assert.True(Until(() => Object.FindObjectOfType<UI_PlotManager>() != null));
        }

        /// <summary>With twenty seeded words learned a tapped chest shows the phone-binding prompt and stays shut.</summary>
        [Fact]
        public void ChestTappedAfterTwentyWordsShowsThePhonePrompt()
        {
            DataGameProgress.UpdatePlotpace(1);
            for (int id = 1; id <= 20; id++) ServiceWord.ModifyWordLearntime(id);
            Level();
            Loaded();
            Tap(Object.FindObjectOfType<ChestController>());
            Assert.True(UI_TreasureManager.instance.ui_PhoneBind.gameObject.activeSelf);
            Assert.Null(Object.FindObjectOfType<UI_OpenWordUIController>());
        }

        /// <summary>With no power left a tapped chest only shows the tired hint and stays shut.</summary>
        [Fact]
        public void WithoutPowerATappedChestOnlyShowsTheTiredHint()
        {
            DataGameProgress.UpdatePlotpace(1);
            Level();
            var hint = On(Build<UI_PowerHintManager>(ui.transform));
            hint.gameObject.SetActive(false);
            Loaded();
            Global.NowPower = 0;
            Tap(Object.FindObjectOfType<ChestController>());
            Assert.True(hint.gameObject.activeSelf);
            Assert.Null(Object.FindObjectOfType<UI_OpenWordUIController>());
        }

        /// <summary>The first visit plays the island's story line by line; Back ends it and the first-move hint follows.</summary>
        [Fact]
        public void FirstVisitPlaysTheStoryUntilBack()
        {
            PlotUI();
            Level();
            shenhua.listTalks.AddRange(Clips(3));
            var hint = Build<Hint_FristMoveHint>(ui.transform);
            Add(hint, "Point1");
            Add(hint, "Point2");
            On(hint);
            UI_PlotManager plot = null;
            Assert.True(Until(() => (plot = Object.FindObjectOfType<UI_PlotManager>()) != null && plot.textWord.text == "很久很久以前，天和地连在一起。"));
            Assert.Equal(1, DataGameProgress.GetGameProgress().plotpace);
            Assert.True(Until(() => plot.buttonBack.gameObject.activeSelf));
            Assert.Equal("盘古醒来，举起了大斧。", plot.textWord.text);
            Click(plot.buttonBack);
            Assert.True(Until(() => !plot.gameObject.activeSelf));
            Assert.True(hint.gameObject.activeSelf);
            Assert.False(ld.isPloting);
        }

        /// <summary>Back on the main screen the settlement shows what the island gave, once.</summary>
        [Fact]
        public void SettlementShowsTheIslandsGainsOnce()
        {
            Global.listItems.Add(new MainItemSettlement { id = 1, text = "一", itemSettlement = ItemSettlement.Word });
            Global.listItems.Add(new MainItemSettlement { id = 10, itemSettlement = ItemSettlement.Item });
            var s = Build<UI_SettlementManager>();
            var icon = Prefab(null, typeof(Button));
            Add(icon.transform, "image", typeof(Image));
            Add(icon.transform, "word", typeof(Text));
            icon.AddComponent<UI_SettlementItem>();
            s.objSettlementItem = icon;
            On(s);
            Frames(1);
            Assert.Equal(2, s.tranParent.childCount);
            Assert.Equal("一", s.tranParent.GetComponentInChildren<Text>().text);
            Assert.Empty(Global.listItems);
            Assert.True(Global.isOpenUI);
            Click(s.buttonClose);
            Assert.False(s.gameObject.activeSelf);
            Assert.False(Global.isOpenUI);
        }

        /// <summary>A bridge left broken on an earlier visit: its bubble opens the peg game; the right peg and three hammer blows mend it.</summary>
        [Fact]
        public void BrokenBridgeIsMendedByThePegGame()
        {
            DataGameProgress.UpdatePlotpace(1);
            DataObstacle.InsertObstacle(new SzObstacle { SceneType = 1, ObstacleType = 1, ObstacleState = 1 });
            Global.dicSceneFirstOpen[1] = false;
            QiaoGame();
            Level(qiaos: 1);
            Frames(20);
            var qiao = Object.FindObjectOfType<QiaoController>();
            Assert.True(qiao.qiaoBad.activeSelf);
            Tap(qiao.ui_ItemBullet);
            Frames(20);
            var game = Object.FindObjectOfType<UI_QiaoManager>();
            int hole = UI_QiaoManager.number;
            Input.SetMousePosition(game.QiaoDownUICollider[hole].transform.position);
            game.m_TreasureGameDrag[hole].OnPointerUp(null);
            Assert.Same(game.QiaoDownUICollider[hole].transform, game.m_chuiziZa.transform.parent);
            for (int i = 0; i < 3; i++)
            {
                game.m_chuiziZa.OnPointerDown(null);
                Frames(10);
            }
            Assert.True(Until(() => UI_GameWin.instance.gameObject.activeSelf));
            Assert.True(UI_GameWin.instance.qiaoWin.activeSelf);
            Assert.Equal(-19.4f, game.m_chuiziZa.QiaoUP[hole].localPosition.y, 3);
            Click(UI_GameWin.instance.buttonClose);
            Assert.Equal(0, DataObstacle.GetObstacle(1, 1)[0].ObstacleState);
            Assert.True(qiao.qiaoWell.activeSelf);
            Assert.False(Global.isOpenUI);
        }

        /// <summary>A bridge mended in the session that laid the obstacles stays mended when the level loads again.</summary>
        [Fact]
        public void BridgeMendedOnFirstOpenStaysMendedOnReload()
        {
            DataGameProgress.UpdatePlotpace(1);
            for (int id = 1; id <= 5; id++) ServiceWord.ModifyWordLearntime(id);
            Random.InitState(3);
            Level(qiaos: 30);
            Loaded();
            var broken = Object.FindObjectsOfType<QiaoController>().First(q => q.qiaoBad.activeSelf);
            var at = broken.transform.position;
            broken.Fix();
            Engine.Reset();
            Stage();
            Level(qiaos: 30);
            Assert.True(Until(() => Object.FindObjectsOfType<QiaoController>().Length == 30));
            var again = Object.FindObjectsOfType<QiaoController>();
            Assert.True(again.Single(q => q.transform.position == at).qiaoWell.activeSelf);
        }

        /// <summary>The stone on a chest opens the review; two right picks win and the chest comes back.</summary>
        [Fact]
        public void StoneReviewWonBringsTheChestBack()
        {
            var chest = StoneReview();
            for (int round = 0; round < 2; round++) PickStone(true);
            Assert.True(Until(() => UI_GameWin.instance.gameObject.activeSelf));
            Click(UI_GameWin.instance.buttonClose);
            Frames(20);
            Assert.False(DataGameProgress.GetGameProgress().isneedreview);
            Assert.True(chest.obj_Baoxiangguai.activeSelf);
            Assert.False(Global.isOpenUI);
        }

        /// <summary>Two wrong picks lose; the stone greys and breaks, the chest goes, review stays due.</summary>
        [Fact]
        public void StoneReviewLostBreaksTheStone()
        {
            var chest = StoneReview();
            for (int round = 0; round < 2; round++) PickStone(false);
            Assert.True(Until(() => UI_GameLose.instance.gameObject.activeSelf));
            Click(UI_GameLose.instance.buttonClose);
            Assert.True(Until(() => !chest.gameObject.activeSelf));
            Assert.True(DataGameProgress.GetGameProgress().isneedreview);
        }

        /// <summary>Hundun sent to a chest while its flight to an animal is cut short goes for the chest and leaves the animal unhurt.</summary>
        [Fact]
        public void HundunSentToAChestMidFlightLeavesTheAnimalBe()
        {
            DataGameProgress.UpdatePlotpace(1);
            Level();
            Loaded();
            var animal = Object.FindObjectOfType<QiongqiController>();
            HundunController.instance.Init(animal);
            Frames(2);
            HundunController.instance.Init(Object.FindObjectOfType<ChestController>());
            Assert.True(Until(() => !HundunController.instance.isDown));
            Assert.Equal(0, animal.animal.AnimalState);
        }

        /// <summary>Hundun cages a chest; the right leaf wins and Hundun lets the chest go.</summary>
        [Fact]
        public void ChestCageWonFreesTheChest()
        {
            var chest = Caged();
            PickLeaf(true);
            Assert.True(Until(() => UI_GameWin.instance.gameObject.activeSelf));
            Click(UI_GameWin.instance.buttonClose);
            Assert.True(Until(() => !HundunController.instance.isTrouble));
            Assert.True(chest.gameObject.activeSelf);
            Assert.False(chest.animationZhua.gameObject.activeSelf);
        }

        /// <summary>A wrong leaf loses; Hundun carries the chest off.</summary>
        [Fact]
        public void ChestCageLostLosesTheChest()
        {
            var chest = Caged();
            PickLeaf(false);
            Assert.True(Until(() => UI_GameLose.instance.gameObject.activeSelf));
            Click(UI_GameLose.instance.buttonClose);
            Assert.True(Until(() => !chest.gameObject.activeSelf));
            Assert.False(HundunController.instance.isTrouble);
        }

        /// <summary>Five words learned (review begun, none due); Hundun's roll flies down and cages the tapped chest, tapped again.</summary>
        ChestController Caged()
        {
            DataGameProgress.UpdatePlotpace(1);
            for (int id = 1; id <= 5; id++) ServiceWord.ModifyWordLearntime(id);
            var g = PrefabOf<UI_ChestCageController>("Treasure/Prefab/UI/ChestCageUI");
            for (int i = 0; i < 4; i++)
                g.listLeafs.Add(Add(Add(g, "leaf" + i, typeof(Button)).transform, "word", typeof(Text)).transform.parent.gameObject.AddComponent<UI_ChestCageLeafController>());
            Level();
            Loaded();
            var chest = Object.FindObjectOfType<ChestController>();
            // Hundun's roll: fly down and cage the chest (three in ten).
            int seed = 0;
            do Random.InitState(++seed); while (Random.Range(0, 10) != 0);
            Random.InitState(seed);
            Tap(chest);
            Assert.True(Until(() => chest.animationZhua.gameObject.activeSelf));
            Frames(2);
            Tap(chest);
            Assert.True(Global.isOpenUI);
            return chest;
        }

        static void PickLeaf(bool right)
        {
            var g = Object.FindObjectOfType<UI_ChestCageController>();
            Frames(25);
            Click(g.listLeafs.First(l => (l.GetComponentInChildren<Text>().text == g.textWord.text) == right).GetComponent<Button>());
        }

        /// <summary>The story panel; its Back button holds the label hidden once words are learned.</summary>
        static void PlotUI()
        {
            Child(PrefabOf<UI_PlotManager>("Treasure/Prefab/UI/PlotUI").buttonBack, "label");
        }

        /// <summary>The review panel: four stones, each a button holding its word.</summary>
        UI_ReviewStoneController StoneGame()
        {
            var g = PrefabOf<UI_ReviewStoneController>("Treasure/Prefab/UI/ReviewStoneUI");
            g.ui_StoneControllers = new UI_StoneController[4];
            for (int i = 0; i < 4; i++)
            {
                var stone = Add(g, "stone" + i, typeof(Image));
                Add(Add(stone.transform, "button", typeof(Button), typeof(Image)).transform, "word", typeof(Text));
                g.ui_StoneControllers[i] = stone.AddComponent<UI_StoneController>();
            }
            return g;
        }

        /// <summary>A level whose chest stands as stone (review due), the stone tapped.</summary>
        ChestController StoneReview()
        {
            DataGameProgress.UpdatePlotpace(1);
            for (int id = 1; id <= 8; id++) ServiceWord.ModifyWordLearntime(id);
            DataGameProgress.UpdateChestStatus(true);
            StoneGame();
            Level();
            Loaded();
            var chest = Object.FindObjectOfType<ChestController>();
            Assert.False(chest.obj_Baoxiangguai.activeSelf);
            Tap(chest.GetComponentInChildren<StoneController>());
            return chest;
        }

        static void PickStone(bool right)
        {
            var g = Object.FindObjectOfType<UI_ReviewStoneController>();
            Assert.True(Until(() => g.ui_StoneControllers[0].button_Check.enabled));
            Click(g.ui_StoneControllers.First(s => (s.text_Word.text == g.text_HintWord.text) == right).button_Check);
            Frames(30);
        }

        /// <summary>The peg game: four pegs named after the four holes, only the open hole's collider on.</summary>
        static void QiaoGame()
        {
            var g = PrefabOf<UI_QiaoManager>("Treasure/Prefab/UI/QiaoGameUI");
            g.m_chuiziZa.name = "chuiziUI";
            g.m_chuiziZa.QiaoUP = new RectTransform[4];
            g.m_TreasureGameDrag = new TreasureGameDrag[4];
            g.qianbanDrag = new RectTransform[4];
            g.qianbanDragParent = new RectTransform[4];
            g.QiaoDown = new GameObject[4];
            g.QiaoDownUICollider = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                string hole = (i + 1) + "D";
                g.m_chuiziZa.QiaoUP[i] = (RectTransform)Child(g, "up" + i).transform;
                g.qianbanDrag[i] = (RectTransform)Child(g, "ban" + i).transform;
                g.qianbanDragParent[i] = (RectTransform)Child(g, "slot" + i).transform;
                g.QiaoDown[i] = Child(g, "down" + i);
                g.QiaoDownUICollider[i] = Add(g, hole, typeof(BoxCollider));
                g.QiaoDownUICollider[i].transform.localPosition = new Vector3(200, 100);
                g.QiaoDownUICollider[i].GetComponent<BoxCollider>().size = new Vector3(100, 100, 10);
                var peg = Build<TreasureGameDrag>(g.transform, hole);
                peg.gameObject.AddComponent<Image>().sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
                peg.GetComponent<Image>().sprite.name = hole;
                g.m_TreasureGameDrag[i] = On(peg);
            }
            Add(g, "QiaoDrag");
            Add(g, "QiaobanAnimator", typeof(Animator));
            Add(g, "chuiziBlend", typeof(CanvasGroup), typeof(chuiziBlendTrans));
        }
    }
}
