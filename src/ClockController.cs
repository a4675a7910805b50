/*
 * Drives clock hands from the device's local time and, on a short tap, plays a clip for the
 * current hour. Awake stores each hand's starting rotation as its zero reference. Update then
 * resets a hand to that reference and rotates it again whenever its hour, minute or second value
 * changes, so the angles do not build up across updates. Awake also builds a lookup from hour
 * strings to clips that covers both halves of the day.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClockController : MonoBehaviour
{
    public Transform transformHour;
    Quaternion hourRotation;
    public Transform transformMinute;
    Quaternion minuteRotation;
    public Transform transformSecond;
    Quaternion secondRotation;

    int hour;
    int minute;
    int second;
    /// <summary>
    /// Degrees per minute or second: 360 / 60 = 6.
    /// </summary>
    float rate = 6f;


    Vector2 clickPos;
    Vector2 lastPos;
    Dictionary<string, AudioClip> dicAudios;
    void Awake()
    {
        hour = System.DateTime.Now.Hour;
        minute = System.DateTime.Now.Minute;
        second = System.DateTime.Now.Second;
        hourRotation = transformHour.rotation;
        minuteRotation = transformMinute.rotation;
        secondRotation = transformSecond.rotation;
        // 30 degrees per hour. For hour 15 this is 450, a full turn plus 90, which shows the same
        // as hour 3. The hour hand jumps once per hour rather than creeping with the minutes.
        transformHour.Rotate(0, 0, 30 * hour);
        transformMinute.Rotate(0, 0, rate * minute);
        transformSecond.Rotate(0, 0, rate * second);

        List<AudioClip> audios = ResourcesManager.GetAudioList(Global.TaltanorAIFolder + "/Time");
        dicAudios = new Dictionary<string, AudioClip>();
        for (int i = 0; i < audios.Count; i++)
        {
            dicAudios.Add(audios[i].name, audios[i]);
            // Each clip is stored under its own name and again under that number plus 12, with 24
            // wrapped to 0. A clip named 3 therefore serves hours 3 and 15, and one named 12
            // serves hours 12 and 0. Names must parse as integers, and a repeated key makes
            // Dictionary.Add throw.
            int nam = int.Parse(audios[i].name) + 12;
            if (nam == 24)
            {
                nam = 0;
            }
            dicAudios.Add(nam.ToString(), audios[i]);
        }
    }
    void Update()
    {
        if (hour != System.DateTime.Now.Hour)
        {
            hour = System.DateTime.Now.Hour;
            transformHour.rotation = hourRotation;
            transformHour.Rotate(0, 0, 30 * hour);
        }
        if (minute != System.DateTime.Now.Minute)
        {
            minute = System.DateTime.Now.Minute;
            transformMinute.rotation = minuteRotation;
            transformMinute.Rotate(0, 0, rate * minute);
        }
        if (second != System.DateTime.Now.Second)
        {
            second = System.DateTime.Now.Second;
            transformSecond.rotation = secondRotation;
            transformSecond.Rotate(0, 0, rate * second);
        }
    }
    private void OnMouseDown()
    {
        if (Input.touchCount > 0)
        {
            clickPos = Input.GetTouch(0).position;
        }
        else
        {
            clickPos = Input.mousePosition;
        }
    }
    private void OnMouseUp()
    {
        if (Input.touchCount > 0)
        {
            lastPos = Input.GetTouch(0).position;
        }
        else
        {
            lastPos = Input.mousePosition;
        }
        if (Vector2.Distance(clickPos, lastPos) < Global.ClickOffset)
        {
            StatisticsManager.GetInstance().CommitClickData("11");
            AudioManager.PlayConflict(dicAudios[hour.ToString()]);
        }
    }







}
