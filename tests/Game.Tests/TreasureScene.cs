using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The objects a treasure scene holds: each wired field gets a GameObject with the field's
    /// component, lists and arrays start empty as the engine loads them, art is a blank placeholder.
    /// </summary>
    public abstract class TreasureScene : World, IDisposable
    {
        static readonly List<string> registered = new List<string>();
        protected Camera cam;

        protected TreasureScene()
        {
            Global.isOpenUI = false; Global.isCanRest = true; Global.NowPower = 100; Global.nowLearnCount = -1;
            Global.isEndPlot = false; Global.listItems.Clear(); Global.dicSceneFirstOpen.Clear();
            ResourcesManager.ClearObject(); ResourcesManager.ClearAudio(); ResourcesManager.ClearSprite();
            InstallDatabase();
            Stage();
        }

        /// <summary>
        /// No error may be logged (a game exception in a message or coroutine); the prefabs registered
        /// here go with the scene, so later tests load blank placeholders again.
        /// </summary>
        public new void Dispose()
        {
            try
            {
                Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));
            }
            finally
            {
                foreach (var path in registered) Resources.Register(path, null);
                registered.Clear();
                base.Dispose();
            }
        }

        /// <summary>A new scene: the main camera and the audio manager (also after Engine.Reset, to load a scene again).</summary>
        protected void Stage()
        {
            ResourcesManager.ClearObject();
            cam = Make<Camera>("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.rotation = Quaternion.LookRotation(new Vector3(-4.15f, -15.86f, 16.35f));
            Child(cam, "eye");
            var audio = Build<AudioManager>();
            audio.audioPlayBox = Prefab(null, typeof(AudioSource));
            On(audio);
        }

        /// <summary>An inactive object with the component, its fields wired; On() wakes it.</summary>
        protected static T Build<T>(Transform parent = null, string name = null) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name);
            go.SetActive(false);
            if (parent != null) go.transform.SetParent(parent, false);
            var c = go.AddComponent<T>();
            Wire(c, 2);
            return c;
        }

        protected static T On<T>(T c) where T : Component
        {
            c.gameObject.SetActive(true);
            return c;
        }

        protected static GameObject Add(Component owner, string name, params Type[] types)
        {
            var go = Child(owner, name);
            foreach (var t in types) go.AddComponent(t);
            return go;
        }

        /// <summary>A prefab (outside the scene until instantiated) registered at the Resources path.</summary>
        protected static GameObject Prefab(string path, params Type[] types)
        {
            var holder = new GameObject("prefabs");
            holder.SetActive(false);
            var go = Add(holder.transform, path == null ? "prefab" : System.IO.Path.GetFileName(path), types);
            if (path != null) Register(path, go);
            return go;
        }

        protected static T PrefabOf<T>(string path) where T : Component
        {
            var holder = new GameObject("prefabs");
            holder.SetActive(false);
            var c = On(Build<T>(holder.transform, System.IO.Path.GetFileName(path)));
            Register(path, c.gameObject);
            return c;
        }

        static void Register(string path, GameObject prefab)
        {
            Resources.Register(path, prefab);
            registered.Add(path);
        }

        static void Wire(Component c, int depth)
        {
            for (var t = c.GetType(); t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    object v;
                    if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (f.IsDefined(typeof(HideInInspector), false)) continue;
                    else if (ft == typeof(GameObject)) v = Child(c, f.Name);
                    else if (ft == typeof(Transform) || ft == typeof(RectTransform)) v = Child(c, f.Name).transform;
                    else if ((v = Up(c.transform, ft)) != null) { }
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                    {
                        var k = Child(c, f.Name).AddComponent(ft);
                        if (depth > 0) Wire(k, depth - 1);
                        v = k;
                    }
                    else if (ft == typeof(Sprite)) v = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.one / 2);
                    else if (ft == typeof(AudioClip)) v = new AudioClip();
                    else if (ft == typeof(Material)) v = new Material((Shader)null);
                    else continue;
                    if (v is UnityEngine.Object && !(v is Component || v is GameObject)) ((UnityEngine.Object)v).name = f.Name;
                    f.SetValue(c, v);
                }
        }

        protected TreasureManager tm;
        protected UI_TreasureManager ui;
        protected PlayerLDController ld;
        protected PlayerXLController xl;
        protected ShenhuaController shenhua;

        /// <summary>The treasure UI canvas with its diamonds counter, win and lose panels.</summary>
        protected void Ui()
        {
            ui = Build<UI_TreasureManager>();
            ui.gameObject.AddComponent<Canvas>();
            ui.gameObject.AddComponent<CanvasScaler>();
            ui.transform.position = new Vector3(Screen.width / 2, Screen.height / 2);
            ui.uiCamera = Make<Camera>("UI Camera");
            ui.uiCamera.transform.position = ui.transform.position;
            On(ui);
            var hand = Build<UI_HintHandController>(ui.transform);
            Add(hand, "hand");
            Add(hand, "circle", typeof(Image));
            On(hand);
            var d = Build<UI_DiamondsManager>(ui.transform);
            Add(d, "count", typeof(Text));
            On(d);
            On(Build<UI_GameWin>(ui.transform));
            On(Build<UI_GameLose>(ui.transform));
            On(Build<Hint_FristChestHint>(ui.transform));
        }

        /// <summary>
        /// The first island's level as the scene holds it: the manager with its point groups, the two
        /// players, Hundun, the NPC manager and the story stone, and the prefabs the manager spawns.
        /// </summary>
        protected void Level(int qiaos = 2)
        {
            Resources.Register("Treasure/Audio/TudiRandom/1", new AudioClip());
            Prefab("Treasure/Prefab/Load/Tudi", typeof(Animator), typeof(UnityEngine.AI.NavMeshAgent), typeof(TuDiController));
            Bullet(PrefabOf<QiaoController>("Treasure/Prefab/Load/Qiao").ui_ItemBullet);
            var chest = PrefabOf<ChestController>("Treasure/Prefab/Load/ChestWordCard");
            chest.gameObject.AddComponent<BoxCollider>();
            chest.gameObject.AddComponent<UnityEngine.AI.NavMeshObstacle>();
            chest.obj_Chest.AddComponent<Animator>();
            Add(chest, "baoxiangguai", typeof(Animator));
            Add(chest, "BaoxiangguaiView");
            Add(chest, "ChestOpenBig");
            Add(chest, "zhua", typeof(Animation));
            Add(On(Build<StoneController>(chest.transform, "stone")), "model", typeof(Animator));
            var box = PrefabOf<UnKnownBoxController>("Treasure/Prefab/Load/UnKnownBox");
            box.gameObject.AddComponent<Animator>();
            box.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
            box.gameObject.AddComponent<BoxCollider>();
            PrefabOf<UI_PhoneBind>("Treasure/Prefab/UI/PhoneBindUI");
            Prefab("Common/Prefab/Item/25Item", typeof(BoxCollider), typeof(RewardItemController));
            Animal<QiongqiController>(1);
            Animal<JiController>(2);
            Animal<HuanController>(4);
            Animal<ChenghuangController>(5);

            Ui();
            ld = Build<PlayerLDController>();
            ld.gameObject.AddComponent<Animator>();
            ld.huabanObj.SetActive(false);
            On(ld);
            xl = Build<PlayerXLController>();
            xl.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
            xl.gameObject.AddComponent<Animator>();
            On(xl);
            var hundun = Build<HundunController>();
            hundun.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
            hundun.gameObject.AddComponent<Animator>();
            On(hundun);
            On(Build<NPCManager>());
            shenhua = Build<ShenhuaController>();
            Add(shenhua, "bullet", typeof(ShenhuaBulletController));
            On(shenhua);

            tm = Build<TreasureManager>();
            tm.listSceneAnimals = new List<int> { 1, 2 };
            tm.listWordClip = Clips(Global.StageWord);
            Points(tm, "NpcPostion", 1);
            Points(tm, "StartPostions", 1);
            Points(tm, "Qiaos", qiaos);
            Points(tm, "Chests", 0);
            Points(Points(tm, "ChestPoints", 1).GetChild(0), "spots", 1);
            Points(tm, "Animals", 4);
            Points(tm, "UnKnownBoxs", 1);
            On(tm);
        }

        /// <summary>The game's server fields on the server stand-in, the network window, and the resource versions fetched.</summary>
        protected static NetWorkWindow Online()
        {
            UseServer();
            Make<NetworkManager>();
            var net = Host.SceneBuilder.Wire(Make<NetWorkWindow>(active: false));
            net.gameObject.SetActive(true);
            if (GetServerVersion.serverAssetBunldesVersionList.Count == 0) Make<GetServerVersion>();
            Assert.True(WaitFor(() => GetServerVersion.serverAssetBunldesVersionList.Count > 0));
            return net;
        }

        /// <summary>
        /// Runs frames until the level has spawned everything (the manager then clears the first-open
        /// mark); before any word is learned the child then taps away the hint the first chest in view shows.
        /// </summary>
        protected static void Loaded()
        {
            Assert.True(Until(() => Global.dicSceneFirstOpen.ContainsKey(1) && !Global.dicSceneFirstOpen[1]));
            Frames(3);
            if (Hint_FristChestHint.instance.gameObject.activeSelf) Hint_FristChestHint.instance.OnPointerDown(null);
        }

        /// <summary>A group of points, each 3 units further along x.</summary>
        protected static Transform Points(Component owner, string name, int count)
        {
            var group = Child(owner, name).transform;
            for (int i = 0; i < count; i++) Child(group, name + i).transform.position = new Vector3(3 * (i + 1), 0, 10);
            return group;
        }

        /// <summary>The floating item bubble: a sprite with the item's sprite as its first child.</summary>
        protected static void Bullet(UI_ItemBullet b)
        {
            b.gameObject.AddComponent<SpriteRenderer>();
            Add(b, "item", typeof(SpriteRenderer));
        }

        protected static T Animal<T>(int type) where T : AnimalController
        {
            var a = PrefabOf<T>("Treasure/Prefab/Animal/" + type);
            a.gameObject.AddComponent<Animator>();
            a.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
            Bullet(a.ui_ItemBullet);
            return a;
        }

        /// <summary>A reference back to an owner above (a panel's controller, say) is that owner, not a new one.</summary>
        static Component Up(Transform t, Type type)
        {
            if (!typeof(MonoBehaviour).IsAssignableFrom(type)) return null;
            for (; t != null; t = t.parent) if (t.GetComponent(type) != null) return t.GetComponent(type);
            return null;
        }

        /// <summary>Clicks a button as the event system does, and lets the frame run.</summary>
        protected static void Click(Button b)
        {
            b.onClick.Invoke();
            Engine.Step(0.1f);
        }

        /// <summary>A tap on a 3D object: the engine's OnMouseDown and OnMouseUp at one point.</summary>
        protected static void Tap(Component c)
        {
            Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f));
            c.SendMessage("OnMouseDown");
            c.SendMessage("OnMouseUp");
        }

        protected static bool Until(Func<bool> done, int frames = 600)
        {
            return Engine.StepUntil(done, frames);
        }

        /// <summary>Drags a tool (swab, bandage...) a pixel a frame while the button is held.</summary>
        protected static void Rub(Component tool, int frames = 40)
        {
            ((UnityEngine.EventSystems.IPointerDownHandler)tool).OnPointerDown(null);
            Input.SetMouseButton(0, true);
            for (int i = 0; i < frames; i++)
            {
                Input.SetMousePosition(Input.mousePosition + Vector3.right);
                Engine.Step(0.1f);
            }
            Input.SetMouseButton(0, false);
            ((UnityEngine.EventSystems.IPointerUpHandler)tool).OnPointerUp(null);
        }

        protected static List<AudioClip> Clips(int n)
        {
            var list = new List<AudioClip>();
            for (int i = 1; i <= n; i++) list.Add(new AudioClip { name = i.ToString() });
            return list;
        }
    }
}
