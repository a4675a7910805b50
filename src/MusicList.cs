/*
 * Shows a music panel with three category tabs, each filled with MusicItem entries in its own
 * scrolling grid, and closes back to the main camera view. Init resets the toggles, shows the
 * panel and builds or refreshes the first category through InitObj, which sizes each grid from its
 * item count and the canvas width. InitNobuy builds the three categories from the user's songs,
 * puts a prompt object at the end of each grid, and may add one new song when enough days have
 * passed. It then re-binds every item to freshly fetched song data. The listObj lists stay filled
 * between openings, so an empty list means that category has not been built yet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MusicList : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and overwritten by each new instance, so it always points to the most recently
    /// woken panel.
    /// </summary>
    public static MusicList instance;

    public ToggleTransform toggleTransform;
    public List<SzUserMusic> songlist;
    public List<SzUserMusic> songlist1;
    public List<SzUserMusic> songlist2;
    public List<SzMusic> songlist01;
    public List<SzMusic> songlist02;
    public List<SzMusic> songlist03;
    public Button buttonClose;
    public GameObject ItemMusic;
    public Transform ItemParent;
    public RectTransform musicContent;

    public GameObject ItemMusic1;
    public Transform ItemParent1;
    public RectTransform musicContent1;

    public GameObject ItemMusic2;
    public Transform ItemParent2;
    public RectTransform musicContent2;

    public GameObject tishiPrefab;
    public GameObject[] newUI;
    public GameObject[] songObj;

    /// <summary>
    /// Each flag ends up false if any song in its category has IsView false, and that drives the
    /// matching newUI badge. On an empty song list the loop never runs, so the flag keeps its
    /// earlier value.
    /// </summary>
    public bool isClassifyView1;
    public bool isClassifyView2;
    public bool isClassifyView3;

    /// <summary>
    /// Spawned item objects for categories 1, 2 and 3. Their order matches the order of the song
    /// lists they were built from, because InitNobuy re-binds them by index.
    /// </summary>
    List<GameObject> listObj = new List<GameObject>();
    List<GameObject> listObj1 = new List<GameObject>();
    List<GameObject> listObj2 = new List<GameObject>();

    /// <summary>
    /// Last-update record for random music: the current id, the last date and the interval in days,
    /// read in InitNobuy.
    /// </summary>
    SzRandomInfo szRandomInfo;
    DateTime currentDate;
    public UnityEngine.UI.GridLayoutGroup[] gridLayoutGroup;
    /// <summary>
    /// Copied from szRandomInfo.currentID and incremented before it is written back when a new song
    /// is added.
    /// </summary>
    int randomID = 0;
    private void Awake()
    {
        instance = this;
        listObj = new List<GameObject>();
        listObj1 = new List<GameObject>();
    }

    /// <summary>
    /// Hooks up the close button, then hides the panel until Init shows it.
    /// </summary>
    private void Start()
    {
        buttonClose.onClick.AddListener(Close);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Each OpenSongN plays the click sound, shows panel N-1 and builds or refreshes category N,
    /// with matching list, type and content rect.
    /// </summary>
    public void OpenSong1()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        OpenSong(0);
        InitObj(listObj, 1, musicContent);
    }
    public void OpenSong2()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        OpenSong(1);
        InitObj(listObj1, 2, musicContent1);
    }
    public void OpenSong3()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        OpenSong(2);
        InitObj(listObj2, 3, musicContent2);
    }
    /// <summary>
    /// Hides every song panel and then shows only OpenIndex, so exactly one stays visible. An index
    /// outside songObj throws.
    /// </summary>
    public void OpenSong(int OpenIndex)
    {
        for (int i = 0; i < songObj.Length; i++)
        {
            songObj[i].SetActive(false);
        }
        songObj[OpenIndex].SetActive(true);
    }

    /// <summary>
    /// Resets the toggles to the first tab before showing the panel. InitList builds category 1 on
    /// the first open, so the following OpenSong1 finds listObj filled and only refreshes those
    /// items.
    /// </summary>
    public void Init()
    {

        toggleTransform.Init();
        gameObject.SetActive(true);
        InitList();
        OpenSong1();
    }
    public void InitList()
    {
        InitObj(listObj, 1, musicContent);
    }
    /// <summary>
    /// Builds category `type` from the shop music list when listObjTemp is empty, and otherwise
    /// only refreshes the existing items. New objects go into listObj, listObj1 or listObj2
    /// according to each song's Type. Because of the filter, that is the list the caller passed in
    /// for the matching type.
    /// </summary>
    void InitObj(List<GameObject> listObjTemp, int type, RectTransform rect)
    {
        Debug.Log("真实分辨率" + Screen.width);
        Debug.Log("分辨率" + Global.ScreenWidth);
        Debug.Log("画布" + Global.canvasSize.x);
        if (listObjTemp.Count == 0)
        {

            List<SzMusic> list = DataMusic.GetSzMusicList(type);
            GameObject obj = null;

            // All three category badges are hidden while the shop items are built.
            newUI[0].SetActive(false);
            newUI[1].SetActive(false);
            newUI[2].SetActive(false);
            for (int i = 0; i < list.Count; i++)
            {
                // DataMusic.GetSzMusicList(type) is filtered again here, so only songs whose Type
                // equals the requested type get an object.
                if (list[i].Type != type)
                {
                    continue;
                }
                switch (list[i].Type)
                {
                    case 1:

                        obj = Instantiate(ItemMusic, ItemParent);
                        obj.GetComponent<MusicItem>().InitBuy(list[i], 1);
                        listObj.Add(obj);

                        break;
                    case 2:
                        obj = Instantiate(ItemMusic1, ItemParent1);
                        obj.GetComponent<MusicItem>().InitBuy(list[i], 2);
                        listObj1.Add(obj);
                        break;
                    case 3:
                        obj = Instantiate(ItemMusic2, ItemParent2);
                        obj.GetComponent<MusicItem>().InitBuy(list[i], 3);
                        listObj2.Add(obj);
                        break;

                }

            }
            // Content height uses the whole returned list count, including entries skipped by the
            // filter. Five or fewer entries get a fixed height of 300.
            if (list.Count > 5)
            {
                // With a 1920-wide canvas the grid has five columns. Rows are ceil(count / 5),
                // found by comparing float and integer division, and each row adds 260 to a base
                // of 20. For example, 12 songs give 2.4 against 2, so 3 rows and a height of 800,
                // while 10 songs give 2 rows and 540.
                if(Global.canvasSize.x==1920)
                {
                    float count = list.Count;
                    float count1 = count / 5f;
                    int count2 = list.Count / 5;
                    if (count1 == (float)count2)
                    {
                        rect.sizeDelta = new Vector2(66f, (float)(20 + 260 * count2));
                    }
                    else
                    {
                        rect.sizeDelta = new Vector2(66f, (float)(20 + 260 * (count2 + 1)));
                    }
                }
                else if(Global.canvasSize.x>1920)
                {
                    // On wider canvases the cell width grows so that five columns still fit. For
                    // example, a 2560 canvas gives (2560 - 290) / 5 - 20 = 434, so cells are 434
                    // by 250. Row height and rows stay as in the 1920 case.
                    float x = (Global.canvasSize.x - 290) / 5 - 20;
                    
                    gridLayoutGroup[type-1].cellSize=new Vector2(x,250);

                    float count = list.Count;
                    float count1 = count / 5f;
                    int count2 = list.Count / 5;
                    if (count1 == (float)count2)
                    {
                        rect.sizeDelta = new Vector2(66f, (float)(20 + 260 * count2));
                    }
                    else
                    {
                        rect.sizeDelta = new Vector2(66f, (float)(20 + 260 * (count2 + 1)));
                    }
                }
                else if(Global.canvasSize.x == (int)1911.33f)
                {
                    // This branch matches a canvas width of exactly 1911. It uses four columns, so
                    // 9 songs give 3 rows and a height of 800, with a wider horizontal spacing
                    // than the fallback case.
                    gridLayoutGroup[type-1].spacing = new Vector2(110, 5);
                    float count = list.Count;
                    float count1 = count / 4f;
                    int count2 = list.Count / 4;
                    if (count1 == (float)count2)
                    {
                        rect.sizeDelta = new Vector2(66f, (float)(20 + 260 * count2));
                    }
                    else
                    {
                        rect.sizeDelta = new Vector2(66f, (float)(20 + 260 * (count2 + 1)));
                    }
                }
                else
                {
                    // Any other canvas narrower than 1920 also uses four columns, with a
                    // horizontal spacing of 70.
                    gridLayoutGroup[type-1].spacing = new Vector2(70, 5);
                    float count = list.Count;
                    float count1 = count / 4f;
                    int count2 = list.Count / 4;
                    if (count1 == (float)count2)
                    {
                        rect.sizeDelta = new Vector2(66f, (float)(20 + 260 * count2));
                    }
                    else
                    {
                        rect.sizeDelta = new Vector2(66f, (float)(20 + 260 * (count2 + 1)));
                    }
                }
                
            }
            else
            {
                rect.sizeDelta = new Vector2(66f, 300f);
            }
        }
        else
        {
            // The category is already built, so each MusicItem only updates its own display.
            for (int i = 0; i < listObjTemp.Count; i++)
            {

                listObjTemp[i].GetComponent<MusicItem>().Refresh();
            }
        }
    }


    /// <summary>
    /// Builds each empty category from the user's song lists, checks whether a new song is due, and
    /// then re-binds all existing items to freshly fetched data with recomputed grid heights. The
    /// later re-binding steps assume each song list has at least as many entries as the category
    /// has items, because item i gets song i.
    /// </summary>
    public void InitNobuy()
    {
        if (listObj.Count == 0)
        {
            Debug.Log("获取列表");
            songlist = DataUserMusic.getChildSong1();
            for (int i = 0; i < songlist.Count; i++)
            {
                GameObject obj = Instantiate(ItemMusic, ItemParent);
                obj.GetComponent<MusicItem>().Init(songlist[i], 1);
                listObj.Add(obj);
            }
            // The prompt object is created after all items, so it is the last child of the grid.
            // The new-song insertion below relies on that.
            Instantiate(tishiPrefab, ItemParent);
            SzUserMusic userMusic;
            // Walks the songs until the first one with IsView false, so the flag ends up true only
            // when every song has been viewed.
            for (int i = 0; i < songlist.Count; i++)
            {
                userMusic = songlist[i];
                isClassifyView1 = userMusic.IsView;
                if (!isClassifyView1)
                {
                    break;
                }
            }

            if (!isClassifyView1)
            {
                newUI[0].SetActive(true);
            }
            else
            {
                newUI[0].SetActive(false);
            }
            // Same row formula as InitObj, with five columns, a base of 20 and 260 per row. For
            // example, 7 songs give 2 rows and a height of 540.
            if (songlist.Count > 5)
            {
                float count = songlist.Count;
                float count1 = count / 5f;
                int count2 = songlist.Count / 5;
                if (count1 == (float)count2)
                {
                    musicContent.sizeDelta = new Vector2(66f, (float)(20 + 260 * count2));
                }
                else
                {
                    musicContent.sizeDelta = new Vector2(66f, (float)(20 + 260 * (count2 + 1)));
                }
            }
            else
            {
                musicContent.sizeDelta = new Vector2(66f, 300f);
            }

        }
        if (listObj1.Count == 0)
        {
            songlist1 = DataUserMusic.getChildSong2();
            for (int i = 0; i < songlist1.Count; i++)
            {
                GameObject obj = Instantiate(ItemMusic1, ItemParent1);
                obj.GetComponent<MusicItem>().Init(songlist1[i], 2);
                listObj1.Add(obj);
            }
            Instantiate(tishiPrefab, ItemParent1);
            SzUserMusic userMusic;
            for (int i = 0; i < songlist1.Count; i++)
            {
                userMusic = songlist1[i];
                isClassifyView2 = userMusic.IsView;
                if (!isClassifyView2)
                {
                    break;
                }
            }

            if (!isClassifyView2)
            {
                newUI[1].SetActive(true);
            }
            else
            {
                newUI[1].SetActive(false);
            }
            if (songlist1.Count > 5)
            {
                float count = songlist1.Count;
                float count1 = count / 5f;
                int count2 = songlist1.Count / 5;
                if (count1 == (float)count2)
                {
                    musicContent1.sizeDelta = new Vector2(66f, (float)(20 + 260 * count2));
                }
                else
                {
                    musicContent1.sizeDelta = new Vector2(66f, (float)(20 + 260 * (count2 + 1)));
                }
            }
            else
            {
                musicContent1.sizeDelta = new Vector2(66, 300f);
            }

        }
        if (listObj2.Count == 0)
        {
            songlist2 = DataUserMusic.getChildSong3();
            for (int i = 0; i < songlist2.Count; i++)
            {
                GameObject obj = Instantiate(ItemMusic2, ItemParent2);
                obj.GetComponent<MusicItem>().Init(songlist2[i], 3);
                listObj2.Add(obj);
            }
            Instantiate(tishiPrefab, ItemParent2);
            SzUserMusic userMusic;
            for (int i = 0; i < songlist2.Count; i++)
            {
                userMusic = songlist2[i];
                isClassifyView3 = userMusic.IsView;
                if (!isClassifyView3)
                {
                    break;
                }
            }

            if (!isClassifyView3)
            {
                newUI[2].SetActive(true);
            }
            else
            {
                newUI[2].SetActive(false);
            }
            if (songlist2.Count > 5)
            {
                float count = songlist2.Count;
                float count1 = count / 5f;
                int count2 = songlist2.Count / 5;
                if (count1 == (float)count2)
                {
                    musicContent2.sizeDelta = new Vector2(66f, (float)(20 + 260 * count2));
                }
                else
                {
                    musicContent2.sizeDelta = new Vector2(66f, (float)(20 + 260 * (count2 + 1)));
                }
            }
            else
            {
                musicContent2.sizeDelta = new Vector2(66f, 300f);
            }

        }

        szRandomInfo = ServiceRandomInfo.GetRandomInfoByType(VideoType.Music);
        randomID = szRandomInfo.currentID;
        // With no network, the last stored date is used, so the elapsed time is zero and a new
        // song is added only when intervalDay is zero or negative.
        if (NetWorkWindow.Instance.CheckNetWorkType() == UserNetWorkType.None)
        {
            currentDate = szRandomInfo.lastDate;
        }
        else
        {
            // A server date equal to 1970-01-01 08:00 is treated as no server time received, and
            // the stored date is used instead.
            if (GetServerTime.currentDate == new DateTime(1970, 1, 1, 8, 0, 0))
            {
                currentDate = szRandomInfo.lastDate;
            }
            else
            {
                currentDate = GetServerTime.currentDate;
            }
        }
        // When at least intervalDay days have passed since the last stored date, one user song is
        // added. The new id and the current date are saved, so the next check measures from today.
        if ((currentDate - szRandomInfo.lastDate).TotalDays >= (double)szRandomInfo.intervalDay)
        {
            randomID++;
            DataUserMusic.AddUserMusic();
            // The newly added song is read back as the user's last song, and its Music.Type picks
            // the category that receives the new object.
            SzUserMusic randomUserMusic = DataUserMusic.GetUserLastMusic();
            ServiceRandomInfo.UpdateRandomInfo((int)VideoType.Music, randomID, currentDate);
            Debug.Log("写入数据库随机值");

            GameObject obj = null;
            switch (randomUserMusic.Music.Type)
            {
                case 1:
                    obj = Instantiate(ItemMusic, ItemParent);
                    listObj.Add(obj);
                    // The new object is placed just before the last child, the prompt. For
                    // example, 6 items plus the prompt make 8 children after instantiating, so
                    // index 6 puts it after the items and ahead of the prompt.
                    obj.transform.SetSiblingIndex(ItemParent.childCount - 2);
                    break;
                case 2:
                    obj = Instantiate(ItemMusic1, ItemParent1);
                    listObj1.Add(obj);
                    obj.transform.SetSiblingIndex(ItemParent1.childCount - 2);
                    break;
                case 3:
                    obj = Instantiate(ItemMusic2, ItemParent2);
                    listObj2.Add(obj);
                    obj.transform.SetSiblingIndex(ItemParent2.childCount - 2);
                    break;
            }
            // The new item is bound after it has been placed. A Type other than 1, 2 or 3 leaves
            // obj null here.
            MusicItem mp = obj.GetComponent<MusicItem>();
            mp.Init(randomUserMusic, randomUserMusic.Music.Type);
        }
        // Re-fetches the category's songs and re-binds each existing item by position, so items
        // added above show current data.
        if (listObj.Count != 0)
        {
            songlist = DataUserMusic.getChildSong1();
            for (int i = 0; i < listObj.Count; i++)
            {
                listObj[i].GetComponent<MusicItem>().Init(songlist[i], 1);
            }
            SzUserMusic userMusic;
            for (int i = 0; i < songlist.Count; i++)
            {
                userMusic = songlist[i];
                isClassifyView1 = userMusic.IsView;
                if (!isClassifyView1)
                {
                    break;
                }
            }

            if (!isClassifyView1)
            {
                newUI[0].SetActive(true);
            }
            else
            {
                newUI[0].SetActive(false);
            }
            // The height base here is 70 instead of 20. For example, 11 items give 3 rows and a
            // height of 850.
            if (listObj.Count > 5)
            {
                float count = listObj.Count;
                float count1 = count / 5f;
                int count2 = listObj.Count / 5;
                if (count1 == (float)count2)
                {
                    musicContent.sizeDelta = new Vector2(66f, (float)(70 + 260 * count2));
                }
                else
                {
                    musicContent.sizeDelta = new Vector2(66f, (float)(70 + 260 * (count2 + 1)));
                }
            }
            else
            {
                musicContent.sizeDelta = new Vector2(66f, 300f);
            }
        }
        if (listObj1.Count != 0)
        {

            songlist1 = DataUserMusic.getChildSong2();
            for (int i = 0; i < listObj1.Count; i++)
            {
                listObj1[i].GetComponent<MusicItem>().Init(songlist1[i], 2);
            }
            SzUserMusic userMusic;
            for (int i = 0; i < songlist1.Count; i++)
            {
                userMusic = songlist1[i];
                isClassifyView2 = userMusic.IsView;
                if (!isClassifyView2)
                {
                    break;
                }
            }

            if (!isClassifyView2)
            {
                newUI[1].SetActive(true);
            }
            else
            {
                newUI[1].SetActive(false);
            }
            if (listObj1.Count > 5)
            {
                float count = listObj1.Count;
                float count1 = count / 5f;
                int count2 = listObj1.Count / 5;
                if (count1 == (float)count2)
                {
                    musicContent1.sizeDelta = new Vector2(66f, (float)(70 + 260 * count2));
                }
                else
                {
                    musicContent1.sizeDelta = new Vector2(66f, (float)(70 + 260 * (count2 + 1)));
                }
            }
            else
            {
                musicContent1.sizeDelta = new Vector2(66f, 300f);
            }
        }
        if (listObj2.Count != 0)
        {
            songlist2 = DataUserMusic.getChildSong3();
            for (int i = 0; i < listObj2.Count; i++)
            {
                listObj2[i].GetComponent<MusicItem>().Init(songlist2[i], 3);
            }
            SzUserMusic userMusic;
            for (int i = 0; i < songlist2.Count; i++)
            {
                userMusic = songlist2[i];
                isClassifyView3 = userMusic.IsView;
                if (!isClassifyView3)
                {
                    break;
                }
            }

            if (!isClassifyView3)
            {
                newUI[2].SetActive(true);
            }
            else
            {
                newUI[2].SetActive(false);
            }
            if (listObj2.Count > 5)
            {
                float count = listObj2.Count;
                float count1 = count / 5f;
                int count2 = listObj2.Count / 5;
                if (count1 == (float)count2)
                {
                    musicContent2.sizeDelta = new Vector2(66f, (float)(70 + 260 * count2));
                }
                else
                {
                    musicContent2.sizeDelta = new Vector2(66f, (float)(70 + 260 * (count2 + 1)));
                }
            }
            else
            {
                musicContent2.sizeDelta = new Vector2(66f, 300f);
            }
        }
    }

    /// <summary>
    /// Builds or refreshes category 1 only, the same work as InitList.
    /// </summary>
    public void InitBuyOld()
    {
        InitObj(listObj, 1, musicContent);
    }

    /// <summary>
    /// Stops the current audio with these flags before playing the listen-music sound.
    /// </summary>
    public void ListenMusic()
    {
        AudioManager.StopAudio(true, false, false, true);
        AudioManager.Play(Global.GlobalFolder, Global.ListenMusicSound);
    }
    /// <summary>
    /// Records statistic "4", plays the click sound, gives the view back to the main camera and
    /// clears Global.isOpenUI. It reactivates all song panels before hiding itself, so the next
    /// OpenSong call starts from all panels shown.
    /// </summary>
    void Close()
    {
        StatisticsManager.GetInstance().CommitStatisticsData("4");
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        UI_MainManager.instance.SetViewMainCam(true);
        Global.isOpenUI = false;
        for (int i = 0; i < songObj.Length; i++)
        {
            songObj[i].SetActive(true);
        }
        gameObject.SetActive(false);
    }

}
