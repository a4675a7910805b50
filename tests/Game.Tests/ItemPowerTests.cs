/*
 * Tests the item bar and the energy bar. ItemBar builds the hero and the dragon with their update
 * loops disabled, and a bar that makes one UI_UseItemController per owned use item. The item tests
 * press the row buttons and read the dragon's scale and the counts. Power sets the stored energy
 * and builds a UI_PowerController either away from the main screen or on it. Away from it energy
 * drains and a tired hint opens at zero; on it energy refills and baoza clones appear.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using static Host.SceneBuilder;

namespace Game.Tests
{
    public class ItemPowerTests : World
    {
        PlayerXLController dragon;

        UI_UseItemController[] ItemBar()
        {
            InstallDatabase();
            MakeAudio();
            Global.isOpenUI = false;
            var ld = Wire(Make<PlayerLDController>("Hero", false));
            // Disabled so the hero's Update does not run during the test.
            ld.enabled = false;
            ld.gameObject.SetActive(true);
            dragon = Make<PlayerXLController>("Dragon", false);
            dragon.gameObject.AddComponent<NavMeshAgent>();
            dragon.gameObject.AddComponent<Animator>();
            dragon.qiqiuController = Make<QiqiuController>("Qiqiu", false);
            // The dragon's Update is also disabled; the item effects still change its scale.
            Wire(dragon).enabled = false;
            dragon.gameObject.SetActive(true);
            var bar = Make<UI_UseItemManager>("UseItems", false);
            bar.objUseItemController = Prefab<UI_UseItemController>().gameObject;
            bar.gameObject.SetActive(true);
            Frames(1);
            // The bar makes its item rows during its first frame.
            return bar.GetComponentsInChildren<UI_UseItemController>();
        }

        /// <summary>
        /// First throws if no row has the id.
        /// </summary>
        static UI_UseItemController Item(UI_UseItemController[] bar, int id) { return bar.First(i => i.Item.Props.id == id); }

        [Fact]
        public void TheDragonGourdMakesTheDragonBigForAMinuteAndSpendsOne()
        {
            var bar = ItemBar();
            // Each seeded use item from 40 to 43 gets a row.
            Assert.Equal(new[] { 40, 41, 42, 43 }, bar.Select(i => i.Item.Props.id).OrderBy(i => i));
            var gourd = Item(bar, 41);
            gourd.buttonUse.onClick.Invoke();
            Frames(15);
            // After 15 frames the gourd has scaled the dragon from 5 to 25.
            Assert.Equal(25f, dragon.transform.localScale.x);
            // One of three is spent, shown both in the database and on the row's text.
            Assert.Equal(2, DataUserProps.GetUserItemByprops_id(41, 1).Num);
            Assert.Equal("2", gourd.textCount.text);
            // After 600 more frames the effect has ended: scale back to 5 and no current item.
            Frames(600);
            Assert.Equal(5f, dragon.transform.localScale.x);
            Assert.Null(UI_UseItemManager.instance.currentUseItem);
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void AnItemIsNotSpentWhileAnotherWorksOrTheDragonIsFar()
        {
            var bar = ItemBar();
            dragon.transform.position = new Vector3(20, 0, 0);
            Item(bar, 40).buttonUse.onClick.Invoke();
            Item(bar, 41).buttonUse.onClick.Invoke();
            Item(bar, 43).buttonUse.onClick.Invoke();
            // With the dragon 20 units away, only 41 of the three pressed items is spent; 40 and
            // 43 stay at 3.
            Assert.Equal(new[] { 3, 2, 3 }, new[] { 40, 41, 43 }.Select(id => DataUserProps.GetUserItemByprops_id(id, 1).Num));
        }

        UI_PowerController Power(int power, bool isInMain)
        {
            InstallDatabase();
            MakeAudio();
            Global.isOpenUI = Global.isOpenVerificationUI = false;
            // Passes the difference from 100, so Power(12) passes -88 and Power(90) passes -10.
            ServiceDragonState.UpdateDragonState(power - 100);
            var bar = Make<UI_PowerController>("Power", false);
            bar.isInMain = isInMain;
            Wire(bar).gameObject.SetActive(true);
            return bar;
        }

        [Fact]
        public void AwayFromTheMainScreenEnergyDrainsIsSavedInTensAndAtZeroTheTiredHintShows()
        {
            // Clearing the cached hint and the resource cache makes the hint load from the prefab
            // registered next.
            UI_PowerHintManager.instance = null;
            ResourcesManager.ClearObject();
            Resources.Register("Treasure/Prefab/UI/PowerHint", Prefab<UI_PowerHintManager>().gameObject);
            var ui = Make<UI_TreasureManager>("UITreasure", false);
            ui.gameObject.AddComponent<CanvasScaler>();
            Wire(ui).enabled = false;
            ui.gameObject.SetActive(true);
            Power(12, false);
            // Forty one-second frames bring the stored power from 12 to 2, ten lower.
            Frames(40, 1f);
            Assert.Equal(2, ServiceDragonState.GetDragonState().power);
            Frames(20, 1f);
            Assert.Equal(0, Global.NowPower);
            // At zero the hint is shown and sets isOpenUI; its back button requests the Scene_Load
            // scene.
            Assert.True(UI_PowerHintManager.instance.gameObject.activeInHierarchy);
            Assert.True(Global.isOpenUI);
            UI_PowerHintManager.instance.buttonBack.onClick.Invoke();
            Assert.Equal(Global.Scene_Load, UnityEngine.SceneManagement.SceneManager.requested[0]);
        }

        [Fact]
        public void OnTheMainScreenEnergyRefillsFromTheTimeAwayAndBunsPopUp()
        {
            Make<Camera>("MainCamera").tag = "MainCamera";
            Power(90, true);
            var companion = Make<TaltanorMainController>("Taltanor", false);
            companion.gameObject.AddComponent<NavMeshAgent>();
            companion.gameObject.AddComponent<Animator>();
            Wire(companion).gameObject.SetActive(true);
            // Twenty half-second frames refill energy from 90 to 100 and spawn ten baoza clones.
            Frames(20, 0.5f);
            Assert.Equal(100, ServiceDragonState.GetDragonState().power);
            Assert.Equal(100, Global.NowPower);
            Assert.Equal(10, Object.FindObjectsOfType<Transform>().Count(t => t.name == "baoza(Clone)"));
        }
    }
}
