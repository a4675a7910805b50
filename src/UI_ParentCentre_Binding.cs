using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Phone binding popup: asks the server for a verification code, binds the phone with it, stores the
/// server user id and phone through DataUserInfo, then returns to the page that opened it.
/// </summary>
public class UI_ParentCentre_Binding : MonoBehaviour
{
    //手机号
    public InputField phoneInput;
    //验证码
    public InputField codeInput;
    //获取验证码
    public Button getCodeButton;
    //绑定
    public Button bindButton;
    //关闭
    public Button closeButton;
    //提示
    public Text hintText;

    UI_ParentCentre_Manager ui_parent;
    UI_ParentCentre_classroom ui_classroom;

    void Awake()
    {
        getCodeButton.onClick.AddListener(GetCode);
        bindButton.onClick.AddListener(Bind);
        closeButton.onClick.AddListener(CloseWindow);
    }

    public void Init(UI_ParentCentre_Manager ui_parent)
    {
        Init(null, ui_parent);
    }

    /// <summary>
    /// Opened from the classroom, a successful binding re-runs the classroom's Init, so the purchase
    /// state is checked again for the bound account.
    /// </summary>
    public void Init(UI_ParentCentre_classroom ui_classroom, UI_ParentCentre_Manager ui_parent)
    {
        this.ui_classroom = ui_classroom;
        this.ui_parent = ui_parent;
        codeInput.text = string.Empty;
        hintText.text = string.Empty;
        gameObject.SetActive(true);
    }

    void GetCode()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        if (string.IsNullOrEmpty(phoneInput.text))
        {
            hintText.text = "请输入手机号";
            return;
        }
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("telphone", phoneInput.text);
        NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_GetVerificationCode, dic, delegate (JsonData data, bool flag)
        {
            hintText.text = flag ? "验证码已发送" : "验证码发送失败";
        });
    }

    void Bind()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        string phone = phoneInput.text;
        if (string.IsNullOrEmpty(phone) || string.IsNullOrEmpty(codeInput.text))
        {
            hintText.text = "请输入手机号和验证码";
            return;
        }
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("telphone", phone);
        dic.Add("code", codeInput.text);
        dic.Add("device_id", SystemInfo.deviceUniqueIdentifier);
        NetworkManager.Instance.AnalyUserStayTime(Global.ServerURL_BindingTelphone, dic, delegate (JsonData data, bool flag)
        {
            if (!flag)
            {
                LogManager.Log(data.ToString());
                hintText.text = "绑定失败";
                return;
            }
            // The local profile keeps its progress and settings; only the account fields change.
            UserInfo userInfo = DataUserInfo.Instance.GetUserInfo() ?? new UserInfo();
            userInfo.ServerUserId = long.Parse(data["user_id"].ToString());
            userInfo.Telphone = phone;
            DataUserInfo.SetUserInfo(userInfo);
            gameObject.SetActive(false);
            ui_parent.GetTelphone();
            if (ui_classroom != null)
            {
                ui_classroom.Init(ui_parent);
            }
        });
    }

    void CloseWindow()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        gameObject.SetActive(false);
    }
}
