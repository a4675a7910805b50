/*
 * Floats an NPC's speech bubble up and down, turns it toward the main camera, and passes taps on
 * it to its NPC. Init stores the NPC and starts the endless bob coroutine. Taps are ignored while
 * a UI is open and count only when the pointer moved less than Global.ClickOffset between press
 * and release.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPCBubbleController : MonoBehaviour
{
    private NPCController npcController;
    private Transform cam;
    float speed = 0.1f;
    private Vector3 startPos;
    private Vector3 upPos;
    private bool isUp;

    private Vector2 clickPos;
    private Vector2 lastPos;

    // Set up in Awake: the NPC's Start may run first and start the bob through Init.
    void Awake()
    {
        startPos = transform.localPosition;
        // The bob runs between the starting local position and a point 0.2 units above it.
        upPos = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.2f, transform.localPosition.z);

        cam = Camera.main.transform;
    }

    IEnumerator Xuanfu()
    {
        while (true)
        {
            if (isUp)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, startPos, speed * Time.deltaTime);
                // Direction flips once within 0.02 of either end; at 0.1 units per second the
                // 0.18-unit trip between those flip points takes about 1.8 seconds.
                if (transform.localPosition.y < startPos.y + 0.02f)
                {
                    isUp = false;
                }
            }
            else
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, upPos, speed * Time.deltaTime);
                if (transform.localPosition.y > upPos.y - 0.02f)
                {
                    isUp = true;
                }
            }
            // The bubble turns toward the camera on every step, so it faces the camera whether it
            // is rising or falling.
            transform.LookAt(cam);
            yield return new WaitForEndOfFrame();
        }
    }

    public void Init(NPCController npcController)
    {
        this.npcController = npcController;
        StartCoroutine(Xuanfu());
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
            // Needs Init to have run first, because it sets npcController.
            npcController.Open();
        }
    }
}
