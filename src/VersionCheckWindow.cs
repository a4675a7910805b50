/*
 * Checks for an app update at startup and either lets startup continue through a callback or shows
 * an update window. CheckVersion sends the app version, channel and platform to the update URL. An
 * offline device, a failed request or an empty reply calls the callback at once. A reply with data
 * stores its download_url and opens the window, and the callback then waits until CloseWindow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;
using UnityEngine.UI;
using LitJson;


/// <summary>
/// Loading的时候弹出的提示窗口;
/// </summary>
public class VersionCheckWindow : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the object survives scene loads.
    /// </summary>
    public static VersionCheckWindow Instance;


    //UI组件;
    public GameObject uiVersionCheck;
    public Button upVersionBtn;
    public Button soundBtn;
    public Button closeBtn;
    public Button bgBtn;

    //回调函数;
    Action callback;

    //新版本URL;
    string newVersionURL = string.Empty;



    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }
    // Use this for initialization
    void Start()
    {
        upVersionBtn.onClick.AddListener(OnAppClick);
        soundBtn.onClick.AddListener(PlaySound);
        closeBtn.onClick.AddListener(CloseWindow);
        bgBtn.onClick.AddListener(CloseWindow);
    }


    /// <summary>
    /// 检测版本更新;
    /// </summary>
    public void CheckVersion(Action callBack)
    {
        //把回调函数重新赋值;
        callback = callBack;

        ///先检测网络;如果没有网络 就不检查; 
        if (NetWorkWindow.Instance.CheckNetWorkType() == UserNetWorkType.None)
        {
            //如果你当前不可用;
            callBack();
            return;
        }

        string platFormName = "iOS";


        //用发送post请求来实现检查版本;
        PlatType currentType = GetServerCheck.instance.platType;


        platFormName = "Android";

        Dictionary<string, string> sendData = new Dictionary<string, string>();
        sendData.Add("app_version", GlobalSystem.GameVersion);
        sendData.Add("channel", currentType.ToString());
        sendData.Add("platform", platFormName);

        // The reply is handled in the lambda passed here; flag tells whether the request
        // succeeded.
        NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_Update, sendData, (JsonData data, bool flag) =>
        {
            //如果成功的话;
            if (flag)
            {
                if (data.Count == 0)
                {
                    //如果没有任何的数据,表示版本不会更新;则关闭版本检测UI;
                    //直接走原来的流程;
                    callback();

                }
                else
                {
                    //如果有新的数据;

                    //唯一的数据存储在 建议下载URL
                    newVersionURL = data["download_url"].ToString();

                    Debug.Log("新版本的URL是" + newVersionURL);

                    //显示新版本UI;
                    uiVersionCheck.SetActive(true);
                }
            }
            else
            {
                //如果请求发送失败的话;
                callback();
            }
        });

    }


    /// <summary>
    /// 去下载 按钮回调;
    /// </summary>
    public void OnAppClick()
    {
        // Opens the stored download link; the window stays open afterwards.
        Debug.Log("去下载");
        //打开URL进行下载;
        Application.OpenURL(newVersionURL);
    }
    /// <summary>
    /// 播放提示音;
    /// </summary>
    public void PlaySound()
    {
        Debug.Log("我要播声音");
        AudioManager.PlayConflict(Global.GlobalFolder, Global.VersionUpdateSound, false);
    }
    /// <summary>
    /// 点击关闭;
    /// </summary>
    public void CloseWindow()
    {
        // Calls the stored callback, if there is one, then hides the window. Both closeBtn and
        // bgBtn lead here.
        if (callback != null)
        {
            callback();
        }
        uiVersionCheck.SetActive(false);
    }
}
