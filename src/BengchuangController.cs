/*
 * Counts a press and release on this object as a tap when the pointer moved less than
 * Global.ClickOffset and hands it to the player controller; Effect then shows the effect object,
 * removes this object's entry from the treasure manager's view dictionary and hides the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class BengchuangController : MonoBehaviour
{
    private Vector2 clickPos;
    private Vector2 lastPos;
    public Animation anima;
    public GameObject effectObj;

    private void Awake()
    {
        anima = GetComponent<Animation>();
    }

    void OnMouseDown()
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

    void OnMouseUp()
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
            PlayerXLController.instance.PlayBengchuang(this);
        }
    }

    private void Update()
    {
        TreasureManager.instance.IsInView(gameObject, TreasureModelType.Toys);
    }

    public void Effect()
    {
        // Unparenting comes first so the effect stays visible after this object is deactivated
        // below.
        effectObj.transform.SetParent(null);
        effectObj.gameObject.SetActive(true);
        if (TreasureManager.instance.dicViewObjs.ContainsKey(name))
        {
            TreasureManager.instance.dicViewObjs.Remove(name);
        }
        gameObject.SetActive(false);
    }
}
