/*
 * Singleton canvas controller for the treasure scene that creates each popup panel from a prefab
 * under the UI resources path the first time it is requested, reuses it afterwards, and hands it
 * the caller's data through Init. Most Show methods follow one pattern: stop audio, set
 * Global.isOpenUI, clear Global.isCanRest, start the LoadingNext fog transition, create or reuse
 * the panel, call Init, then call HuifuLD. The stone, animal and Qiao popups first refuse to open
 * while Global.NowPower is 0 and show the power hint instead. LoadingNext slides two fog images in
 * from the off-canvas positions captured in Awake, turns off the main camera, and slides them
 * back. WhiteSceneOpen and WhiteSceneClose fade a full-screen image to and from white and report
 * progress through isWhite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;

public class UI_TreasureManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake replaces any earlier one; other scripts
    /// reach the popups through it.
    /// </summary>
    public static UI_TreasureManager instance;
    CanvasScaler canvasScaler;

    public Button button_Back;
    public GameObject starsTransform;
    /// <summary>
    /// These panel fields start null and are each filled the first time the matching Show method
    /// instantiates its prefab; later calls reuse that instance and only call Init again.
    /// </summary>
    [HideInInspector]
    public UI_ReviewStoneController ui_ReviewStone;
    [HideInInspector]
    public UI_UnknownBoxManager ui_UnknownBox;
    [HideInInspector]
    public UI_QiaoManager ui_QiaoMananger;
    [HideInInspector]
    public UI_PhoneBind ui_PhoneBind;
    [HideInInspector]
    public UI_PlotManager ui_PlotManager;
    [HideInInspector]
    public UI_ChestCageController ui_ChestCage;
    [HideInInspector]
    public UI_TaskTalkManager ui_TaskTalk;

    [HideInInspector]
    public UI_AnimalQiongQiManager ui_QiongqiAnimal;
    [HideInInspector]
    public UI_AnimalJiGameManager ui_JiAnimal;
    [HideInInspector]
    public UI_AnimalHuanGameManager ui_HuanAnimal;
    [HideInInspector]
    public UI_AnimalChenghuangManager ui_ChenghuangAnimal;
    [HideInInspector]
    public UI_OpenWordUIController ui_OpenWord;
    /// <summary>
    /// Parent for the animal games' tool images, kept separate from the panels, which are parented
    /// to this object.
    /// </summary>
    public Transform transformForward;


    public Image imageBlackBG;
    public Transform fogLeft;
    /// <summary>
    /// World positions of the fog images after Awake has moved them off-canvas; LoadingNext starts
    /// and ends every transition at these points.
    /// </summary>
    Vector2 posLeft;
    public Transform fogRight;
    Vector2 posRight;
    /// <summary>
    /// Set false when WhiteSceneOpen starts and true once the image is fully white, then cleared by
    /// WhiteSceneClose, so a caller can poll it while either coroutine runs.
    /// </summary>
    public bool isWhite;

    [HideInInspector]
    public Camera camMain;

    public Camera uiCamera;

    /// <summary>
    /// One instantiated mini-game panel per ToysType, created on first use by ShowToysGameUI.
    /// </summary>
    Dictionary<ToysType, UI_ToysGameUI> dicToyGameUI;
    string pathUI;

    void Awake()
    {
        instance = this;
        dicToyGameUI = new Dictionary<ToysType, UI_ToysGameUI>();
        button_Back.onClick.AddListener(BackMain);
        canvasScaler = GetComponent<CanvasScaler>();
        canvasScaler.referenceResolution = Global.canvasSize;

        // Each fog image is pushed a canvas width plus 200 units from its parent's origin; with a
        // canvas width of 1920, the left one sits at x = -2120 and the right one at x = 2120.
        fogLeft.localPosition = new Vector2(-(Global.canvasSize.x + 200), fogLeft.localPosition.y);
        fogRight.localPosition = new Vector2(Global.canvasSize.x + 200, fogRight.localPosition.y);

        // This must follow the two lines above, because the world positions captured here are
        // where LoadingNext resets and returns the fog; capturing them earlier would keep the
        // prefab's original placement.
        posLeft = fogLeft.transform.position;
        posRight = fogRight.transform.position;

        imageBlackBG.gameObject.SetActive(false);

        pathUI = GlobalResourcesPath.GetTreasurePrefabPath("UI");
    }

    void Start()
    {
        starsTransform.SetActive(false);
        // camMain is only set from Start onwards, and LoadingNext disables it, so a transition
        // started before Start would find it null.
        camMain = Camera.main;
    }

    public void HideButton(bool isHide)
    {
        // Hides or shows the back button and the diamonds bar together.
        button_Back.gameObject.SetActive(!isHide);
        UI_DiamondsManager.instance.gameObject.SetActive(!isHide);
    }

    /// <summary>
    /// Latch that stops repeated clicks from committing statistics or starting the scene load a
    /// second time; it is never cleared in this class.
    /// </summary>
    bool isClick;
    public void BackMain()
    {
        if (isClick)
            return;
        StatisticsManager.GetInstance().CommitStatisticsData("1");
        isClick = true;
        LoadSceneManager.LoadScene(Global.Scene_Main);
    }

    /// <summary>
    /// Acts only while riding: it ends riding through MoveMaType(false) and frees the shared item
    /// slot, which UI_UseItemController.UseItem checks before allowing any item to be used.
    /// </summary>
    public void HuifuLD()
    {
        if (PlayerLDController.instance.isRiding)
        {
            PlayerLDController.instance.MoveMaType(false);
            UI_UseItemManager.instance.currentUseItem = null;
        }
    }
    /// <summary>
    /// Frees the shared item slot unconditionally, so another item can be used.
    /// </summary>
    public void HuifuXL()
    {
        UI_UseItemManager.instance.currentUseItem = null;
    }

    public void ShowToysGameUI(ToysController toys, ToysType toysType)
    {
        try
        {
            // Any exception below is logged and swallowed; steps already taken, such as the global
            // flags, the started fog coroutine and toys.Close, are not undone.
            AudioManager.StopAudio(true, true, true, true);
            Global.isOpenUI = true;
            Global.isCanRest = false;
            // StartCoroutine runs the fog transition alongside the rest of this method, so the
            // panel is created and initialised while the fog is still sliding in.
            StartCoroutine(LoadingNext());
            toys.Close();
            HuifuLD();
            string path = GlobalResourcesPath.GetTreasurePrefabPath("ToysUI");
            if (dicToyGameUI.ContainsKey(toysType))
            {
                dicToyGameUI[toysType].Init();
            }
            else
            {
                // The prefab name is the enum value's name under the ToysUI resources path, so
                // every ToysType shown here needs a prefab with that name.
                dicToyGameUI.Add(toysType, Instantiate(ResourcesManager.LoadObject(path, toysType.ToString()), transform).GetComponent<UI_ToysGameUI>());
                dicToyGameUI[toysType].Init();
            }
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("打开小游戏[" + toysType.ToString() + "]发生异常：", ex);
        }
    }

    public void ShowTaskTalkUI(List<SzNPCTaskTalk> listTalks, bool isWait, Dictionary<int, AudioClip> dicNPCTalks)
    {
        try
        {
            AudioManager.StopAudio(true, true, true);
            Global.isCanRest = false;
            Global.isOpenUI = true;
            // The TaskItemUI and TaskReward panels are created only together with the talk panel,
            // and TaskItemUI is skipped when a UI_TaskItemManager instance already exists; if the
            // other overload created the talk panel first, neither of these panels is created
            // here.
            if (ui_TaskTalk == null)
            {
                ui_TaskTalk = Instantiate(ResourcesManager.LoadObject(pathUI, "TaskTalkUI"), transform).GetComponent<UI_TaskTalkManager>();
                if (UI_TaskItemManager.instance == null)
                    Instantiate(ResourcesManager.LoadObject(pathUI, "TaskItemUI"), transform).GetComponent<UI_TaskTalkManager>();
                Instantiate(ResourcesManager.LoadObject(pathUI, "TaskReward"), transform).GetComponent<UI_TaskTalkManager>();
            }
            ui_TaskTalk.Init(listTalks, isWait, dicNPCTalks);
        }
        catch(Exception ex)
        {
            LogManager.ExceptionBugLog("打开任务画面发生异常：", ex);
        }
    }

    public void ShowTaskTalkUI(List<SzNPCTaskTalk> listTalks, List<SzNPCTaskTalk> listTalks2, bool isWait)
    {
        try
        {
            AudioManager.StopAudio(true, true, true);
            Global.isCanRest = false;
            Global.isOpenUI = true;
            // Unlike the overload above, this creates only the talk panel.
            if (ui_TaskTalk == null)
                ui_TaskTalk = Instantiate(ResourcesManager.LoadObject(pathUI, "TaskTalkUI"), transform).GetComponent<UI_TaskTalkManager>();
            ui_TaskTalk.Init(listTalks, listTalks2, isWait);
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("打开任务画面发生异常：", ex);
        }
    }


    /// <summary>
    /// Returns the phone-bind panel's CheckWordCount result for the given count, or false when
    /// opening throws; unlike the other popups, it leaves Global.isOpenUI unchanged.
    /// </summary>
    public bool ShowPhoneBindUI(float wordcount)
    {
        try
        {
            AudioManager.StopAudio(true, true, true, true);
            Global.isCanRest = false;
            if (ui_PhoneBind == null)
            {
                ui_PhoneBind = Instantiate(ResourcesManager.LoadObject(pathUI, "PhoneBindUI"), transform).GetComponent<UI_PhoneBind>();
            }
            return ui_PhoneBind.CheckWordCount(wordcount);
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("打开手机绑定发生异常：", ex);
        }
        return false;
    }

    public void ShowPlotUI(string content, AudioClip clip, Transform target)
    {
        try
        {
            AudioManager.StopAudio(true, true, true);
            Global.isCanRest = false;
            Global.isOpenUI = true;
            if (ui_PlotManager == null)
            {
                ui_PlotManager = Instantiate(ResourcesManager.LoadObject(pathUI, "PlotUI"), transform).GetComponent<UI_PlotManager>();
            }
            ui_PlotManager.Init(content, clip, target);
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("打开剧情画面发生异常：", ex);
        }
    }

    public void ShowPlotUI(List<ShenhuaContent> list_shenhua, Transform target)
    {
        try
        {
            AudioManager.StopAudio(true, true, true);
            Global.isCanRest = false;
            Global.isOpenUI = true;
            if (ui_PlotManager == null)
            {
                ui_PlotManager = Instantiate(ResourcesManager.LoadObject(pathUI, "PlotUI"), transform).GetComponent<UI_PlotManager>();
            }
            // Detaching and reattaching moves the existing panel to the last sibling position, so
            // it draws above any panels created under this canvas since it was first made.
            ui_PlotManager.transform.SetParent(null);
            ui_PlotManager.transform.SetParent(transform);
            ui_PlotManager.Init(list_shenhua, target);
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("打开剧情画面发生异常：", ex);
        }
    }

    public void ShowChestCageUI()
    {
        try
        {
            AudioManager.StopAudio(true, true, true, true);
            Global.isOpenUI = true;
            Global.isCanRest = false;
            StartCoroutine(LoadingNext());
            if (ui_ChestCage == null)
            {
                ui_ChestCage = Instantiate(ResourcesManager.LoadObject(pathUI, "ChestCageUI"), transform).GetComponent<UI_ChestCageController>();
            }
            ui_ChestCage.Init(ServiceWord.GetStoneReviewWord());
            HuifuLD();
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("打开宝箱爪子发生异常：", ex);
        }
    }

    public void ShowStoneReviewUI(StoneController stone)
    {
        try
        {
            AudioManager.StopAudio(true, true, true, true);
            // With no power the popup is refused after audio has already stopped: the power hint
            // is shown, and no flags, fog or panel change.
            if (Global.NowPower == 0)
            {
                UI_PowerHintManager.instance.Show();
                return;
            }
            Global.isOpenUI = true;
            Global.isCanRest = false;
            StartCoroutine(LoadingNext());
            if (ui_ReviewStone == null)
            {
                ui_ReviewStone = Instantiate(ResourcesManager.LoadObject(pathUI, "ReviewStoneUI"), transform).GetComponent<UI_ReviewStoneController>();
            }
            ui_ReviewStone.Init(ServiceWord.GetStoneReviewWord(), stone);
            HuifuLD();
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("打开神石发生异常：", ex);
        }
    }

    public void ShowAnimal(QiongqiController qiongqiController)
    {
        try
        {
            AudioManager.StopAudio(true, true, true, true);
            if (Global.NowPower == 0)
            {
                UI_PowerHintManager.instance.Show();
                return;
            }
            Global.isOpenUI = true;
            Global.isCanRest = false;
            StartCoroutine(LoadingNext());
            if (ui_QiongqiAnimal == null)
            {
                ui_QiongqiAnimal =
                Instantiate(ResourcesManager.LoadObject(pathUI, "AnimalQiongqiUI"), transform).GetComponent<UI_AnimalQiongQiManager>();
                // The tool images are created only once, together with the panel, and are parented
                // to transformForward rather than to the panel.
                ui_QiongqiAnimal.ui_Bandage = Instantiate(ResourcesManager.LoadObject(pathUI, "ImageBandage"), transformForward).GetComponent<UI_AnimalBandageController>();
                ui_QiongqiAnimal.ui_Swab = Instantiate(ResourcesManager.LoadObject(pathUI, "ImageSwab"), transformForward).GetComponent<UI_AnimalSwabController>();
            }

            // The word list is copied to an array for Init, as in the other three animal methods.
            ui_QiongqiAnimal.Init(qiongqiController, ServiceWord.GetStoneReviewWord().ToArray());
            HuifuLD();
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("打开松鼠发生异常：", ex);
        }
    }

    public void ShowJiAnimal(JiController ji)
    {
        try
        {
            AudioManager.StopAudio(true, true, true, true);
            if (Global.NowPower == 0)
            {
                UI_PowerHintManager.instance.Show();
                return;
            }
            Global.isOpenUI = true;
            Global.isCanRest = false;
            StartCoroutine(LoadingNext());
            if (ui_JiAnimal == null)
            {
                ui_JiAnimal =
Instantiate(ResourcesManager.LoadObject(pathUI, "AnimalJiUI"), transform).GetComponent<UI_AnimalJiGameManager>();
                ui_JiAnimal.ui_Hammer =
Instantiate(ResourcesManager.LoadObject(pathUI, "ImageHammer"), transformForward).GetComponent<UI_AnimalHammerController>();
                ui_JiAnimal.ui_Key = Instantiate(ResourcesManager.LoadObject(pathUI, "ImageKey"), transformForward).GetComponent<UI_AnimalKeyController>();
            }
            ui_JiAnimal.Init(ji, ServiceWord.GetStoneReviewWord().ToArray());
            HuifuLD();
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("打开小鸡游戏发生异常：", ex);
        }
    }

    public void ShowHuanAnimal(HuanController huan)
    {
        try
        {
            AudioManager.StopAudio(true, true, true, true);
            if (Global.NowPower == 0)
            {
                UI_PowerHintManager.instance.Show();
                return;
            }
            Global.isOpenUI = true;
            Global.isCanRest = false;
            StartCoroutine(LoadingNext());
            if (ui_HuanAnimal == null)
            {
                ui_HuanAnimal =
Instantiate(ResourcesManager.LoadObject(pathUI, "AnimalHuanUI"), transform).GetComponent<UI_AnimalHuanGameManager>();
                ui_HuanAnimal.ui_Bomb =
Instantiate(ResourcesManager.LoadObject(pathUI, "ImageBomb"), transformForward).GetComponent<UI_AnimalBombController>();
                ui_HuanAnimal.ui_Pump = Instantiate(ResourcesManager.LoadObject(pathUI, "ImagePump"), transformForward).GetComponent<UI_AnimalPumpController>();
            }
            ui_HuanAnimal.Init(huan, ServiceWord.GetStoneReviewWord().ToArray());
            HuifuLD();
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("打开獾游戏发生异常：", ex);
        }
    }

    public void ShowChenghuangAnimal(ChenghuangController chenghuang)
    {
        try
        {
            AudioManager.StopAudio(true, true, true, true);
            if (Global.NowPower == 0)
            {
                UI_PowerHintManager.instance.Show();
                return;
            }
            Global.isOpenUI = true;
            Global.isCanRest = false;
            StartCoroutine(LoadingNext());
            if (ui_ChenghuangAnimal == null)
            {
                ui_ChenghuangAnimal =
Instantiate(ResourcesManager.LoadObject(pathUI, "AnimalChenghuangUI"), transform).GetComponent<UI_AnimalChenghuangManager>();
                ui_ChenghuangAnimal.ui_Water =
Instantiate(ResourcesManager.LoadObject(pathUI, "ImageWater"), transformForward).GetComponent<UI_AnimalWaterController>();
                ui_ChenghuangAnimal.ui_Towel = Instantiate(ResourcesManager.LoadObject(pathUI, "ImageTowel"), transformForward).GetComponent<UI_AnimalTowelController>();
            }
            ui_ChenghuangAnimal.Init(chenghuang, ServiceWord.GetStoneReviewWord().ToArray());
            HuifuLD();
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("打开乘黄游戏发生异常：", ex);
        }
    }

    public void ShowQiao(QiaoController qiao)
    {
        try
        {
            AudioManager.StopAudio(true, true, true, true);
            if (Global.NowPower == 0)
            {
                UI_PowerHintManager.instance.Show();
                return;
            }
            Global.isOpenUI = true;
            Global.isCanRest = false;
            StartCoroutine(LoadingNext());
            if (ui_QiaoMananger == null)
            {
                ui_QiaoMananger = Instantiate(ResourcesManager.LoadObject(pathUI, "QiaoGameUI"), transform).GetComponent<UI_QiaoManager>();
            }
            ui_QiaoMananger.Init(qiao);
            HuifuLD();
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("打开修桥发生异常：", ex);
        }
    }

    public void ShowUnKnownBox(UnKnownBoxController unKnownBox, List<Word> listWords, Word wordRandom)
    {
        try
        {
            // There is no power check here, unlike the stone, animal and Qiao popups.
            AudioManager.StopAudio(true, true, true, true);
            Global.isOpenUI = true;
            Global.isCanRest = false;
            StartCoroutine(LoadingNext());
            if (ui_UnknownBox == null)
            {
                ui_UnknownBox = Instantiate(ResourcesManager.LoadObject(pathUI, "UnknownBox"), transform).GetComponent<UI_UnknownBoxManager>();
            }
            ui_UnknownBox.Init(unKnownBox, listWords, wordRandom);
            HuifuLD();
        }
        catch (Exception ex)
        {
            LogManager.ExceptionBugLog("打开未知盒发生异常：", ex);
        }
    }

    public IEnumerator WhiteSceneOpen()
    {
        isWhite = false;
        // Starting from Color.clear ramps the RGB channels from black to white as well as the
        // alpha.
        imageBlackBG.color = Color.clear;
        imageBlackBG.gameObject.SetActive(true);
        float speed = 3;
        // Color.Lerp with t = 3·deltaTime closes a fixed fraction of the remaining gap each frame
        // and never reaches white exactly, so the loop stops at alpha 0.9 and snaps. At 60 fps t =
        // 0.05, alpha follows 1 − 0.95ⁿ, and it passes 0.9 after about 45 frames, roughly 0.75 s.
        while (true)
        {
            imageBlackBG.color = Color.Lerp(imageBlackBG.color, Color.white, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
            if (imageBlackBG.color.a >= 0.9f)
            {
                break;
            }
        }
        imageBlackBG.color = Color.white;
        isWhite = true;
    }

    public IEnumerator WhiteSceneClose()
    {
        // Starts from full white whatever the image's current colour, so a call made mid-fade
        // jumps to white first.
        imageBlackBG.color = Color.white;
        imageBlackBG.gameObject.SetActive(true);
        float speed = 3;
        while (true)
        {
            imageBlackBG.color = Color.Lerp(imageBlackBG.color, Color.clear, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
            // Mirrors the open fade: it stops at alpha 0.1, then snaps to clear and hides the
            // image so it no longer covers the canvas.
            if (imageBlackBG.color.a <= 0.1f)
            {
                break;
            }
        }
        imageBlackBG.color = Color.clear;
        isWhite = false;
        imageBlackBG.gameObject.SetActive(false);
    }

    public IEnumerator LoadingNext()
    {
        // Started as a separate coroutine by the Show methods; the black background appears at
        // once behind the fog.
        PlayerLDController.instance.LeaveBorad();
        imageBlackBG.color = Color.black;
        imageBlackBG.gameObject.SetActive(true);
        AudioManager.Play(Global.GlobalFolder, Global.FogComeSound);
        // Resetting to the saved off-canvas positions gives each transition the same starting
        // point wherever the fog was left.
        fogLeft.transform.position = posLeft;
        fogRight.transform.position = posRight;
        float fogSpeed = 5;
        while (true)
        {
            // Each frame the gap d becomes d × (1 − 5·deltaTime), about 8% less per frame at 60
            // fps. Only the right fog's distance ends the loop, and the left fog moves by the same
            // rule. The check comes before the yield, so the break skips that frame's wait.
            fogLeft.transform.position = Vector2.Lerp(fogLeft.transform.position, fogLeft.parent.position, fogSpeed * Time.deltaTime);
            fogRight.transform.position = Vector2.Lerp(fogRight.transform.position, fogRight.parent.position, fogSpeed * Time.deltaTime);
            if (Vector2.Distance(fogRight.position, fogRight.parent.position) < 5)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }

        // Once the fog covers the screen, the black background is hidden and the main camera is
        // turned off; this method does not turn the camera back on.
        imageBlackBG.gameObject.SetActive(false);
        camMain.enabled = false;

        AudioManager.Play(Global.GlobalFolder, Global.FogLeaveSound);
        while (true)
        {
            // Slides the fog back towards the positions captured in Awake at the same rate and
            // with the same 5-unit stop test, leaving each image just short of its saved position.
            fogLeft.transform.position = Vector2.Lerp(fogLeft.transform.position, posLeft, fogSpeed * Time.deltaTime);
            fogRight.transform.position = Vector2.Lerp(fogRight.transform.position, posRight, fogSpeed * Time.deltaTime);
            if (Vector2.Distance(fogRight.position, posRight) < 5)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
