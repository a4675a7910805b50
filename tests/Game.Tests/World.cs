using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Host.SceneBuilder;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A fresh game world for each test: an empty scene, a new persistent data folder, and the game's
    /// server fields pointed at the server stand-in.
    /// </summary>
    public abstract class World : IDisposable
    {
        protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        protected World()
        {
            Engine.Reset();
            Host.ServerSetting.Apply();
            // Each test starts as a fresh start of the game: the flags and caches LoadSceneManager resets on
            // every load, and the static effect pool and outfit cache of an earlier run.
            Global.isOpenFuxiUI = Global.isOpenUI = Global.isOpenVerificationUI = Global.isDragFood = Global.isDragDragon = false;
            Global.isCanRest = true;
            ResourcesManager.ClearAudio(); ResourcesManager.ClearObject(); ResourcesManager.ClearSprite(); ResourcesManager.ClearTexture();
            const System.Reflection.BindingFlags statics = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            ((System.Collections.IList)typeof(AudioManager).GetField("list_Audios", statics).GetValue(null)).Clear();
            typeof(DataUserDragon).GetField("curDragonProps", statics).SetValue(null, null);
            Application.persistentDataPath = dataDir;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Directory.CreateDirectory(dataDir);
            PlayerPrefs.Reload();
            SceneManager.requested.Clear();
            Debug.errors.Clear();
            DataUserInfo.ReloadUserInfo();
        }

        public void Dispose()
        {
            Engine.Reset();
            try { Directory.Delete(dataDir, true); } catch (IOException) { }
        }

        /// <summary>A new object carrying the component, inactive first when asked so fields can be wired.</summary>
        protected static T Make<T>(string name = null, bool active = true, Transform parent = null) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name);
            go.SetActive(active);
            if (parent != null) go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        /// <summary>A plain child object, for a field the scene would wire.</summary>
        protected static GameObject Child(Component owner, string name, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            go.SetActive(active);
            return go;
        }

        /// <summary>The lesson panel's parts under a panel not yet awake: four cards, the writing pad and the song line.</summary>
        protected static UI_WordManager LessonParts(UI_WordManager w)
        {
            w.quaternionBack = new Quaternion(0, -1, 0, 0);
            w.rebackTransformArrs = new Transform[4];
            w.ui_word_1_RenArrs = new UI_Word_1_Ren[4];
            for (int i = 0; i < 4; i++)
            {
                w.rebackTransformArrs[i] = Child(w, "slot" + i).transform;
                w.rebackTransformArrs[i].localPosition = new Vector3(300 * i - 450, 0, 0);
                var card = Child(w, "card" + i);
                card.AddComponent<Button>();
                card.AddComponent<Image>().sprite = new Sprite();
                var back = Child(card.transform, "back");
                back.AddComponent<Image>().sprite = new Sprite();
                Child(back.transform, "picture").AddComponent<Image>();
                Syllables(Child(card.transform, "grid").AddComponent<GridLayoutGroup>(), 2);
                w.ui_word_1_RenArrs[i] = card.AddComponent<UI_Word_1_Ren>();
            }
            var write = Child(w, "write");
            write.AddComponent<Image>();
            var draw = Wire(write.AddComponent<DrawController>());
            draw.bishua.AddComponent<Image>();
            draw.listColors.Add(Color.red);
            w.ui_word_3_xie = write.AddComponent<UI_Word_3_Xie>();
            var song = Child(w, "song");
            Syllables(Child(song.transform, "line").transform, 4);
            w.ui_word_4_chang = song.AddComponent<UI_Word_4_Chang>();
            return w;
        }

        /// <summary>Characters with their pinyin under them (UI_WordPinyin).</summary>
        static void Syllables(Component line, int count)
        {
            for (int i = 0; i < count; i++)
            {
                var c = Child(line, "char" + i);
                c.AddComponent<Text>();
                Child(c.transform, "pinyin").AddComponent<Text>();
                c.AddComponent<UI_WordPinyin>();
            }
        }

        /// <summary>A wired prefab: kept under an inactive holder so it never wakes; the copies made of it do.</summary>
        protected static T Prefab<T>(string name = null) where T : Component
        {
            var holder = new GameObject("Prefabs");
            holder.SetActive(false);
            return Wire(Make<T>(name, true, holder.transform));
        }

        /// <summary>The audio manager every scene holds, with a blank source prefab.</summary>
        protected static AudioManager MakeAudio()
        {
            var audio = Make<AudioManager>("AudioManager", false);
            audio.audioPlayBox = Child(audio, "AudioPlayBox");
            audio.audioPlayBox.AddComponent<AudioSource>();
            audio.gameObject.SetActive(true);
            return audio;
        }

        /// <summary>The first start: the database manager copies Braravo.db and sets up the user.</summary>
        protected SQLiteManager InstallDatabase()
        {
            var db = Make<SQLiteManager>("SQLiteManager");
            bool done = false;
            db.CheckDBdata(b => done = true);
            Assert.True(WaitFor(() => done, 10), "database copy did not finish");
            return db;
        }

        /// <summary>The game's server fields point at the server stand-in (started once for the test run).</summary>
        protected static GameServer UseServer()
        {
            Host.ServerSetting.Apply();
            return Host.ServerSetting.Server;
        }

        protected static void Frames(int count, float deltaTime = 0.1f)
        {
            for (int i = 0; i < count; i++) Engine.Step(deltaTime);
        }

        /// <summary>Steps frames of 0.01 s until the condition holds or some seconds of game time pass (a server
        /// answer or download is in by the frame after it was asked for).</summary>
        protected static bool WaitFor(Func<bool> condition, int seconds = 5)
        {
            return Engine.StepUntil(condition, seconds * 100, 0.01f);
        }
    }
}
