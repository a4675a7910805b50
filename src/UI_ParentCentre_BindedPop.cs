using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Bound-profile popup: shows the bound child's head, age and sex. The head, age and sex pickers
/// write into it; closing it stores what changed locally and on the server.
/// </summary>
public class UI_ParentCentre_BindedPop : MonoBehaviour
{
    //头像
    public Image userHeadImage;
    //家长页面的宝宝头像
    public Image babyInfoUser;
    //头像编号, 1 to 6 for headItemSprite[0] to [5]
    public int headNumber;
    //年龄
    public Text userAge;
    //性别
    public Text userSex;
    //头像图片
    public Sprite[] headItemSprite;
    //头像、年龄、性别选择按钮及其窗口
    public Button headButton;
    public Button ageButton;
    public Button sexButton;
    public GameObject headWindow;
    public GameObject ageWindow;
    public GameObject sexWindow;
    //关闭
    public Button closeButton;

    UserInfo userInfo;

    // Stored age is the label's index plus one, sex 1 is a boy and 2 a girl; 0 means not set.
    static readonly string[] ageNames = { "半岁", "1岁", "2岁", "3岁", "4岁", "5岁", "6岁", "6岁以上" };
    static readonly string[] sexNames = { "男宝宝", "女宝宝" };

    void Awake()
    {
        headButton.onClick.AddListener(delegate { headWindow.SetActive(true); });
        ageButton.onClick.AddListener(delegate { ageWindow.SetActive(true); });
        sexButton.onClick.AddListener(delegate { sexWindow.SetActive(true); });
        closeButton.onClick.AddListener(CloseWindow);
    }

    public void Init(UserInfo userInfo)
    {
        this.userInfo = userInfo;
        headNumber = userInfo.Head;
        if (headNumber >= 1 && headNumber <= headItemSprite.Length)
        {
            userHeadImage.sprite = headItemSprite[headNumber - 1];
        }
        userAge.text = userInfo.Age >= 1 && userInfo.Age <= ageNames.Length ? ageNames[userInfo.Age - 1] : "";
        userSex.text = userInfo.Sex >= 1 && userInfo.Sex <= sexNames.Length ? sexNames[userInfo.Sex - 1] : "";
        gameObject.SetActive(true);
    }

    void CloseWindow()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        int age = Array.IndexOf(ageNames, userAge.text) + 1;
        int sex = Array.IndexOf(sexNames, userSex.text) + 1;
        if (headNumber != userInfo.Head || age != userInfo.Age || sex != userInfo.Sex)
        {
            DataUserInfo.SetBabyHead(headNumber);
            DataUserInfo.SetBabyAge(age);
            DataUserInfo.SetBabySex(sex);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("user_id", DataUserInfo.GetServerUserId().ToString());
            dic.Add("head", headNumber.ToString());
            dic.Add("age", age.ToString());
            dic.Add("sex", sex.ToString());
            NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_SetUserInfo, dic, delegate (JsonData data, bool flag)
            {
                if (!flag)
                {
                    LogManager.Log(data.ToString());
                }
            });
        }
        gameObject.SetActive(false);
    }
}
