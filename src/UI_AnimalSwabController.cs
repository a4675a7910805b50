/*
 * Moves a swab across the canvas while the pointer is held down, and tints the hurt mesh toward
 * white whenever the pointer ray hits a collider tagged "Check". BeginDrag must run first, because
 * it supplies the manager whose camera and mesh Update and Rescue use. OnPointerDown and
 * OnPointerUp switch dragging on and off through isDown. Once the mesh is nearly white, StarShine
 * shows the stars, hides the swab, and moves the manager to its next game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_AnimalSwabController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Vector2 mousePos;
    public bool isDown;
    private Vector2 lastPos;

    private UI_AnimalQiongQiManager ui_Manager;

    //是否完成擦药
    private bool isDone = false;

    private float offectX;
    private float offectY;

    void Awake()
    {
        // These ratios turn screen-pixel movement into canvas units. For example, a 1920-wide
        // canvas on a 960-pixel screen gives offectX 2, so a 10-pixel drag moves the swab 20
        // units.
        offectX = Global.canvasSize.x / Global.ScreenWidth;
        offectY = Global.canvasSize.y / Global.ScreenHeight;
    }

    /// <summary>
    /// uiManager传进来ui相机。开始拖着棉签走
    /// </summary>
    /// <param name="ui_Manager"></param>
    public void BeginDrag(UI_AnimalQiongQiManager ui_Manager)
    {
        // isDone is cleared so a swab reused from an earlier round can be dragged again.
        this.isDone = false;
        this.ui_Manager = ui_Manager;
        Vector3 vec = transform.position;
        Vector3 vec2 = ui_Manager.uiCamera.WorldToScreenPoint(ui_Manager.HurtMesh.transform.position);
        UI_HintHandController.instance.Show(vec, vec2, false, false, true);
    }
    /// <summary>
    /// 按下左键，开始涂抹，擦药完成，返场
    /// </summary>
    void Update()
    {
        if (!isDown || isDone)
            return;
        if (Input.GetMouseButton(0))
        {
            // With two or more touches, the first touch is followed.
            if (Input.touchCount > 1)
                mousePos = Input.GetTouch(0).position;
            else
                mousePos = Input.mousePosition;
            if (lastPos == mousePos) return;
            Vector2 vec = mousePos - lastPos;
            // A move is accepted only if the swab stays inside the canvas less a 50-unit margin.
            // For a 1920-wide canvas, x must stay within ±910. A rejected move leaves lastPos
            // alone, so the offset builds up until a move fits.
            if (transform.localPosition.x + vec.x * offectX <= Global.canvasSize.x / 2 - 50 &&
                transform.localPosition.x + vec.x * offectX >= -(Global.canvasSize.x / 2 - 50) &&
                transform.localPosition.y + vec.y * offectY <= Global.canvasSize.y / 2 - 50 &&
                transform.localPosition.y + vec.y * offectY >= -(Global.canvasSize.y / 2 - 50))
            {
                transform.localPosition = new Vector3(transform.localPosition.x + vec.x * offectX, transform.localPosition.y + vec.y * offectY);
                lastPos = mousePos;
                ray = ui_Manager.uiCamera.ScreenPointToRay(mousePos);
                // The ray is cast from the pointer, not from the swab, so the stroke counts
                // wherever the finger is over the "Check" collider.
                if (Physics.Raycast(ray, out hit) && hit.collider.tag.Equals("Check"))
                {
                    Rescue();
                    lastPos = mousePos;
                }
                else
                    AudioManager.PlayWaitOrder(string.Empty, string.Empty, true, false); 
            }
        }
    }

    private Ray ray;
    private RaycastHit hit;

    /// <summary>
    /// 擦药，上色
    /// </summary>
    private void Rescue()
    {
        // Each frame of contact moves the colour toward white by Time.deltaTime × 3. At 60 fps
        // that is about 5% of the remaining gap per frame, so finishing takes a steady stroke
        // rather than one touch.
        ui_Manager.HurtMesh.material.color = Color.Lerp(ui_Manager.HurtMesh.material.color, Color.white, Time.deltaTime * 3);
        AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.AnimalSwabSound, false, true);
        // Only the blue channel is tested. isDone blocks further Update work and keeps StarShine
        // from being started twice.
        if (ui_Manager.HurtMesh.material.color.b > 0.98f)
        {
            isDown = false;
            isDone = true;
            StartCoroutine(StarShine());
        }
    }

    /// <summary>
    /// 演出结束，进入下一题
    /// </summary>
    /// <returns></returns>
    private IEnumerator StarShine()
    {
        AudioManager.Play(Global.GlobalFolder,Global.StoneRightSound);
        UI_TreasureManager.instance.starsTransform.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        UI_TreasureManager.instance.starsTransform.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
        AudioManager.PlayWaitOrder(string.Empty, string.Empty, true, true);
        // Both counters advance before NextGame is called, so the next game sees the updated
        // values.
        ui_Manager.index++;
        ui_Manager.rightCount++;
        ui_Manager.NextGame();
    }

    /// <summary>
    /// 按下
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (Input.touchCount > 1)
            mousePos = Input.GetTouch(0).position;
        else
            mousePos = Input.mousePosition;
        // lastPos is set to the press point so the first drag delta is measured from where the
        // finger went down.
        lastPos = mousePos;
        UI_HintHandController.instance.Close();
        AudioManager.Play(Global.GlobalFolder, Global.AnimalClick);
        isDown = true;   
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
    }
}
