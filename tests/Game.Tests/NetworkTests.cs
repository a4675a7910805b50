/*
 * Exercises the game's server traffic against the test server. It covers signed posts through
 * NetworkManager, the version window, the server check of shield, goods and VIP payment, and the
 * login-device check. It also covers server time, asset versions, click records and progress sync.
 * The constructor builds a NetworkManager and a wired network window for every test. Answers
 * arrive asynchronously, so most assertions wait with WaitFor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using UnityEngine;
using Xunit;
using static Host.SceneBuilder;

namespace Game.Tests
{
    /// <summary>The server calls of the first scene and the shared services, against the server stand-in.</summary>
    public class NetworkTests : World
    {
        /// <summary>Server user ids of these tests, apart from the ids the stand-in gives out.</summary>
        static long users = 90000;

        /// <summary>
        /// The network window is wired while inactive and then activated, so its activation sees
        /// the wired fields.
        /// </summary>
        public NetworkTests()
        {
            UseServer();
            Make<NetworkManager>();
            Wire(Make<NetWorkWindow>(active: false)).gameObject.SetActive(true);
        }

        /// <summary>Posts through the game's NetworkManager and waits for the answer.</summary>
        static void Post(string route, Dictionary<string, string> form)
        {
            bool done = false;
            // AnalyUserStayTime is the post every test here goes through; this callback only flags
            // that an answer came.
            NetworkManager.Instance.AnalyUserStayTime(route, form, (d, f) => done = true);
            Assert.True(WaitFor(() => done));
        }

        /// <summary>A signed-in account that last logged in on another device.</summary>
        long UserOfAnotherDevice()
        {
            // Pre-increment gives each call a user id not used before in the run.
            long user = ++users;
            DataUserInfo.SetUserInfo(new UserInfo { ServerUserId = user });
            // Records a login of this user from another device id, so the server reports a
            // mismatch for the local device.
            Post(Global.ServerURL_CheckUserLoginDevice, new Dictionary<string, string> { { "user_id", user.ToString() }, { "device_id", "another-device" } });
            return user;
        }

        [Theory]
        [InlineData("想念奶奶", true, "{}")]
        [InlineData("", false, "empty content")]
        public void ASignedPostGivesTheDataOnSuccessAndTheMessageOnFailure(string content, bool ok, string answer)
        {
            JsonData data = null;
            // Starts opposite to the expected flag, so a callback that never sets it cannot pass.
            bool flag = !ok;
            NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_FeedBack, new Dictionary<string, string> { { "content", content }, { "user_id", "5" } }, (d, f) => { data = d; flag = f; });
            // Success gives parsed data, here an empty object; failure gives a value whose text is
            // the server's message, here for empty content.
            Assert.True(WaitFor(() => data != null));
            Assert.Equal(ok, flag);
            Assert.Equal(answer, ok ? data.ToJson() : data.ToString());
        }

        [Fact]
        public void APostThatReachesNoServerReportsFailure()
        {
            // Reaches the private route table by reflection and points the server-time route at a
            // closed local port; the finally block restores it even if the wait fails.
            var urls = (IDictionary)typeof(Global).GetField("uRLInfo", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            string url = Global.URLInfo(Global.ServerURL_GetServerTime);
            urls[Global.ServerURL_GetServerTime] = "http://127.0.0.1:1/v3/getServerTime";
            bool? flag = null;
            try
            {
                NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_GetServerTime, null, (d, f) => flag = f);
                Assert.True(WaitFor(() => flag != null));
            }
            finally
            {
                urls[Global.ServerURL_GetServerTime] = url;
            }
            // An unreachable host still calls back, with false.
            Assert.False(flag);
        }

        /// <summary>The sign covers the parameters sorted by key, then the app key.</summary>
        [Fact]
        public void TheSignOfAKnownParameterSet()
        {
            var pars = new Dictionary<string, string> { { "user_id", "7" }, { "channel", "Default" } };
            // The keys are given out of sorted order, so matching the digest also shows the sort
            // happens.
            Assert.Equal("576459d1a347ca075df0553618101042", SystemUtil.GetParsMd5(pars));
        }

        [Fact]
        public void AnOldAppIsOfferedTheNewVersionAndClosingGoesOn()
        {
            Make<GetServerCheck>();
            var window = Host.SceneBuilder.Add<VersionCheckWindow>("VersionCheckWindow");
            window.uiVersionCheck.SetActive(false);
            string version = GlobalSystem.GameVersion;
            // The version is lowered only around CheckVersion and restored before waiting, so
            // later tests see the real one.
            GlobalSystem.GameVersion = "1.0.0";
            bool goesOn = false;
            window.CheckVersion(() => goesOn = true);
            GlobalSystem.GameVersion = version;
            Assert.True(WaitFor(() => window.uiVersionCheck.activeSelf));
            window.upVersionBtn.onClick.Invoke();
            // Update opens the APK link under the server's base URL and does not run the
            // continuation.
            Assert.Equal(Host.ServerSetting.BaseUrl + "res/app.apk", Application.openedUrls[Application.openedUrls.Count - 1]);
            Assert.False(goesOn);
            window.closeBtn.onClick.Invoke();
            Assert.True(goesOn && !window.uiVersionCheck.activeSelf);
        }

        [Fact]
        public void TheServerCheckLiftsTheShieldListsTheGoodsAndFindsTheVipUnpaid()
        {
            InstallDatabase();
            // Examine is set on so the server check can be seen clearing it.
            DataPlatExamine.SetPlatExamine(1);
            DataUserInfo.SetUserInfo(new UserInfo { ServerUserId = ++users });
            var order = Global.dicUserOrder[UserOrderType.Word];
            order.isBuy = false;
            var check = Make<GetServerCheck>();
            check.GetCheck();
            // The shield goes up at once, before any answer.
            Assert.True(Global.isShield);
            check.GetOrderInfo();
            check.GetCheckOrder();
            // Waits for the shield to drop and both results to be non-zero: 1 for the order list,
            // and 2 as the pay status of the unpaid VIP, which leaves isBuy false.
            Assert.True(WaitFor(() => !Global.isShield && check.resultOrder != 0 && check.resultPayStatus != 0));
            Assert.False(DataPlatExamine.GetPlatExamine());
            Assert.Equal(1, check.resultOrder);
            Assert.Equal("68", order.cur_Price);
            Assert.Equal(2, check.resultPayStatus);
            Assert.False(order.isBuy);
            // Set back to true after the check lowered it.
            Global.isShield = true;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ALoginOnAnotherDeviceAsksToLogInAgain(bool otherDevice)
        {
            InstallDatabase();
            MakeAudio();
            var login = Host.SceneBuilder.Add<CheckUserLoginDevice>("CheckUserLoginDevice");
            Frames(1);
            // Either a fresh user, or one whose last login the server holds from another device.
            if (otherDevice) UserOfAnotherDevice();
            else DataUserInfo.SetUserInfo(new UserInfo { ServerUserId = ++users });
            bool? again = null;
            // Check calls back true only in the other-device case, and only then shows the prompt
            // with laba.
            login.Check(b => again = b);
            Assert.True(WaitFor(() => again != null));
            Assert.Equal(otherDevice, again);
            Assert.Equal(otherDevice, login.CheckLoginUI.activeSelf && login.laba.activeSelf);
        }

        [Fact]
        public void TheServerTimeBecomesTheGameDate()
        {
            // The check below compares with UTC plus 8 hours, the offset the game date is kept in;
            // this value marks it unset.
            var unset = new DateTime(1970, 1, 1, 8, 0, 0);
            GetServerTime.currentDate = unset;
            Make<GetServerTime>();
            Assert.True(WaitFor(() => GetServerTime.currentDate != unset));
            Assert.InRange((GetServerTime.currentDate - DateTime.UtcNow.AddHours(8)).TotalMinutes, -1, 1);
            GetServerTime.currentDate = unset;
        }

        [Fact]
        public void TheServerListsTheVersionOfEachSceneAndWordPack()
        {
            var list = GetServerVersion.serverAssetBunldesVersionList;
            // The static list is cleared before and after, so the wait sees only this fetch.
            list.Clear();
            Make<GetServerVersion>();
            Assert.True(WaitFor(() => list.Count > 0));
            // Lookup is by id and type: 5 of type 1 and 320 of type 2 give 1, and an unlisted pair
            // gives an empty string.
            Assert.Equal("1", GetServerVersion.GetResourseVersion(5, 1));
            Assert.Equal("1", GetServerVersion.GetResourseVersion(320, 2));
            Assert.Equal("", GetServerVersion.GetResourseVersion(6, 1));
            list.Clear();
        }

        [Fact]
        public void AClickRecordIsAcceptedByTheServer()
        {
            StatisticsManager.GetInstance().CommitClickData("5");
            Assert.True(WaitFor(() => NetworkManager.Instance.IsPostSuccese()));
        }

        [Fact]
        public void SyncingProgressFromAnOldDeviceShowsTheLoginPrompt()
        {
            InstallDatabase();
            MakeAudio();
            var login = Host.SceneBuilder.Add<CheckUserLoginDevice>("CheckUserLoginDevice");
            Frames(1);
            UserOfAnotherDevice();
            // A learn record gives SyncServer data to send; the device mismatch makes it show the
            // prompt with laba2 rather than laba.
            ServiceWord.SetLearnRecord(3);
            Make<SyncServer>();
            Assert.True(WaitFor(() => login.CheckLoginUI.activeSelf));
            Assert.True(login.laba2.activeSelf && !login.laba.activeSelf);
        }
    }
}
