/*
 * Checks at startup whether the saved user has been signed in on another device and, if so, shows
 * a re-login panel with a warning sound. Check asks the server, using the user id and this
 * device's identifier, and tells its callback whether the panel was raised. CheckAgainLogin
 * reports true at once and opens phone binding. The panel's two buttons both clear local data and
 * log out; one also loads the parent-centre scene with the binding target set.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class CheckUserLoginDevice : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so callers can use it only after this object has woken.
    /// </summary>
    public static CheckUserLoginDevice instance;

    public GameObject CheckLoginUI;

    public Button labaButton;
    public Button labaButton2;
    public GameObject laba;//重新登陆音效
    public GameObject laba2;
    public Button goToNext;//去绑定手机号
    public Button back;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        CheckLoginUI.SetActive(false);
        labaButton.onClick.AddListener(LabaPlayClick);
        labaButton2.onClick.AddListener(LabaPlayClick2);
        goToNext.onClick.AddListener(GotoNext);
        back.onClick.AddListener(Back);
    }

    //重新登录情况
    public void CheckAgainLogin(Action<bool> callBack)
    {
        callBack(true);
        PhoneBind.instance.Open();
    }

    /// <summary>
    /// 检查当前用户是否在当前设备登陆
    /// </summary>
    /// <param name="callBack"></param>
    public void Check(Action<bool> callBack)
    {
        // With a server user id of 0, no request is sent and the callback gets false.
        if (DataUserInfo.GetServerUserId() == 0)
        {
            callBack(false);
            return;
        }
        string deviceId = SystemInfo.deviceUniqueIdentifier;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("user_id", DataUserInfo.GetServerUserId().ToString());
        dic.Add("device_id", deviceId);
        Debug.Log("dic:" + dic);
        NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_CheckUserLoginDevice, dic, delegate (JsonData data, bool flag)
        {
            if (flag)
            {
                // The callback gets true only when is_cur_device is 0; any other value or a failed
                // request gives false.
                int is_cur_device = (int)data["is_cur_device"];
                if (is_cur_device == 0)
                {
                    print("被其他设备挤掉线，需要重新登录");
                    callBack(true);
                    CheckLoginUI.SetActive(true);
                    laba.SetActive(true);
                    laba2.SetActive(false);
                    LabaPlayClick();
                }
                else
                {
                    print("正常，不需要重新登录");
                    callBack(false);
                }
            }
            else
            {
                callBack(false);
            }
        });
    }

    //点击后，音源开始播放
    public void LabaPlayClick()
    {
        AudioManager.PlayConflict(Global.GlobalFolder, Global.DeviceWarningSound);
    }

    public void LabaPlayClick2()
    {
        AudioManager.PlayConflict(Global.GlobalFolder, Global.DeviceWarning2Sound);
    }

    public void GotoNext()
    {
        Global.pcEnum = ToParentCenterType.ToBinding;
        LoadSceneToParentCentre();
    }

    public void Back()
    {
        LoadSceneToMain();
    }

    public void LoadSceneToMain()
    {
        CheckLoginUI.SetActive(false);
        ClaerData();
        DataUserInfo.LogOut();
    }

    public void LoadSceneToParentCentre()
    {
        // Hides the panel, clears the local data and logs out like LoadSceneToMain, then loads the
        // parent-centre scene.
        CheckLoginUI.SetActive(false);
        ClaerData();
        DataUserInfo.LogOut();
        LoadSceneManager.LoadScene(Global.Scene_ParentCentre);
    }

    public void ClaerData()
    {
        // Clears props, animals and learned-word records, resets progress and user data, puts
        // fixed items in the head, body and shoes slots, and updates orders.
        DataUserProps.deleteUserPropsList();

        DataUserAnimal.deleteUserAnimalList();

        int learn_word_count = ServiceWord.GetLearnWordCount();
        ServiceWord.ClearLearnRecord(learn_word_count);

        DataGameProgress.updateGameProgressList();
        DataUserInfo.InitUserData();
        DataUserDragon.UpdateListDragon(500, (int)ItemType.Head,1);
        DataUserDragon.UpdateListDragon(501, (int)ItemType.Body,2);
        DataUserDragon.UpdateListDragon(502, (int)ItemType.Shoes,3);
        DataUserOrder.UpdateSzUserOrder();
    }

}
