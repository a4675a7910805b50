/*
 * Requests server-side switches and purchase state and keeps them in globals. GetCheck sets
 * Global.isShield from the locally stored value first, then replaces and stores it when the server
 * answers. GetOrderInfo and GetCheckOrder write the purchase state of the Word entry in
 * Global.dicUserOrder. They report progress in resultOrder and resultPayStatus for other code to
 * poll: 0 while waiting, 1 on success and 2 on failure.
 */
using System.Collections.Generic;

using UnityEngine;

using System;

using LitJson;



public class GetServerCheck : MonoBehaviour 

{



    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one reachable here.
    /// </summary>
    public static GetServerCheck instance;



    public PlatType platType = PlatType.Default;



    [HideInInspector]

    public int resultPayStatus;

    [HideInInspector]

    public int resultOrder;



    void Awake()

    {

        instance = this;

    }



    public void GetCheck()

    {

        Dictionary<string,string> dic = new Dictionary<string, string>();

        dic.Add("channel", platType.ToString());

        dic.Add("version", GlobalSystem.GameVersion);



		// The cached value applies until the callback runs, and again if the request fails.
		Global.isShield = DataPlatExamine.GetPlatExamine();
        NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_Check, dic, (JsonData content, bool flag) =>
        {

            if (flag)

            {

				// Only an "open" value of "1" turns shielding on, and the result is stored locally
				// as 1 or 0.
				Global.isShield = content["open"].ToString().Equals("1");

				DataPlatExamine.SetPlatExamine(Global.isShield?1:0);



            }

            else

            {

				Global.isShield = DataPlatExamine.GetPlatExamine();

            }



        });

    }



    public void GetOrderInfo()

    {

        resultOrder = 0;

        Dictionary<string, string> dic = new Dictionary<string, string>();



        NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_GetGoodsList, dic, (JsonData data, bool flag) =>
        {

            if (flag)

            {

                // Every element writes the same Word entry, so the last element's values win.
                for (int i = 0; i < data.Count; i++)

                {
                    Global.dicUserOrder[UserOrderType.Word].isBuy = data[i]["is_buy"].ToString().Equals("1");

                    Global.dicUserOrder[UserOrderType.Word].cur_Price = data[i]["cur_price"].ToString();

                    Global.dicUserOrder[UserOrderType.Word].old_Price = data[i]["old_price"].ToString();



                    if (Global.dicUserOrder[UserOrderType.Word].isBuy) {

                        //修改本地的购买记录

                        DataUserOrder.UpdateWord ();

                    }

                }



                resultOrder = 1;

            }

            else

            {

				DataUserOrder.GetUserOrder();



                resultOrder = 2;

            }

            

        });

    }



    /// <summary>

    /// 查看购买的订单

    /// </summary>

    public void GetCheckOrder ()

    {

        resultPayStatus = 0;

        Dictionary<string, string> dic = new Dictionary<string, string>();



        long userId = DataUserInfo.GetServerUserId();



        // Without a server user id no request is sent, and resultPayStatus becomes 2 at once.
        if (userId > 0)

        {

            dic.Add("user_id", userId.ToString());

            dic.Add("goods_id", "1");

        }

        else

        {

            resultPayStatus = 2;

            return;

        }



        NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_CheckPayResult, dic, (JsonData data, bool flag) =>
        {



            if (flag)

            {

                

                // isBuy is set to true before the check, so every successful reply updates the
                // local purchase record.
                Global.dicUserOrder[UserOrderType.Word].isBuy = true;



                if (Global.dicUserOrder[UserOrderType.Word].isBuy)

                {

                    //修改本地的购买记录

                    DataUserOrder.UpdateWord();

                }

                resultPayStatus = 1;

            }

            else

            {



				DataUserOrder.GetUserOrder();

                resultPayStatus = 2;

            }



        });

    }

}
