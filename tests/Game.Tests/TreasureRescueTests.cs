/*
 * Tests the four rescue games that a hurt animal's bubble opens, for animal types 1, 2, 4 and 5.
 * Hurt adds a user animal of the type, registers every game and tool prefab through Games, builds
 * the level, hurts the animal and taps its bubble. Answer reads the asked word through reflection,
 * so one helper serves every game panel. Boxes and the Qiongqi setup put each card's Text under
 * its Button, where Answer looks for it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The four rescue games a hurt animal's bubble opens.</summary>
    public class TreasureRescueTests : TreasureScene
    {
        /// <summary>Two wrong answers lose the rescue; the animal is saved as gone and leaves.</summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(4)]
        [InlineData(5)]
        public void RescueLostSendsTheAnimalAway(int type)
        {
            var animal = Hurt(type);
            // The game panel opened by the bubble is taken as the last child of the treasure
            // canvas.
            var game = ui.transform.Cast<Transform>().Last();
            for (int i = 0; i < 2; i++)
            {
                // Waits for an enabled card with a wrong word before each click; a second wrong
                // answer loses the game.
                Assert.True(Until(() => Answer(game, false) != null));
                Click(Answer(game, false));
            }
            Assert.True(Until(() => UI_GameLose.instance.gameObject.activeSelf));
            Click(UI_GameLose.instance.buttonClose);
            // A lost animal is stored with state 3; a healed one gets 2, as the next test checks.
            Assert.Equal(3, DataUserAnimal.GetUserAnimalList(1).Single(a => a.Id == animal.animal.Id).AnimalState);
            Assert.False(animal.gameObject.activeSelf);
            Assert.False(game.gameObject.activeSelf);
            Assert.False(Global.isOpenUI);
        }

        /// <summary>Two right answers, each followed by its tool on the wound, heal the animal; it follows and gives a diamond.</summary>
        [Fact]
        public void QiongqiHealedFollowsAndGivesADiamond()
        {
            // The count of prop 25 before the rescue, so the single added diamond can be checked.
            int diamonds = DataUserProps.GetUserItemByprops_id(25, 1).Num;
            var animal = Hurt(1);
            var game = Object.FindObjectOfType<UI_AnimalQiongQiManager>();
            // Swab first, then bandage; each is rubbed onto the wound right after its right
            // answer.
            foreach (Component tool in new Component[] { game.ui_Swab, game.ui_Bandage })
            {
                Assert.True(Until(() => Answer(game.transform, true) != null));
                Click(Answer(game.transform, true));
                Rub(tool);
            }
            Assert.True(Until(() => UI_GameWin.instance.gameObject.activeSelf));
            Click(UI_GameWin.instance.buttonClose);
            Assert.Equal(2, DataUserAnimal.GetUserAnimalList(1).Single(a => a.Id == animal.animal.Id).AnimalState);
            // Waits, because the count may rise only some frames after the win panel closes.
            Assert.True(Until(() => DataUserProps.GetUserItemByprops_id(25, 1).Num == diamonds + 1));
            Assert.Contains(animal.transform, tm.listFollowTargets);
        }

        /// <summary>In the fire game a wrong answer then the right one, with the water poured on, puts the fire out.</summary>
        [Fact]
        public void ChenghuangFireOutAfterOneWrongAnswer()
        {
            Hurt(5);
            var game = Object.FindObjectOfType<UI_AnimalChenghuangManager>();
            // Games adds a tagged wound collider only to the Qiongqi panel, so the fire game gets
            // its own here.
            var wound = game.HurtMesh.gameObject.AddComponent<BoxCollider>();
            wound.size = new Vector3(10, 10, 1);
            wound.tag = "Check";
            wound.transform.localPosition = new Vector3(0, 0, 5);
            Assert.True(Until(() => Answer(game.transform, false) != null));
            Click(Answer(game.transform, false));
            Assert.True(Until(() => Answer(game.transform, true) != null));
            Click(Answer(game.transform, true));
            Rub(game.ui_Water);
            // After one wrong answer, one right answer and the water, the game's index stands at
            // 2.
            Assert.Equal(2, game.index);
            Assert.False(game.objFire.activeSelf);
        }

        /// <summary>A level holding an animal of the type, hurt by Hundun, its bubble tapped.</summary>
        AnimalController Hurt(int type)
        {
            DataGameProgress.UpdatePlotpace(1);
            DataUserAnimal.AddUserAnimal(new SzUserAnimal { AnimalType = type, SceneType = 1 });
            Games();
            Level();
            Loaded();
            // `Last` picks the newest animal of the type, the one Hurt has just added.
            var animal = Object.FindObjectsOfType<AnimalController>().Last(a => a.animal.AnimalType == type);
            animal.Hurt();
            // Two frames pass after Hurt, before the animal's bubble is tapped.
            Frames(2);
            Tap(animal.ui_ItemBullet);
            Assert.True(Global.isOpenUI);
            return animal;
        }

        /// <summary>An enabled answer card whose word is (or is not) the word asked for.</summary>
        static Button Answer(Transform game, bool right)
        {
            // `Single` throws unless the panel root holds exactly one MonoBehaviour, its game
            // manager.
            var c = game.GetComponents<MonoBehaviour>().Single();
            // Every game manager has a `textHintWord` field, read here by reflection whatever the
            // manager's type.
            string asked = ((Text)c.GetType().GetField("textHintWord").GetValue(c)).text;
            // Returns null when no enabled card matches, which `Until` keeps polling on. With
            // right set to false, any card whose word differs from the asked word matches.
            return game.GetComponentsInChildren<Button>().FirstOrDefault(b => b.enabled && b.GetComponentInChildren<Text>() != null
                && (b.GetComponentInChildren<Text>().text == asked) == right);
        }

        static void Games()
        {
            var q = PrefabOf<UI_AnimalQiongQiManager>("Treasure/Prefab/UI/AnimalQiongqiUI");
            for (int i = 0; i < 4; i++)
            {
                // Moving the word under the check button lets Answer find it among the button's
                // children.
                var b = On(Build<UI_BottleController>(q.obj_Bottles.transform));
                b.textWord.transform.SetParent(b.buttonCheck.transform);
                var x = On(Build<UI_BoxController>(q.obj_Boxs.transform));
                x.textWord.transform.SetParent(x.buttonCheck.transform);
            }
            var ji = PrefabOf<UI_AnimalJiGameManager>("Treasure/Prefab/UI/AnimalJiUI");
            Boxes<UI_AnimalJiBox1>(ji.obj_Boxs1);
            Boxes<UI_AnimalJiBox2>(ji.obj_Boxs2);
            // Hundun gets a holder of its own in the Ji and Huan games.
            Hundun(ji.animaHundun);
            var huan = PrefabOf<UI_AnimalHuanGameManager>("Treasure/Prefab/UI/AnimalHuanUI");
            Boxes<UI_AnimalHuanBox1>(huan.obj_Boxs1);
            Boxes<UI_AnimalHuanBox2>(huan.obj_Boxs2);
            Hundun(huan.animaHundun);
            // The tagged "Check" collider, a small box set 5 in front of the mesh, is the wound
            // area the tools are rubbed onto.
            var wound = q.HurtMesh.gameObject.AddComponent<BoxCollider>();
            wound.size = new Vector3(10, 10, 1);
            wound.tag = "Check";
            wound.transform.localPosition = new Vector3(0, 0, 5);
            var ch = PrefabOf<UI_AnimalChenghuangManager>("Treasure/Prefab/UI/AnimalChenghuangUI");
            Boxes<UI_ChenghuangBox1>(ch.obj_Box1s);
            Boxes<UI_ChenghuangBox2>(ch.obj_Box2s);
            Prefab("Treasure/Prefab/UI/ImageBandage", typeof(Image), typeof(UI_AnimalBandageController));
            Prefab("Treasure/Prefab/UI/ImageSwab", typeof(UI_AnimalSwabController));
            // The hammer prefab gets its "head" child before its controller is added.
            Add(Prefab("Treasure/Prefab/UI/ImageHammer").transform, "head").transform.parent.gameObject.AddComponent<UI_AnimalHammerController>();
            Prefab("Treasure/Prefab/UI/ImageKey", typeof(UI_AnimalKeyController));
            Prefab("Treasure/Prefab/UI/ImageBomb", typeof(UI_AnimalBombController));
            Prefab("Treasure/Prefab/UI/ImagePump", typeof(UI_AnimalPumpController));
            Prefab("Treasure/Prefab/UI/ImageWater", typeof(UI_AnimalWaterController));
            Prefab("Treasure/Prefab/UI/ImageTowel", typeof(UI_AnimalTowelController));
        }

        /// <summary>Four answer cards: a button holding the card image and the word.</summary>
        static void Boxes<T>(GameObject parent) where T : Component
        {
            for (int i = 0; i < 4; i++)
            {
                // Each card is a box child holding a Button, with the image and word under the
                // button; the box controller goes on the parent.
                var button = Add(Add(parent.transform, "box" + i).transform, "button", typeof(Button));
                Add(button.transform, "image", typeof(Image));
                Add(button.transform, "word", typeof(Text));
                button.transform.parent.gameObject.AddComponent<T>();
            }
        }

        /// <summary>Hundun walks in a holder of its own.</summary>
        static void Hundun(Animator hundun)
        {
            var holder = Child(hundun.transform.parent, "hundun");
            // Passing false keeps Hundun's local position, rotation and scale inside the new
            // holder.
            hundun.transform.SetParent(holder.transform, false);
        }
    }
}
