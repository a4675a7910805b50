/*
 * Opens each toy game from the treasure level and plays it to a win or a loss. The constructor
 * registers the seven game prefabs through Games, builds the level, and adds the controller, win,
 * lose and hint panels before Loaded. Open adds a toy controller of the chosen type, taps it and
 * returns the one game UI that appears. Tests then feed mouse input, send messages or call game
 * methods, step frames, and check the win or lose panel, Global.listItems, Global.isOpenUI and
 * whether cam is enabled.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>A toy in the treasure level opens its game; the game ends on the win or lose panel.</summary>
    public class ToyGameTests : TreasureScene
    {
        public ToyGameTests()
        {
            // Plot pace is set to 1 before Level loads.
            DataGameProgress.UpdatePlotpace(1);
            Games();
            Level();
            var toys = Build<UI_ToysGameController>(ui.transform);
            // The game controller gets a "countdown" Text child.
            Add(toys, "countdown", typeof(Text));
            On(toys);
            var win = Build<UI_ToysGameWin>(ui.transform);
            // The win panel gets three item images; the mole test expects all three to be active
            // after three foods.
            for (int i = 0; i < 3; i++) win.listItemImages.Add(Add(win.transItemParent, "item" + i, typeof(Image)).GetComponent<Image>());
            On(win);
            On(Build<UI_ToysGameLose>(ui.transform));
            var hints = Build<UI_ToysHintController>(ui.transform);
            // One child is added to the hint panel for each name in HintType.
            foreach (var name in Enum.GetNames(typeof(HintType))) Add(hints, name);
            On(hints);
            Loaded();
        }

        /// <summary>The mole game: three hits on Hundun win; the panel shows the three foods given.</summary>
        [Fact]
        public void WhacAMoleWonByThreeHitsGivesFood()
        {
            var game = (UI_WhacAMoleManager)Open(ToysType.WhacAMole);
            // Waits for isBegin to be false before any input is sent.
            Assert.True(Until(() => !UI_ToysGameController.instance.isBegin));
            for (int hit = 0; hit < 3; hit++)
            {
                var hundun = game.animaHundun;
                // From the second hit on, it waits for Hundun to drop below y 0.01, so the rise
                // above 0.49 that follows is a new appearance.
                if (hit > 0) Assert.True(Until(() => hundun.transform.localPosition.y < 0.01f));
                Assert.True(Until(() => hundun.transform.localPosition.y > 0.49f));
                // The button is held down for one frame and then released, which makes one click.
                Input.SetMouseButton(0, true);
                Frames(1);
                Input.SetMouseButton(0, false);
                Assert.True(Until(() => hundun.anima.GetBool("isPreHit")));
                // Unity's SendMessage calls PreHitOver on the object's components, which ends the
                // hit without waiting for its animation.
                hundun.SendMessage("PreHitOver");
            }
            Assert.True(Until(() => UI_ToysGameWin.instance.gameObject.activeSelf));
            // A win adds exactly three entries of kind Item.
            Assert.Equal(3, Global.listItems.Count(i => i.itemSettlement == ItemSettlement.Item));
            Assert.All(UI_ToysGameWin.instance.listItemImages, i => Assert.True(i.gameObject.activeSelf));
            Click(UI_ToysGameWin.instance.buttonClose);
            Assert.False(game.gameObject.activeSelf);
            Assert.False(Global.isOpenUI);
            Assert.True(cam.enabled);
        }

        /// <summary>A game left alone runs out (moles missed, the dial run down) and is lost.</summary>
        [Theory]
        [InlineData(ToysType.WhacAMole)]
        [InlineData(ToysType.DrawLine)]
        public void AGameLeftAloneIsLost(ToysType type)
        {
            var game = Open(type);
            // The item count is taken before the game, so the last assert shows a loss adds
            // nothing.
            int items = Global.listItems.Count;
            Assert.True(Engine.StepUntil(() => UI_ToysGameLose.instance.gameObject.activeSelf, 2000));
            // The controller's canvas is in screen-space overlay mode when the loss shows.
            Assert.Equal(RenderMode.ScreenSpaceOverlay, UI_ToysGameController.instance.canvas.renderMode);
            Click(UI_ToysGameLose.instance.buttonClose);
            Assert.False(game.gameObject.activeSelf);
            Assert.False(Global.isOpenUI);
            Assert.True(cam.enabled);
            Assert.Equal(items, Global.listItems.Count);
        }

        /// <summary>Darts that hit the dragon again as its last heart goes still end the shooting game as a loss.</summary>
        [Fact]
        public void ShootBallDragonHitPastTheLastHeartIsLost()
        {
            var game = (UI_ShootBallManager)Open(ToysType.ShootBall);
            Assert.True(Until(() => !UI_ToysGameController.instance.isBegin));
            // The dragon is moved to the origin before the four HitCheck(false) calls, one more
            // than the three hearts Hearts gives each game. The calls must not throw.
            game.dragonAnima.transform.localPosition = Vector3.zero;
            Assert.Null(Record.Exception(() => { for (int hit = 0; hit < 4; hit++) game.HitCheck(false); }));
            Assert.True(Until(() => UI_ToysGameLose.instance.gameObject.activeSelf));
            Click(UI_ToysGameLose.instance.buttonClose);
            Assert.False(game.gameObject.activeSelf);
        }

        /// <summary>The dot game played again after a loss shows only the new round's dot picture.</summary>
        [Fact]
        public void DrawLineReopenedAfterALossShowsOneDotPicture()
        {
            var game = Open(ToysType.DrawLine);
            Assert.True(Engine.StepUntil(() => UI_ToysGameLose.instance.gameObject.activeSelf, 2000));
            Click(UI_ToysGameLose.instance.buttonClose);
            // A second Open returns the same instance, so the game object is reused and not
            // rebuilt.
            Assert.Same(game, Open(ToysType.DrawLine));
            Assert.True(Until(() => !UI_ToysGameController.instance.isBegin));
            // Exactly one "prefab(Clone)" child is left after the second round.
            Assert.Single(game.transform.Cast<Transform>(), t => t.name == "prefab(Clone)");
        }

        /// <summary>Each toy opens its own game behind the fog and counts it in.</summary>
        [Theory]
        [InlineData(ToysType.DrawLine)]
        [InlineData(ToysType.Football)]
        [InlineData(ToysType.HitBubble)]
        [InlineData(ToysType.JumpCircle)]
        [InlineData(ToysType.ShootBall)]
        [InlineData(ToysType.Trampoline)]
        [InlineData(ToysType.WhacAMole)]
        public void EachToyOpensItsGame(ToysType type)
        {
            var game = Open(type);
            // The game's name, with "(Clone)" removed, must equal the toy type, as Games names
            // each prefab after its toy.
            Assert.Equal(type.ToString(), game.name.Replace("(Clone)", ""));
            Assert.True(Until(() => !UI_ToysGameController.instance.isBegin));
            // The logged errors are joined into the failure message.
            Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));
            Assert.True(game.gameObject.activeSelf);
            Assert.True(Global.isOpenUI);
            Assert.False(cam.enabled);
        }

        /// <summary>The toy of the type, found beside the player and tapped.</summary>
        UI_ToysGameUI Open(ToysType type)
        {
            // The array is indexed by (int)type - 1, so its order must follow ToysType's values
            // starting at 1. For example, the type whose value is 1 gets DrawLineController.
            var toy = (ToysController)Make<BoxCollider>("toy").gameObject.AddComponent(new[] { typeof(DrawLineController), typeof(FootballController),
                typeof(HitBubbleController), typeof(CircleController), typeof(BallController), typeof(TrampolineController), typeof(WhacAMoleController) }[(int)type - 1]);
            // The toy is moved to ld's position and given one frame before the tap.
            toy.transform.position = ld.transform.position;
            Frames(1);
            Tap(toy);
            Assert.False(toy.gameObject.activeSelf);
            // Single throws unless exactly one UI_ToysGameUI exists.
            return Object.FindObjectsOfType<UI_ToysGameUI>().Single();
        }

        static Image[] Hearts(Component game)
        {
            // Adds three Image children, heart0 to heart2, under the game.
            return Enumerable.Range(0, 3).Select(i => Add(game, "heart" + i, typeof(Image)).GetComponent<Image>()).ToArray();
        }

        /// <summary>The seven game panels, as prefabs named after their toy.</summary>
        static void Games()
        {
            // Each prefab path ends in its ToysType name.
            const string path = "Treasure/Prefab/ToysUI/";
            var mole = PrefabOf<UI_WhacAMoleManager>(path + "WhacAMole");
            mole.imageArrHearts = Hearts(mole);
            Child(mole, "taltanor").transform.SetParent(mole.transform);
            // The mole game's animaTaltanor is moved under a new "taltanor" child.
            mole.animaTaltanor.transform.SetParent(mole.transform.Find("taltanor"));
            foreach (var who in new Component[] { mole.animaHundun, mole.animaXiaolong })
            {
                who.gameObject.AddComponent<Animator>();
                // Hundun and the dragon each get an Animator, a box collider of size 2 and the tag
                // "Check", and are renamed hundun or xiaolong.
                who.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 2;
                who.tag = "Check";
                who.name = who == mole.animaHundun ? "hundun" : "xiaolong";
            }
            for (int i = 0; i < 3; i++)
            {
                // Three points each: Hundun's at (0, 0, 10) and the dragon's at (5, 0, 10).
                Child(mole.transformHundunPoints, "point" + i).transform.localPosition = new Vector3(0, 0, 10);
                Child(mole.transformDragonPoints, "point" + i).transform.localPosition = new Vector3(5, 0, 10);
            }
            var draw = PrefabOf<UI_DrawLineManager>(path + "DrawLine");
            draw.gameObject.AddComponent<LineRenderer>();
            draw.imageArrHearts = Hearts(draw);
            // The dot game gets three colors, one point prefab, one prefab with an Animation, and
            // one audio clip.
            draw.listColors.AddRange(new[] { Color.red, Color.yellow, Color.green });
            draw.listObjPoints.Add(Prefab(null));
            draw.listObjs.Add(Prefab(null, typeof(Animation)));
            draw.listClips.Add(new AudioClip());
            var ball = PrefabOf<UI_FootballManager>(path + "Football");
            ball.imageArrHearts = Hearts(ball);
            // The football gets a BoxCollider and a "ball" child.
            ball.ui_Football.gameObject.AddComponent<BoxCollider>();
            Child(ball.ui_Football, "ball");
            var bubble = PrefabOf<UI_HitBubbleManager>(path + "HitBubble");
            bubble.imageArrHearts = Hearts(bubble);
            bubble.ui_Cannon.gameObject.AddComponent<Button>();
            var jump = PrefabOf<UI_JumpCircleManager>(path + "JumpCircle");
            jump.imageArrHearts = Hearts(jump);
            // The jump game gets a single circle holding "hundun" and "item" children.
            var circle = Child(jump, "circle");
            Child(circle.transform, "hundun");
            Child(circle.transform, "item");
            jump.listCircles.Add(circle);
            var shoot = PrefabOf<UI_ShootBallManager>(path + "ShootBall");
            shoot.imageArrHearts = Hearts(shoot);
            var tramp = PrefabOf<UI_TrampolineManager>(path + "Trampoline");
            tramp.imageArrHearts = Hearts(tramp);
            // The trampoline transform gets an Animator.
            tramp.transformTrampoline.gameObject.AddComponent<Animator>();
        }
    }
}
