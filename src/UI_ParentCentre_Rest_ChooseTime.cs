/*
 * Lets the user pick an hour and minute by dragging two wrapping columns of labelled items. Show
 * parses the given Text's time, lays out each column's children 120 units apart, recycles them so
 * the chosen value has items on both sides, and aligns it. After a drag tracked through
 * SetCurrentTransfrom, Update snaps the item nearest centerPos, recycles rows by the distance
 * moved and eases the column into place. Done writes the selected labels back. Each column's min
 * and max indices name its bottom and top child, and every recycle step updates them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_ParentCentre_Rest_ChooseTime : MonoBehaviour
{
    /*
    记录上次的歇息时间，时间选择从上次的时间开始
    */

    public RectTransform rectHour;
    public RectTransform rectMinute;

    public Button button_Done;
    /// <summary>
    /// Each entry gets Init(this) on the first Show; the first entry's position also becomes the
    /// snap centre.
    /// </summary>
    public List<UI_ParentCnter_TimeSelect> list_TimeSelect;

    private Text textTemp;
    /// <summary>
    /// Indices of the hour column's top child (max), bottom child (min) and selected child; the
    /// minute fields below mirror these.
    /// </summary>
    private int hourMaxIndex;
    private int hourMinIndex;
    private int hourIndex;
    private float hourX;

    private int minuteMaxIndex;
    private int minuteMinIndex;
    private int minuteIndex;
    private float minuteX;

    private int maxCount;
    private int minCount;
    private bool isFirstInited;
    /// <summary>
    /// Row spacing in canvas-local units; rate and rate2 convert it to and from screen-space
    /// distances.
    /// </summary>
    private int height = 120;
    /// <summary>
    /// Lerp factor per second for the snap after release.
    /// </summary>
    private int speed = 5;
    private float startHourY;
    private float startMinuteY;

    private Vector3 hourStartPostion;
    private Vector3 minuteStartPostion;
    /// <summary>
    /// rate is canvas height per screen unit and rate2 is its inverse; e.g. a canvas height of 1334
    /// over a screen height of 667 gives rate 2 and rate2 0.5.
    /// </summary>
    private float rate;
    private float rate2;
    private Vector2 centerPos;

    private Transform currentTransform;
    private bool isHour;
    private Vector2 clickPos;
    private Vector2 lastPos;
    [HideInInspector]
    public bool isMouseDown;
    private bool isBegin;
    /// <summary>
    /// Shared by Update and SetCurrentTransfrom: while isBegin is true, offsetVec holds the target
    /// position of a running snap.
    /// </summary>
    private Vector3 offsetVec;
    /// <summary>
    /// clickY is the column's y when the press began and clickUpY is its snap target y; their
    /// difference sets the direction and the number of rows to recycle.
    /// </summary>
    private float clickY;
    private float clickUpY;

    /// <summary>
    /// Runs once, from the first Show. It records each column's starting position and item x, which
    /// every later Show restores, so the columns must be in their rest layout at that moment.
    /// </summary>
    void Init()
    {
        button_Done.onClick.AddListener(Done);
        hourX = rectHour.GetChild(0).localPosition.x;
        startHourY = rectHour.GetChild(0).position.y;
        startMinuteY = rectMinute.GetChild(0).position.y;
        minuteX = rectMinute.GetChild(0).localPosition.x;
        hourStartPostion = rectHour.position;
        minuteStartPostion = rectMinute.position;
        rate = Global.canvasSize.y / Global.ScreenHeight;
        rate2 = Global.ScreenHeight / Global.canvasSize.y;
        for (int i = 0; i < list_TimeSelect.Count; i++)
        {
            list_TimeSelect[i].Init(this);
        }
        centerPos = list_TimeSelect[0].transform.position;
    }

    public void Show(Text textTemp)
    {
        if (!isFirstInited)
        {
            Init();
            isFirstInited = true;
        }
        isBegin = false;
        this.textTemp = textTemp;
        // DateTime.Parse throws on text it cannot read, so the target Text must already hold a
        // parsable time such as 07:30.
        System.DateTime date = System.DateTime.Parse(textTemp.text);
        rectHour.position = hourStartPostion;
        rectMinute.position = minuteStartPostion;
        // Resetting the children to -i*height puts child 0 on top and the last child at the
        // bottom, which is why min starts at childCount-1 and max at 0.
        for (int i = 0; i < rectHour.childCount; i++)
        {
            rectHour.GetChild(i).localPosition = new Vector2(rectHour.GetChild(i).localPosition.x, -i * height);
        }
        for (int i = 0; i < rectMinute.childCount; i++)
        {
            rectMinute.GetChild(i).localPosition = new Vector2(rectMinute.GetChild(i).localPosition.x, -i * height);
        }
        hourMinIndex = rectHour.childCount - 1;
        hourMaxIndex = 0;
        minuteMinIndex = rectMinute.childCount - 1;
        minuteMaxIndex = 0;
        // rate2 turns the row distance into world units: hour 7 gives a target 7*120*rate2 below
        // child 0's original y.
        float currentY = startHourY - date.Hour * height * rate2;
        ChangePostion(rectHour, currentY, hourX, ref hourMinIndex, ref hourMaxIndex);
        hourIndex = date.Hour;
        // clickY and offsetVec here are locals. Shifting the column by this difference moves the
        // chosen child to the column's own original y. This needs a child at index date.Hour and
        // one at date.Minute, so at least 24 hour children and 60 minute children.
        float clickY = rectHour.position.y - rectHour.GetChild(date.Hour).position.y;
        Vector3 offsetVec = new Vector2(0, clickY);
        rectHour.position = rectHour.position + offsetVec;
        currentY = startMinuteY - date.Minute * height * rate2;
        ChangePostion(rectMinute, currentY, minuteX, ref minuteMinIndex, ref minuteMaxIndex);
        minuteIndex = date.Minute;
        clickY = rectMinute.position.y - rectMinute.GetChild(date.Minute).position.y;
        offsetVec = new Vector2(0, clickY);
        rectMinute.position = rectMinute.position + offsetVec;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Counts the children below and above currentY, then moves 11 minus those counts from top to
    /// bottom and from bottom to top, so about 11 items end up on each side. The counts are taken
    /// once, before any move. With 24 hours and target hour 0, there are 23 below and none above,
    /// so no item goes down and 11 go up, leaving children 23 to 13 above child 0. A currentY of -1
    /// skips the counting, so both loops run 11 times.
    /// </summary>
    private void ChangePostion(Transform parent, float currentY, float x, ref int minIndex, ref int MaxIndex)
    {
        minCount = 0;
        maxCount = 0;
        if (currentY != -1)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                if (parent.GetChild(i).position.y < currentY)
                {
                    minCount++;
                }
                else if (parent.GetChild(i).position.y > currentY)
                {
                    maxCount++;
                }
            }
        }

        for (int i = 0; i < 11 - minCount; i++)
        {
            // The top child is placed one row under the current bottom child and becomes the new
            // bottom; the next index, wrapping to 0, becomes the top.
            parent.GetChild(MaxIndex).localPosition = new Vector2(x, parent.GetChild(minIndex).localPosition.y - height);
            minIndex = MaxIndex;
            MaxIndex = MaxIndex + 1;
            if (MaxIndex == parent.childCount)
            {
                MaxIndex = 0;
            }
        }
        for (int i = 0; i < 11 - maxCount; i++)
        {
            // Mirror step: the bottom child goes one row above the top one, and the index before
            // it, wrapping to the last child, becomes the bottom.
            parent.GetChild(minIndex).localPosition = new Vector2(x, parent.GetChild(MaxIndex).localPosition.y + height);
            MaxIndex = minIndex;
            minIndex = minIndex - 1;
            if (minIndex == -1)
            {
                minIndex = parent.childCount - 1;
            }
        }
    }

    /// <summary>
    /// If a snap is still animating, it is completed at once before the new column is taken, so the
    /// previous column lands exactly on its target.
    /// </summary>
    public void SetCurrentTransfrom(Transform current, bool isHour)
    {
        if (isBegin)
        {
            currentTransform.position = offsetVec;
            currentTransform = null;
            isBegin = false;
        }
        currentTransform = current;
        isMouseDown = true;
        this.isHour = isHour;
        clickPos = Input.mousePosition;
        // The column's y at press time; on release it is compared with the snap target to find
        // direction and distance.
        clickY = currentTransform.position.y;
        isBegin = false;
    }

    private void Done()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
        // The output is the two selected items' label texts joined by a colon. Show uses the index
        // as the time value and Done uses it as a child index, so child i is expected to carry the
        // label for value i.
        textTemp.text = rectHour.GetChild(hourIndex).GetComponentInChildren<Text>().text + ":" + rectMinute.GetChild(minuteIndex).GetComponentInChildren<Text>().text;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // Multi-touch, or no active drag, ignores the input.
            if (Input.touchCount > 1 || !isMouseDown || currentTransform == null)
            {
                return;
            }
            lastPos = Input.mousePosition;
            if (lastPos == clickPos)
            {
                return;
            }
            // Only the vertical pointer delta is applied, in screen pixels, to the column's world
            // position.
            offsetVec = new Vector2(0, lastPos.y - clickPos.y);
            currentTransform.position += offsetVec;
            clickPos = lastPos;
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (Input.touchCount > 1 || !isMouseDown || currentTransform == null)
            {
                return;
            }
            int index = 0;
            // Picks the child nearest centerPos; on a tie the lower index stays, since only a
            // strictly smaller distance replaces it.
            float distance = Vector2.Distance(currentTransform.GetChild(0).position, centerPos);
            for (int i = 0; i < currentTransform.childCount; i++)
            {
                float temp = Vector2.Distance(currentTransform.GetChild(i).position, centerPos);
                if (distance > temp)
                {
                    index = i;
                    distance = temp;
                }
            }


            float offset = centerPos.y - currentTransform.GetChild(index).position.y;
            // The target keeps the column's x and shifts its y by the gap between the nearest
            // child and the centre.
            offsetVec = new Vector2(currentTransform.position.x, currentTransform.position.y + offset);
            isBegin = true;
            isMouseDown = false;
            clickUpY = offsetVec.y;
            if (isHour)
            {
                hourIndex = index;
                // Moving up (target above start) sends top children to the bottom, and moving down
                // sends bottom children to the top, one per row travelled.
                ChangePostion(currentTransform, clickY < clickUpY, hourX, ref hourMinIndex, ref hourMaxIndex, GetResult(clickY, clickUpY));
            }
            else
            {
                minuteIndex = index;
                ChangePostion(currentTransform, clickY < clickUpY, minuteX, ref minuteMinIndex, ref minuteMaxIndex, GetResult(clickY, clickUpY));
            }
        }
        if (isBegin)
        {
            // Each frame covers speed*deltaTime of the remaining gap, e.g. 5*0.02 = 10% at 50 fps,
            // and lands exactly on the target once within 1 unit.
            currentTransform.position = Vector2.Lerp(currentTransform.position, offsetVec, speed * Time.deltaTime);
            if (Vector2.Distance(currentTransform.position, offsetVec) < 1)
            {
                currentTransform.position = offsetVec;
                isBegin = false;
            }
        }
    }

    /// <summary>
    /// Converts a world distance into rows, rounding any fraction up: 250 units with rate 1 gives
    /// 250/120 = 2.08, so 3 rows.
    /// </summary>
    private int GetResult(float clickY, float clickUpY)
    {
        float count = Mathf.Abs(clickY - clickUpY);
        float height = this.height;
        count = count / height * rate;
        int result = (int)count;
        if (count > result)
        {
            result++;
        }

        return result;
    }

    /// <summary>
    /// Recycles count items in one direction with the same steps as the first overload, without
    /// counting children first.
    /// </summary>
    private void ChangePostion(Transform parent, bool isUp, float x, ref int minIndex, ref int MaxIndex, int count)
    {
        if (isUp)
        {
            for (int i = 0; i < count; i++)
            {
                parent.GetChild(MaxIndex).localPosition = new Vector2(x, parent.GetChild(minIndex).localPosition.y - height);
                minIndex = MaxIndex;
                MaxIndex = MaxIndex + 1;
                if (MaxIndex == parent.childCount)
                {
                    MaxIndex = 0;
                }
            }
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                parent.GetChild(minIndex).localPosition = new Vector2(x, parent.GetChild(MaxIndex).localPosition.y + height);
                MaxIndex = minIndex;
                minIndex = minIndex - 1;
                if (minIndex == -1)
                {
                    minIndex = parent.childCount - 1;
                }
            }
        }
    }
}
