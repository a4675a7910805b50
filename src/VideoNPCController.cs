/*
 * Plays a random voice clip from listRandoms when the player first comes within Global.TalkDis,
 * and again on a short tap within Global.UseDis. Each clip sets the isTalk animation flag for the
 * clip's length. Update checks every 0.1 seconds or so and skips while
 * AudioManager.PlayConflictPlayStatus is true. isRead stops the greeting from repeating until the
 * player leaves and returns. Awake also links the child bubble to this NPC.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using System.Collections;

public class VideoNPCController : MonoBehaviour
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
    private bool isRead;

    private float _time;
    private float _timeMax = 0.1f;

    public VideoType type;
    public int id;
    public List<AudioClip> listRandoms;
   
    private void Awake()
    {
        anima = GetComponentInChildren<Animator>();
        VideoNPCBubbleController bubble =GetComponentInChildren<VideoNPCBubbleController>();
        bubble.Init(this);
        path =GlobalResourcesPath.GetTreasureAudioPath("VideoNPC");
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
            // While PlayConflictPlayStatus reports true, the tick ends here and isRead is left
            // unchanged.
            if (AudioManager.PlayConflictPlayStatus())
            {
                return;
            }
            float distance = Vector3.Distance(PlayerLDController.instance.transform.position, transform.position);
            // Leaving TalkDis clears isRead, so the greeting plays again on the next approach.
            if (distance > Global.TalkDis)
            {
                isRead = false;
                return;
            }
            if (isRead)
            {
                return;
            }

            AudioClip clip =listRandoms[Random.Range(0,listRandoms.Count)];
            AudioManager.PlayConflict(clip,false);
            anima.SetBool("isTalk", true);
            StartCoroutine(EndTalk(clip.length));
            isRead = true;
        }
    }

    /// <summary>
    /// Clears isTalk once the summed frame times reach the clip length, e.g. about 2.5 seconds of
    /// frames for a 2.5 second clip; overlapping calls each clear it when their own count ends.
    /// </summary>
    private IEnumerator EndTalk(float length)
    {
        float _time = 0;
        while (_time <length)
        {
            _time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        anima.SetBool("isTalk", false);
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
            // Tap playback ignores isRead and does not set it, so repeated taps each play a clip.
            if (Vector3.Distance(PlayerLDController.instance.transform.position, transform.position) < Global.UseDis)
            {
                AudioClip clip =listRandoms[Random.Range(0,listRandoms.Count)];
                AudioManager.PlayConflict(clip,false);
                anima.SetBool("isTalk", true);
                StartCoroutine(EndTalk(clip.length));
            }
        }
    }
}
