/*
 * Builds a horizontally scrolling carousel of idiom video entries, with a daily pick inserted at
 * the front, and wraps items around as the row is dragged. Init fetches the list and decides
 * whether the stored pick has expired. It then creates the item objects once and lays them out
 * around the origin. Update drags the row and eases it toward offsetPos while isBegin is set, and
 * ChangeIndex moves end items across so the row has no edge. maxIndex and minIndex, shared by Init
 * and ChangeIndex, are the child indices of the rightmost and leftmost items.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CYGSManager : MonoBehaviour
{
    public Button closeButton;

    /// <summary>
    /// 成语
    /// </summary>
    public GameObject itemStory;
    public Transform itemStoryParent;
    public Transform postionCenter;
    public Text textNow;
    public Text textTotal;
    [HideInInspector]
    public Vector2 offsetPos;

    /// <summary>
    /// Created on the first Init only and reused afterwards, so index i here, in cygslist and among
    /// itemStoryParent's children refers to the same item.
    /// </summary>
    private List<GameObject> cygslistObj = new List<GameObject>();
    public List<VedioInfo> cygslist;
    private SzRandomInfo szRandomInfo;
    [HideInInspector]
    public bool isView;
    private int maxIndex;
    private int minIndex;
    private int rate = 600;
    private int speed = 5;
    private Vector2 clickPos;
    private Vector2 lastPos;
    private Vector3 offset;
    [HideInInspector]
    public bool isBegin;
    [HideInInspector]
    public bool isMoved;

    private float beginX;

    void Awake ()
    {
        closeButton.onClick.AddListener (CloseStory);
        gameObject.SetActive (false);
    }

    /// <summary>
    /// 打开面板时初始话
    /// </summary>
    public void Init ()
    {
        gameObject.SetActive (true);
        //打开点击成语盒的功能
        AudioManager.PlayConflict (Global.GlobalFolder, Global.ChengyuClickSound, false);
        //从服务中获取视频
        cygslist = ServiceVedioInfo.GetVedioInfoByType (VideoType.Cygs);
        //从服务中获取随机视频

        szRandomInfo = ServiceRandomInfo.GetRandomInfoByType (VideoType.Cygs);
        isView = szRandomInfo.isView;


        System.DateTime nowTime;
        bool isFirst = false;
        // With no network, or while the server time still equals the fixed DateTime below, the
        // stored lastDate is used as now, so elapsed days come out as zero and only a currentID of
        // -1 forces a new pick.
        if (NetWorkWindow.Instance.CheckNetWorkType () == UserNetWorkType.None)
        {
            nowTime = szRandomInfo.lastDate;
            if (szRandomInfo.currentID == -1)
            {
                isFirst = true;
            }
        }
        else if (GetServerTime.currentDate == new System.DateTime (1970, 1, 1, 8, 0, 0))
        {
            nowTime = szRandomInfo.lastDate;
            if (szRandomInfo.currentID == -1)
            {
                isFirst = true;
            }
        }
        else
        {
            nowTime = GetServerTime.currentDate;
        }

        VedioInfo newRandomVedioInfo = new VedioInfo ();
        // A new pick is made on first use or once at least intervalDay days have passed since
        // lastDate; it is saved with nowTime as its new date.
        if (isFirst || (nowTime - szRandomInfo.lastDate).TotalDays >= szRandomInfo.intervalDay)
        {
            // Integer Random.Range excludes the upper bound, so the index runs from 6 to Count - 1
            // and never hits the first six entries.
            int randomIndex = UnityEngine.Random.Range (6, cygslist.Count);
            int newRandomID = cygslist[randomIndex].id;
            ServiceRandomInfo.UpdateRandomInfo ((int)VideoType.Cygs, newRandomID, nowTime);
            ServiceRandomInfo.UpdateRandomInfoIsView ((int)VideoType.Cygs);
            szRandomInfo.currentID = newRandomID;

            newRandomVedioInfo.id = newRandomID;
            newRandomVedioInfo.url = cygslist[randomIndex].url;
            newRandomVedioInfo.name = cygslist[randomIndex].name;
        }
        else
        {
            // If no entry matches the stored id, the inserted item keeps the defaults of a new
            // VedioInfo.
            for (int i = 0; i < cygslist.Count; i++)
            {
                if (cygslist[i].id == szRandomInfo.currentID)
                {
                    newRandomVedioInfo.id = szRandomInfo.currentID;
                    newRandomVedioInfo.url = cygslist[i].url;
                    newRandomVedioInfo.name = cygslist[i].name;
                    break;
                }
            }
        }

        // The list is now one longer than the service returned, and item 0 is the one flagged by i
        // == 0 below.
        cygslist.Insert (0, newRandomVedioInfo);
        if (cygslistObj.Count == 0)
        {
            for (int i = 0; i < cygslist.Count; i++)
            {
                //实例化预设体加载列表
                GameObject go = Instantiate (itemStory, itemStoryParent);
                cygslistObj.Add (go);
            }
        }

        itemStoryParent.localPosition = Vector2.zero;
        //预设体的位置
        Vector2 pos = Vector2.zero;
        maxIndex = -1;
        // The first half steps right by rate and the second half wraps to the left. Example with 5
        // items and rate 600: items 0, 1 and 2 sit at 0, 600 and 1200, items 3 and 4 at -1200 and
        // -600, giving maxIndex 2 and minIndex 3.
        for (int i = 0; i < cygslistObj.Count; i++)
        {
            cygslistObj[i].GetComponent<CYGSListItem> ().Init (this, i, cygslist[i], i == 0, postionCenter.position.x);
            cygslistObj[i].transform.localPosition = pos;
            if (i < cygslistObj.Count / 2)
            {
                //按照一定的规则重新加载排序
                pos = new Vector2 (pos.x + rate, 0);
            }
            else
            {
                if (maxIndex == -1)
                {
                    maxIndex = i;
                    minIndex = i + 1;
                }
                pos = new Vector2 (-(cygslistObj.Count - i - 1) * rate, 0);
            }
        }

        textNow.text = "1";
        textTotal.text = $"/{cygslistObj.Count}";
    }

    /// <summary>
    /// Dragging is ignored with more than one touch and while the video player or verification
    /// panel is open. A press stores the row's local x for ChangeIndex; while held, only the
    /// horizontal mouse delta is added to the row's position each frame.
    /// </summary>
    void Update ()
    {
        //判断屏幕触控的数量
        if (Input.touchCount > 1)
        {
            return;
        }

        if (VideoManager.instance.gameObject.activeSelf)
        {
            return;

        }
        if (UI_ParentCentre_Verification.instance.gameObject.activeSelf)
        {
            return;
        }

        if (Input.GetMouseButtonDown (0))
        {
            beginX = itemStoryParent.transform.localPosition.x;
            isBegin = false;
            clickPos = Input.mousePosition;
            isMoved = false;
        }
        else if (Input.GetMouseButton (0))
        {
            lastPos = Input.mousePosition;
            if (lastPos == clickPos)
            {
                return;
            }
            offset = new Vector2 ((lastPos - clickPos).x, 0);
            isMoved = true;
            itemStoryParent.position += offset;
            clickPos = lastPos;
        }

        // The row closes a speed * deltaTime fraction of the gap to offsetPos each frame, then
        // snaps and stops within 10 units.
        if (isBegin)
        {
            itemStoryParent.localPosition = Vector2.Lerp (itemStoryParent.localPosition, offsetPos, speed * Time.deltaTime);
            if (Vector2.Distance (itemStoryParent.localPosition, offsetPos) < 10)
            {
                itemStoryParent.localPosition = offsetPos;
                isBegin = false;
            }
        }
    }

    public void ChangeCurrentIndexText (int currentIndex)
    {
        textNow.text = currentIndex.ToString ();
    }

    /// <summary>
    /// Turns the settled shift into whole item steps; the int cast truncates before the division by
    /// rate. Example with rate 600: beginX 0 and offsetPos.x -1200 give 2, so the leftmost item
    /// moves twice to the right end. A negative count moves the rightmost item to the left end, and
    /// shifts under 600 move nothing.
    /// </summary>
    public void ChangeIndex ()
    {
        //计算改变了几个Item  如果小于0 说明是向左 反之向右
        int changeCount = (int)(beginX - offsetPos.x) / rate;
        if (changeCount == 0)
        {
            return;
        }
        else if (changeCount > 0)
        {
            for (int i = 0; i < changeCount; i++)
            {
                // Indices wrap at childCount, which assumes itemStoryParent holds only the
                // carousel items, in creation order.
                itemStoryParent.GetChild (minIndex).localPosition = new Vector2 (itemStoryParent.GetChild (maxIndex).localPosition.x + rate, 0);
                maxIndex = minIndex;
                minIndex++;
                if (minIndex == itemStoryParent.childCount)
                {
                    minIndex = 0;
                }
            }
        }
        else
        {
            changeCount = Mathf.Abs (changeCount);
            for (int i = 0; i < changeCount; i++)
            {
                itemStoryParent.GetChild (maxIndex).localPosition = new Vector2 (itemStoryParent.GetChild (minIndex).localPosition.x - rate, 0);
                minIndex = maxIndex;
                maxIndex--;
                if (maxIndex == -1)
                {
                    maxIndex = itemStoryParent.childCount - 1;
                }
            }
        }
    }

    /// <summary>
    /// 关闭成语展示面板按钮监听的点击事件
    /// </summary>
    public void CloseStory ()
    {
        AudioManager.Play (Global.GlobalFolder, Global.Click3Sound);
        StatisticsManager.GetInstance ().CommitStatisticsData ("8");//关闭按钮
        // Clearing isOpenUI and restoring the main camera view returns control to the main screen
        // before the panel hides.
        Global.isOpenUI = false;
        UI_MainManager.instance.SetViewMainCam (true);
        gameObject.SetActive (false);

    }
}
