/*
 * Tests the toy box panel on the main scene. The constructor shows the box and a toys controller
 * panel, and registers a football game prefab under a Resources path. Open calls the hub's
 * GotoToyBox and returns the listed items. One test spends a diamond (props id 25) to start the
 * second item's game. The other first removes all 20 diamonds and checks that nothing opens.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The toy box spends a diamond and opens the toy's game.</summary>
    public class ToyBoxTests : MainScene
    {
        readonly UI_MainToyBoxManager box;

        public ToyBoxTests()
        {
            box = Panel<UI_MainToyBoxManager>();
            box.ItemToyBox = Prefab<UI_MainToyBoxItem>().gameObject;
            hub.ui_ToysManager = Show(box);
            // The football game's panel (toy 2, the second item), which the hub instantiates from Resources.
            var game = Prefab<UI_FootballManager>("Football");
            game.imageArrHearts = new[] { Child(game, "heart").AddComponent<Image>() };
            game.ui_Arrow = Child(game, "arrow").AddComponent<UI_FootballArrow>();
            game.ui_Football = Child(game, "ball").AddComponent<UI_FootballController>();
            game.ui_Football.gameObject.AddComponent<BoxCollider>();
            Child(game.ui_Football, "ball");
            // The prefab is registered under this path so the game can be loaded by name.
            Resources.Register("Treasure/Prefab/ToysUI/Football", game.gameObject);
            var toys = Panel<UI_ToysGameController>();
            Child(toys, "countdown").AddComponent<Text>();
            Show(toys);
            Frames(1);
        }

        UI_MainToyBoxItem[] Open()
        {
            hub.GotoToyBox();
            return box.ItemParent.GetComponentsInChildren<UI_MainToyBoxItem>();
        }

        [Fact]
        public void AToySpendsADiamondAndOpensItsGame()
        {
            var items = Open();
            // Seven toys are listed, and the text shows the starting 20 diamonds.
            Assert.Equal(7, items.Length);
            Assert.Equal("20", box.zuanshiNumberText.text);
            items[1].slfeButton.onClick.Invoke();
            // Sixty frames give the game time to open.
            Frames(60);
            // One diamond is spent: 20 - 1 = 19.
            Assert.Equal(19, DataUserProps.GetUserItemByprops_id(25, 1).Num);
            Assert.Equal("19", box.zuanshiNumberText.text);
            Assert.True(Object.FindObjectOfType<UI_FootballManager>().isActiveAndEnabled);
            Assert.True(UI_ToysGameController.instance.isBegin);
            Assert.Empty(Debug.errors);
            Assert.False(box.isPlaying);
        }

        [Fact]
        public void WithoutDiamondsNoToyOpens()
        {
            // Taking away 20 brings the starting 20 diamonds down to 0.
            DataUserProps.ModifyUserItem(25, -20);
            var items = Open();
            Assert.Equal("0", box.zuanshiNumberText.text);
            items[1].slfeButton.onClick.Invoke();
            Frames(50);
            // Fifty frames pass, yet no football panel is created.
            Assert.Null(Object.FindObjectOfType<UI_FootballManager>());
            Assert.False(box.isPlaying);
            Assert.Empty(Debug.errors);
        }
    }
}
