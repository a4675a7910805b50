/*
 * Shows a horizontally swipeable carousel of poetry items with a daily pick pinned at the front.
 * Init loads the list and uses the stored random-info record and the server time to decide whether
 * a new daily poem is due. It then inserts that poem at index 0 and lays the item objects out as a
 * ring with item 0 in the centre. Update drags the item parent with the mouse and, while isBegin
 * is set, eases it toward offsetPos. ChangeIndex moves items from one end of the ring to the other
 * so the row never runs out, with maxIndex and minIndex tracking the rightmost and leftmost items
 * between these calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PoetryManager : MonoBehaviour
{
    public Button closeButton = null;
    public GameObject itemPoetry = null;
    public Transform itemPoetryParent = null;

    [HideInInspector]
    public Vector2 offsetPos;
    [HideInInspector]
    public bool isView;//是否查看过

    /// <summary>
    /// Child indices of the rightmost and leftmost items in the ring; Init sets them and
    /// ChangeIndex rotates them.
    /// </summary>
    private int maxIndex;
    private int minIndex;
    private List<GameObject> poetrylistObj = new List<GameObject>();
    public List<VedioInfo> poetrylist;
    private SzRandomInfo szRandomInfo;
    private Vector2 clickPos;
    private Vector2 lastPos;
    private Vector3 offset;
    /// <summary>
    /// Spacing in local units between neighbouring items, and also the step ChangeIndex divides by.
    /// </summary>
    private int rate = 600;
    private int speed = 5;
    public Transform postionCenter;
    public Text textNow;//当前第几首
    public Text textTotal;//一共多少首
    [HideInInspector]
    public bool isBegin;
    [HideInInspector]
    public bool isMoved;
    private float beginX;

    private void Awake()
    {
        // Hides the panel right after wiring the close button; Init is what shows it again.
        closeButton.onClick.AddListener(CloseStory);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 初始化故事盒子界面
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(true);
        AudioManager.PlayConflict(Global.GlobalFolder, Global.GushiClickSound, false);//界面点击音效
        //获取数据源
        poetrylist = ServiceVedioInfo.GetVedioInfoByType(VideoType.Poetry);
        //获取每日推荐故事
        szRandomInfo = ServiceRandomInfo.GetRandomInfoByType(VideoType.Poetry);
        //故事是否查看
        isView = szRandomInfo.isView;
        DateTime time;
        bool isFirstInit = false;
        // Without network, or while the server time still equals the fixed default checked below,
        // the stored lastDate is used. Elapsed time is then zero, so a new pick needs currentID -1
        // or an intervalDay of zero or less.
        if (NetWorkWindow.Instance.CheckNetWorkType() == UserNetWorkType.None)
        {
            time = szRandomInfo.lastDate;
            if (szRandomInfo.currentID == -1)
            {
                isFirstInit = true;
            }
        }
        else if(GetServerTime.currentDate==new DateTime(1970,1,1, 8, 0, 0))
        {
            time = szRandomInfo.lastDate;
            if (szRandomInfo.currentID == -1)
            {
                isFirstInit = true;
            }
        }        
        else
        {
            time = GetServerTime.currentDate;
        }

        VedioInfo vedioInfo = new VedioInfo();//每日故事
        // With a 1-day interval, a lastDate two days before time gives TotalDays 2, so a new poem
        // is drawn.
        if (isFirstInit|| (time - szRandomInfo.lastDate).TotalDays >= szRandomInfo.intervalDay)
        {
            // The integer Random.Range excludes its upper bound, so the pick comes from index 6 to
            // Count - 1 and the first six entries are never the daily poem.
            int index = UnityEngine.Random.Range(6, poetrylist.Count);
            int id = poetrylist[index].id;
            //修改每日故事数据库
            ServiceRandomInfo.UpdateRandomInfo((int)VideoType.Poetry, id, time);
            ServiceRandomInfo.UpdateRandomInfoIsView((int)VideoType.Poetry);
            szRandomInfo.currentID = id;

            vedioInfo.id = id;
            vedioInfo.url=poetrylist[index].url;
            vedioInfo.name = poetrylist[index].name;
        }
        else
        {
            // If currentID is not in the list, vedioInfo stays a blank record and is still
            // inserted at the front.
            for (int i = 0; i < poetrylist.Count; i++)
            {
                if (poetrylist[i].id == szRandomInfo.currentID)
                {
                    vedioInfo.id = szRandomInfo.currentID;
                    vedioInfo.url = poetrylist[i].url;
                    vedioInfo.name = poetrylist[i].name;
                    break;
                }
            }
        }
        //将每日故事插入数据源第一条
        poetrylist.Insert(0, vedioInfo);

        // Item objects are created only on the first Init and reused afterwards, so the freshly
        // loaded list must be at least as long as the object count.
        if (poetrylistObj.Count == 0)
        {
            for (int i = 0; i < poetrylist.Count; i++)
            {
                GameObject go = Instantiate(itemPoetry, itemPoetryParent);
                poetrylistObj.Add(go);
            }
        }
        //复位
        itemPoetryParent.localPosition = new Vector2(0, -60);
        Vector2 pos = Vector2.zero;
        maxIndex = -1;
        for (int i = 0; i < poetrylistObj.Count; i++)
        {
            poetrylistObj[i].GetComponent<PoetryListItem>().Init(this, i, poetrylist[i], i == 0,postionCenter.position.x);
            poetrylistObj[i].transform.localPosition = pos;
            // The first half goes right in steps of rate and the rest wraps to the left. With 5
            // items and rate 600, the x positions are 0, 600, 1200, -1200, -600, which makes
            // maxIndex 2 and minIndex 3.
            if (i < poetrylistObj.Count / 2)
            {
                pos = new Vector2(pos.x + rate, 0);
            }
            else
            {
                if (maxIndex == -1)
                {
                    //最大索引
                    maxIndex =i;
                    //最小索引
                    minIndex = i + 1;
                }
                pos = new Vector2(-((poetrylistObj.Count - i - 1) * rate), 0);
            }
        }
        //当前第几首
        textNow.text = "1";
        textTotal.text = "/" + poetrylistObj.Count.ToString();
    }

    private void Update()
    {
        // Input is ignored while more than one touch is down or while the video or verification
        // panel is open.
        if (Input.touchCount > 1) return; //如果有两个触碰，直接返回
        if (VideoManager.instance.gameObject.activeSelf) return;
        if (UI_ParentCentre_Verification.instance.gameObject.activeSelf) return;

        if (Input.GetMouseButtonDown(0))
        {
            // beginX is the parent position at press time, the reference ChangeIndex measures the
            // move from.
            beginX= itemPoetryParent.transform.localPosition.x;
            isBegin = false;
            clickPos = Input.mousePosition;
            isMoved = false;
        }
       else if (Input.GetMouseButton(0))
        {
            lastPos = Input.mousePosition;
            if (lastPos == clickPos) return;
            isMoved = true;
            // Only the horizontal mouse delta is used, added straight to the parent's world
            // position. clickPos then advances so each frame adds only the new movement.
            offset=new Vector2((lastPos - clickPos).x, 0);
            itemPoetryParent.position += offset;
            clickPos = lastPos;
        }
        if (isBegin)
        {
            // The parent eases toward offsetPos and snaps exactly once it is within 10 units,
            // which ends the ease.
            itemPoetryParent.localPosition = Vector2.Lerp(itemPoetryParent.localPosition, offsetPos, speed * Time.deltaTime);
            if (Vector2.Distance(itemPoetryParent.localPosition, offsetPos) < 10)
            {
                itemPoetryParent.localPosition = offsetPos;
                isBegin = false;
            }
        }
    }

    /// <summary>
    /// 改变当前第几首诗歌的文字
    /// </summary>
    /// <param name="currentIndex">当前第几首诗歌</param>
    public void ChangeCurrentIndexText(int currentIndex)
    {
        textNow.text = currentIndex.ToString();
    }

    /// <summary>
    /// 移动结束后改变当前第几首诗歌的文字
    /// </summary>
    public void ChangeIndex()
    {
        // The float difference is truncated and then integer-divided by rate. A beginX of 0 and an
        // offsetPos.x of -1200 give 2, so two leftmost items move to the right end; a difference
        // of 1199 gives only 1.
        int index = (int)(beginX - offsetPos.x) / rate;
        if (index == 0) return;
        if (index > 0)
        {
            for (int i = 0; i < index; i++)
            {
                // Child indices stand for ring indices, so this relies on the parent's children
                // being the items in the order Init created them.
                itemPoetryParent.GetChild(minIndex).localPosition = new Vector2(itemPoetryParent.GetChild(maxIndex).localPosition.x + rate, 0);
                maxIndex = minIndex;
                minIndex++;
                // Both indices wrap at the child count, so the ring keeps cycling in either
                // direction.
                if (minIndex == itemPoetryParent.childCount) minIndex = 0;
            }
        }
        else
        {
            index =Mathf.Abs(index);
            for (int i = 0; i < index; i++)
            {
                itemPoetryParent.GetChild(maxIndex).localPosition = new Vector2(itemPoetryParent.GetChild(minIndex).localPosition.x-rate, 0);
                minIndex = maxIndex;
                maxIndex--;
                if (maxIndex == -1) maxIndex =itemPoetryParent.childCount-1;
            }
        }
    }

    /// <summary>
    /// 关闭故事盒子界面
    /// </summary>
    public void CloseStory()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        StatisticsManager.GetInstance().CommitStatisticsData("2");
        // Restores the main camera view and clears Global.isOpenUI, which UI_PowerController
        // checks before running its timers.
        UI_MainManager.instance.SetViewMainCam(true);
        Global.isOpenUI = false;
        gameObject.SetActive(false);
    }
}
