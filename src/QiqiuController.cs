/*
 * On a tap, releases a qiqiuObj instance from this object's position and calls DragonTypeChange(0,
 * Default) on the player. A tap is a press and release within Global.ClickOffset pixels. Inactive
 * instances in listQiqius are reused before a new one is created, so the list only grows when
 * every earlier instance is still active.
 */
using System.Collections.Generic;
using UnityEngine;

public class QiqiuController : MonoBehaviour
{
    public GameObject qiqiuObj;

    private Vector2 clickPos;
    private Vector2 lastPos;

    private List<GameObject> listQiqius;

    private void Awake()
    {
        listQiqius = new List<GameObject>();
    }

    private void OnMouseDown()
    {
        // Uses the first touch when the screen is touched, and the mouse position otherwise.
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
        // A larger movement counts as a drag and releases nothing.
        if (Vector2.Distance(clickPos, lastPos) < Global.ClickOffset)
        {
            CloseQiqiu();
        }
    }

    public void CloseQiqiu()
    {
        for (int i = 0; i < listQiqius.Count; i++)
        {
            // Takes the first inactive instance and returns right after it, so at most one is
            // released per tap.
            if (!listQiqius[i].activeSelf)
            {
                // Parenting, zeroing the local position, then unparenting puts the instance at
                // this object's world position and leaves it free in world space.
                listQiqius[i].transform.SetParent(transform);
                listQiqius[i].transform.localPosition = Vector3.zero;
                listQiqius[i].gameObject.SetActive(true);
                listQiqius[i].transform.SetParent(null);
                PlayerXLController.instance.DragonTypeChange(0, (int)DragonType.Default);
                return;
            }
        }

        // A new instance is made only when no inactive one exists. It is spawned under this
        // object, then detached.
        GameObject temp = Instantiate(qiqiuObj, transform);
        temp.transform.SetParent(null);
        listQiqius.Add(temp);
        PlayerXLController.instance.DragonTypeChange(0, (int)DragonType.Default);
    }
}
