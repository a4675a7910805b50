/*
 * Shows a waiting panel for a payment. InitFrist shows the paying text and spins transWait.
 * ReCheck asks the server for the payment result and passes success or failure back to the
 * UI_ParentCentre_classroom given to Init. Init must run before ReCheck, because the reply handler
 * calls into ui_Parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ParentCenter_WaitResult : MonoBehaviour
{

    public Transform transWait;
    public Text textHint;
    public GameObject hint1;
    public GameObject hint2;

    UI_ParentCentre_classroom ui_Parent;

    Dictionary<string, string> dic;

    public void InitFrist()
    {
        textHint.text = "正在进行支付中...";
        hint1.SetActive(false);
        hint2.SetActive(false);
        gameObject.SetActive(true);
        // The spin loop never ends by itself; Unity stops it when this object is deactivated.
        StartCoroutine(WaitResult());
    }

    public void Init(UI_ParentCentre_classroom ui_Parent, string goodsid)
    {
        dic = new Dictionary<string, string>();
        this.ui_Parent = ui_Parent;
        dic.Add("user_id", DataUserInfo.GetServerUserId().ToString());
        dic.Add("goods_id", goodsid);
    }

    public void ReCheck()
    {
        textHint.text = "正在获取支付结果...";
        hint1.SetActive(true);
        hint2.SetActive(true);

        Check();
        gameObject.SetActive(true);
    }

    private void Check()
    {
        Dictionary<string, string> Dic_temp = new Dictionary<string, string>
        {
            { "user_id",DataUserInfo.GetServerUserId().ToString() },
            { "goods_id","1" },
        };

        // flag alone decides the outcome; data is only logged.
        NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_CheckPayResult, Dic_temp, (data, flag) =>
        {
            LogManager.Log("返回结果：" + flag + " " + data, false);
            if (flag)
            {
                // On success the Word order is marked as bought and DataUserOrder.UpdateWord runs
                // before the parent redraws with Init(null).
                Global.dicUserOrder[UserOrderType.Word].isBuy = true;
                DataUserOrder.UpdateWord();
                ui_Parent.Init(null);

                gameObject.SetActive(false);
            }
            else
            {
                ui_Parent.ResultFail();
                gameObject.SetActive(false);
            }
        });
    }

    IEnumerator WaitResult()
    {
        while (true)
        {
            transWait.transform.localEulerAngles += new Vector3(0, 0, 10);
            // Turns 10 degrees per rendered frame, so the spin speed follows the frame rate.
            yield return new WaitForEndOfFrame();
        }
    }
}
