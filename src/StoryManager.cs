/*
 * Builds and runs the horizontally dragged story carousel. Init chooses the daily story, puts it
 * at the front of the list, creates the cards on the first call only, lays them out 600 apart and
 * initialises each one. Update drags the parent with the pointer, and once a card sets isBegin it
 * lerps the parent to offsetPos. ChangeIndex, called by that card, moves edge cards from one end
 * to the other so the row wraps around. maxIndex and minIndex hold the child indices of the
 * rightmost and leftmost cards and must stay in step with the layout.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class StoryManager : MonoBehaviour
{
    public Button closeButton;

    public GameObject itemStory;

    /// <summary>
    /// 父类 放对象普物体
    /// </summary>
    public Transform itemStoryParent;

    public Transform postionCenter;

    /// <summary>
    /// 左边  99
    /// </summary>
    public Text textNow;

    /// <summary>
    /// 右边  100
    /// </summary>
    public Text textTotal;

    [HideInInspector]
    public Vector2 offsetPos;

    private List<GameObject> StorylistObj = new List<GameObject>();

    public List<VedioInfo> storylist;

    private SzRandomInfo szRandomInfo;

    [HideInInspector]
    public bool isView = false;

  /// <summary>
  /// rate is the card spacing in local units, and speed is the snap lerp factor per second.
  /// </summary>
  private  int rate = 600, maxIndex, minIndex, speed = 5;

    private Vector2 clickPos, lastPos;
    private Vector3 offset;
    [HideInInspector]
    public bool isBegin;

    /// <summary>
    /// 是否发生滑动
    /// </summary>
    [HideInInspector]
    public bool isMoved;
    private float beginX = 0;


    private void Awake()
    {
        closeButton.onClick.AddListener(CloseStory);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 界面
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(true);
        AudioManager.PlayConflict(Global.GlobalFolder, Global.HuibenClickSound);
        storylist = ServiceVedioInfo.GetVedioInfoByType(VideoType.Story);
        szRandomInfo = ServiceRandomInfo.GetRandomInfoByType(VideoType.Story);
        isView = szRandomInfo.isView;

        DateTime date;
        bool isChange = false;
        UserNetWorkType workType = NetWorkWindow.Instance.CheckNetWorkType();

        // Offline, or when the server time equals the fixed value tested below, the stored
        // lastDate is used. The elapsed time is then zero, so a new pick happens only when
        // currentID is -1 or intervalDay is zero or less.
        if (workType == UserNetWorkType.None)
        {
            date = szRandomInfo.lastDate;
            if (szRandomInfo.currentID == -1)
            {
                isChange = true;
            }
        }
        else
        {
            if (GetServerTime.currentDate == new DateTime(1970, 1, 1, 8, 0, 0))
            {
                date = szRandomInfo.lastDate;
                if (szRandomInfo.currentID == -1)
                {
                    isChange = true;
                }
            }
            else
            {
                date = GetServerTime.currentDate;
            }
        }

        VedioInfo tempVedioInfo = new VedioInfo();

        // Example: a lastDate three days before date with intervalDay 3 gives TotalDays 3 ≥ 3, so
        // a new story is picked.
        if (isChange || (date - szRandomInfo.lastDate).TotalDays >= szRandomInfo.intervalDay)
        {
            // The int overload excludes the upper bound, so the pick is one of indices 6 to
            // Count-1, and the first six entries are never chosen.
            int random = UnityEngine.Random.Range(6, storylist.Count);
            int random_id = storylist[random].id;

            ServiceRandomInfo.UpdateRandomInfo((int)VideoType.Story, random_id, date);
            ServiceRandomInfo.UpdateRandomInfoIsView((int)VideoType.Story);

            szRandomInfo.currentID = random_id;
            tempVedioInfo.id = random_id;
            tempVedioInfo.url = storylist[random].url;
            tempVedioInfo.name = storylist[random].name;
        }
        else
        {
            // If no entry matches currentID, tempVedioInfo keeps its default field values.
            for (int i = 0; i < storylist.Count; i++)
            {
                if (storylist[i].id == szRandomInfo.currentID)
                {
                    tempVedioInfo.id = szRandomInfo.currentID;
                    tempVedioInfo.url = storylist[i].url;
                    tempVedioInfo.name = storylist[i].name;
                    break;
                }
            }
        }

        // When the pick came from the list, it now appears both at the front and at its own place.
        storylist.Insert(0, tempVedioInfo);

        // Later opens reuse the existing cards, so the card count stays the one from the first
        // open.
        if (StorylistObj.Count == 0)
        {
            for (int i = 0; i < storylist.Count; i++)
            {
                GameObject item = Instantiate(itemStory, itemStoryParent);
                StorylistObj.Add(item);
            }
        }

        itemStoryParent.localPosition = Vector2.zero;
        Vector2 vec = Vector2.zero;
        maxIndex = -1;

        // Example with 10 cards: slots 0–5 get x 0, 600, …, 3000 and slots 6–9 get −2400 to −600,
        // leaving maxIndex 5 at the right end and minIndex 6 at the left end. vec is updated after
        // each placement, so it always positions the next card.
        for (int i = 0; i < StorylistObj.Count; i++)
        {
            StorylistObj[i].GetComponent<StoryListItem>().Init(this, i, storylist[i], (i == 0), postionCenter.position.x);
            StorylistObj[i].transform.localPosition = vec;

            if (i < StorylistObj.Count / 2)
            {
                vec = new Vector2(vec.x + rate, 0);
            }
            else
            {
                if (maxIndex == -1)
                {
                    maxIndex = i;
                    minIndex = i + 1;
                }
                vec = new Vector2(-((StorylistObj.Count - i - 1) * rate), 0);
            }
        }

        textNow.text = "1";
        textTotal.text = "/" + (StorylistObj.Count).ToString();
    }

    private void Update()
    {
        if (Input.touchCount > 1)
        {
            return;
        }

        if(VideoManager.instance.gameObject.activeSelf)
        {
            return;
        }

        if (UI_ParentCentre_Verification.instance.gameObject.activeSelf)
        {
            return;
        }
        // A press records the parent's starting x (beginX) for ChangeIndex and clears isMoved and
        // any running snap.
        if (Input.GetMouseButtonDown(0))
        {
            beginX = itemStoryParent.transform.localPosition.x;

            isBegin = false;
            clickPos = Input.mousePosition;
            isMoved = false;
        }
        else if (Input.GetMouseButton(0))
        {
            lastPos = Input.mousePosition;

            if (lastPos == clickPos)
            {
                return;
            }

            // Only the horizontal pointer delta in screen pixels is added, and clickPos moves
            // forward so each frame adds just its own delta.
            offset = new Vector2((lastPos - clickPos).x, 0);
            isMoved = true;
            itemStoryParent.position += offset;
            clickPos = lastPos;
        }

        if (isBegin)
        {
            // The lerp factor is 5×deltaTime, and the parent lands exactly on offsetPos once it is
            // within 10 units.
            itemStoryParent.localPosition = Vector2.Lerp(itemStoryParent.localPosition, offsetPos, speed * Time.deltaTime);

            if (Vector2.Distance(itemStoryParent.localPosition, offsetPos) < 10)
            {
                itemStoryParent.localPosition = offsetPos;
                isBegin = false;
            }
        }
    }


    public void ChangeCurrentIndexText(int currentIndex)
    {
        textNow.text = currentIndex.ToString();
    }

    public void ChangeIndex()
    {
        // The cast happens before the integer division, which truncates toward zero: beginX 0 and
        // offsetPos.x −1250 give 1250/600 = 2, so two cards wrap.
        int change = (int)(beginX - offsetPos.x) / rate;

        if (change == 0)
        {
            return;
        }

        if (change > 0)
        {
            // Dragged left: the leftmost card moves 600 to the right of the rightmost and becomes
            // the new rightmost, and the next child becomes the leftmost, wrapping to child 0 past
            // the end.
            for (int i = 0; i < change; i++)
            {
                itemStoryParent.GetChild(minIndex).localPosition = new Vector2(itemStoryParent.GetChild(maxIndex).localPosition.x + rate, 0);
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
            // Dragged right is the mirror case: the rightmost card moves 600 to the left of the
            // leftmost, and maxIndex steps down, wrapping to the last child.
            change = Mathf.Abs(change);
            for (int i = 0; i < change; i++)
            {
                itemStoryParent.GetChild(maxIndex).localPosition = new Vector2(itemStoryParent.GetChild(minIndex).localPosition.x - rate, 0);
                minIndex = maxIndex;
                maxIndex--;

                if (maxIndex == -1)
                {
                    maxIndex = itemStoryParent.childCount - 1;
                }
            }
        }
    }

    public void CloseStory()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        StatisticsManager.GetInstance().CommitStatisticsData("6");
        UI_MainManager.instance.SetViewMainCam(true);
        Global.isOpenUI = false;
        gameObject.SetActive(false);
    }
}
