/*
 * Tests the dressing room panel of the shared main scene. Each test grants props through
 * DataUserProps, then opens the room by tapping its model or through the hub, and presses the
 * room's toggles. It then checks the outfit saved in DataUserDragon and the clones under the head
 * and shoe transforms of the room and the dragon. The constructor fills in what the room needs
 * before it is shown: a counter panel, tab images and shoe anchors. A third test checks the
 * diamond counter's text and its scale pulse.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host.SceneBuilder;

namespace Game.Tests
{
    /// <summary>The dressing room browses the owned clothes and dresses the dragon on the way out.</summary>
    public class ClothRoomTests : MainScene
    {
        readonly UI_ClothRoomNew room;

        public ClothRoomTests()
        {
            room = hub.ClothRoomUI;
            // The counter panel is given to the room before the room is shown; the first test
            // reads "20" from its text.
            room.uI_MainClothZuanShi = Show(Panel<UI_MainClothZuanShi>());
            foreach (var tab in new[] { room.headButton, room.bodyButton, room.decorButton }) tab.gameObject.AddComponent<Image>();
            room.shoes = new[] { Child(room, "shoe").transform };
            dragon.shoes = new[] { Child(dragon, "shoe").transform };
            Show(room);
            Frames(1);
        }

        /// <summary>A press on a toggle the room uses as a button: its handlers act only when it turns on.</summary>
        static void Click(Toggle t)
        {
            // Ending off again means the next Click flips the toggle on once more and fires its
            // handlers again.
            t.isOn = true;
            t.isOn = false;
        }

        [Fact]
        public void AHatChosenInTheRoomIsWornByTheDragon()
        {
            DataUserProps.ModifyUserItem(503, 1);
            Tap(Room(ModelTypeFunctionExtend.ClothRoom));
            Assert.True(room.gameObject.activeSelf);
            Assert.Equal("20", room.uI_MainClothZuanShi.zuanshiNumberText.text);
            // Before any choice the room shows hat 500, the one the seeded user wears.
            Assert.Equal("500H(Clone)", room.head.GetChild(0).name);
            Click(room.headButton);
            Click(room.backButton);
            Frames(2);
            // Leaving through the back button saves the last hat shown, 503, and dresses the
            // dragon with exactly one hat clone.
            Assert.Equal(503, DataUserDragon.GetDragonHat().PropsId);
            Assert.Equal("503H(Clone)", room.head.GetChild(0).name);
            Assert.Equal("503H(Clone)", dragon.head.GetChild(0).name);
            Assert.Equal(1, dragon.head.childCount);
            Assert.False(room.gameObject.activeSelf);
            Assert.False(Global.isOpenUI);
            Assert.True(cam.enabled);
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void BrowsingWrapsAroundEachKindAndTheLastShownIsKept()
        {
            DataUserProps.ModifyUserItem(503, 1);
            DataUserProps.ModifyUserItem(505, 1);
            hub.GoToClothRoom();
            // Two right presses over the owned hats 500 and 503 wrap back to 500, and on the decor
            // tab one left press from the worn shoe wraps round to 505.
            Click(room.rightButton);
            Click(room.rightButton);
            Click(room.decorButton);
            Click(room.leftButton);
            Click(room.backButton);
            Frames(2);
            Assert.Equal(500, DataUserDragon.GetDragonHat().PropsId);
            Assert.Equal(505, DataUserDragon.GetDragonShoe().PropsId);
            // A fresh model reads the saved outfit when shown, so this checks the choice was
            // stored and not only applied to the scene's dragon.
            var model = Wire(Make<DragonClothController>("DragonModel", false));
            model.shoes = new[] { Child(model, "shoe").transform };
            Show(model);
            Assert.Equal("500H(Clone)", model.head.GetChild(0).name);
            Assert.Equal("505S0(Clone)", model.shoes[0].GetChild(0).name);
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void TheDiamondCounterShowsTheStoreAndPulsesWhenARewardArrives()
        {
            var counter = Make<UI_DiamondsManager>("Diamonds", false);
            var text = Child(counter, "count").AddComponent<Text>();
            Show(counter);
            Frames(1);
            Assert.Equal("20", text.text);
            counter.AddDiamonds(2);
            Assert.Equal("22", text.text);
            // The pulse grows past 1.18 within 15 steps and settles under 1.02 within 5 more.
            Assert.True(Engine.StepUntil(() => counter.transform.localScale.x > 1.18f, 15));
            Assert.True(Engine.StepUntil(() => counter.transform.localScale.x < 1.02f, 5));
        }
    }
}
