using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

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

        /// <summary>The first start: the database manager copies Braravo.db and sets up the user.</summary>
        protected SQLiteManager InstallDatabase()
        {
            var db = Make<SQLiteManager>("SQLiteManager");
            bool done = false;
            db.CheckDBdata(b => done = true);
            Assert.True(Engine.StepUntil(() => done), "database copy did not finish");
            return db;
        }

        protected static void Frames(int count, float deltaTime = 0.1f)
        {
            for (int i = 0; i < count; i++) Engine.Step(deltaTime);
        }
    }
}
