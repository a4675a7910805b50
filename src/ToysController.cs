/*
 * Base for clickable toys. A press and release that moved less than Global.ClickOffset calls the
 * subclass's OpenUI once, and isClick is never cleared here, so later clicks are ignored. Close
 * removes the toy from TreasureManager's view list by name and hides it.
 */
using UnityEngine;

public abstract class ToysController : MonoBehaviour
{
    private Vector2 clickPos;

    private Vector2 lastPos;

    private bool isClick = false;

    private void OnMouseDown()
    {
        if (isClick || Global.isOpenUI)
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
        if (isClick || Global.isOpenUI)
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

        if ((Vector2.Distance(clickPos, lastPos) < Global.ClickOffset))
        {
            isClick = true;
            OpenUI();
        }
    }

    public void Close()
    {
        TreasureManager.instance.dicViewObjs.Remove(name);
        gameObject.SetActive(false);
    }

    protected abstract void OpenUI();
}
