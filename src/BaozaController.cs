/*
 * Plays a sound when enabled, then after one frame glides the object one unit left or right with a
 * frame-rate-scaled lerp. A short tap (press and release closer than Global.ClickOffset) or more
 * than ten seconds of being active hides the object and resets its timer and motion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaozaController : MonoBehaviour
{
    Vector2 clickPos;
    Vector2 lastPos;
    float speed = 8;
    float _time;
    float _timeMax = 10;
    Vector3 targetPos;
    bool isAnimaPlay;
    private void OnEnable()
    {
        AudioManager.Play(Global.GlobalFolder, "BaozaInit");
        StartCoroutine(WaitMove());
    }

    IEnumerator WaitMove()
    {
        yield return new WaitForEndOfFrame();
        // Random.Range(0, 10) returns 0 to 9, so 6 to 9 (four cases in ten) move left by one unit
        // and 0 to 5 move right.
        targetPos = new Vector3(transform.position.x + (Random.Range(0, 10) > 5 ? -1 : 1), transform.position.y, transform.position.z);
        isAnimaPlay = true;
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
            Init();
        }
    }

    private void Init()
    {
        _time = 0;
        // Deactivating stops Update, and because _time is zeroed here, the next enable starts a
        // fresh ten-second countdown.
        gameObject.SetActive(false);
        isAnimaPlay = false;
    }

    void Update()
    {
        if (isAnimaPlay)
        {
            transform.position = Vector3.Lerp(transform.position, targetPos, speed * Time.deltaTime);
        }
        _time += Time.deltaTime;
        if (_time > _timeMax)
        {
            Init();
        }
    }
}
