/*
 * Pushes the local player's word-learning progress and item counts to the server when this
 * component wakes. Awake stores the component in the static Instance and calls Init. Init reads
 * the local user record and, only when that user has a nonzero server user ID, sends the progress
 * request and then the item request. Both requests go through
 * NetworkManager.Instance.AnalyUserStayTime with a string-to-string parameter map. The progress
 * reply decides whether the device-login prompt is shown, while the item reply is not inspected.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 同步字词进度到服务器
/// </summary>
public class SyncServer : MonoBehaviour
{
    /// <summary>
    /// 单例
    /// </summary>
    public static SyncServer Instance;
    /// <summary>
    /// 用户信息
    /// </summary>
    public UserInfo userInfo;

    /// <summary>
    /// 玩家当前学习的字词总数
    /// </summary>
    private int LearnWordNumber;

    private void Awake()
    {
        // Instance is assigned before Init runs, so it is set even when Init returns early for a
        // missing or unlinked user.
        Instance = this;
        Init();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        //获取用户信息
        userInfo = DataUserInfo.Instance.GetUserInfo();

        // With no local user record nothing is synced and userInfo stays null.
        if (userInfo == null)
        {
            return;
        }

        //如果有服务器用户ID，同步到服务器
        if (userInfo.ServerUserId != 0)
        {
            print("同步字词进度到服务器");
            // A ServerUserId of 0 skips both requests; otherwise progress is sent first, then
            // items.
            Sync();
            SyncDaoJu();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// 上传游戏记录
    /// </summary>
    public void Sync()
    {
        //获取该玩家当前学习进度 (当前学习所指定字词的总数)
        LearnWordNumber = ServiceWord.GetLearnWordCount();

        // A count of -1 or 0 stops the upload, so no progress is sent and no device check takes
        // place.
        if (LearnWordNumber == -1 || LearnWordNumber == 0)
        {
            return;
        }
        //通关信息
        SzGameProgress SZGameprogress =  DataGameProgress.GetGameProgress();
        string device_id = SystemInfo.deviceUniqueIdentifier;

        //添加请求参数
        Dictionary<string, string> dic = new Dictionary<string, string>();

        // The ID sent is the server user ID from DataUserInfo, not the local ID that the database
        // lookups use.
        dic.Add("user_id", DataUserInfo.GetServerUserId().ToString());
        dic.Add("word_index", LearnWordNumber.ToString());
        dic.Add("now_unknownbox_count", SZGameprogress.nowunknownboxcount.ToString());
        dic.Add("device_id", device_id);

        Debug.Log("字词以及游戏进度记录dic:"+dic);

        //发送网络请求
        NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_SetUserLearnProgress, dic, delegate (LitJson.JsonData data, bool flag) {

            if (flag == true)
            {
                int isCurDevice = (int)data["is_cur_device"];

                // is_cur_device is read as an int; 0 means another device now holds this login,
                // and any other value leaves the game as it is.
                if (isCurDevice == 0)
                {
                    print("被其他设备挤掉线，需要重新登录");
                    // Opens the login-check UI, hides laba, shows laba2 and then calls
                    // LabaPlayClick2.
                    CheckUserLoginDevice.instance.CheckLoginUI.SetActive(true);
                    CheckUserLoginDevice.instance.laba.SetActive(false);
                    CheckUserLoginDevice.instance.laba2.SetActive(true);
                    CheckUserLoginDevice.instance.LabaPlayClick2();
                }
                else
                {
                    print("正常，不需要重新登录");
                }
            }
            else
            {
                // On a failed request the reply is only logged.
                Debug.Log("异步服务器：" + data.ToString());
            }
             
        });

    }

    /// <summary>
    /// Uploads the player's item counts as one JSON string; the server reply is ignored.
    /// </summary>
    public void SyncDaoJu()
    {
        List<Dictionary<string, int>> Item = new List<Dictionary<string, int>>();
        List<SzUserProps> szUserProps = DataUserProps.GetSynPropsList();
        foreach (var item in szUserProps)
        {
            Dictionary<string, int> item1 = new Dictionary<string, int>();
            item1.Add("props_id",item.PropsId);
            item1.Add("num", item.Num);
            Item.Add(item1);
        }
        // Each item becomes a two-key map, so items 5 with 2 pieces and 7 with 1 piece serialise
        // to [{"props_id":5,"num":2},{"props_id":7,"num":1}], sent as the single props_list field.
        string json = LitJson.JsonMapper.ToJson(Item);
        Debug.Log("json = " + json);
        //添加请求参数
        Dictionary<string, string> dic = new Dictionary<string, string>();

        dic.Add("user_id", DataUserInfo.GetServerUserId().ToString());
        dic.Add("props_list", json);
        Debug.Log("道具dic:" + dic);
        Debug.Log("用户ID"+ DataUserInfo.GetServerUserId().ToString());

        //发送网络请求
        NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_AddPropsList, dic, delegate (LitJson.JsonData data, bool flag) {

        });
    }
}
