/*
 * Tests the rest timer of UI_MainRestManager over fixed user settings with a 15-minute interval.
 * Each test calls Start first: it installs the database, sets the Global rest flags, stores the
 * pause time, and wires and activates the manager. The test then advances frames of one second
 * each and checks whether the "BG" child, which blocks the screen during a rest, is shown.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Host.SceneBuilder;

namespace Game.Tests
{
    public class RestTimerTests : World
    {
        UI_MainRestManager rest;
        GameObject block;

        /// <summary>The rest manager the scenes keep, over the user's settings: a 15-minute interval and the stored pause.</summary>
        void Start(string pauseTime = "00:00")
        {
            InstallDatabase();
            MakeAudio();
            Global.isCanRest = true;
            Global.isInParentCentre = Global.isOpenUI = Global.isBeginResting = false;
            DataUserSetting.SetUserSetting(new UserSetting { UseInterval = (int)IntervalType.FIFTEEN, Uptime = "22:00", Sleeptime = "07:00" });
            DataUserSetting.SetResting(pauseTime);
            rest = Make<UI_MainRestManager>("Rest", false);
            block = Child(rest, "BG");
            Wire(rest).gameObject.SetActive(true);
            Frames(1);
        }

        [Fact]
        public void AfterTheUsersIntervalTheDragonSleepsAndTheRestIsStored()
        {
            Start();
            SceneManager.LoadScene("Treasure1");
            // 890 one-second frames stay under the 900 seconds of the 15-minute interval, so the
            // block must still be hidden; the next 20 frames cross that mark.
            Frames(890, 1f);
            Assert.False(block.activeSelf);
            // The stored pause is checked against clock times taken both before and after the
            // threshold, because the minute can roll over while the 20 frames run.
            string before = DateTime.Now.AddSeconds(rest.restTime).ToString("HH:mm");
            Frames(20, 1f);
            string after = DateTime.Now.AddSeconds(rest.restTime).ToString("HH:mm");
            Assert.True(block.activeSelf);
            Assert.True(Global.isBeginResting);
            Assert.Contains(DataUserSetting.GetUserSetting().PauseTime, new[] { before, after });
            Assert.Equal(Global.Scene_Load, SceneManager.requested[SceneManager.requested.Count - 1]);
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void AStoredRestResumesAfterARestartUntilTheParentReleasesIt()
        {
            // A stored pause of "23:59" rather than the default "00:00" must show the block within
            // two frames, without waiting for the interval.
            Start("23:59");
            Frames(2, 1f);
            Assert.True(block.activeSelf);
            rest.Relieve();
            Assert.False(block.activeSelf);
            // Releasing the rest resets the stored pause to "00:00", the same value Start uses
            // when no rest is stored.
            Assert.Equal("00:00", DataUserSetting.GetUserSetting().PauseTime);
        }

        [Fact]
        public void ARestDueDuringAGameWaitsForTheGameToEnd()
        {
            Start();
            // With isCanRest false, 910 seconds pass the interval but the block stays hidden; a
            // single frame after isCanRest is set to true shows it.
            Global.isCanRest = false;
            Frames(910, 1f);
            Assert.False(block.activeSelf);
            Global.isCanRest = true;
            Frames(1, 1f);
            Assert.True(block.activeSelf);
        }
    }
}
