/*
 * Background NPC that, on a tap while no UI is open, plays its click sound and sets the animator's
 * isClick flag, provided isClick is enabled and the flag is not already set.
 */
using UnityEngine;
using UnityEngine.UI;

public class NPCOtherController : MonoBehaviour
{
    private Animator anima;
    public bool isClick;
    public int npcid;
    public int relationNPCID = -1;
    public int randomCount;
    public bool isTalk;
    public bool isRandomSpeed;

    private void Awake()
    {
        anima = GetComponent<Animator>();
        if (isRandomSpeed)
        {
            // The float overload of Random.Range gives a speed from 0.5 to 1.5, both ends
            // included.
            anima.speed = Random.Range(0.5f, 1.5f);
        }
    }

    public AudioClip clipClick;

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

    private Vector2 clickPos;
    private Vector2 lastPos;
    private void OnMouseUp()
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
            // Checking the animator flag stops repeat taps from replaying the sound until the flag
            // is cleared.
            if (isClick && !anima.GetBool("isClick"))
            {
                AudioManager.Play(clipClick);
                anima.SetBool("isClick", true);
            }
        }
    }

    void RandomTalk()
    {
    }

    private void ClickOver()
    {
        anima.SetBool("isClick", false);
    }
}
