/*
 * Loads the list of asset bundle versions from the server into a static list, retrying every
 * second until a request succeeds. Other code can then look up a version by index and type.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;

using LitJson;



public class GetServerVersion : MonoBehaviour 

{

    /// <summary>

    /// 服务器主要AB包版本列表

    /// </summary>

    public static List<Dictionary<string,string>> serverAssetBunldesVersionList = new List<Dictionary<string, string>>();



    /// <summary>
    /// The list is static, so instances that start after it holds entries skip the request.
    /// </summary>
    private void Start()

    {

        if (serverAssetBunldesVersionList.Count == 0) {

            GetVersion();

        }

        

    }

    /// <summary>

    /// 默认获取资源文件的版本号

    /// </summary>

    public void GetVersion ()

    {



        Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add ("app_version",GlobalSystem.GameVersion);

        NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_GetCurVersion, dic, (JsonData content, bool flag) =>
        {

            if (flag)

            {

                // Each element is kept as three strings keyed index, res_version and type; entries
                // are appended and never replaced.
                for(int i = 0; i < content.Count; i++)
                {

                    Dictionary<string, string> dicTemp = new Dictionary<string, string>();

                    JsonData temp = content[i];



                    dicTemp.Add("index", temp["index"].ToString());

                    dicTemp.Add("res_version", temp["res_version"].ToString());

                    dicTemp.Add("type", temp["type"].ToString());

                    serverAssetBunldesVersionList.Add(dicTemp);

                }

            }

            else

            {

                // A failed request schedules another GetVersion call after one second, with no
                // limit on attempts.
                StartCoroutine(GetVerrionAgain ());

            }

        });

    }



    /// <summary>

    /// 版本获取失败后再次获取

    /// </summary>

    /// <returns></returns>

    IEnumerator GetVerrionAgain ()

    {

        yield return new WaitForSeconds(1f);



        GetVersion();



    }



    /// <summary>

    /// 通过序列获取对应的版本号与类型

    /// </summary>

    /// <param name="index"></param>

    /// <param name="type"></param>

    /// <returns></returns>

    public static string GetResourseVersion(int index, int type)

    {

        List<Dictionary<string, string>> dics = GetServerVersion.serverAssetBunldesVersionList;



        string version = string.Empty;



        for (int i = 0; i < dics.Count; i++)

        {

            var temp = dics[i];

            // A linear scan returns the first entry whose index and type both match, or an empty
            // string when none does; int.Parse throws if a stored index or type is not numeric.
            if (int.Parse(temp["index"]) == index && int.Parse(temp["type"]) == type)

            {

                version = temp["res_version"];

                break;

            }

        }

        return version;

    }



}
