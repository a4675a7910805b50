/*
 * Bobs a marker 0.2 units up and down in local space while keeping it facing the main camera. A
 * tap on the marker is forwarded to ShenhuaController.Click. Init must supply the controller
 * before any tap; ShenhuaController does this in its Awake. Taps are ignored while Global.isOpenUI
 * is set.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class ShenhuaBulletController : MonoBehaviour
{
    private Vector2 clickPos;
    private Vector2 lastPos;

    private Transform cam;

    private ShenhuaController shenhuaController;

    private Vector3 startPos;
    private Vector3 upPos;
    private bool isUp;

    /// <summary>
    /// At 0.1 units per second, each 0.2-unit swing takes about two seconds.
    /// </summary>
    private float speed = 0.1f;
    void Start()
    {
        // Local positions are used, so the bobbing follows the parent when it moves.
        startPos = transform.localPosition;
        upPos = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.2f, transform.localPosition.z);

        cam = Camera.main.transform;

        StartCoroutine(Xuanfu());
    }

    public void Init(ShenhuaController shenhuaController)
    {
        this.shenhuaController = shenhuaController;
    }

    IEnumerator Xuanfu()
    {
        // Loops without end. It stops only when the object is deactivated or destroyed, and it is
        // not restarted on reactivation.
        while (true)
        {
            if (isUp)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, startPos, speed * Time.deltaTime);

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

            // Re-aims every frame so the marker keeps facing the camera while the camera moves.
            transform.LookAt(cam);

            yield return new WaitForEndOfFrame();
        }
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
        // A larger movement counts as a drag and is ignored.
        if (Vector2.Distance(clickPos, lastPos) < Global.ClickOffset)
        {
            shenhuaController.Click();
        }
    }
}
