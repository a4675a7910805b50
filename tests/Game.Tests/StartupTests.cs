/*
 * Checks startup. The full chain started by Host.Program.Run against the test server must request
 * the load scene and then the main scene, copy the database file into the data directory, and
 * leave the stored version equal to the game version. Without network, the version check must call
 * its continuation at once.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartupTests : World
    {
        [Fact]
        public void StartupChainCopiesTheDatabaseAndReachesMain()
        {
            UseServer();
            // Any logged errors are joined into the failure message.
            Assert.True(Host.Program.Run(s => { }), string.Join("\n", Debug.errors));
            Assert.Equal(new[] { Global.Scene_Load, Global.Scene_Main }, SceneManager.requested);
            Assert.True(File.Exists(Path.Combine(dataDir, "Braravo.db")));
            Assert.Equal(GlobalSystem.GameVersion, SystemUtil.GetCurrentVersion());
        }

        [Fact]
        public void WithoutNetworkTheVersionCheckGoesStraightOn()
        {
            Application.internetReachability = NetworkReachability.NotReachable;
            Host.SceneBuilder.Add<NetWorkWindow>("NetWorkWindow");
            var window = Host.SceneBuilder.Add<VersionCheckWindow>("VersionCheckWindow");
            bool goesOn = false;
            window.CheckVersion(() => goesOn = true);
            Assert.True(goesOn);
            // The network window is read after the check to confirm that it recorded no connection
            // type.
            Assert.Equal(UserNetWorkType.None, NetWorkWindow.Instance.NetType);
        }
    }
}
