/*
 * A tap on this bubble asks UI_UseItemManager to use item 42. A tap is a press and release within
 * Global.ClickOffset pixels. Both the press and the release are ignored while Global.isOpenUI is
 * set.
 */
using UnityEngine;

public class RideBubbleController : MonoBehaviour
{
    private Vector2 clickPos;
    private Vector2 lastPos;

    private void OnMouseDown()
    {
        if (Global.isOpenUI)
        {
            return;
        }

        // Uses the first touch when there is one, and the mouse position otherwise.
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
        // A larger movement counts as a drag and uses nothing.
        if (Vector2.Distance(clickPos, lastPos) < Global.ClickOffset)
        {
            UI_UseItemManager.instance.UseItem(42);
        }
    }

}
