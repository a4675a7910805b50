/*
 * Drives the three-map word progress screen: Init reads the learned-word count, picks the map
 * whose 80-word range holds it, shows that map, fills its word items through WordInit, scrolls it
 * and places the dragon marker near the latest word. Each frame, Update pauses the map music while
 * Global.isOpenFuxiUI is set, eases the dragon toward its target while a move is running, and asks
 * the active MapMove whether the dragon is on screen. It then shows or hides the right and left
 * buttons from the two flags that call sets. Those buttons call rightLeftButton to snap the map to
 * the dragon or back to its start. MapMove and MapToggle reach this object through the static
 * instance, and currentMapIndex selects which map, dragon and MapMove all per-frame work uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;

public class MapManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake; MapMove and MapToggle read and write this object only through this field, so
    /// they reach whichever MapManager woke last.
    /// </summary>
    public static MapManager instance;

    public MapToggle mapToggle;//地图划分Toggle
    public AudioSource mapAudio;
    public GameObject mapUI;//大地图界面
    public GameObject[] mapArray; //三张地图
    public Button closeButton;//关闭按钮
    /// <summary>
    /// Target point for the dragon's eased move, set by XiaoLongMove two units below the chosen
    /// word and read by Update.
    /// </summary>
    private Vector3 localTransform;


    public Transform WordParent1;
    public Transform WordParent2;
    public Transform WordParent3;

    /// <summary>
    /// Word item components per map, filled from the children of WordParent1 to WordParent3 by
    /// WordInit; item i shows word i of that map's package.
    /// </summary>
    public List<WordItem> wordItems_list1;
    public List<WordItem> wordItems_list2;
    public List<WordItem> wordItems_list3;

    private List<Word> list_Words;
    /// <summary>
    /// Total learned words across all maps; the maps cover 0–79, 80–159 and 160–240 of this count.
    /// </summary>
    public int learnCount;//学习数量
    public Text learnCountText;//学习数量Text
    [HideInInspector]
    public bool isDownloading = false;//是否正在下载单词

    /// <summary>
    /// Indexed by currentMapIndex, like mapArray and mapMove, so each of these arrays needs one
    /// entry per map.
    /// </summary>
    public Transform[] xiaolongTransform;//小龙的Transform Array

    public int currentMapIndex;//目前地图的index
    /// <summary>
    /// Set equal to learnCount in Init and compared with the ID passed to XiaoLongMove to choose
    /// between staying, easing and jumping.
    /// </summary>
    public int currentWordIndex;//最近学习的单词ID
    public MapMove[] mapMove;//脚本数组
    public float moveSpeed = 5;//移动速度
    /// <summary>
    /// While false, Update moves the dragon toward localTransform; XiaolongLerpMove clears it for
    /// the length of one eased move.
    /// </summary>
    public bool isUnMove = true;
    /// <summary>
    /// Written by MapMove.IsInView each frame; a true value hides the matching arrow button in
    /// Update.
    /// </summary>
    public bool xiaolongIsInRightView = false;
    public bool xiaolongIsInLeftView = false;

    public Button rightButton;
    public Button leftButton;


    void Awake()
    {
        instance = this;

        closeButton.onClick.AddListener(Close);
        // Both arrow buttons share one handler, which works from currentMapIndex rather than from
        // which button was pressed.
        rightButton.onClick.AddListener(rightLeftButton);
        leftButton.onClick.AddListener(rightLeftButton);

        // The lists start empty; WordInit fills each one from its parent's children the first time
        // that map is shown.
        wordItems_list1 = new List<WordItem>();
        wordItems_list2 = new List<WordItem>();
        wordItems_list3 = new List<WordItem>();
    }
    void Start()
    {
        // The screen starts hidden; Init turns mapUI and this object back on.
        mapUI.SetActive(false);
        this.gameObject.SetActive(false);
    }
    void Update()
    {
        // Keeps the map music paused while Global.isOpenFuxiUI is set and restarts it on any frame
        // where it is not playing.
        if (Global.isOpenFuxiUI)
        {
            if (mapAudio.isPlaying)
            {
                mapAudio.Pause();
            }
        }
        else
        {
            if (!mapAudio.isPlaying)
            {
                mapAudio.Play();
            }
        }

        if (!isUnMove)
        {
            // MoveTowards never overshoots: at moveSpeed 5 and a 0.02 s frame the dragon advances
            // at most 0.1 units toward localTransform.
            xiaolongTransform[currentMapIndex].position = Vector3.MoveTowards(xiaolongTransform[currentMapIndex].position, localTransform, moveSpeed * Time.deltaTime);
        }

        // IsInView sets xiaolongIsInLeftView and xiaolongIsInRightView, which the next two checks
        // turn into button visibility.
        mapMove[currentMapIndex].IsInView(xiaolongTransform[currentMapIndex]);

        // A true flag hides its button, so both arrows disappear while the dragon is inside the
        // map camera's viewport.
        if (xiaolongIsInRightView)
        {
            rightButton.gameObject.SetActive(false);
        }
        else
        {
            rightButton.gameObject.SetActive(true);
        }
        if (xiaolongIsInLeftView)
        {
            leftButton.gameObject.SetActive(false);
        }
        else
        {
            leftButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Once the learned count is more than four words into the current map (above 4, 84 or 164),
    /// moves that map to minus the absolute local x of its dragon; otherwise the map goes back to
    /// the origin. Example: on map 1 with learnCount 90 the map is placed at minus dragon 1's
    /// absolute local x.
    /// </summary>
    public void rightLeftButton()
    {
        int index = currentMapIndex;

        //当学习单词大于前多少个时,就直接定位到该地图上的最后一个单词
        if (index == 0)
        {
            if (learnCount > 4)
            {
                mapArray[0].transform.position = new Vector3(-Mathf.Abs(xiaolongTransform[currentMapIndex].localPosition.x), 0, 0);
            }
            else
            {
                mapArray[0].transform.position = Vector3.zero;
            }
        }
        else if (index == 1)
        {
            if (learnCount > 84)
            {
                mapArray[1].transform.position = new Vector3(-Mathf.Abs(xiaolongTransform[currentMapIndex].localPosition.x), 0, 0);
            }
            else
            {
                mapArray[1].transform.position = Vector3.zero;
            }
        }
        else if (index == 2)
        {
            if (learnCount > 164)
            {
                mapArray[2].transform.position = new Vector3(-Mathf.Abs(xiaolongTransform[currentMapIndex].localPosition.x), 0, 0);
            }
            else
            {
                mapArray[2].transform.position = Vector3.zero;
            }
        }
    }
    /// <summary>
    /// 初始化各地图
    /// </summary>
    public void Init()
    {
        //获取完单词之后开始计算layer层次，并在地图上初始化state
        mapUI.SetActive(true);
        // The count is read once here and stored as currentWordIndex, so later XiaoLongMove calls
        // measure distance from the latest word.
        learnCount = ServiceWord.GetLearnWordCount();
        currentWordIndex = learnCount;//最近学习的单词ID
        // Placeholder text; WordInit overwrites it with the per-map count right after the map is
        // chosen.
        learnCountText.text = "0";

        #region MyRegion

        //根据当前学习的单词id 来判断在哪个图里
        if (learnCount < 80)
        {
            ////当 学习数量小于80 打开第一个地图
            currentMapIndex = 0;
            // Map 0 holds words 0–79. The item at index learnCount is used for scrolling and the
            // one at learnCount − 1, the last learned word, for the dragon; with learnCount 0 the
            // dragon is left where it is.
            OpenMap(0);
            WordInit(1);
            mapToggle.mapToggle[0].isOn = true;
            //当学习单词大于4个时,就直接定位到该地图上的最后一个单词
            if (learnCount > 4)
            {
                // Shifts the map left by that item's local x less a margin of 5 so the latest word
                // comes into view; at 4 or fewer words the map stays at its start.
                mapArray[0].transform.position = new Vector3(-(Mathf.Abs(wordItems_list1[learnCount].transform.localPosition.x) - 5), 0, 0);
            }
            if (learnCount != 0)
            {
                // The ID passed is learnCount + 2 while currentWordIndex equals learnCount, so the
                // gap is 2 and XiaoLongMove places the dragon instantly instead of easing it.
                XiaoLongMove(learnCount + 2, wordItems_list1[learnCount - 1].transform);
            }
        }
        else if (learnCount >= 80 && learnCount < 160)
        {
            //当 学习数量大于等于80且小于160 打开第二个地图
            currentMapIndex = 1;
            // Map 1 works the same with indices offset by 80: for learnCount 95 the map scrolls to
            // item 15 and the dragon goes to item 14.
            OpenMap(1);
            WordInit(2);
            mapToggle.mapToggle[1].isOn = true;
            if (learnCount > 84)
            {
                mapArray[1].transform.position = new Vector3(-(Mathf.Abs(wordItems_list2[learnCount - 80].transform.localPosition.x) - 8), 0, 0);
            }
            if (learnCount != 80)
            {
                XiaoLongMove(learnCount + 2, wordItems_list2[learnCount - 81].transform);
            }
        }
        else if (learnCount >= 160 && learnCount <= 240)
        {
            //当 学习数量大于等于160且不大于240 打开第三个地图
            currentMapIndex = 2;
            OpenMap(2);
            WordInit(3);
            mapToggle.mapToggle[2].isOn = true;
            // The size check skips scrolling when learnCount − 160 is past the last item, e.g. at
            // learnCount 240 with 80 items; unlike the other maps no margin is subtracted here.
            if (learnCount > 164 && learnCount - 160 < wordItems_list3.Count)
            {
                mapArray[2].transform.position = new Vector3(-(wordItems_list3[learnCount - 160].transform.localPosition.x), 0, 0);
            }
            if (learnCount != 160)
            {
                XiaoLongMove(learnCount + 2, wordItems_list3[learnCount - 161].transform);
            }
        }
        #endregion
        // Activated even when learnCount is above 240 and no branch chose a map.
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 地图内的所有WordItem赋值操作
    /// </summary>
    /// <param name="MapIndex"></param>
    public void WordInit(int MapIndex)
    {
        // Re-reads the count so a toggle switch shows current progress. The label shows only the
        // part of the count inside this map, capped at 80: with 95 learned, maps 1, 2 and 3 show
        // 80, 15 and 0.
        learnCount = ServiceWord.GetLearnWordCount();
        if (MapIndex == 1)
        {
            if (learnCount > 80)
            {
                learnCountText.text = "80";
            }
            else
            {
                learnCountText.text = learnCount.ToString();
            }
            // The list is filled from the parent's children only while its size differs from
            // Global.StageWord; once it matches, later calls reuse the same items.
            if (wordItems_list1.Count != Global.StageWord)
            {
                for (int i = 0; i < WordParent1.childCount; i++)
                {
                    wordItems_list1.Add(WordParent1.GetChild(i).GetComponent<WordItem>());
                }
            }
            // Package ids 1–3 match MapIndex; item i receives word i, so the package cannot hold
            // more words than the map has items.
            list_Words = ServiceWord.GetWordsByPackageid(1);
            for (int i = 0; i < list_Words.Count; i++)
            {
                // A word counts as downloaded only if its files are present and, once server
                // version data has been loaded, the server version equals the local one; a
                // mismatch marks it not downloaded.
                bool isdown = GlobalDownLoadZipPath.CheckWordIsDown(list_Words[i].id);

                
                if (isdown&&GetServerVersion.serverAssetBunldesVersionList.Count>0)
                {
                    isdown = GetServerVersion.GetResourseVersion(list_Words[i].id, GameLevelType.LevelType.AncientChinese) == SystemUtil.GetWordResourseVersion(list_Words[i].id) ? true : false;
                }
                
                bool isUnLock = false;
                // The first word unlocks by position: a word whose sort is 81 unlocks once
                // learnCount reaches 80. Every later word unlocks when the word before it has a
                // non-empty learntime, so words open one at a time in package order.
                if (i == 0)
                {
                    if (list_Words[0].sort - 1 <= learnCount)
                    {
                        isUnLock = true;
                    }
                }
                else
                {
                    if (list_Words[i - 1].learntime.Length > 0)
                    {
                        isUnLock = true;
                    }
                }
                wordItems_list1[i].Init(i, isUnLock, list_Words[i], this, isdown);
            }
        }
        else if (MapIndex == 2)
        {
            // Below this map's range the label is 0, inside it the offset count, and above 160 it
            // is capped at 80.
            if (learnCount <= 80)
            {
                learnCountText.text = "0";
            }
            else if (learnCount > 80 && learnCount <= 160)
            {
                learnCountText.text = (learnCount - 80).ToString();
            }
            else if (learnCount > 160)
            {
                learnCountText.text = "80";
            }
            if (wordItems_list2.Count != Global.StageWord)
            {
                for (int i = 0; i < WordParent2.childCount; i++)
                {
                    wordItems_list2.Add(WordParent2.GetChild(i).GetComponent<WordItem>());
                }
            }
            list_Words = ServiceWord.GetWordsByPackageid(2);
            for (int i = 0; i < list_Words.Count; i++)
            {
                bool isdown = GlobalDownLoadZipPath.CheckWordIsDown(list_Words[i].id);
                if (isdown&&GetServerVersion.serverAssetBunldesVersionList.Count>0)
                {
                    isdown = GetServerVersion.GetResourseVersion(list_Words[i].id, GameLevelType.LevelType.AncientChinese) == SystemUtil.GetWordResourseVersion(list_Words[i].id) ? true : false;
                }
                bool isUnLock = false;
                if (i == 0)
                {
                    if (list_Words[0].sort - 1 <= learnCount)
                    {
                        isUnLock = true;
                    }
                }
                else
                {
                    if (list_Words[i - 1].learntime.Length > 0)
                    {
                        isUnLock = true;
                    }
                }
                wordItems_list2[i].Init(i, isUnLock, list_Words[i], this, isdown);

            }
        }
        else if (MapIndex == 3)
        {
            if (learnCount <= 160)
            {
                learnCountText.text = "0";
            }
            else if (learnCount > 160 && learnCount <= 240)
            {
                learnCountText.text = (learnCount - 160).ToString();
            }
            else if (learnCount > 240)
            {
                learnCountText.text = "80";
            }
            if (wordItems_list3.Count != Global.StageWord)
            {
                for (int i = 0; i < WordParent3.childCount; i++)
                {
                    wordItems_list3.Add(WordParent3.GetChild(i).GetComponent<WordItem>());
                }
            }
            list_Words = ServiceWord.GetWordsByPackageid(3);
            for (int i = 0; i < list_Words.Count; i++)
            {
                bool isdown = GlobalDownLoadZipPath.CheckWordIsDown(list_Words[i].id);
                if (isdown&&GetServerVersion.serverAssetBunldesVersionList.Count>0)
                {
                    isdown = GetServerVersion.GetResourseVersion(list_Words[i].id, GameLevelType.LevelType.AncientChinese) == SystemUtil.GetWordResourseVersion(list_Words[i].id) ? true : false;
                }
                bool isUnLock = false;
                if (i == 0)
                {
                    if (list_Words[0].sort - 1 <= learnCount)
                    {
                        isUnLock = true;
                    }
                }
                else
                {
                    if (list_Words[i - 1].learntime.Length > 0)
                    {
                        isUnLock = true;
                    }
                }
                wordItems_list3[i].Init(i, isUnLock, list_Words[i], this, isdown);
            }
        }
    }


    /// <summary>
    /// 关闭大地图的UI
    /// </summary>
    public void Close()
    {
        // Resets the global UI flags and restores the main camera and buttons before hiding the
        // map screen and this object, which also stops Update.
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        Global.isOpenUI = false;
        Global.isOpenFuxiUI = false;
        StatisticsManager.GetInstance().CommitStatisticsData("3");
        UI_MainManager.instance.SetViewMainCam(true);
        UI_MainManager.instance.HideButton(false);
        mapUI.SetActive(false);
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Hides every map, then shows the one at MapIndex; this index is zero-based while WordInit's
    /// starts at 1.
    /// </summary>
    public void OpenMap(int MapIndex)
    {
        for (int i = 0; i < mapArray.Length; i++)
        {
            mapArray[i].SetActive(false);
        }
        mapArray[MapIndex].SetActive(true);
    }
    #region 小龙移动
    /// <summary>
    /// 小龙移动方法
    /// </summary>
    /// <param name="ID">所选中单词的id</param>
    /// <param name="WordPrefabTransform">所选择的单词的GameObject Transform</param>
    public void XiaoLongMove(int ID, Transform WordPrefabTransform)
    {
        // The target sits 2 units below the word's world position; it is also the point Update
        // eases toward.
        localTransform = new Vector3(WordPrefabTransform.position.x, WordPrefabTransform.position.y - 2, WordPrefabTransform.position.z);
        // The gap between ID and currentWordIndex picks the movement: 0 leaves the dragon in
        // place, 1 eases it for two seconds through Update, and anything larger jumps it straight
        // there.
        if (Mathf.Abs(ID - currentWordIndex) == 0)
        {
            print("位置本身");
        }
        else if (Mathf.Abs(ID - currentWordIndex) == 1)
        {
            StartCoroutine(XiaolongLerpMove(2));
        }
        else if (Mathf.Abs(ID - currentWordIndex) > 1)
        {
            //瞬移
            xiaolongTransform[currentMapIndex].position = localTransform;
        }
        else
        {
            xiaolongTransform[currentMapIndex].position = localTransform;
        }
    }
    /// <summary>
    /// 小龙缓慢的移动到那边去
    /// </summary>
    /// <param name="waitTime"></param>
    /// <returns></returns>
    IEnumerator XiaolongLerpMove(float waitTime)
    {
        // Update moves the dragon only while isUnMove is false, so the move lasts waitTime seconds
        // and ends wherever MoveTowards has reached by then.
        isUnMove = false;
        yield return new WaitForSeconds(waitTime);
        isUnMove = true;
    }
    #endregion
}
