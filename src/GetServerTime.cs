/*
 * Fetches the server time once at Awake and stores it in the static currentDate as seconds added
 * to a fixed 1970-01-01 08:00 base.
 */
using UnityEngine;


using System;

using LitJson;



public class GetServerTime : MonoBehaviour 

{

    //统一的时间基础

    public static DateTime currentDate = new DateTime(1970, 1, 1, 8, 0, 0);



    void Awake()

    {

        GetTime();

    }



    /// <summary>

    /// 获取时间

    /// </summary>

    public void GetTime ()

    {

        NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_GetServerTime, null, (JsonData content, bool flag) => 

        {

            if (flag)

            {

                int time = int.Parse(content["time"].ToString());



                // For example, a time of 3600 gives 1970-01-01 09:00; on failure currentDate falls
                // back to the base itself.
                currentDate = new DateTime(1970, 1, 1, 8, 0, 0).AddSeconds(time);

            }

            else

            {



				currentDate = new DateTime(1970, 1, 1, 8, 0, 0);

            }

        });

    }

}
