/*
 * Lets the player drag a towel image onto the character in round two, and counts a drop over a
 * collider tagged Check as a success. BeginDrag arms it and shows a hint hand. Pressing starts
 * following the pointer, Update moves the image by the pointer's movement, and releasing raycasts
 * from the last pointer position. A hit reports to the manager and hides the towel; a miss leaves
 * it where it was dropped, ready to be grabbed again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_AnimalTowelController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	private Vector2 mousePos;

	public bool isDown;

	private UI_AnimalChenghuangManager ui_Manager;
	private bool isDone;
	private Vector2 lastPos;

	/// <summary>
	/// Canvas units per screen pixel on each axis, so one pixel of pointer movement moves the image
	/// by the matching canvas distance.
	/// </summary>
	private float offectX;
	private float offectY;
	private Ray ray;
	private RaycastHit hit;

	void Awake ()
	{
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
		if (!isDown || isDone) {
			return;
		}
		if (Input.GetMouseButton (0)) {
			// With more than one touch, the first touch is followed instead of the mouse position.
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
		// Starting from the press point makes the first frame's delta zero, so the towel does not
		// jump.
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
				AudioManager.Play (Global.GlobalFolder, Global.JagsawLockSound);
				AudioManager.Play (Global.GlobalFolder, Global.UnLockSound);
				// Raised before HandleGame so that CheckGame sees the new total; reaching 2 here
				// ends the game as won.
				ui_Manager.rightCount++;
				ui_Manager.HandleGame (true);
				gameObject.SetActive (false);
				AudioManager.Play (Global.GlobalFolder, Global.JiWinSound);
			}
		}
	}
}
