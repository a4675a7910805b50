/*
 * Runs a stroke-by-stroke tracing exercise on a UI canvas. Init receives the key points of every
 * stroke, spawns a marker for each point and parks the guide hand on the first point. While
 * isNeedHint is set, Update moves the hand along the current stroke, and it turns each press, drag
 * and release into pooled coloured dots. A drag counts only if it starts near the stroke's first
 * marker, passes the remaining markers in order, runs no more than 100 units past the last one and
 * leaves every dot near some marker. Each accepted stroke advances index, and 0.1 s after the last
 * one UI_WordManager.instance.index is incremented.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DrawController : MonoBehaviour
{
    public Transform parent;
    public GameObject bishua;

    public GameObject pointRect;

    public Transform hand;

    /// <summary>
    /// The outer list is strokes and each inner list is that stroke's key points in local
    /// coordinates. listAllPointsInfoRect has the same shape and holds the spawned markers, whose
    /// world positions are compared with the pointer.
    /// </summary>
    List<List<Vector2>> listAllPointsInfo;
    List<List<RectTransform>> listAllPointsInfoRect;

    List<int> listBihua;
    /// <summary>
    /// Index of the stroke being traced; it also selects the listBihua entry that PlayAudio uses as
    /// the clip name.
    /// </summary>
    int index;

    [HideInInspector]
    public bool isNeedHint;

    /// <summary>
    /// Units per frame for the hint hand; MoveTowards is not scaled by deltaTime, so the hand's
    /// speed follows the frame rate.
    /// </summary>
    int speed = 3;
    int viewIndex;

    /// <summary>
    /// Pool of dot images; indextemp is the next unused one, and the pool always keeps one inactive
    /// spare at that index.
    /// </summary>
    List<Image> listWritePoints;
    int indextemp;

    /// <summary>
    /// A marker counts as reached when the pointer or a dot is closer than this many units to it.
    /// </summary>
    int maxCheckDis = 65;

    List<Vector2> listDrawPoints;

    /// <summary>
    /// Next marker of the current stroke that the drag must reach; it equals the marker count once
    /// all markers have been passed in order.
    /// </summary>
    int checkIndex;

    bool isCanDraw;

    Vector2 currentPos;
    Vector2 lastPos;

    public List<Color> listColors;
    Color color;

    /// <summary>
    /// Holds indextemp at press time, so a rejected drag hides exactly its own dots.
    /// </summary>
    int startIndex;

    /// <summary>
    /// Distance dragged after the last marker was reached; anything over 100 rejects the stroke.
    /// </summary>
    float lastDrawDis;

    /// <summary>
    /// Largest gap between consecutive dots before extra dots are filled in.
    /// </summary>
    float maxDis = 15;

    /// <summary>
    /// Set after the final stroke; Update then waits 0.1 s before advancing the word index.
    /// </summary>
    bool isEnd;
    float _time;
    // Use this for initialization
    void Awake()
    {
        listDrawPoints = new List<Vector2>();
        listWritePoints = new List<Image>();



        listAllPointsInfoRect = new List<List<RectTransform>>();
        // Ten dots are made in advance under this transform; dots added later go under parent.
        for (int i = 0; i < 10; i++)
        {
            listWritePoints.Add(Instantiate(bishua, transform).GetComponent<Image>());
            listWritePoints[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Needs listColors and the first stroke to be non-empty, because it indexes both. It resets
    /// stroke progress, hides every pooled dot so the pool is reused from the start, and replaces
    /// the markers left from the previous word.
    /// </summary>
    public void Init(List<Sprite> listSprites, List<List<Vector2>> listAllPointsInfo, List<int> listBihua)
    {
        index = 0;
        _time = 0;
        isEnd = false;
        this.viewIndex = 0;

        this.listAllPointsInfo = listAllPointsInfo;

        this.listBihua = listBihua;

        color = listColors[Random.Range(0, listColors.Count)];


        indextemp = 0;
        if (listWritePoints.Count > 0)
        {
            for (int i = 0; i < listWritePoints.Count; i++)
            {
                listWritePoints[i].gameObject.SetActive(false);
            }
        }

        // Markers from the previous call are destroyed before the list is cleared and rebuilt.
        for (int i = 0; i < listAllPointsInfoRect.Count; i++)
        {
            for (int j = 0; j < listAllPointsInfoRect[i].Count; j++)
            {
                Destroy(listAllPointsInfoRect[i][j].gameObject);
            }
        }

        listAllPointsInfoRect.Clear();
        for (int i = 0; i < listAllPointsInfo.Count; i++)
        {
            listAllPointsInfoRect.Add(new List<RectTransform>());

            for (int j = 0; j < listAllPointsInfo[i].Count; j++)
            {
                RectTransform rect = Instantiate(pointRect, transform).GetComponent<RectTransform>();

                rect.localPosition = listAllPointsInfo[i][j];

                listAllPointsInfoRect[i].Add(rect);
            }
        }

        hand.localPosition = listAllPointsInfo[0][0];
    }

    public void PlayAudio()
    {
        // Plays the clip named by the current stroke's listBihua entry; Update calls it when a
        // drag starts on the stroke's first marker.
        AudioManager.PlayConflict(Global.BihuaFolder, listBihua[index].ToString(), false);
    }



    void Update()
    {
        // Once the last stroke is done, nothing else in Update runs. After more than 0.1 s the
        // word index advances, and only once, because isEnd is cleared.
        if (isEnd)
        {
            _time += Time.deltaTime;
            if (_time > 0.1f)
            {
                isEnd = false;
                UI_WordManager.instance.index++;
            }
            return;
        }
        if (isNeedHint)
        {
            // The hint hand walks the current stroke's points and jumps back to the first point
            // after the last, looping until the next press.
            hand.localPosition = Vector2.MoveTowards(hand.localPosition, listAllPointsInfo[index][viewIndex], speed);

            if (Vector2.Distance(hand.localPosition, listAllPointsInfo[index][viewIndex]) < 1)
            {
                viewIndex++;
                if (viewIndex == listAllPointsInfo[index].Count)
                {
                    viewIndex = 0;
                    hand.localPosition = listAllPointsInfo[index][viewIndex];
                }
            }
        }

        if ((Input.GetMouseButtonDown(0)))
        {
            isNeedHint = false;
            hand.gameObject.SetActive(false);

            lastPos = Input.mousePosition;

            listDrawPoints.Clear();

            startIndex = indextemp;

            lastDrawDis = 0;

            checkIndex = 0;

            // The drag draws only if the press lands within maxCheckDis of the stroke's first
            // marker. That marker then counts as reached, so checking continues from the second.
            isCanDraw = Vector2.Distance(listAllPointsInfoRect[index][checkIndex].position, lastPos) < maxCheckDis;

            checkIndex++;
            if (isCanDraw)
                PlayAudio();
        }
        if ((Input.GetMouseButton(0)))
        {
            if (!isCanDraw)
                return;

            currentPos = Input.mousePosition;

            // No dot is placed while the pointer stays still, which also keeps dis above zero
            // below.
            if (currentPos == lastPos)
                return;

            float dis = Vector2.Distance(lastPos, currentPos);
            listWritePoints[indextemp].transform.position = Input.mousePosition;

            listDrawPoints.Add(listWritePoints[indextemp].transform.position);

            // Markers must be reached in order: only the next one is tested, and at most one per
            // frame. When the last is reached, lastDrawDis restarts so that only the overshoot
            // after it is measured.
            if (listAllPointsInfo[index].Count > checkIndex)
            {
                if (Vector2.Distance(listAllPointsInfoRect[index][checkIndex].position, listWritePoints[indextemp].transform.position) < maxCheckDis)
                {
                    checkIndex++;
                }
                if (listAllPointsInfo[index].Count == checkIndex)
                {
                    //重置距离;
                    lastDrawDis = 0;
                }
            }
            else
            {
                // Every move made after all markers are reached adds to the overshoot.
                lastDrawDis += dis;
            }


            listWritePoints[indextemp].gameObject.SetActive(true);
            listWritePoints[indextemp].color = color;

            indextemp++;

            // Keeps an inactive spare in the pool so that indextemp is always a valid index.
            if (indextemp == listWritePoints.Count)
            {
                listWritePoints.Add(Instantiate(bishua, parent).GetComponent<Image>());
                listWritePoints[indextemp].gameObject.SetActive(false);
            }

            // Fills a long gap with extra dots between lastPos and currentPos. Example: a 40-unit
            // move gives count = round(40 / 15) = 3, and each dot's offset steps by a third of the
            // x and y gap toward currentPos.
            if (dis > maxDis)
            {
                int count = Mathf.RoundToInt(dis / maxDis);

                Vector2 tempPos = lastPos - currentPos;

                float x = Mathf.Abs(tempPos.x) / count;
                float y = Mathf.Abs(tempPos.y) / count;


                float _x = x;
                float _y = y;
                if (tempPos.x > 0 && tempPos.y < 0)
                {
                    _x = _x - x;
                    _y = y / 2;
                }
                else if (tempPos.x < 0 && tempPos.y > 0)
                {
                    _x = x / 2;
                    _y = _y - y;
                }
                for (int i = 0; i < count; i++)
                {
                    listWritePoints[indextemp].transform.position = new Vector2(currentPos.x + tempPos.x + _x, currentPos.y + tempPos.y + _y);
                    listWritePoints[indextemp].color = color;


                    _x += tempPos.x < 0 ? x : -x;
                    _y += tempPos.y < 0 ? y : -y;


                    listWritePoints[indextemp].gameObject.SetActive(true);
                    indextemp++;

                    if (indextemp == listWritePoints.Count)
                    {
                        listWritePoints.Add(Instantiate(bishua, parent).GetComponent<Image>());
                        listWritePoints[indextemp].gameObject.SetActive(false);
                    }
                }
            }
            lastPos = currentPos;
        }

        if ((Input.GetMouseButtonUp(0)))
        {
            // Releasing always brings the hint back to the start of the current stroke, even after
            // a drag that never started on it.
            isNeedHint = true;
            this.viewIndex = 0;
            hand.gameObject.SetActive(true);
            hand.localPosition = listAllPointsInfo[index][viewIndex];

            if (!isCanDraw)
                return;


            // A drag is accepted only if every marker was reached, the overshoot is at most 100
            // units and each recorded dot lies within maxCheckDis of some marker of the stroke.
            // Otherwise isRejected stays true.
            bool isRejected = true;

            // A rejected drag has its dots hidden and rewound to
            // startIndex.
            if (listAllPointsInfo[index].Count != checkIndex)
            {
                isRejected = true;
            }
            else
            {
                if (lastDrawDis <= 100)
                {
                    for (int i = 0; i < listDrawPoints.Count; i++)
                    {
                        isRejected = true;
                        for (int j = 0; j < listAllPointsInfoRect[index].Count; j++)
                        {
                            if (Vector2.Distance(listDrawPoints[i], listAllPointsInfoRect[index][j].position) < maxCheckDis)
                            {
                                isRejected = false;
                                break;
                            }
                        }
                        if (isRejected)
                        {
                            break;
                        }
                    }
                }
            }

            if (isRejected)
            {
                // Hides every dot from this drag, including the filled-in ones, and returns them
                // to the pool.
                for (int i = startIndex; i < indextemp; i++)
                {
                    listWritePoints[i].gameObject.SetActive(false);
                }
                indextemp = startIndex;
            }
            else
            {
                // Moves to the next stroke; viewIndex was reset above, so the hand goes to that
                // stroke's first point.
                index++;
                if (index == listAllPointsInfo.Count)
                {
                    isEnd = true;
                    hand.gameObject.SetActive(false);
                }
                else
                {
                    hand.localPosition = listAllPointsInfo[index][viewIndex];
                }
            }
        }
    }
}
