/*
 * Lets the player drag a water image onto the character in round one. A drop over a collider
 * tagged Check counts as a success and moves the game to round two. Pressing starts following the
 * pointer, Update shifts the image by each pointer delta scaled to canvas units, and releasing
 * raycasts through the UI camera from the last pointer position. A miss leaves the image where it
 * was dropped so it can be dragged again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_AnimalWaterController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	
	private Vector2 mousePos;

	public bool isDown;

	private UI_AnimalChenghuangManager ui_Manager;
	private bool isDone;
	private Vector2 lastPos;

	private float offectX;
	private float offectY;
	private Ray ray;
	private RaycastHit hit;

	void Awake ()
	{
		// Canvas units per screen pixel, used to turn pointer deltas into local movement.
		offectX = Global.canvasSize.x / Global.ScreenWidth;
		offectY = Global.canvasSize.y / Global.ScreenHeight;
	}

	public void BeginDrag (UI_AnimalChenghuangManager ui_Manager)
	{
		isDone = false;
		this.ui_Manager = ui_Manager;
		UI_HintHandController.instance.Show (transform.position, ui_Manager.uiCamera.WorldToScreenPoint(ui_Manager.HurtMesh.transform.position), false, false, true);
		gameObject.SetActive (true);
	}


	void Update ()
	{
		if (!isDown||isDone) {
			return;
		}
		if (Input.GetMouseButton (0)) {
			if (Input.touchCount > 1) {
				mousePos = Input.GetTouch (0).position;
			} else {
				mousePos = Input.mousePosition;
			}
			if (lastPos == mousePos) {
				return;
			}
			var offectTemp = mousePos - lastPos;
			transform.localPosition = new Vector3 (transform.localPosition.x + offectTemp.x * offectX, transform.localPosition.y + offectTemp.y * offectY);
			lastPos = mousePos;
		}
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		if (isDone) {
			return;
		}
		if (Input.touchCount > 1) {
			mousePos = Input.GetTouch (0).position;
		} else {
			mousePos = Input.mousePosition;
		}
		// Starting from the press point keeps the first delta at zero.
		lastPos = mousePos;
		UI_HintHandController.instance.Close();
		AudioManager.Play (Global.GlobalFolder, Global.AnimalClick);
		isDown = true;
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		if (isDone) {
			return;
		}
		isDown = false;

		ray = ui_Manager.uiCamera.ScreenPointToRay (mousePos);
		if (Physics.Raycast (ray, out hit)) {
			if (hit.collider.tag.Equals ("Check")) {
				isDone = true;
				AudioManager.Play (Global.GlobalFolder, Global.AnimalCHPoshuiSound);
				// Raised before HandleGame so the manager sees rightCount 1 and puts the fire out.
				ui_Manager.rightCount++;
				ui_Manager.HandleGame (true);
				// Raised after HandleGame so that call still treats this as round one. The boxes'
				// redeal, which runs at the end of a later frame, then deals round-two boxes.
				ui_Manager.index++;
				gameObject.SetActive (false);
				AudioManager.Play (Global.GlobalFolder, Global.JiWinSound);
			}
		}
	}
}
