/*
 * Lets the player drag the bomb that a correct box reveals and drop it on a target to score a
 * right answer. BeginDrag arms it and points the hint hand at the hundun. OnPointerDown records
 * the start point, Update moves the object by each frame's pointer delta, and OnPointerUp raycasts
 * at the release point. A hit on a collider tagged "Check" increments the manager's rightCount,
 * reports success through HandleGame, starts HundunRun and hides the bomb; any other drop leaves
 * the bomb where it fell, so it can be grabbed again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class UI_AnimalBombController : MonoBehaviour, IPointerDownHandler,IPointerUpHandler {
    private Vector2 mousePos;
    public bool isDown;
    private UI_AnimalHuanGameManager ui_Manager;
    private bool isDone;
    private Vector2 lastPos;
    private float offectX, offectY;
    private Ray ray;
    private RaycastHit hit;
    private void Awake()
    {
        // These ratios turn screen-pixel movement into canvas units. For example, a canvas 1920
        // units wide on a 960-pixel screen gives 2, so a 10-pixel drag moves the bomb 20 units.
        offectX = Global.canvasSize.x / Global.ScreenWidth;
        offectY = Global.canvasSize.y / Global.ScreenHeight;
    }
    public void BeginDrag(UI_AnimalHuanGameManager ui_Manager)
    {
        isDone = false;
        this.ui_Manager = ui_Manager;
      
        UI_HintHandController.instance.Show(transform.position, ui_Manager.uiCamera.WorldToScreenPoint(ui_Manager.animaHundun.transform.position), false, false, true);
    }
    void Update()
    {
        if (!isDown ||isDone) return;
        if (Input.GetMouseButton(0))
        {
            // With several touches, the first touch drives the drag.
            if (Input.touchCount > 1)
            {
                mousePos = Input.GetTouch(0).position;
            }
            else
            {
                mousePos = Input.mousePosition;
            }
            if (lastPos == mousePos) return;
            Vector2 temp = mousePos - lastPos;
            transform.localPosition = new Vector3(transform.localPosition.x + temp.x * offectX, transform.localPosition.y + temp.y * offectY);
            lastPos = mousePos;
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (isDone) return;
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

    public void OnPointerUp(PointerEventData eventData)
    {
        // isDown is cleared before the isDone check, so a release always ends the drag.
        isDown = false;
        if (isDone) return;
        // Uses the last position recorded by Update or OnPointerDown, not the event's own
        // position.
        ray = ui_Manager.uiCamera.ScreenPointToRay(mousePos);
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.tag.Equals("Check"))
            {
                isDone = true;

                AudioManager.Play(Global.GlobalFolder, Global.JagsawLockSound);
                AudioManager.Play(Global.GlobalFolder, Global.UnLockSound);

                ui_Manager.rightCount++;
                ui_Manager.HandleGame(true);
                // Started on the manager because this object is deactivated on the next line, and
                // that would stop any coroutine running on it.
                ui_Manager.StartCoroutine(ui_Manager.HundunRun());
                gameObject.SetActive(false);
                AudioManager.Play(Global.GlobalFolder, Global.JiWinSound);
            }
        }
    }

}
