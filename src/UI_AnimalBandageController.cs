/*
 * Lets the player drag a bandage image across the screen and, while the pointer moves over a
 * collider tagged "Check", fades the manager's BengdaiMesh toward opaque white. Pointer down arms
 * dragging and records the start position, Update moves the image by each pointer delta and
 * raycasts through the manager's uiCamera, and pointer up stops the drag. BeginDrag must run
 * first, because it supplies the UI_AnimalQiongQiManager that Update and Rescue read. Once the
 * fade passes 0.98 alpha, the controller marks itself done, swaps the meshes and reports a right
 * answer to the manager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_AnimalBandageController : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    private Vector2 mousePos;
    public bool isDown;

    private Vector2 lastPos;

    private UI_AnimalQiongQiManager ui_Manager;
    private Image imageBengdai;

    private bool isDone;

    /// <summary>
    /// Canvas units per screen pixel on each axis. For a 1920-wide canvas on a 960-pixel screen,
    /// offectX is 2, so a 10-pixel pointer move shifts the image 20 units.
    /// </summary>
    private float offectX, offectY;
    void Awake()
    {
        imageBengdai = GetComponent<Image>();

        offectX = Global.canvasSize.x / Global.ScreenWidth;
        offectY = Global.canvasSize.y / Global.ScreenHeight;
    }

    public void BeginDrag(UI_AnimalQiongQiManager ui_Manager)
    {
        imageBengdai.enabled =true;
        isDone = false;
        this.ui_Manager = ui_Manager;
        UI_HintHandController.instance.Show(transform.position, ui_Manager.uiCamera.WorldToScreenPoint(ui_Manager.HurtMesh.transform.position), false, false, true);
        gameObject.SetActive(true);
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

            // When the pointer has not moved since the last frame, there is no offset to apply and
            // no raycast is made.
            if(lastPos == mousePos)
            {
                return;
            }

            Vector2 offexPos = mousePos - lastPos;

            // Rejects the whole step if the new position would leave the canvas minus a 50-unit
            // margin; with a 1920-wide canvas, x must stay within ±910. lastPos is not updated
            // here, so the next frame measures from the same point.
            if (transform.localPosition.x + (offexPos.x * offectX) > Global.canvasSize.x / 2 - 50 ||
                transform.localPosition.x + (offexPos.x * offectX) < -(Global.canvasSize.x / 2 - 50) ||
                transform.localPosition.y + (offexPos.y * offectY) > Global.canvasSize.y / 2 - 50 ||
                transform.localPosition.y + (offexPos.y * offectY) < -(Global.canvasSize.y / 2 - 50))
            {
                return;
            }
            transform.localPosition = new Vector3(transform.localPosition.x + (offexPos.x* offectX), transform.localPosition.y + (offexPos.y * offectY));
            lastPos = mousePos;

            ray = ui_Manager.uiCamera.ScreenPointToRay(mousePos);
            if (Physics.Raycast(ray, out hit) && hit.collider.tag.Equals("Check"))
            {
                Rescue();
                lastPos = mousePos;
            }
            else
            {
                AudioManager.PlayWaitOrder(string.Empty, string.Empty, true, false);
            }
        }
    }

    private void Rescue()
    {
        // Alpha starts at 0 from the manager's Init. Each frame in which the pointer moves over
        // the target, it closes 5·deltaTime of the remaining gap. At 60 fps that is about 8%, so
        // roughly 45 such frames are needed to pass 0.98.
        ui_Manager.BengdaiMesh.material.color = Color.Lerp(ui_Manager.BengdaiMesh.material.color,Color.white, Time.deltaTime * 5);

        AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.AnimalSwabSound, false, true);
        if (ui_Manager.BengdaiMesh.material.color.a > 0.98f)
        {
            AudioManager.PlayWaitOrder(string.Empty, string.Empty, true, true);
            AudioManager.Play(Global.GlobalFolder, Global.AnimalBengdaiSound);
            ui_Manager.HurtMesh.gameObject.SetActive(false);
            isDone = true;
            imageBengdai.enabled = false;
            ui_Manager.BengdaiMesh.gameObject.SetActive(true);
            // The count is raised before HandleGame so that the manager's CheckGame sees this
            // success.
            ui_Manager.rightCount++;
            ui_Manager.HandleGame(true);
            AudioManager.Play(Global.GlobalFolder, Global.StoneRightSound);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (Input.touchCount > 1)
        {
            mousePos = Input.GetTouch(0).position;
        }
        else
        {
            mousePos = Input.mousePosition;
        }
        UI_HintHandController.instance.Close();
        lastPos = mousePos;

        AudioManager.Play(Global.GlobalFolder, Global.AnimalClick);

        isDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
    }
}
