/*
 * A parental gate: three random digit images are shown, and the panel passes only when the three
 * toggles whose names match those digits are on. Awake wires buttons and toggles and hides the
 * panel; Show sets the prompt, rerolls the digits and opens it. OnToggleChanage tracks selected
 * toggles by name and, on a wrong triple, rerolls and shakes the background through Fail. Success
 * either resumes the main scene or loads the parent centre, and Close hides the panel only when
 * Show allowed closing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_ParentCentre_Verification : MonoBehaviour
{
    /*
    功能：家长防作弊
    */
    public Transform transBG;
    public static UI_ParentCentre_Verification instance;

    private CanvasScaler canvasScaler;

    public Button buttonClose;
    public Button buttonAudio;
    public Image imageCode1;
    public Image imageCode2;
    public Image imageCode3;
    public List<Toggle> listToggleCode;

    public Text typeText;

    private List<int> listResult;
    /// <summary>
    /// Selected toggles keyed by their GameObject names, so those names must be the digit strings
    /// compared against listResult.
    /// </summary>
    private Dictionary<string, Toggle> dicClickToggle;
    private bool isCanClose;
    private bool isToMainScene;
    private float speed = 20;
    private Vector2 leftPos;
    private Vector2 rightPos;
    /// <summary>
    /// True from Show until Close. While it is set, further Show calls skip the audio hint and the
    /// background recentring, e.g. the reroll after a wrong answer.
    /// </summary>
    private bool isRestart;
    /// <summary>
    /// Raised while Show clears the toggles, so OnToggleChanage ignores those programmatic changes.
    /// </summary>
    private bool isIniting;
    private int typeInt;//1：开家长中心，2：开订阅，3：点击解锁，4开登录界面，5：开AR字卡
    void Awake()
    {
        instance = this;
        listResult = new List<int>();
        dicClickToggle = new Dictionary<string, Toggle>();
        // Requires a CanvasScaler on the parent object.
        canvasScaler = transform.parent.GetComponent<CanvasScaler>();
        canvasScaler.referenceResolution = Global.canvasSize;
        // The panel's own Button and the close button both go through Close, which obeys
        // isCanClose.
        gameObject.GetComponent<Button>().onClick.AddListener(OnCloseClick);
        buttonClose.onClick.AddListener(OnCloseClick);
        buttonAudio.onClick.AddListener(AudioHint);
        gameObject.SetActive(false);
        for (int i = 0; i < listToggleCode.Count; i++)
        {
            listToggleCode[i].onValueChanged.AddListener(OnToggleChanage);
        }
        // The shake limits are 30 units to either side of the background's position at wake time.
        leftPos = transBG.localPosition + Vector3.left * 30;
        rightPos = transBG.localPosition + Vector3.right * 30;
    }
	
    private void OnToggleChanage(bool value)
    {
        if (isIniting)
        {
            return;}
        AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
        // Rebuilds the selection from every toggle's state rather than from only the toggle that
        // changed.
        for (int i = 0; i < listToggleCode.Count; i++)
        {
            if (listToggleCode[i].isOn)
            {
                if (!dicClickToggle.ContainsKey(listToggleCode[i].name))
                {
                    dicClickToggle.Add(listToggleCode[i].name, listToggleCode[i]);
                }
            }
            else
            {
                if (dicClickToggle.ContainsKey(listToggleCode[i].name))
                {
                    dicClickToggle.Remove(listToggleCode[i].name);
                }
            }
        }
        // Only a toggle turning on can complete an attempt, and the check waits until exactly
        // three are selected.
        if (value)
        {
            if (dicClickToggle.Count == 3)
            {
                for (int i = 0; i < listResult.Count; i++)
                {
                    // Any answer digit missing from the selection fails the attempt: Show rerolls
                    // the digits with the same settings and Fail shakes the panel.
                    if (!dicClickToggle.ContainsKey(listResult[i].ToString()))
                    {
                        Show(typeInt, isCanClose, isToMainScene);
                        StartCoroutine(Fail());
                        return;
                    }
                }
                Global.isOpenVerificationUI = false;
                // isToMainScene picks the success path: unlock in place and lift an active rest,
                // or reset the rest time and load the parent centre scene.
                if (isToMainScene)
                {
                    Global.isVerificationed = true;
                    gameObject.SetActive(false);
                    if (Global.isBeginResting)
                    {
                        UI_MainRestManager.instance.Relieve();
                        AudioManager.StopAudio();
                    }
                    isToMainScene = false;
                }
                else
                {
                    DataUserSetting.SetResting("00:00");
                    LoadSceneManager.LoadScene(Global.Scene_ParentCentre);
                }
                gameObject.SetActive(false);
            }
        }
    }

    private IEnumerator Fail()
    {
        int index = 0;
        bool isLeft = true;
        // Four direction changes; at 20 units per frame, a 30-unit swing from rest takes two
        // frames (0 to -20 to -30).
        while (index < 4)
        {
            if (isLeft)
            {
                transBG.localPosition = Vector3.MoveTowards(transBG.localPosition, leftPos, speed);
                if (transBG.localPosition.x < leftPos.x + 1)
                {
                    isLeft = false;
                    index++;
                }
            }
            else
            {
                transBG.localPosition = Vector3.MoveTowards(transBG.localPosition, rightPos, speed);
                if (transBG.localPosition.x > rightPos.x - 1)
                {
                    isLeft = true;
                    index++;
                }
            }
            yield return new WaitForEndOfFrame();
        }
        // Then returns to local zero, which is also where Show places the background.
        while (true)
        {
            transBG.localPosition = Vector3.MoveTowards(transBG.localPosition, Vector3.zero, speed);
            if (Vector2.Distance(transBG.localPosition, Vector2.zero) < 1)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    private void OnCloseClick()
    {
        Close();
    }

    private void Close()
    {
        // When isCanClose is false, as Show allows, neither button can dismiss the panel.
        if (isCanClose)
        {
            Global.isGotoBuy = false;
            Global.isOpenVerificationUI = false;
            isRestart = false;
            gameObject.SetActive(false);
        }
    }

    private void AudioHint()
    {
        AudioManager.PlayConflict(Global.GlobalFolder, Global.BuyshenghuaSound, false);
    }

    /// <summary>
    /// typeInt values 1 to 5 pick the prompt text; any other value keeps the previous text.
    /// </summary>
    public void Show(int typeInt=1, bool isCanClose = true, bool isToMainScene = false )
    {
        this.typeInt = typeInt;
        if (typeInt==1)
        {
            typeText.text = "点 击 正 确 数 字 进 入 家 长 中 心";
        }
        else if (typeInt == 2)
        {
            typeText.text = "点 击 正 确 数 字 进 入 VIP 订 阅";
        }
        else if (typeInt == 3)
        {
            typeText.text = "点 击 正 确 数 字 解 锁 继 续 玩";
        }
        else if (typeInt == 4)
        {
            typeText.text = "点 击 正 确 数 字 进 入 账 号 登 录";
        }
        else if (typeInt == 5)
        {
            typeText.text = "点 击 正 确 数 字 进 入 获 取 AR 字 卡";
        }
        this.isCanClose = isCanClose;
        this.isToMainScene = isToMainScene;
        if (!isRestart)
        {
            AudioHint();
            transBG.localPosition = Vector3.zero;
        }
        isRestart = true;
        Global.isOpenVerificationUI = true;
        isIniting = true;
        for (int i = 0; i < listToggleCode.Count; i++)
        {
            listToggleCode[i].isOn = false;
        }
        // The first three entries of Global.GetRandomList(10) become the answer, and each is shown
        // through LoadPicture.
        List<int> tempList = Global.GetRandomList( 10);
        listResult.Clear();
        listResult.Add(tempList[0]);
        listResult.Add(tempList[1]);
        listResult.Add(tempList[2]);
        imageCode1.sprite = LoadPicture(listResult[0]);
        imageCode2.sprite = LoadPicture(listResult[1]);
        imageCode3.sprite = LoadPicture(listResult[2]);
        gameObject.SetActive(true);
        isIniting = false;
    }
    /// <summary>
    /// Loads the sprite named "yanzheng" followed by the digit from the personal-centre image path.
    /// </summary>
    public Sprite LoadPicture(int index)
    {
        string path = GlobalResourcesPath.GetPersonalCenterImagePath();
        Sprite sprite = ResourcesManager.LoadSprite(path, "yanzheng" + index.ToString());
        return sprite;
    }
}
