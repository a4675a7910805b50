/*
 * Checks that installing the database copies Braravo.db into the data folder, records the game
 * version and creates user 1 holding 20 of prop 25.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DatabaseTests : World
    {
        [Fact]
        public void FirstStartCopiesTheDatabaseAndGivesTheUserFirstProps()
        {
            InstallDatabase();
            Assert.True(File.Exists(Path.Combine(dataDir, "Braravo.db")));
            Assert.Equal(GlobalSystem.GameVersion, SystemUtil.GetCurrentVersion());
            Assert.Equal(1, DataUserInfo.GetUserId());
            Assert.Equal(20, DataUserProps.GetUserItemByprops_id(25, 1).Num);
        }
    }
}
