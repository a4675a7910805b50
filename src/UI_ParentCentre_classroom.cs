using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



using LitJson;

public class UI_ParentCentre_classroom : MonoBehaviour
{

    public Button closeButton;

    public Button buttonSubmit;
    public Button buttonSubmitCode;
    public Button buttonSubmitBack;
    public Text textOldPrice, textPrice;
    public GameObject shieldObj;


    UniWebView uniWebView;
    public GameObject load;

    public UI_ParentCenter_WaitResult wait;
    public Button failResultButton;
    public GameObject failResultObj;
    public Button failSubmitButton;
    public GameObject failSubmitObj;

    public GameObject objBuyed;

    UI_ParentCentre_Manager ui_parent;

    void Awake()
    {
        // The web view is found in the scene rather than created here, and the handler added below
        // stays subscribed, so page events also arrive while this panel is hidden.
        uniWebView = FindObjectOfType(typeof(UniWebView)) as UniWebView;
        uniWebView.OnPageStarted += UniWebViewOnPageStarted;
        closeButton.onClick.AddListener(CloseWindow);
        buttonSubmit.onClick.AddListener(Submit);
        buttonSubmitCode.onClick.AddListener(SubmitCode);
        buttonSubmitBack.onClick.AddListener(SubmitCodeBack);
        failResultButton.onClick.AddListener(CloseHintFail);
        failSubmitButton.onClick.AddListener(CloseHintFail);

        // The panel starts hidden; Init is what shows it.
        gameObject.SetActive(false);
    }

    UserNetWorkType workType;
    public void Init(UI_ParentCentre_Manager ui_parent = null)
    {
        // A null argument keeps the previous manager, so CloseHintFail can call Init() again
        // without losing it.
        if (ui_parent != null)
            this.ui_parent = ui_parent;

        workType = NetWorkWindow.Instance.CheckNetWorkType();
        if (workType == UserNetWorkType.None)
        {
            NetWorkWindow.Instance.Show();
            gameObject.SetActive(false);
            return;
        }

        shieldObj.SetActive(Global.isShield);

        isPause = false;
        isSubmit = false;
        gameObject.SetActive(true);
        objBuyed.SetActive(false);

        StartCoroutine(LoadPrice());

        // Fewer than eight cached sprites means an earlier download was incomplete, so the cache
        // is emptied and all eight are fetched again.
        if (Global.vipSpriteList.Count < 8 )
        {
            Global.vipSpriteList.Clear();
            StartCoroutine(DownloadImage());
        }
        else
        {
            for (int i = 0; i < ItemImage.Length; i++)
            {
                ItemImage[i].sprite = Global.vipSpriteList[i];
            }
        }
        
    }

    IEnumerator DownloadImage()
    {
        // Images are numbered 1 to 8 on the server and go to ItemImage[0..7]. A failed request is
        // skipped, which leaves the cache short, so the next Init downloads again.
        for (int i = 1; i <= 8; i++) {
            string path = Global.VipImageURL + i + ".jpg";
            WWW www = new WWW(path);
            yield return www;

            if (www != null && string.IsNullOrEmpty(www.error))
            {
                Texture2D tex = www.texture;
                Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 1));
                ItemImage[i - 1].sprite = s;
                Global.vipSpriteList.Add(s);
            }
        }
    }

    IEnumerator LoadPrice(bool isNeedLoadUI = false)
    {
        if (isNeedLoadUI)
            load.gameObject.SetActive(true);
        GetServerCheck.instance.GetCheckOrder();
        // Polls each frame until GetServerCheck sets a nonzero status. Only 2 leads to the price
        // query; any other nonzero value hides the three purchase buttons and shows objBuyed.
        while (GetServerCheck.instance.resultPayStatus == 0)
            yield return new WaitForEndOfFrame();
        load.gameObject.SetActive(false);

        if (GetServerCheck.instance.resultPayStatus == 2)
        {
            GetServerCheck.instance.GetOrderInfo();

            while (GetServerCheck.instance.resultOrder == 0)
                yield return new WaitForEndOfFrame();

            if (GetServerCheck.instance.resultOrder == 1)
            {
                // Prices come from Global.dicUserOrder for the Word order type; the current price
                // is wrapped in rich-text colour and size tags.
                textPrice.text = "限时特惠价" + "<color=#FFFF00><size=50>" + Global.dicUserOrder[UserOrderType.Word].cur_Price + "</size></color>" + "￥";
                textOldPrice.text = "原价" + Global.dicUserOrder[UserOrderType.Word].old_Price + "￥";
            }

            objBuyed.SetActive(false);
        }
        else
        {
            buttonSubmit.gameObject.SetActive(false);
            buttonSubmitCode.gameObject.SetActive(false);
            buttonSubmitBack.gameObject.SetActive(false);
            objBuyed.SetActive(true);
        }
    }

    public void ResultFail()
    {
        failResultObj.SetActive(true);
    }

    void SubmitFail()
    {
        failSubmitObj.SetActive(true);
    }

    void CloseHintFail()
    {
        Init();
        failResultObj.SetActive(false);
        failSubmitObj.SetActive(false);
    }

    void UniWebViewOnPageStarted(UniWebView webView, string loadUrl)
    {
        if (!gameObject.activeSelf)
        {

            if (loadUrl.Contains("close://"))
            {
                uniWebView.Stop();
                uniWebView.Hide();
            }
            return;
        }
        if (loadUrl.Contains("weixin://wap/pay"))
        {
            // Pay-scheme links are passed to the operating system through Application.OpenURL and
            // are not handled further here.
            Application.OpenURL(loadUrl);
        }
        else if (loadUrl.Contains("close://"))
        {
            
            uniWebView.Stop();
            uniWebView.Hide();

            wait.ReCheck();
            isSubmit = isPause = false;
        }
    }

    void Submit()
    {
        OpenSubmit("wx");
    }

    void SubmitCode() {
        OpenSubmit("qr");
    }

    void SubmitCodeBack() {
        StartCoroutine(LoadPrice(true));
    }

    void OpenSubmit(string type)
    {
        UserInfo user = DataUserInfo.Instance.GetUserInfo(0);

        // Ordering needs a bound phone number; without one the binding window opens and no order
        // is placed.
        if (user == null || string.IsNullOrEmpty(user.Telphone))
        {
            ui_parent.bindingPopWindow.GetComponent<UI_ParentCentre_Binding>().Init(this, ui_parent);
            return;
        }

        isSubmit = false;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("user_id", DataUserInfo.GetServerUserId().ToString());
        string goods = "1";
        dic.Add("goods_id", "1");
        dic.Add("type", type);
        wait.InitFrist();
        // On success the response carries the payment url and trade number, and the trade is
        // stored locally with the goods id before the URL is loaded.
        NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_UnifiedOrder, dic, new ResultCallBack((data, flag) =>
        {
            if (flag == true)
            {
                isSubmit = true;
                string url = data["url"].ToString();
                string outTradeNo = data["out_trade_no"].ToString();
                DataTempTrade.InsertTrade(outTradeNo, goods);
                uniWebView.Frame = new Rect(0, 0, Screen.width, Screen.height);
                // Only the QR flow shows the web view; the "wx" flow loads the page hidden and
                // relies on the pay-scheme redirect in UniWebViewOnPageStarted.
                if(type.Equals("qr"))
                    uniWebView.Show(false, UniWebViewTransitionEdge.None, 0.4f);
               
                uniWebView.SetHeaderField("Referer", Global.ServerURL);
                uniWebView.Load(url);
                wait.Init(this, goods);
            }
            else
            {
                LogManager.Log(data.ToString());
                SubmitFail();
                wait.gameObject.SetActive(false);
            }
        }));

    }

    /// <summary>
    /// isSubmit marks an order whose payment page has been loaded; OnApplicationPause copies it
    /// into isPause, so returning to focus after leaving the app during payment triggers the
    /// recheck.
    /// </summary>
    bool isSubmit;
    bool isPause;
    private void OnApplicationFocus()
    {
        Debug.Log("OnApplicationFocus---");
        if (isPause)
        {
            uniWebView.Stop();
            uniWebView.Hide();

            wait.ReCheck();
            isSubmit = isPause = false;
        }

    }

    void OnApplicationPause()
    {
        Debug.Log("OnApplicationPause");
        isPause = isSubmit;
    }

    void CloseWindow()
    {
        gameObject.SetActive(false);
    }

    public Image[] ItemImage;
}
