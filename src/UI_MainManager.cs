/*
 * Acts as the main-screen hub: Awake wires the entry buttons, and each Goto method opens one
 * sub-screen. Every guarded Goto method returns early while Global.isOpenUI,
 * Global.isOpenVerificationUI or Global.isDragDragon is set. Otherwise it records click
 * statistics, sets Global.isOpenUI, usually turns off the main camera through
 * SetViewMainCam(false), and then calls the target's Init. Closing screens such as the toy box or
 * treasure clear Global.isOpenUI and call SetViewMainCam(true) on the static instance, which
 * returns control to this screen. Toy mini-game screens are created on first use and cached per
 * toy type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_MainManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other components can use it only after this object has awoken, for
    /// example from their own Start or from click handlers.
    /// </summary>
    public static UI_MainManager instance;

    public Canvas canvasMain;
    public UI_ClothRoomNew ClothRoomUI;
    public UI_BookShelfController BookShelfUI;           //进入书架
    public UI_ShenHuaManager ShenhuaUI;                   //进入神话
    public UI_MainToyBoxManager ui_ToysManager;           //进入玩具箱
    public MusicList musicList;                            //进入音乐
    public UI_MainFridgeController ui_Fridge;            //进入冰箱
    public FridgeController fridge;
    public StoryManager ui_Story;                          //进入故事
    public PoetryManager ui_Poetry;                        //进入诗词
    public CYGSManager ui_CYGS;                            //进入成语故事
    public UI_ARManager ui_AR;                              //进入ar
    public UI_ManualManager ui_Manual;                     //进入小手工
    public UI_ClayManager ui_clay;                          //进入玩泥巴
    public UI_MainTreasure ui_Treasure;
    public CheckUIDown CheckUIDown;                         //加载界面
    public Button button_ParentCentre;
    public UI_PhoneBind ui_bind;

    private CanvasScaler canvasScaler;
    private Camera camMain;
    /// <summary>
    /// Cache of instantiated mini-game screens keyed by toy type, so each prefab is instantiated at
    /// most once and reopened later through Init.
    /// </summary>
    private Dictionary<ToysType, UI_ToysGameUI> dicToyGameUI;

    public GameObject button_Fridge_back;                   //冰箱返回键
    public GameObject MainScreenUI;

    public Button arUIbutton;
    public Button wordUIbutton;
    public Button handworkUIbutton;
    public Button poetryUIbutton;
    public Button shengHuaUIbutton;
    public Button songUIbutton;
    public Button storyUIbutton;
    public Button cygsUIbutton;

    #region unity回调

    void Awake()
    {
        instance = this;
        dicToyGameUI = new Dictionary<ToysType, UI_ToysGameUI>();

        button_ParentCentre.onClick.AddListener(GotoParentCentre);
        canvasScaler = GetComponent<CanvasScaler>();
        canvasScaler.referenceResolution = Global.canvasSize;
        // The parent-centre button stays disabled until WaiButton turns it back on one second
        // later, so it cannot be clicked while the screen is still loading.
        button_ParentCentre.enabled = false;
        StartCoroutine(WaiButton());
        // Cached once here, because SetViewMainCam toggles this same camera for the rest of the
        // object's life.
        camMain = Camera.main;
        arUIbutton.onClick.AddListener(GotoAR);
        wordUIbutton.onClick.AddListener(GotoMap);
        handworkUIbutton.onClick.AddListener(GotoManual);
        poetryUIbutton.onClick.AddListener(GotoPoetry);
        shengHuaUIbutton.onClick.AddListener(GotoShenhua);
        songUIbutton.onClick.AddListener(GotoMsuic);
        storyUIbutton.onClick.AddListener(GotoStory);
        cygsUIbutton.onClick.AddListener(GotoCYGS);
    }

    /// <summary>
    /// Runs as a coroutine. It opens the treasure screen straight away when Global.isEndPlot is
    /// set, then restores normal time flow after the frame ends.
    /// </summary>
    IEnumerator Start()
    {

        ClothRoomUI.gameObject.SetActive(false);
        button_Fridge_back.SetActive(false);   
        if (Global.isEndPlot)
            GoToTreasure();

        // Clearing isEndPlot only after the end of the frame keeps it set while other Start
        // methods in this frame still read it, such as UI_MainTreasure's, which uses it to decide
        // whether to hide itself.
        yield return new WaitForEndOfFrame();

        Time.timeScale = 1;
        Global.isEndPlot = false;
        
    }

    public bool CheckBind()
    {
        return ui_bind.CheckWordCount();
    }



    /// <summary>
    /// The int is cast to ToysType without a range check, and toyType.ToString() names the prefab
    /// to load. Any failure while loading or initialising is caught and logged, so the caller
    /// continues.
    /// </summary>
    public void ShowToysGameUI(int toyTypeID)
    {
        ToysType toyType= (ToysType)toyTypeID;
        try
        {
            // Audio is stopped and Global.isCanRest is cleared before the game opens. While
            // isCanRest is false, UI_MainRestManager will not start a pending rest.
            AudioManager.StopAudio(true, true);
            Global.isCanRest = false;

            string path_prefab = GlobalResourcesPath.GetTreasurePrefabPath("ToysUI");
            // On a repeat open, the cached screen is only re-initialised. On the first open, the
            // prefab is instantiated under this transform, cached, and then initialised.
            if (dicToyGameUI.ContainsKey(toyType))
            {
                dicToyGameUI[toyType].Init();
            }
            else
            {
                GameObject copy = Instantiate(ResourcesManager.LoadObject(path_prefab, toyType.ToString()), transform);
                dicToyGameUI.Add(toyType, copy.GetComponent<UI_ToysGameUI>());
                dicToyGameUI[toyType].Init();
            }
        }
        catch (System.Exception e)
        {
           LogManager.ExceptionBugLog("打开小游戏[" + toyType + "]发生异常：", e);
        }
    }

    IEnumerator WaiButton()
    {
        yield return new WaitForSeconds(1);
        button_ParentCentre.enabled = true;
    }

    /// <summary>
    /// Hides or shows the parent-centre button and the main screen UI together. GotoMap hides them
    /// when the map opens.
    /// </summary>
    public void HideButton(bool isHide)
    {
        button_ParentCentre.gameObject.SetActive(!isHide);
        MainScreenUI.SetActive(!isHide);
    }

    public void SetViewMainCam(bool isView)
    {
        camMain.enabled = isView;
    }


    public void GoToClothRoom()
    {
        // This guard keeps two sub-screens from opening on top of each other, and keeps them from
        // opening during verification or while the dragon is being dragged.
        if (Global.isOpenUI || Global.isOpenVerificationUI || Global.isDragDragon) return;
        StatisticsManager.GetInstance().BeginStatisticsTime();
        StatisticsManager.GetInstance().CommitClickData("5");
        XiaolongMainController.instance.EventComplete("ClothRoom");

        SetViewMainCam(false);
        Global.isOpenUI = true;
        // Unlike the other entries, the cloth room also switches the main canvas to
        // ScreenSpaceCamera before initialising.
        canvasMain.renderMode = RenderMode.ScreenSpaceCamera;
        ClothRoomUI.Init();
    }

    /// <summary>
    /// Also called from Start after an ending plot. In that case the guard still applies, so it
    /// does nothing if a UI is already marked open.
    /// </summary>
    public void GoToTreasure()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI || Global.isDragDragon) return;
        Global.isOpenUI = true;
        XiaolongMainController.instance.EventComplete("Treasure");
        SetViewMainCam(false);
        ui_Treasure.Init();
    }

    public void GotoAR()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI || Global.isDragDragon) return;
        StatisticsManager.GetInstance().BeginStatisticsTime();
        StatisticsManager.GetInstance().CommitClickData("10");
        AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
        // AR, manual, music and toy box also clear Global.isCanRest, so the rest timer cannot push
        // a sleep screen over them.
        ui_AR.Init();
        Global.isCanRest = false;
        Global.isOpenUI = true;
        SetViewMainCam(false);
    }

    public void GotoManual()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI || Global.isDragDragon) return;
        StatisticsManager.GetInstance().BeginStatisticsTime();
        StatisticsManager.GetInstance().CommitClickData("11");
        AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
        ui_Manual.Init();
        Global.isCanRest = false;
        Global.isOpenUI = true;
        SetViewMainCam(false);
    }

    /// <summary>
    /// No open-UI guard and no flag changes. It only forwards the clay list, so the caller is
    /// expected to already be inside a screen.
    /// </summary>
    public void GotoClay(List<SzManualClay> listManualClay)
    {
        ui_clay.Init(listManualClay);
    }

    public void GotoStory()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI || Global.isDragDragon) return;
        SetViewMainCam(false);
        Global.isOpenUI = true;
        StatisticsManager.GetInstance().BeginStatisticsTime();
        StatisticsManager.GetInstance().CommitClickData("6");
        AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
        // Story, idiom story, poetry, myth and music screens are all reached through CheckUIDown.
        // It receives the content type and the UI to open next.
        CheckUIDown.Init(VideoType.Story, UIType.storyui);
    }

    public void GotoCYGS()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI || Global.isDragDragon) return;
        SetViewMainCam(false);
        Global.isOpenUI = true;
        StatisticsManager.GetInstance().BeginStatisticsTime();
        StatisticsManager.GetInstance().CommitClickData("8");
        AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
        CheckUIDown.Init(VideoType.Cygs, UIType.cygsui);
    }

    public void GotoPoetry()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI || Global.isDragDragon) return;
        SetViewMainCam(false);
        Global.isOpenUI = true;
        StatisticsManager.GetInstance().BeginStatisticsTime();
        StatisticsManager.GetInstance().CommitClickData("2");
        AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
        CheckUIDown.Init(VideoType.Poetry, UIType.poetryui);
    }

    public void GotoShenhua()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI || Global.isDragDragon) return;
        // Unused assets are unloaded and a garbage collection is forced before the myth screen
        // loads, freeing memory first.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        SetViewMainCam(false);
        Global.isOpenUI = true;
        StatisticsManager.GetInstance().BeginStatisticsTime();
        StatisticsManager.GetInstance().CommitClickData("7");
        XiaolongMainController.instance.EventComplete("Reel");
        CheckUIDown.Init(VideoType.Shenhua, UIType.shenhuaui);
    }

    public void GotoMap()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI || Global.isDragDragon) return;
        Global.isOpenUI = true;
        StatisticsManager.GetInstance().BeginStatisticsTime();
        StatisticsManager.GetInstance().CommitClickData("3");
        XiaolongMainController.instance.EventComplete("Map");
        // The map hides the main buttons and main screen UI as well as the camera, so whoever
        // closes the map must restore them through HideButton(false).
        HideButton(true);
        SetViewMainCam(false);
        MapManager.instance.Init();
    }

    public void GotoBookshelf()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI || Global.isDragDragon) return;
        Global.isOpenUI = true;
        StatisticsManager.GetInstance().BeginStatisticsTime();
        StatisticsManager.GetInstance().CommitClickData("13");
        XiaolongMainController.instance.EventComplete("BookShelf");
        SetViewMainCam(false);
        BookShelfUI.Init();
    }


    /// <summary>
    /// The fridge keeps the main camera on and instead shows its own back button, which Start hid.
    /// </summary>
    public void GotoFridge()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI || Global.isDragDragon) return;
        StatisticsManager.GetInstance().BeginStatisticsTime();
        Global.isOpenUI = true;
        XiaolongMainController.instance.EventComplete("Kitchen");
        StatisticsManager.GetInstance().CommitClickData("10");
        button_Fridge_back.SetActive(true);
        fridge.Init();
    }

    public void GotoMsuic()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI || Global.isDragDragon) return;
        StatisticsManager.GetInstance().BeginStatisticsTime();
        StatisticsManager.GetInstance().CommitClickData("4");
        AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
        XiaolongMainController.instance.EventComplete("Music");
        SetViewMainCam(false);
        Global.isOpenUI = true;
        Global.isCanRest = false;
        CheckUIDown.Init(VideoType.Music, UIType.musicui);
    }

    public void GotoToyBox()
    {
        if (Global.isOpenUI || Global.isOpenVerificationUI || Global.isDragDragon) return;
        StatisticsManager.GetInstance().BeginStatisticsTime();
        StatisticsManager.GetInstance().CommitClickData("9");
        XiaolongMainController.instance.EventComplete("ToyBox");
        Global.isOpenUI = true;
        Global.isCanRest = false;
        ui_ToysManager.Init();
        SetViewMainCam(false);
    }

    #endregion


    /// <summary>
    /// Unlike the Goto methods, this does not check Global.isOpenUI, so the parent centre can be
    /// opened over another screen.
    /// </summary>
    private void GotoParentCentre()
    {
        if (Global.isOpenVerificationUI || Global.isDragDragon) return;
        UI_ParentCentre_Verification.instance.Show((int)VoiceVerificationTarget.NONE, true, false);
        StatisticsManager.GetInstance().CommitClickData("12");
    }
}
