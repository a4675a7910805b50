/*
 * Shows one page of words on a bookshelf panel. The page is chosen by toggles whose GameObject
 * names are page numbers. Awake wires the buttons, caches the scroll content transform and its
 * starting Y, and turns on the toggle matching the index from DataUserShenHua. Choosing a toggle
 * updates the range label, scrolls back to the top and calls Init. Init loads that page's words,
 * reuses or creates UI_BookShelfWord entries and hides any extras. Word entries read isDownloading
 * and the hint buttons from this controller, so they can block taps during a download and show the
 * locked-word hint.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_BookShelfController : MonoBehaviour
{
    public GameObject bookshelfWordButton;
    public Button buttonClose;
    public Text text_PageWordCount;
    public Text text_HintWord;
    public Transform parent;

    //中英没有
    public GameObject ImageHint;

    public Button button_HintClose;
    public Button button_Now;
    public Button button_Later;
    public Button button_HintAudio;

    //未解锁显示的提示
    public Button button_NoHaveHintClose;
    public Button button_NoHaveNow;
    public Button button_NoHaveLater;
    public Button button_NoHaveHintAudio;

    private Transform currentTransform;
    [HideInInspector]
    public List<UI_BookShelfWord> list_BookShelfWordsPage;
    public List<Toggle> listToggles;
    [HideInInspector]
    public bool isDownloading = false;
    private float startCurrentPosY;

    private int NowIndex = 1;
    private int NowLearnIndex = 1;//当前学习组回滚
    private bool isLoad = true;//屏蔽loaded
    private bool isNeedInit = true;

    private void Awake()
    {
        buttonClose.onClick.AddListener(Close);
        button_Now.onClick.AddListener(Later);
        button_HintClose.onClick.AddListener(Later);
        button_Later.onClick.AddListener(Later);
        button_HintAudio.onClick.AddListener(HintAudio);

        button_NoHaveNow.onClick.AddListener(NoHaveLater);
        button_NoHaveHintClose.onClick.AddListener(NoHaveLater);
        button_NoHaveLater.onClick.AddListener(NoHaveLater);
        button_NoHaveHintAudio.onClick.AddListener(NoHaveHintAudio);

        list_BookShelfWordsPage = new List<UI_BookShelfWord>();
        // Needs parent to have three levels of first children. The innermost one is the content
        // that word entries are parented to and scrolled.
        currentTransform = parent.GetChild(0).GetChild(0).GetChild(0);
        startCurrentPosY = currentTransform.localPosition.y;

        NowIndex = DataUserShenHua.GetNowShenhuaIndex();
        NowLearnIndex = NowIndex;
        for (int i = 0; i < listToggles.Count; i++)
        {
            listToggles[i].onValueChanged.AddListener(
                CheckToggle);
            // Toggle names must parse as integers. The listener is added before isOn is set, so
            // turning on the matching toggle here already runs CheckToggle and builds that page.
            if (listToggles[i].name.Equals(NowIndex.ToString()))
                listToggles[i].isOn = true;
        }

    }

    private void OnEnable()
    {
        // The first enable after load plays nothing, because Start deactivates the panel straight
        // away. Every later opening plays the shelf sound.
        if (isLoad)
        {
            isLoad = false;
            return;
        }
        AudioManager.PlayConflict(Global.GlobalFolder, Global.StartBookShelfSound, false);

    }

    private void Start()
    {
        gameObject.SetActive(false);
    }

    void CheckToggle(bool value)
    {
        // A toggle group fires for the toggle being turned off as well; only the call for the one
        // turned on continues.
        if (value == false)
        {
            return;
        }
        AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
        for (int i = 0; i < listToggles.Count; i++)
        {
            if (listToggles[i].isOn)
            {
                NowIndex = int.Parse(listToggles[i].name);

                // Example: if Global.StageWord were 20, page 3 would show the label 41-60.
                text_PageWordCount.text = (((NowIndex - 1) * Global.StageWord + 1) + "-" + (NowIndex * Global.StageWord)).ToString();
                isNeedInit = true;
                // Resets the content to its starting Y, so a newly chosen page opens at the top.
                currentTransform.localPosition = new Vector2(currentTransform.localPosition.x, startCurrentPosY);

                Init();

            }
        }
    }

    private void HintAudio()
    {
        AudioManager.PlayConflict(Global.GlobalFolder, Global.FindWordSound, false);
    }

    private void NoHaveHintAudio()
    {
        AudioManager.PlayConflict(Global.GlobalFolder, Global.FindWordSound, false);
    }



    void Close()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);

        Global.isOpenUI = false;
        Global.isOpenFuxiUI = false;


        gameObject.SetActive(false);
        StatisticsManager.GetInstance().CommitStatisticsData("3");

        UI_MainManager.instance.SetViewMainCam(true);
    }

    void Later()
    {
        button_HintClose.gameObject.SetActive(false);
    }

    void NoHaveLater()
    {
        button_NoHaveHintClose.gameObject.SetActive(false);
    }



    public void Init()
    {
        List<Word> list_Words = ServiceWord.GetWordsByPackageid(NowIndex);

        transform.parent.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;

        // A missing or empty page hides the word grid and shows ImageHint instead, but the panel
        // still opens.
        if (list_Words == null || list_Words.Count == 0)
        {
            parent.gameObject.SetActive(false);
            ImageHint.gameObject.SetActive(true);
            gameObject.SetActive(true);
            return;
        }
        parent.gameObject.SetActive(true);
        int learnWordCount = ServiceWord.GetLearnWordCount();


        ImageHint.gameObject.SetActive(false);

        //找到当前应该解锁的

        for (int i = 0; i < list_Words.Count; i++)
        {
            bool isdownload = GlobalDownLoadZipPath.CheckWordIsDown(list_Words[i].id);
            // A word counts as downloaded only if its stored resource version matches the
            // server's. When no server version list is loaded, the local check decides alone.
            if (isdownload && GetServerVersion.serverAssetBunldesVersionList.Count > 0)
                isdownload = GetServerVersion.GetResourseVersion(list_Words[i].id, GameLevelType.LevelType.AncientChinese)
                             == SystemUtil.GetWordResourseVersion(list_Words[i].id);

            // A word is unlocked once its learn time holds any text.
            bool isUnLock = list_Words[i].learntime.Length > 0;
            // Reuses an entry when the content already has a child at this index; otherwise it
            // instantiates and appends one. This relies on list_BookShelfWordsPage and the
            // content's children staying in step.
            if (i < currentTransform.childCount)
            {
                list_BookShelfWordsPage[i].gameObject.SetActive(true);
                list_BookShelfWordsPage[i].Init(i, isUnLock, list_Words[i], this, isdownload);
            }
            else
            {
                GameObject go_Button = Instantiate(bookshelfWordButton, currentTransform);
                list_BookShelfWordsPage.Add(go_Button.GetComponent<UI_BookShelfWord>());
                list_BookShelfWordsPage[i].Init(i, isUnLock, list_Words[i], this, isdownload);
            }
        }

        // Entries left over from a longer earlier page are hidden.
        for (int i = list_Words.Count; i < list_BookShelfWordsPage.Count; i++)
        {
            list_BookShelfWordsPage[i].gameObject.SetActive(false);
        }

        gameObject.SetActive(true);
    }
}
