/*
 * Runs a feedback chat panel: sending adds the typed text as a bubble under grid, posts it to the
 * feedback URL and, when the reply comes back, adds a response bubble. Show decides whether the
 * post carries the user's server id. Each send grows grid's height so the bubbles fit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ParentCenter_FeedBack : MonoBehaviour
{

    public RectTransform grid;         //内容面板
    public InputField contentInput;     //输入内容文本
    public Button sendBtn;              //发送按钮
    public Button closeBtn;             //关闭按钮
    public RectTransform[] talkItem;    //实时对话框
    public int charCount = 40;
    public Text displayText;              //显示文本
    public int currentHigh = 380;        //记录高度
    public float taltanorHigh = 180;         //灵迪的条目长度
    int high;
    public bool isBind;
    private void Awake()
    {
        sendBtn.onClick.AddListener(OnSendClick);
        closeBtn.onClick.AddListener(OnCloseClick);
    }

    void OnCloseClick()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        Close();
    }

    void Close()
    {
        gameObject.SetActive(false);
    }
    void OnSendClick()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        // Empty input sends nothing, though the click sound above has already played.
        if (contentInput.text != null && contentInput.text != string.Empty)
        {
            
            // 生成一个对象,先放到面板下面（增加到布局组建下面）
            RectTransform itemHunder = Instantiate(talkItem[1], grid);
            itemHunder.gameObject.SetActive(true);

            // The text is copied before the field is cleared below, because the request is built
            // afterwards.
            string temp = contentInput.text;
            Debug.Log("obj的高度：" + itemHunder.sizeDelta.y);

            //将东西添加到容器里
            itemHunder.Find("ChatBG/ChatText/").GetComponent<Text>().text = contentInput.text;
            //清空文本
            contentInput.text = string.Empty;
            string deviceID = SystemInfo.deviceUniqueIdentifier;

            Dictionary<string,string> dic;
            // user_id is added only when Show found a bound account; device_id is sent in both
            // cases.
            if(isBind)
            {
                dic = new Dictionary<string, string>()
                {
                    {"content",temp },
                    {"user_id",DataUserInfo.GetServerUserId().ToString() },
                    { "device_id", deviceID }
                };
            }
            else
            {
                dic = new Dictionary<string, string>()
                {
                    {"content",temp },
                    { "device_id", deviceID }
                };
            }
            NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_FeedBack, dic, (data, result) =>
            {
                // result decides which status item is added through CreatTaltaNorItem.
                if (result)
                {
                    CreatTaltaNorItem("反馈成功");
                }
                else
                {
                    CreatTaltaNorItem("反馈失败");
                }
                dic = null;
            });

            // Grid grows by 320 at once, without waiting for the reply, and stays anchored to the
            // parent's bottom edge; starting from 380, the first send makes it 700.
            currentHigh += 320;
            grid.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, currentHigh);
        }
    }

    public void CreatTaltaNorItem(string feedBackStr)
    {
        // Rows are counted at 40 characters each, so an empty field still counts as 1 row and high
        // grows by 100.
        int length = contentInput.text.Length / 40 + 1;
        RectTransform itemHunder = Instantiate(talkItem[0], grid);
        itemHunder.gameObject.SetActive(true);
        high += 100 * length;
        contentInput.text = string.Empty;
    }

    void OnFeedBackClick(string arg0)
    {

    }

    public void Show()
    {
        UserInfo userInfo = DataUserInfo.Instance.GetUserInfo(0);
        if(userInfo!=null && userInfo.ServerUserId!=0)
        {
            // isBind is only ever set to true here and is never cleared, so it stays true on later
            // Show calls.
            isBind = true;
        }
        gameObject.SetActive(true);
    }

}
