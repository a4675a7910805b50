/*
 * Builds the parent gate and the parent centre's pages from bare components and drives them
 * through their buttons. It covers the digit gate, the rest-time wheels, clearing packages, paid
 * and unpaid VIP orders, phone binding, the profile popup, feedback, invite codes and the phone
 * prompt. Deep fills empty game-panel fields with hidden, wired children, so Centre only adds the
 * lists and wheels the pages use. Online adds the network parts and the test server. Bind, Order
 * and Binding are shared steps whose results later steps build on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Host.SceneBuilder;

namespace Game.Tests
{
    /// <summary>The parent gate and the parent centre's pages, built as the scenes hold them.</summary>
    public class ParentCentreTests : World
    {
        /// <summary>
        /// Resets the statics the gate and centre read, and the record of opened URLs, since these
        /// outlive a single test.
        /// </summary>
        public ParentCentreTests()
        {
            Global.pcEnum = ToParentCenterType.None;
            Application.openedUrls.Clear();
            Global.isOpenVerificationUI = Global.isVerificationed = Global.isInParentCentre = Global.isGotoBuy = false;
            InstallDatabase();
            MakeAudio();
        }

        /// <summary>Wire, and each of the game's own panels as a hidden child wired the same way (a plug-in's stays shown).</summary>
        static T Deep<T>(T c) where T : Component
        {
            // Only public instance fields that are still null, hold a MonoBehaviour type and come
            // from outside the engine assembly are filled; each gets a child named after the
            // field.
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.GetValue(c) == null && typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly != typeof(Component).Assembly)
                    f.SetValue(c, Deep(Child(c, f.Name, f.FieldType.Assembly != typeof(Global).Assembly).AddComponent(f.FieldType)));
            return Wire(c);
        }

        static List<T> Many<T>(Component owner, int count, Func<int, string> name = null) where T : Component
        {
            // Children are named i0, i1 and so on unless a name function is given.
            return Enumerable.Range(0, count).Select(i => Child(owner, name == null ? "i" + i : name(i)).AddComponent<T>()).ToList();
        }

        static void Wake(Component c) { c.gameObject.SetActive(true); }

        /// <summary>The ParentCentre scene's manager with its pages, started.</summary>
        UI_ParentCentre_Manager Centre()
        {
            var m = Deep(Make<UI_ParentCentre_Manager>(active: false));
            var a = m.ui_Antiaddiction;
            // The three rest-time toggles share one group, so turning one on turns the others off.
            var group = a.gameObject.AddComponent<ToggleGroup>();
            a.listToggleRestTimes = Many<Toggle>(a, 3);
            a.listToggleRestTimes.ForEach(t => t.group = group);
            var c = a.chooseTime;
            foreach (var wheel in new[] { c.rectHour, c.rectMinute })
                for (int i = 0; i < (wheel == c.rectHour ? 24 : 60); i++) Child(wheel, "row").AddComponent<Text>().text = i.ToString("00");
            // Left drives the hour wheel and Right the minute wheel.
            c.list_TimeSelect = Many<UI_ParentCnter_TimeSelect>(c, 2, i => i == 0 ? "Left" : "Right");
            c.list_TimeSelect[0].controlTransform = c.rectHour;
            c.list_TimeSelect[1].controlTransform = c.rectMinute;
            // Six toggles for the setting page's clear list.
            m.ui_Setting.ClearToggle = Many<Toggle>(m.ui_Setting, 6).ToArray();
            m.bindingPopWindow = Panel<UI_ParentCentre_Binding>(m).gameObject;
            var f = m.FeedBackObj;
            // Two hidden templates, reply then ask; the ask template carries ChatBG/ChatText,
            // which the feedback test reads back.
            f.talkItem = new[] { Child(f, "reply", false), Child(f, "ask", false) }.Select(g => (RectTransform)g.transform).ToArray();
            Child(Child(f.talkItem[1], "ChatBG").transform, "ChatText").AddComponent<Text>();
            // Eight image slots for the VIP page's pictures.
            m.ui_ClassRoom.ItemImage = Many<Image>(m.ui_ClassRoom, 8).ToArray();
            // Both result panels start hidden so a payment test can see which one the outcome
            // shows.
            m.ui_ClassRoom.failResultObj.SetActive(false);
            m.ui_ClassRoom.failSubmitObj.SetActive(false);
            // The classroom page is woken before the manager, and one frame lets both finish
            // starting.
            Wake(m.ui_ClassRoom);
            Wake(m);
            Frames(1);
            return m;
        }

        /// <summary>The first scene's network parts and the server stand-in, which also serves the VIP pictures.</summary>
        static GameServer Online()
        {
            var server = UseServer();
            Make<NetworkManager>();
            Make<GetServerCheck>();
            var window = Wire(Make<NetWorkWindow>(active: false));
            window.nwWindow.SetActive(false);
            Wake(window);
            // Points the VIP pictures at the server's res/vip and empties the sprite cache, so the
            // VIP page downloads them anew.
            Global.VipImageURL = Global.ServerURL + "res/vip";
            Global.vipSpriteList.Clear();
            // The Word order starts unbought so the VIP page offers the purchase.
            Global.dicUserOrder[UserOrderType.Word].isBuy = false;
            return server;
        }

        /// <summary>Steps frames in real time until the condition holds (server answers come on other threads).</summary>
        static int phones;

        /// <summary>Binds a new phone through the binding popup; gives the server's user id.</summary>
        static long Bind(UI_ParentCentre_Binding b)
        {
            // 137555 plus a five-digit counter, e.g. 13755500001 then 13755500002, so each bind in
            // the run uses a new number.
            b.phoneInput.text = "137555" + (++phones).ToString("D5");
            b.getCodeButton.onClick.Invoke();
            // Waits for the sent-code hint before typing the server's code.
            Assert.True(WaitFor(() => b.hintText.text == "验证码已发送"));
            b.codeInput.text = GameServer.VerificationCode;
            b.bindButton.onClick.Invoke();
            // A successful bind hides the popup; the stored server user id is then returned.
            Assert.True(WaitFor(() => !b.gameObject.activeSelf));
            return DataUserInfo.GetServerUserId();
        }

        static UI_ParentCentre_Binding Binding(UI_ParentCentre_Manager m)
        {
            return m.bindingPopWindow.GetComponent<UI_ParentCentre_Binding>();
        }

        /// <summary>One of the game's panels as a hidden child, fields set by the scene first, the rest wired.</summary>
        static T Panel<T>(Component owner, Action<T> set = null) where T : Component
        {
            // Created hidden under the owner and named after the type; set runs before Deep, so
            // fields it fills are not replaced by generated children.
            var c = Child(owner, typeof(T).Name, false).AddComponent<T>();
            if (set != null) set(c);
            return Deep(c);
        }

        /// <summary>Presses on a wheel, drags the mouse up by dy and lets go.</summary>
        static void Drag(UI_ParentCnter_TimeSelect wheel, float dy)
        {
            // The press is at the origin and the release at height dy, so the wheel scrolls by dy;
            // 20 frames let it settle on a row.
            Input.SetMousePosition(Vector3.zero);
            wheel.OnPointerDown(null);
            Input.SetMouseButton(0, true);
            Frames(1);
            Input.SetMousePosition(new Vector3(0, dy));
            Frames(1);
            Input.SetMouseButton(0, false);
            Frames(20);
        }

        UI_ParentCentre_Verification Gate()
        {
            // The gate is built under a canvas carrying a CanvasScaler.
            var canvas = new GameObject("Canvas", typeof(CanvasScaler));
            var v = Make<UI_ParentCentre_Verification>(active: false, parent: canvas.transform);
            v.gameObject.AddComponent<Button>();
            // Ten toggles named 0 to 9, so toggle d is the key for digit d.
            Wire(v).listToggleCode = Many<Toggle>(v, 10, i => i.ToString());
            Wake(v);
            return v;
        }

        static int[] Digits(UI_ParentCentre_Verification v)
        {
            // Each code image's sprite name holds its digit from index 8 on; the three are read in
            // display order.
            return new[] { v.imageCode1, v.imageCode2, v.imageCode3 }.Select(i => int.Parse(i.sprite.name.Substring(8))).ToArray();
        }

        [Fact]
        public void RightDigitsPassTheGateIntoTheParentCentre()
        {
            // A pause time is set so passing the gate can be seen resetting it to 00:00.
            DataUserSetting.SetResting("10:00");
            var v = Gate();
            Assert.False(v.gameObject.activeSelf);
            // Target NONE with closing allowed: correct digits lead to the load scene and into the
            // parent centre.
            v.Show((int)VoiceVerificationTarget.NONE, true, false);
            Assert.True(v.gameObject.activeSelf && Global.isOpenVerificationUI);
            // Ticking the three shown digits in order passes the gate.
            foreach (int d in Digits(v)) v.listToggleCode[d].isOn = true;
            Assert.False(v.gameObject.activeSelf || Global.isOpenVerificationUI);
            Assert.Equal(new[] { Global.Scene_Load }, SceneManager.requested);
            Assert.True(Global.isInParentCentre);
            Assert.Equal("00:00", DataUserSetting.GetUserSetting().PauseTime);
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void AWrongDigitDrawsNewDigitsAndShakesThePanel()
        {
            var v = Gate();
            v.Show(1, true, false);
            var first = Digits(v);
            // Two digits not shown, then the first shown one; e.g. shown 3, 1, 4 gives 0, 2, 3,
            // which is wrong from the first key.
            var wrong = Enumerable.Range(0, 10).Except(first).Take(2).Concat(first.Take(1));
            foreach (int d in wrong) v.listToggleCode[d].isOn = true;
            Assert.True(v.gameObject.activeSelf);
            Assert.Empty(SceneManager.requested);
            Assert.All(v.listToggleCode, t => Assert.False(t.isOn));
            Frames(1);
            // The shake moves the background off zero on the next frame, and it is back at zero 30
            // frames later.
            Assert.NotEqual(Vector3.zero, v.transBG.localPosition);
            Frames(30);
            Assert.Equal(Vector3.zero, v.transBG.localPosition);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheGateClosesOnlyWhenAllowed(bool canClose)
        {
            var v = Gate();
            // Close hides the gate and clears isOpenVerificationUI only when the second argument
            // allows it.
            v.Show(4, canClose, false);
            v.buttonClose.onClick.Invoke();
            Assert.Equal(!canClose, v.gameObject.activeSelf);
            Assert.Equal(!canClose, Global.isOpenVerificationUI);
        }

        [Fact]
        public void UnlockToPlayOnStaysInTheScene()
        {
            var v = Gate();
            // DEVICE target with the third argument true: passing sets isVerificationed and hides
            // the gate without any scene request.
            v.Show((int)VoiceVerificationTarget.DEVICE, true, true);
            foreach (int d in Digits(v)) v.listToggleCode[d].isOn = true;
            Assert.True(Global.isVerificationed);
            Assert.False(v.gameObject.activeSelf);
            Assert.Empty(SceneManager.requested);
        }

        [Fact]
        public void RestTimesPickedOnTheWheelsAreSaved()
        {
            var m = Centre();
            var a = m.ui_Antiaddiction;
            var c = a.chooseTime;
            m.antiaddictionButton.onClick.Invoke();
            // The page opens with the second rest-time toggle on.
            Assert.True(a.gameObject.activeSelf && a.listToggleRestTimes[1].isOn);
            a.buttonUp.onClick.Invoke();
            // buttonUp, then the hour wheel dragged by 120, gives 23:00; buttonSleep, then the
            // minute wheel dragged by -240, gives 07:58.
            Drag(c.list_TimeSelect[0], 120);
            c.button_Done.onClick.Invoke();
            a.buttonSleep.onClick.Invoke();
            Drag(c.list_TimeSelect[1], -240);
            c.button_Done.onClick.Invoke();
            Assert.Equal("23:00", a.textUpTime.text);
            Assert.Equal("07:58", a.textSleepTime.text);
            // The first toggle is chosen, and closing saves interval 1 with both times.
            a.listToggleRestTimes[0].isOn = true;
            a.closeButton.onClick.Invoke();
            var us = DataUserSetting.GetUserSetting();
            Assert.Equal("1 23:00 07:58", us.UseInterval + " " + us.Uptime + " " + us.Sleeptime);
            Assert.False(a.gameObject.activeSelf);
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void ClearDeletesTheTickedPackagesAndTheZips()
        {
            var m = Centre();
            var s = m.ui_Setting;
            string[] dirs = { "word", "poetry", "story", "shenhua", "music", "cygs", "zip" };
            // One file in each package folder and in zip.
            foreach (var d in dirs) File.WriteAllText(Directory.CreateDirectory(Path.Combine(dataDir, d)).FullName + "/a", "");
            m.settingsButton.onClick.Invoke();
            Frames(1);
            // Toggles 0 and 4 are ticked; word, music and the zip folder go, and the other four
            // folders stay.
            s.ClearToggle[0].isOn = s.ClearToggle[4].isOn = true;
            s.clearButton.onClick.Invoke();
            Assert.True(s.clearText.gameObject.activeSelf);
            // Deletion is done within 4 frames; the clear text stays until 60 more have passed.
            Frames(4);
            Assert.Equal(new[] { "poetry", "story", "shenhua", "cygs" }, dirs.Where(d => Directory.Exists(Path.Combine(dataDir, d))));
            Frames(60);
            Assert.False(s.clearText.gameObject.activeSelf);
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void SelectAllFollowsThePackageTicks()
        {
            var s = Centre().ui_Setting;
            s.Show();
            Frames(1);
            // Ticking all turns every package on; unticking one drops the all tick and leaves the
            // rest on, and re-ticking it brings the all tick back.
            s.allChooseToggle.isOn = true;
            Assert.All(s.ClearToggle, t => Assert.True(t.isOn));
            s.ClearToggle[2].isOn = false;
            Assert.False(s.allChooseToggle.isOn);
            Assert.True(s.ClearToggle[0].isOn);
            s.ClearToggle[2].isOn = true;
            Assert.True(s.allChooseToggle.isOn);
        }

        /// <summary>Opens the VIP page, binds a phone when the page asks for one, and orders with the button
        /// (wx or qr); gives the server's user id.</summary>
        static long Order(UI_ParentCentre_Manager m, Func<UI_ParentCentre_classroom, Button> submit)
        {
            var c = m.ui_ClassRoom;
            m.classroomButton.onClick.Invoke();
            // The page is ready once the server's original price arrives; the price text carries
            // 68.
            Assert.True(WaitFor(() => c.textOldPrice.text == "原价198￥"));
            Assert.Contains(">68<", c.textPrice.text);
            // The first submit finds no bound phone and opens the binding popup; after binding,
            // the same button places the order, which leaves an unfinished trade and shows the
            // wait panel.
            submit(c).onClick.Invoke();
            long user = Bind(Binding(m));
            submit(c).onClick.Invoke();
            Assert.True(WaitFor(() => DataTempTrade.GetUnDoneTrade() != null));
            Assert.True(c.wait.gameObject.activeSelf);
            return user;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AVipOrderCountsAsBoughtOnlyWhenTheServerSaysPaid(bool paid)
        {
            var server = Online();
            var m = Centre();
            var c = m.ui_ClassRoom;
            long user = Order(m, x => x.buttonSubmitCode);
            // Only in the paid case does the server mark the user's order paid.
            if (paid) server.SetPaid(user.ToString(), "1");
            m.uniWebView.Load("close://");
            Assert.True(WaitFor(() => !c.wait.gameObject.activeSelf && c.objBuyed.activeSelf == paid));
            Assert.Equal(!paid, c.failResultObj.activeSelf);
            // isBuy is set opposite to the expected result, so re-reading the stored order must
            // change it.
            Global.dicUserOrder[UserOrderType.Word].isBuy = !paid;
            DataUserOrder.GetUserOrder();
            Assert.Equal(paid, Global.dicUserOrder[UserOrderType.Word].isBuy);
            // The VIP pictures end up in every image slot.
            Assert.True(WaitFor(() => c.ItemImage.All(i => i.sprite != null)));
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void AWeChatPaymentIsCheckedWhenTheGameComesBack()
        {
            Online();
            var m = Centre();
            var c = m.ui_ClassRoom;
            Order(m, x => x.buttonSubmit);
            m.uniWebView.Load("weixin://wap/pay?prepay_id=1");
            Assert.Equal(new[] { "weixin://wap/pay?prepay_id=1" }, Application.openedUrls);
            // Pause and then focus act as leaving and returning to the game, which starts the
            // payment check; the order is unpaid, so the fail result shows.
            Engine.SendToAll("OnApplicationPause", true);
            Engine.SendToAll("OnApplicationFocus", true);
            Assert.True(WaitFor(() => c.failResultObj.activeSelf));
            Assert.False(c.wait.gameObject.activeSelf || c.objBuyed.activeSelf);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void WithoutNetworkThePurchaseAndContactPagesShowTheNetworkWindow(int button)
        {
            Online();
            var m = Centre();
            Application.internetReachability = NetworkReachability.NotReachable;
            // 0 presses the purchase button and 1 the contact button; offline, each shows the
            // network window and leaves the VIP page closed.
            new[] { m.classroomButton, m.ContactBt }[button].onClick.Invoke();
            Assert.True(NetWorkWindow.Instance.nwWindow.activeSelf);
            Assert.False(m.ui_ClassRoom.gameObject.activeSelf);
        }

        [Fact]
        public void BindingAPhoneStoresTheAccountAndShowsTheNumber()
        {
            Online();
            var m = Centre();
            // An unbound account shows 未登录 as its phone text.
            Assert.Equal("未登录", m.phoneCode.text);
            m.bindButton.onClick.Invoke();
            // Binding gives a positive server id, and the phone text then shows the bound number,
            // the same as the stored Telphone.
            Assert.True(Bind(Binding(m)) > 0);
            Assert.StartsWith("137555", m.phoneCode.text);
            Assert.Equal(m.phoneCode.text, DataUserInfo.Instance.GetUserInfo().Telphone);
            Assert.Empty(Debug.errors);
        }

        [Theory]
        [InlineData("", "", "请输入手机号和验证码")]
        [InlineData("13755599999", "0000", "绑定失败")]
        public void BindingNeedsBothFieldsAndTheSentCode(string phone, string code, string hint)
        {
            Online();
            var m = Centre();
            m.invitationCodeButton.onClick.Invoke();
            var b = Binding(m);
            b.phoneInput.text = phone;
            b.codeInput.text = code;
            b.bindButton.onClick.Invoke();
            Assert.True(WaitFor(() => b.hintText.text != ""));
            Assert.Equal(hint, b.hintText.text);
            Assert.True(b.gameObject.activeSelf);
            Assert.Equal(0, DataUserInfo.GetServerUserId());
        }

        [Fact]
        public void ProfileChoicesAreSavedWhenThePopupCloses()
        {
            Online();
            var m = Centre();
            m.bindButton.onClick.Invoke();
            Bind(Binding(m));
            // The popup and its head, age and sex windows get their back-references set first, so
            // Deep wires only what is left.
            var pop = Panel<UI_ParentCentre_BindedPop>(m, p =>
            {
                p.babyInfoUser = m.babyInfoUser;
                p.headWindow = Panel<UI_ParentCenter_UserHead>(p, h =>
                {
                    h.uI_ParentCentre_BindedPop = p;
                    h.headItemButton = Many<Button>(h, 6).ToArray();
                    h.headItemSprite = Enumerable.Range(1, 6).Select(i => Resources.Load<Sprite>("PersonalCenter/Image/head" + i)).ToArray();
                }).gameObject;
                p.ageWindow = Panel<UI_ParentCentre_UserAge>(p, a =>
                {
                    a.uI_ParentCentre_BindedPop = p;
                    a.ageToggle = Many<Toggle>(a, 8).ToArray();
                    // Each age toggle calls AgeClick when its value changes.
                    foreach (var t in a.ageToggle) t.onValueChanged.AddListener(v => a.AgeClick());
                }).gameObject;
                p.sexWindow = Panel<UI_ParentCentre_UserSex>(p, x => x.uI_ParentCentre_BindedPop = p).gameObject;
            });
            m.bindedPopWindow = pop.gameObject;
            m.bindButton.onClick.Invoke();
            Assert.True(pop.gameObject.activeSelf);
            pop.headButton.onClick.Invoke();
            var head = pop.headWindow.GetComponent<UI_ParentCenter_UserHead>();
            // Head button 2 puts the third sprite on the baby picture.
            head.headItemButton[2].onClick.Invoke();
            Assert.Same(head.headItemSprite[2], m.babyInfoUser.sprite);
            pop.ageButton.onClick.Invoke();
            pop.ageWindow.GetComponent<UI_ParentCentre_UserAge>().ageToggle[4].isOn = true;
            pop.sexButton.onClick.Invoke();
            // One frame lets the sex window open before its button is used.
            Frames(1);
            pop.sexWindow.GetComponent<UI_ParentCentre_UserSex>().girlButton.onClick.Invoke();
            Assert.False(pop.headWindow.activeSelf || pop.ageWindow.activeSelf || pop.sexWindow.activeSelf);
            pop.closeButton.onClick.Invoke();
            var u = DataUserInfo.Instance.GetUserInfo();
            // Head button 2, age toggle 4 and the girl button are saved as 3, 5 and 2 when the
            // popup closes.
            Assert.Equal("3 5 2", u.Head + " " + u.Age + " " + u.Sex);
            Assert.False(pop.gameObject.activeSelf);
            Assert.Empty(Debug.errors);
        }

        [Fact]
        public void FeedbackIsSentAndAnsweredButEmptyTextIsNot()
        {
            Online();
            var m = Centre();
            var f = m.FeedBackObj;
            m.FeedBackBt.onClick.Invoke();
            Assert.True(f.gameObject.activeSelf);
            // Sending with an empty input adds nothing to the chat.
            f.sendBtn.onClick.Invoke();
            Assert.Equal(0, f.grid.childCount);
            f.contentInput.text = "字太小了";
            f.sendBtn.onClick.Invoke();
            // The sent text fills the first chat entry and the input is cleared; the server's
            // reply later adds a second entry.
            Assert.Equal("字太小了", f.grid.GetChild(0).Find("ChatBG/ChatText").GetComponent<Text>().text);
            Assert.Equal("", f.contentInput.text);
            Assert.True(WaitFor(() => f.grid.childCount == 2));
            Assert.Empty(Debug.errors);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AnInviteCodeOfAnotherAccountIsRedeemed(bool other)
        {
            Online();
            var m = Centre();
            m.bindButton.onClick.Invoke();
            // The inviter is the first bound account; in the other case a second phone is bound,
            // so the code belongs to another account.
            long inviter = Bind(Binding(m));
            if (other)
            {
                // Init readies the popup for a second bind.
                Binding(m).Init(m);
                Bind(Binding(m));
            }
            // The code is C followed by the inviter's server id.
            m.invitationCode.text = "C" + inviter;
            m.invitationCodeButton.onClick.Invoke();
            // Redeeming another account's code sets IsInvited and hides the invite panel; the own
            // code is waited on for less time, and the panel stays.
            WaitFor(() => DataUserInfo.Instance.GetUserInfo().IsInvited == 1, other ? 30 : 5);
            Assert.Equal(other ? 1 : 0, DataUserInfo.Instance.GetUserInfo().IsInvited);
            Assert.Equal(!other, m.invitationGameobject.activeSelf);
        }

        [Fact]
        public void ThePhonePromptLeadsThroughTheGateToTheBindingPopup()
        {
            var v = Gate();
            var p = Wire(Make<UI_PhoneBind>(active: false));
            // Twenty words are enough for the prompt.
            Assert.True(p.CheckWordCount(20));
            // The bind button records ToBinding as the centre's target before the gate is passed.
            p.PhoneBindButton.onClick.Invoke();
            Assert.Equal(ToParentCenterType.ToBinding, Global.pcEnum);
            foreach (int d in Digits(v)) v.listToggleCode[d].isOn = true;
            Frames(1);
            Assert.False(p.gameObject.activeSelf);
            Assert.Equal(new[] { Global.Scene_Load }, SceneManager.requested);
            // A centre built now opens the binding popup at start.
            Assert.True(Centre().bindingPopWindow.activeSelf);
            Assert.Empty(Debug.errors);
        }

        [Theory]
        [InlineData(19, 0)]
        [InlineData(30, 5)]
        public void ThePhonePromptWaitsFor20WordsAndAnUnboundAccount(int words, long serverUser)
        {
            DataUserInfo.SetUserInfo(new UserInfo { ServerUserId = serverUser });
            var p = Wire(Make<UI_PhoneBind>(active: false));
            // 19 words are below the threshold, and server id 5 means the account is already
            // bound; either way the prompt stays hidden.
            Assert.False(p.CheckWordCount(words));
            Assert.False(p.gameObject.activeSelf);
        }
    }
}
