/*
 * Shows a hand that traces the positions of UI_WordCardWrite.writeArrays in order, then hides. It
 * starts once isCanHint is set and the pointer has stayed still for five seconds. Any pointer
 * movement hides the hand and restarts the wait. HideHand turns hints off, and ViewHand makes the
 * next demo start at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GuidanceHand : MonoBehaviour
{
    public bool isCanHint;

    /// <summary>
    /// Idle seconds before a demo. After a demo ends the timer restarts at half this value, so the
    /// next demo follows 2.5 s later.
    /// </summary>
    float _timeInterval = 5;

    float _time;

    bool isGuidance;
    Vector3 mousePos;

    int speed = 3;

    Image imageHand;

    int index;

    // Use this for initialization
    void Awake()
    {
        _time = _timeInterval;
        mousePos = Vector3.zero;
        imageHand = GetComponent<Image>();
    }
    // Use this for initialization
    void Start()
    {
        //在这里隐藏自己,因为Awake是先被调用
        imageHand.color = Color.clear;
    }

    /// <summary>
    /// Setting the timer to the full interval lets the next Update with isCanHint set start a demo,
    /// as long as the pointer has not moved.
    /// </summary>
    public void ViewHand()
    {
        mousePos = Input.mousePosition;
        _time = _timeInterval;
    }
    public void HideHand()
    {
        isCanHint = false;
        mousePos = Input.mousePosition;
        isGuidance = false;
        _time = 0;
        imageHand.color = Color.clear;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isCanHint)
        {
            return;
        }
        if (mousePos != Input.mousePosition)
        {
            mousePos = Input.mousePosition;
            isGuidance = false;
            _time = 0;
            imageHand.color = Color.clear;
        }

        if (isGuidance)
        {
            // The hand moves 3 units per frame, and a target counts as reached within 0.5 units.
            transform.position = Vector3.MoveTowards(transform.position, UI_WordCardWrite.writeArrays[index].transform.position, speed);

            if (Vector2.Distance(transform.position, UI_WordCardWrite.writeArrays[index].transform.position) < 0.5f)
            {
                index++;
                if (index == UI_WordCardWrite.writeArrays.Length)
                {
                    transform.position = UI_WordCardWrite.writeArrays[0].transform.position;
                    index = 0;

                    isGuidance = false;
                    _time = _timeInterval / 2;
                    imageHand.color = Color.clear;
                }
            }
        }
        else
        {
            // Any exception thrown while checking for or starting a demo is swallowed.
            try
            {
                _time += Time.deltaTime;
                if (_time > _timeInterval && UI_WordCardWrite.writeArrays != null && UI_WordCardWrite.writeArrays.Length > 0)
                {
                    _time = 0;
                    index = 0;

                    transform.position = UI_WordCardWrite.writeArrays[0].transform.position;
                    isGuidance = true;
                    imageHand.color = Color.white;
                }
            }
            catch
            {
            }
        }
    }
}
