/*
 * Drives the parent-centre screen. Awake hooks up the back button and publishes the instance.
 * Start wires the remaining buttons, fills the phone label, the invitation entry and the avatar
 * from DataUserInfo's current user, then may jump straight to the classroom page or the binding
 * popup depending on Global flags. Sub-panels receive this manager through Init so they can call
 * back into it. A bound phone number gates both which binding popup opens and whether an
 * invitation code is sent, and the contact and gift buttons share one full-screen web view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
/// <summary>
/// 家长页面管理器
/// </summary>
public class UI_ParentCentre_Manager : MonoBehaviour {
	/// <summary>
	/// Set in Awake to the manager that woke last; other scripts reach this screen through it.
	/// </summary>
	public static UI_ParentCentre_Manager instance;
	//免费
	public Button freeButton;
	//防沉迷
	public Button antiaddictionButton;
	//课堂设置
	public Button classroomButton;
	//设置
	public Button settingsButton;
	//返回
	public Button backButton;
	//绑定手机号
	public Button bindButton;
    //邀请码
    public Button invitationCodeButton;

	//免费
	public UI_ParentCentre_Free ui_Free;
	//课堂设置
	public UI_ParentCentre_classroom ui_ClassRoom;
	//防沉迷
	public UI_ParentCentre_antiaddiction ui_Antiaddiction;
	//设置
	public UI_ParentCentre_settings ui_Setting;
    //免费的翻页
    public GameObject[] mianban;
    //绑定宝宝按钮弹窗
    public GameObject bindingPopWindow;
    //宝宝已经绑定弹窗
    public GameObject bindedPopWindow;
    //宝宝信息
    public Toggle[] mianbanToggle;
    //绑定后显示的电话
    public Text phoneCode;
    /// <summary>
    /// User record cached from DataUserInfo; GetTelphone, BindClick and CheckInvitationCode each
    /// overwrite it with a fresh read before using it.
    /// </summary>
    public UserInfo locationBabyInfo;
	//宝宝信息头像
    public Image babyInfoUser;
    //头像图片
    public Sprite[] headItemSprite;

    //邀请码界面
    public GameObject invitationGameobject;

    //意见反馈界面
    public UI_ParentCenter_FeedBack FeedBackObj;
    //邀请码
    public Text invitationCode;
    //联系我们
    public Button ContactBt;
    //意见反馈按钮
    public Button FeedBackBt;
    //领取奖励
    public Button GetGiftOneBt;
    public Button GetGiftTwoBt;

    public UniWebView uniWebView;
    /// <summary>
    /// The back button is wired here rather than in Start, so it responds as soon as the object
    /// wakes.
    /// </summary>
    void Awake()
    {
		backButton.onClick.AddListener(BackClick);
		instance = this;
    }
    void Start ()
    {
		freeButton.onClick.AddListener(FreeButton);
		antiaddictionButton.onClick.AddListener(AntiaddictionButton);
		classroomButton.onClick.AddListener(ClassroomButton);
		settingsButton.onClick.AddListener(SettingsButton);
        bindButton.onClick.AddListener(BindClick);
        invitationCodeButton.onClick.AddListener(CheckInvitationCode);
        ContactBt.onClick.AddListener(OpenContactUI);
        FeedBackBt.onClick.AddListener(OpenFeedBackUI);
        GetGiftOneBt.onClick.AddListener(OpenContactUI);
        GetGiftTwoBt.onClick.AddListener(OpenContactUI);
        GetTelphone();
        //显示邀请码
        ShowInvitation();
        InitHead();
        // isGotoBuy is cleared before the classroom page opens so the jump happens once; ToBinding
        // is not cleared here, and only BackClick resets pcEnum to None.
        if (Global.isGotoBuy)
        {
            Global.isGotoBuy = false;
            ClassroomButton();
        }
        else if (Global.pcEnum == ToParentCenterType.ToBinding)
        {
            BindClick();
        }
    }
    //填写邀请码
    public void ShowInvitation()
    {
        UserInfo userInfo = DataUserInfo.Instance.GetUserInfo();
        // Only the value 1 hides the invitation entry; any other value, including 0, shows it.
        int userInvited = userInfo.IsInvited;
        if (userInvited == 1)
        {
            invitationGameobject.SetActive(false);
        }
        else
        {
            invitationGameobject.SetActive(true);
        }
    }
    void BackClick()
    {
        AudioManager.PlayConflict(Global.GlobalFolder, Global.Click3Sound);
        // Leaving resets the entry route to None so the next visit opens on the default page, and
        // sets isCanRest before the main scene loads.
        Global.isCanRest = true;
        Global.pcEnum = ToParentCenterType.None;
        LoadSceneManager.LoadScene(Global.Scene_Main);
    }
    void FreeButton()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        ui_Free.Init(this);
    }
    void AntiaddictionButton()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        ui_Antiaddiction.Show();
    }

    void ClassroomButton()

    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        ui_ClassRoom.Init(this);
    }
    void SettingsButton()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        ui_Setting.Show();
    }
	//宝宝信息
	public void BabyInfo()
    {
        // Acts only when toggle 0 is on, so a call made while it is off changes nothing;
        // ShoppingCenter follows the same rule with toggle 1.
        if (mianbanToggle[0].isOn)
        {
            Mianban(0);
		    AudioManager.Play(Global.GlobalFolder,Global.Click3Sound);
        }
	}

	//喵币商店
    public void ShoppingCenter()
    {
        if (mianbanToggle[1].isOn)
        {
            Mianban(1);
            AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        }
    }
    /// <summary>
    /// Hides every page first and then shows the one at index; an index outside the array throws
    /// after all pages are already hidden.
    /// </summary>
    public void Mianban(int index)
    {
        for (int i = 0; i < mianban.Length; i++)
        {
            mianban[i].SetActive(false);
        }
        mianban[index].SetActive(true);
    }
    //每次进入头像
    public void InitHead()
    {
			UserInfo userInfo = DataUserInfo.Instance.GetUserInfo();
			// Head values 1 to 6 map to sprites 0 to 5, e.g. Head 3 shows headItemSprite[2]; any
			// other value leaves the current sprite as it is.
			int babyHeadIndex = userInfo.Head;
		    if (babyHeadIndex == 1)
            {
			    babyInfoUser.sprite = headItemSprite[0];
		    }
            else if (babyHeadIndex == 2)
            {
			    babyInfoUser.sprite = headItemSprite[1];
		    }
            else if (babyHeadIndex == 3)
            {
			    babyInfoUser.sprite = headItemSprite[2];
		    }
            else if (babyHeadIndex == 4)
            {
			    babyInfoUser.sprite = headItemSprite[3];
		    }
            else if (babyHeadIndex == 5)
            {
			    babyInfoUser.sprite = headItemSprite[4];
		    }
            else if (babyHeadIndex == 6)
            {
			    babyInfoUser.sprite = headItemSprite[5];
		    }
	}
    //绑定宝宝
    public void BindClick()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        locationBabyInfo = DataUserInfo.Instance.GetUserInfo();
        // A missing user record or an empty phone number opens the binding popup with this
        // manager; otherwise the already-bound popup is filled from the cached record.
        if (locationBabyInfo == null || string.IsNullOrEmpty(locationBabyInfo.Telphone))
        {
            bindingPopWindow.GetComponent<UI_ParentCentre_Binding>().Init(this);
        }
        else
        {
            bindedPopWindow.GetComponent<UI_ParentCentre_BindedPop>().Init(locationBabyInfo);

        }
    }

    //获取电话号码
    public void GetTelphone()
    {
        locationBabyInfo = DataUserInfo.Instance.GetUserInfo();
        if (!string.IsNullOrEmpty(locationBabyInfo.Telphone))
        {
            phoneCode.text = locationBabyInfo.Telphone;
            Debug.Log("登录");
        }
        else
        {
            phoneCode.text = "未登录";
            Debug.Log("未登录");
        }
    }

    //调用填写邀请码的Button
    public void CheckInvitationCode()
    {
        locationBabyInfo = DataUserInfo.Instance.GetUserInfo();
        // Submitting a code requires a bound phone; without one the binding popup opens instead
        // and no request is sent.
        if (locationBabyInfo == null || string.IsNullOrEmpty(locationBabyInfo.Telphone))
        {
            bindingPopWindow.GetComponent<UI_ParentCentre_Binding>().Init(this);
        }
        else
        {
            string inviteCode = invitationCode.text.ToString();
            Dictionary<string, string> requestDta = new Dictionary<string, string>();
            // The request carries the server user id and the text currently shown in
            // invitationCode.
            requestDta.Add("user_id", DataUserInfo.GetServerUserId().ToString());
            requestDta.Add("invited_code", inviteCode);
            Debug.LogFormat("invited_code:{0}", requestDta);
            // The callback's flag decides the outcome: success hides the entry and marks the local
            // user as invited, so ShowInvitation keeps it hidden on later visits; failure leaves
            // it visible for another try.
            NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_InviteUser, requestDta, delegate (JsonData data, bool flag) {
                if (flag)
                {
                    invitationGameobject.SetActive(false);
                    DataUserInfo.UpdateIsInvited();
                }
                else
                {
                    invitationGameobject.SetActive(true);
                }
            });
        }
    }

    public void OpenContactUI()
    {
        // The contact button and both gift buttons land here. With no network only the network
        // window appears; otherwise the web view is sized to the whole screen, shown, and loads
        // the base URL followed by the service path.
        UserNetWorkType userNetType = NetWorkWindow.Instance.CheckNetWorkType();
        if (userNetType == UserNetWorkType.None)
        {
            NetWorkWindow.Instance.Show();
        }
        else
        {
            uniWebView.Frame = new Rect(0, 0, Screen.width, Screen.height);
            uniWebView.Show();
            uniWebView.Load(Global.ServerURL_Gen+Global.ServerURL_ShowService);
        }
    }
    void OpenFeedBackUI()
    {
      FeedBackObj.Show();
    }
}
