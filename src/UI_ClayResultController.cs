/*
 * Makes one finished clay piece draggable during assembly: UI_ClayManager calls Init with a result
 * offset, and the piece follows the pointer while pressed. On release it snaps to vecTarget and
 * reports to CheckDragResult when it is within 100 units, or returns to where the drag began.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class UI_ClayResultController : MonoBehaviour {
    [HideInInspector]
    public bool isDone;
    [HideInInspector]
    public Vector2 vecTarget = new Vector3(0, -160);
    private UI_ClayManager ui_manager;
    private bool isBeginAssemble;
    private bool isClick;
    private Vector3 startPos;
    private Vector3 startSize;
    private Vector2 lastPos;
    private Vector2 currentPos;
    private Vector3 offsetPos;

    public void Init(UI_ClayManager ui_manager, Vector2 pos) {
        this.ui_manager = ui_manager;
        isBeginAssemble = true;
        isDone = false;
        // Init adds the offset to the current value, so the default (0,-160) plus (30,20) gives
        // (30,-140).
        vecTarget = vecTarget + pos;
    }
    private void OnMouseDown() {
        if (ui_manager == null) {
            return;
        }
        // The piece becomes draggable only after its flight ends and it has been reparented to the
        // manager.
        if (transform.parent != ui_manager.transform) {
            return;
        }
        if (!isBeginAssemble) {
            return;
        }
        if (Input.touchCount > 1) {
            return;
        }
        // A zero startPos means no drag has happened yet, so the rest position is captured on the
        // first press only.
        if (startPos == Vector3.zero) {
            startPos = transform.localPosition;
            startSize = transform.localScale;
        }
        UI_HintHandController.instance.Close();
        lastPos = Input.mousePosition;
        isClick = true;
        transform.localScale = Vector3.one * 1000;
    }

    private void OnMouseUp() {
        if (ui_manager == null) {
            return;
        }
        if (transform.parent != ui_manager.transform) {
            return;
        }
        if (!isBeginAssemble) {
            return;
        }
        if (Input.touchCount > 1) {
            return;
        }
        isClick = false;
        // The snap sets z to -100 and locks the piece so it cannot be dragged again.
        if (Vector2.Distance(transform.localPosition, vecTarget) < 100) {
            transform.localPosition = new Vector3(vecTarget.x, vecTarget.y, -100);
            transform.localScale = Vector3.one * 1000;
            isBeginAssemble = false;
            isDone = true;
            AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
            ui_manager.CheckDragResult();
        } else {
            AudioManager.Play(Global.GlobalFolder, Global.TwoErrorSound);
            transform.localPosition = startPos;
            transform.localScale = startSize;
        }
    }

    private void Update() {
        if (!isClick) {
            return;
        }
        if (Input.touchCount > 1) {
            return;
        }
        currentPos = Input.mousePosition;
        if (currentPos == lastPos) {
            return;
        }
        offsetPos = currentPos - lastPos;
        transform.localPosition += offsetPos;
        lastPos = currentPos;
    }
}
