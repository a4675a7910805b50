/*
 * Lets the player drag the pump that a correct second-set box reveals and drop it on a target.
 * BeginDrag unlocks it and points the hint hand at the huan. Pointer down records the start,
 * Update moves the pump by each frame's pointer delta converted to canvas units, and pointer up
 * raycasts from the UI camera. A hit on a collider tagged "Check" locks the pump, moves it 450
 * units above the hundun, hands control to the pump object's Init and hides the pump. Unlike the
 * bomb, it does not call HandleGame itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_AnimalPumpController : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {
    private Vector2 mousePos;
    private Vector2 lastPos;
    public bool isDown;
    private UI_AnimalHuanGameManager ui_Manager;
    private bool isLock;
    private float offectX, offectY;
    private void Awake()
    {
        // Canvas units per screen pixel on each axis, used to scale drag deltas.
        offectX = Global.canvasSize.x / Global.ScreenWidth;
        offectY = Global.canvasSize.y / Global.ScreenHeight;
    }
    public void BeginDrag(UI_AnimalHuanGameManager ui_Manager)
    {
        isLock = false;
        this.ui_Manager = ui_Manager;
     
        UI_HintHandController.instance.Show(transform.position, ui_Manager.uiCamera.WorldToScreenPoint(ui_Manager.animaHuan.transform.position), false, false, true);
    }

    void Update()
    {
        if (isLock) return;
        if (!isDown) return;
        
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
      
            // An unchanged pointer position leaves the transform alone.
            if (lastPos == mousePos) return;
            Vector2 temp = mousePos - lastPos;
            transform.localPosition = new Vector3(transform.localPosition.x + temp.x * offectX, transform.localPosition.y + temp.y * offectY);

            lastPos = mousePos;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Once locked, releases are ignored entirely, including the reset of isDown.
        if (isLock) return;
        isDown = false;
       
        // The ray uses the last recorded pointer position, not the event's.
        Ray ray = ui_Manager.uiCamera.ScreenPointToRay(mousePos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.tag.Equals("Check"))
            {
                AudioManager.Play(Global.GlobalFolder, Global.JagsawLockSound);
                AudioManager.Play(Global.GlobalFolder, Global.AnimalOneRightSound);
                // The y offset is applied in local coordinates, taken from the hundun parent's
                // local position.
                transform.localPosition = new Vector3(ui_Manager.animaHundun.transform.parent.localPosition.x, ui_Manager.animaHundun.transform.parent.localPosition.y + 450, transform.localPosition.z);

                isLock = true;
                ui_Manager.ui_PumpObj.Init(ui_Manager);
                gameObject.SetActive(false);
            }
            
            
        }
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A locked pump cannot be picked up again until BeginDrag clears isLock.
        if (isLock) return;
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
