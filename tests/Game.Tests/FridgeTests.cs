/*
 * Tests the kitchen fridge in the shared main scene. The constructor builds the back button, the
 * fridge panel, the hint hand and the fridge. The fridge has four shelf slots, each with renderers
 * for a tens and a ones digit. The constructor then shows the fridge and moves the room bounds.
 * OpenDoor taps the kitchen and swipes the fridge open. The tests then take a food out or close an
 * empty fridge, and check prop counts, the door animation, lookObj and Global.isOpenUI.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host.SceneBuilder;

namespace Game.Tests
{
    /// <summary>The kitchen fridge opens on a swipe, and a food taken out drops for the dragon to eat.</summary>
    public class FridgeTests : MainScene
    {
        readonly FridgeController fridge;
        readonly GameObject back;

        public FridgeTests()
        {
            // The back button FridgeController finds by path; the scene wires its click to OnClose.
            back = new GameObject("ButtonClose_refrigerator", typeof(Button), typeof(FridgeButtonController));
            back.transform.SetParent(new GameObject("Canvas_Front").transform, false);
            back.GetComponent<Button>().onClick.AddListener(back.GetComponent<FridgeButtonController>().OnClose);
            hub.button_Fridge_back = back;
            hub.ui_Fridge = Show(Panel<UI_MainFridgeController>());
            var hand = Make<UI_HintHandController>("HintHand", false);
            Child(hand, "hand");
            Child(hand, "circle").AddComponent<Image>();
            Show(hand);
            fridge = Wire(Make<FridgeController>("Fridge", false));
            fridge.tag = "fridge";
            fridge.gameObject.AddComponent<Animation>();
            fridge.gameObject.AddComponent<BoxCollider>();
            // lookObj gets a camera, the view that is shown with the open door and hidden again
            // when it closes.
            fridge.lookObj.AddComponent<Camera>();
            // Four shelf slots, each with a two-digit count under its number child.
            for (int i = 0; i < 4; i++)
            {
                var number = Child(Child(fridge.itemsParent, "slot" + i).transform, "number").transform;
                Child(number, "tens").AddComponent<SpriteRenderer>();
                Child(number, "ones").AddComponent<SpriteRenderer>();
            }
            Show(fridge);
            // The room the dragon and a dropped food keep to: floor at 0, upper floor at 3, walls at +-10.
            dragon.twoFloorPostion.position = new Vector3(0, 3, 0);
            dragon.leftWallPostion.position = new Vector3(-10, 0, 0);
            dragon.rightWallPostion.position = new Vector3(10, 0, 0);
            Frames(1);
        }

        void OpenDoor()
        {
            Tap(Room(ModelTypeFunctionExtend.Kitchen));
            // From 900 to 600 is a leftward swipe; the reverse swipe opens the door.
            Press(fridge, new Vector2(900, 540), new Vector2(600, 540));
            Assert.Null(fridge.anima.playing); // a leftward swipe leaves the door shut
            Press(fridge, new Vector2(600, 540), new Vector2(900, 540));
        }

        [Fact]
        public void AFoodTakenOutIsEatenByTheDragon()
        {
            OpenDoor();
            Assert.True(back.activeSelf);
            Assert.Equal("room_bingxiang_open", fridge.anima.playing);
            var food = fridge.itemsParent.GetChild(0).GetComponentInChildren<EatFoodController>();
            // The first slot holds food 10, of which the seeded user owns 3.
            Assert.Equal(10, food.userItem.Props.id);
            // Moving 40 pixels counts as a drag, so no food is taken.
            Press(food, new Vector2(960, 540), new Vector2(1000, 540)); // a drag, not a tap: the food stays
            Assert.Equal(3, DataUserProps.GetUserItemByprops_id(10, 1).Num);
            // A tap takes one out: the count goes from 3 to 2, the view closes and the UI flag is
            // cleared.
            Tap(food);
            Assert.Equal(2, DataUserProps.GetUserItemByprops_id(10, 1).Num);
            Assert.False(fridge.lookObj.activeSelf);
            Assert.False(Global.isOpenUI);
            Assert.Null(fridge.itemsParent.GetChild(1).GetComponentInChildren<EatFoodController>());
            // Unity's == null is true once the dropped food has been destroyed after the dragon
            // eats it, which must happen within 100 steps.
            Assert.True(Engine.StepUntil(() => food == null, 100));
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void AnEmptyFridgeShowsNoFoodAndTheBackButtonClosesIt()
        {
            // Removing all 3 of both seeded foods leaves no food rows, so no slot is shown.
            DataUserProps.ModifyUserItem(10, -3);
            DataUserProps.ModifyUserItem(11, -3);
            OpenDoor();
            Assert.Equal("room_bingxiang_open", fridge.anima.playing);
            // GetComponentsInChildren skips inactive children by default, so only itemsParent's
            // own transform is found.
            Assert.Single(fridge.itemsParent.GetComponentsInChildren<Transform>()); // every shelf slot hidden
            // OnClose hides the button and the view, plays the close animation and clears the UI
            // flag.
            back.GetComponent<Button>().onClick.Invoke();
            Assert.False(back.activeSelf);
            Assert.False(fridge.lookObj.activeSelf);
            Assert.Equal("room_bingxiang_close", fridge.anima.playing);
            Assert.False(Global.isOpenUI);
            Assert.Empty(Debug.errors);
        }
    }
}
