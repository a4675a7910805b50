/*
 * Makes one numbered dot of the connect-the-dots shape. It registers itself with the manager.
 * While it is the target, the player drags the line's end with the pointer, and a release close to
 * this dot is reported back through DrawNext.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 数据挂在物体上
/// </summary>
public class UI_DrawLinePoint : MonoBehaviour
{
    UI_DrawLineManager ui_Manager;

    /// <summary>
    /// 是否绘制完
    /// </summary>
    public bool isDrawEnd;

    /// <summary>
    /// 是否是目标点
    /// </summary>
    public bool isDrawTarget;

    LineRenderer line;

    float currentZ;

    Vector3 currentVec;

    void Awake()
    {
        line = GetComponentInParent<LineRenderer>();
        line.positionCount = 2;
        ui_Manager = transform.parent.GetComponentInParent<UI_DrawLineManager>();
        // The GameObject name is the key the manager looks up, so names must be unique numbers
        // counting from 1.
        ui_Manager.dicPoints.Add(name, this);
        currentZ = transform.position.z;
        // Depth 10 is used when converting the pointer to world space.
        currentZ = 10;
    }

    void Start()
    {
        gameObject.SetActive(false);
        ui_Manager.StartCoroutine(ui_Manager.BeginDraw());
    }

    /// <summary>
    /// 绘制点位置
    /// </summary>
    public void DrawPointEnd()
    {
        isDrawEnd = true;
        isDrawTarget = false;

        line.SetPosition(0, new Vector3(transform.position.x, transform.position.y, 10));

        gameObject.SetActive(true);
    }

    public void DrawTarget()
    {
        isDrawEnd = false;
        isDrawTarget = true;
        gameObject.SetActive(true);

        line.SetPosition(1, line.GetPosition(0));
    }

    void Update()
    {

        if (UI_ToysGameController.instance.isBegin)
            return;

        // Only the current target point follows the pointer; reached points and all others ignore
        // input.
        if (!isDrawTarget || isDrawEnd)
            return;

        if (Input.GetMouseButton(0))
        {
            // With more than one touch the first touch is used; otherwise the mouse position is
            // used.
            if (Input.touchCount > 1)
            {
                currentVec = UI_ToysGameController.instance.uiCamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, currentZ));
            }
            else
                currentVec = UI_ToysGameController.instance.uiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, currentZ));
            currentVec = new Vector3(currentVec.x, currentVec.y, currentZ);
            line.SetPosition(1, currentVec);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (Input.touchCount > 1)
            {
                currentVec = Input.GetTouch(0).position;
            }
            else
                currentVec = Input.mousePosition;

            // A release within 0.2 world units of this point in x and y counts as reaching it;
            // otherwise the line end snaps back to the anchor.
            if (Vector2.Distance(UI_ToysGameController.instance.uiCamera.ScreenToWorldPoint(new Vector3(currentVec.x, currentVec.y, currentZ)), transform.position) < 0.2f)
            {
                isDrawTarget = false;
                isDrawEnd = true;

                ui_Manager.DrawNext();
            }
            else
            {
                line.SetPosition(1, line.GetPosition(0));
            }
        }
    }
}
