using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using static Host.SceneBuilder;

namespace Game.Tests
{
    /// <summary>
    /// The Main scene's standing objects: the database, the main camera, the audio and network
    /// managers kept from the start scene, the dragon, and the hub canvas (UI_MainManager) wired.
    /// </summary>
    public abstract class MainScene : World
    {
        protected readonly Camera cam;
        protected readonly UI_MainManager hub;
        protected readonly XiaolongMainController dragon;

        protected MainScene()
        {
            Global.isEndPlot = false;
            UseServer();
            InstallDatabase();
            cam = Make<Camera>("Main Camera");
            cam.tag = "MainCamera";
            MakeAudio();
            Make<NetworkManager>();
            dragon = Wire(Make<XiaolongMainController>("Xiaolong", false));
            dragon.gameObject.AddComponent<Animator>();
            dragon.gameObject.AddComponent<NavMeshAgent>();
            dragon.gameObject.AddComponent<AudioSource>();
            Child(Make<XiaolongBubbletController>("Bubblet", true, dragon.transform), "sprite").AddComponent<SpriteRenderer>();
            dragon.gameObject.SetActive(true);
            hub = Make<UI_MainManager>("Canvas", false);
            hub.canvasMain = hub.gameObject.AddComponent<Canvas>();
            Wire(hub);
            hub.gameObject.AddComponent<CanvasScaler>();
            hub.ClothRoomUI = Wire(Make<UI_ClothRoomNew>("ClothRoom", false, hub.transform));
            hub.gameObject.SetActive(true);
        }

        /// <summary>A wired, inactive screen under the hub canvas; Show() wakes it as the scene load does.</summary>
        protected T Panel<T>(string name = null) where T : Component
        {
            return Wire(Make<T>(name, false, hub.transform));
        }

        /// <summary>The lesson panel: four cards, the writing pad and the song line, on an overlay canvas at the screen's centre.</summary>
        protected UI_WordManager Lesson()
        {
            var w = Panel<UI_WordManager>("WordUI");
            w.gameObject.AddComponent<Canvas>();
            w.transform.position = new Vector3(960, 540, 0);
            return Show(LessonParts(w));
        }

        protected static T Show<T>(T c) where T : Component
        {
            c.gameObject.SetActive(true);
            return c;
        }

        /// <summary>A room model with its floating hint, as the Main scene holds them; a tap opens its feature.</summary>
        protected static SceneGameObjectController Room(ModelTypeFunctionExtend type)
        {
            var room = Make<SceneGameObjectController>(type.ToString(), false);
            Make<SceneGameObjectHintController>("hint", true, room.transform).modelType = type;
            return Show(room);
        }

        protected static void Tap(Component c)
        {
            Press(c, new Vector2(960, 540), new Vector2(960, 540));
        }

        /// <summary>The engine's mouse messages on a 3D object: pressed at one point, released at another.</summary>
        protected static void Press(Component c, Vector2 down, Vector2 up)
        {
            Input.SetMousePosition(down);
            Input.SetMouseButton(0, true);
            c.SendMessage("OnMouseDown");
            Frames(1);
            Input.SetMousePosition(up);
            Input.SetMouseButton(0, false);
            c.SendMessage("OnMouseUp");
            Frames(1);
        }
    }

    /// <summary>The hub's buttons open one screen at a time; the parent centre button opens the parent gate.</summary>
    public class MainHubTests : MainScene
    {
        [Fact]
        public void AButtonOpensItsScreenAloneAndClosingItRestoresTheRoom()
        {
            var manual = Panel<UI_ManualManager>();
            manual.objManualItem = Prefab<UI_ManualItem>().gameObject;
            hub.ui_Manual = Show(manual);
            var toyBox = Room(ModelTypeFunctionExtend.ToyBox);
            Frames(1);
            hub.handworkUIbutton.onClick.Invoke();
            Assert.True(manual.gameObject.activeSelf);
            Assert.Equal(1, manual.transformParent.childCount);
            Assert.False(cam.enabled);
            Assert.False(Global.isCanRest);
            // Refused while the manual is open: the AR screen and the toy box are not built, so opening either would throw.
            hub.arUIbutton.onClick.Invoke();
            Tap(toyBox);
            manual.buttonClose.onClick.Invoke();
            Assert.False(manual.gameObject.activeSelf);
            Assert.True(cam.enabled);
            Assert.False(Global.isOpenUI);
            Assert.True(Global.isCanRest);
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void TheParentGateOpensAfterTheFirstSecondOverAScreenButNotWhileTheDragonIsDragged()
        {
            var gate = Make<UI_ParentCentre_Verification>(active: false, parent: new GameObject("Canvas_Top", typeof(CanvasScaler)).transform);
            gate.gameObject.AddComponent<Button>();
            Show(Wire(gate));
            var button = hub.button_ParentCentre;
            button.OnPointerClick(null);
            Frames(5);
            button.OnPointerClick(null);
            Assert.False(gate.gameObject.activeSelf);
            Frames(6);
            Global.isDragDragon = true;
            button.OnPointerClick(null);
            Assert.False(gate.gameObject.activeSelf);
            Global.isDragDragon = false;
            Global.isOpenUI = true;
            button.OnPointerClick(null);
            Assert.True(gate.gameObject.activeSelf);
            Assert.True(Global.isOpenVerificationUI);
            Assert.Empty(Debug.errors);
        }
    }
}
