/*
 * Lets the player drag a key image by pointer deltas and, on release, raycasts through the
 * manager's uiCamera from the last pointer position. A hit on a collider tagged "Check" counts as
 * a right answer. BeginDrag must run before release, because it stores the UI_AnimalJiGameManager
 * used for the raycast. It also shows a hint hand pointing from the key toward the hen.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_AnimalKeyController : MonoBehaviour ,IPointerDownHandler, IPointerUpHandler
{
    private Vector2 mousePos;
    public bool isDown;

    private UI_AnimalJiGameManager ui_Manager;

    private bool isDone;

    private Vector2 lastPos;
    private float offectX, offectY;

    // Use this for initialization
    void Awake()
    {
        // Canvas units per screen pixel, used to turn pointer deltas into changes of local
        // position.
        offectX = Global.canvasSize.x / Global.ScreenWidth;
        offectY = Global.canvasSize.y / Global.ScreenHeight;

    }

    public void BeginDrag(UI_AnimalJiGameManager ui_Manager)
    {
        isDone = false;
        this.ui_Manager = ui_Manager;
        
        UI_HintHandController.instance.Show(transform.position, ui_Manager.uiCamera.WorldToScreenPoint(ui_Manager.animaHen.transform.position), false, false, true);
    }

    private Ray ray;
    private RaycastHit hit;

    // Update is called once per frame
    void Update()
    {
        if (!isDown || isDone)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            if (Input.touchCount > 1)
            {
                mousePos = Input.GetTouch(0).position;
            }
            else
            {
                mousePos = Input.mousePosition;
            }

            if(lastPos == mousePos)
            {
                return;
            }

            Vector2 offexPos = mousePos - lastPos;
            // Skips the step, without updating lastPos, when the moved key would leave the canvas
            // minus a 50-unit margin.
            if (transform.localPosition.x + (offexPos.x * offectX) > Global.canvasSize.x / 2 - 50 ||
                transform.localPosition.x + (offexPos.x * offectX) < -(Global.canvasSize.x / 2 - 50) ||
                transform.localPosition.y + (offexPos.y * offectY) > Global.canvasSize.y / 2 - 50 ||
                transform.localPosition.y + (offexPos.y * offectY) < -(Global.canvasSize.y / 2 - 50))
            {
                return;
            }
            transform.localPosition = new Vector3(transform.localPosition.x + (offexPos.x * offectX), transform.localPosition.y + (offexPos.y * offectY));
            lastPos = mousePos;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // After a success, both pointer handlers return at once.
        if (isDone)
        {
            return;
        }
        isDown = false;

        ray = ui_Manager.uiCamera.ScreenPointToRay(mousePos);
        // A miss leaves the key where it was dropped and not done, so it can be picked up again.
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.tag.Equals("Check"))
            {
                // Setting isDone blocks further pointer handling. rightCount rises before
                // HandleGame so that CheckGame counts this answer.
                isDone = true;
                AudioManager.Play(Global.GlobalFolder, Global.JagsawLockSound);
                AudioManager.Play(Global.GlobalFolder, Global.UnLockSound);
                ui_Manager.rightCount++;
                ui_Manager.HandleGame(true);
                gameObject.SetActive(false);
                AudioManager.Play(Global.GlobalFolder, Global.JiWinSound);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isDone)
        {
            return;
        }
        if (Input.touchCount > 1)
        {
            mousePos = Input.GetTouch(0).position;
        }
        else
        {
            mousePos = Input.mousePosition;
        }
        lastPos = mousePos;

        UI_HintHandController.instance.Close();
        AudioManager.Play(Global.GlobalFolder, Global.AnimalClick);
        isDown = true;
    }

}
