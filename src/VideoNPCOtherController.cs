/*
 * Plays a random clip from listClips through AudioManager.Play when the player first comes within
 * Global.TalkDis, and again on a short tap within Global.UseDis. Each clip sets the isClick
 * animation flag for a fixed waitTime rather than for the clip's length. isClick blocks both
 * triggers until EndTalk clears it, so at most one clip starts per waitTime window. isRead limits
 * the approach clip to once per approach.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using System.Collections;

public class VideoNPCOtherController : MonoBehaviour
{

    /// <summary>
    /// 动画组件
    /// </summary>
    private Animator anima;
    /// <summary>
    /// 点击间距
    /// </summary>
    private Vector2 clickPos;
    /// <summary>
    /// 最后点击位置
    /// </summary>
    private Vector2 lastPos;

    private string path;
    private bool isClick;
    private bool isRead;

    private float _time;
    /// <summary>
    /// Seconds that isClick stays set after a clip starts; with the default of 1, taps within a
    /// second of a clip are ignored.
    /// </summary>
    public float waitTime =1;
    private float _timeMax = 0.1f;

    public int id;
    public List<AudioClip> listClips;
   
    private void Awake()
    {
        anima = GetComponentInChildren<Animator>();
        path =GlobalResourcesPath.GetTreasureAudioPath("VideoNPCOther");
    }

    void Update()
    {
        if (Global.isOpenUI)
        {
            return;
        }

        _time += Time.deltaTime;
        if (_time > _timeMax)
        {
            _time = 0;
            _timeMax = 0.1f;
            // Waits while PlayConflictPlayStatus is true, even though this NPC plays its own clips
            // through AudioManager.Play.
            if (AudioManager.PlayConflictPlayStatus())
            {
                return;
            }
            float distance = Vector3.Distance(PlayerLDController.instance.transform.position, transform.position);
            // Leaving TalkDis clears isRead, so the approach clip can play again next time.
            if (distance > Global.TalkDis)
            {
                isRead = false;
                return;
            }
            if (isRead)
            {
                return;
            }
            // A tap clip still inside its waitTime blocks the approach clip; isRead stays false,
            // so it plays once isClick clears if the player is still near.
            if (isClick)
            {
                return;
            }
          

            AudioClip clip =listClips[Random.Range(0,listClips.Count)];
           AudioManager.Play(clip);
            anima.SetBool("isClick", true);
            StartCoroutine(EndTalk(waitTime));
            isRead = true;
            isClick = true;
        }
    }

    /// <summary>
    /// Counts frame time up to length, then clears isClick, which lets the approach or tap trigger
    /// again, and resets the animation flag.
    /// </summary>
    private IEnumerator EndTalk(float length)
    {
        float _time = 0;
        while (_time <length)
        {
            _time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        isClick = false;
        anima.SetBool("isClick", false);
    }

    private void OnMouseDown()
    {
        if (Global.isOpenUI)
        {
            return;
        }

        if (Input.touchCount > 0)
        {
            clickPos = Input.GetTouch(0).position;
        }
        else
        {
            clickPos = Input.mousePosition;
        }
    }

    void OnMouseUp()
    {
        if (Global.isOpenUI)
        {
            return;
        }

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
            if (Vector3.Distance(PlayerLDController.instance.transform.position, transform.position) < Global.UseDis)
            {
                // Taps are ignored until EndTalk clears isClick; unlike approach playback, taps
                // leave isRead unchanged.
                if (isClick)
                {
                    return;
                }
                AudioClip clip =listClips[Random.Range(0,listClips.Count)];
                AudioManager.Play(clip);
                anima.SetBool("isClick", true);
                StartCoroutine(EndTalk(waitTime));
                isClick =true;
            }
        }
    }
}
