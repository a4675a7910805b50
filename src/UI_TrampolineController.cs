/*
 * Lets the player drag the trampoline sideways with mouse or touch, and plays its bounce animation
 * on request by un-pausing the Animator.
 */
using UnityEngine;

/// <summary>
/// 蹦床控制
/// </summary>
public class UI_TrampolineController : MonoBehaviour
{
    /// <summary>
    /// 是否按下
    /// </summary>
    private bool isDown;
    /// <summary>
    /// 坐标-上一次
    /// </summary>
    private Vector2 lastPos;
    /// <summary>
    /// 鼠标坐标
    /// </summary>
    private Vector2 mousePos;
    /// <summary>
    /// 坐标-移动
    /// </summary>
    private Vector3 movePos;

    /// <summary>
    /// 管理器
    /// </summary>
    private UI_TrampolineManager uiManager;
    private Animator anima;
    private void Awake()
    {
        anima = GetComponent<Animator>();
        // The Animator stays paused until Jump sets its speed to 1, and JumpEnd pauses it again.
        anima.speed = 0;
        uiManager = GetComponentInParent<UI_TrampolineManager>();
    }
    private void OnMouseDown()
    {
        // Stores the press point so Update can move the trampoline by the pointer's change each
        // frame.
        if (Input.touchCount > 0)
            lastPos = Input.GetTouch(0).position;
        else
            lastPos = Input.mousePosition;
        isDown = true;
    }
    public void Jump()
    {
        anima.speed = 1f;
    }
    /// <summary>
    /// 动画结束
    /// </summary>
    private void JumpEnd()
    {
        anima.speed = 0;
    }
    private void OnMouseUp()
    {
        isDown = false;
    }
    private void Update()
    {
        if (!isDown)
            return;
        // No dragging happens during the countdown, a failed jump or the win animation.
        if (UI_ToysGameController.instance.isBegin)
            return;
        if (uiManager.isJumpFail || uiManager.isWaitWinAnima)
            return;
        if (Input.touchCount > 0)
            mousePos = Input.GetTouch(0).position;
        else
            mousePos = Input.mousePosition;
        if (Vector2.Distance(mousePos, lastPos) > 0f)
        {
            // The pointer's screen x change is applied to local x: moving from 500 to 520 gives a
            // movePos.x of -20, so the trampoline moves +20.
            movePos = new Vector3((lastPos - mousePos).x, 0f, 0f);
            lastPos = mousePos;
            var dis = Mathf.Abs(transform.localPosition.x - movePos.x);
            // The step is skipped when this measure exceeds half of canvasSize.x less 200, which
            // limits how far the trampoline can go.
            if (dis > Global.canvasSize.x / 2f - 200f)
                return;
            transform.localPosition = transform.localPosition - movePos;
        }
    }
}
