/*
 * Runs a draggable hammer. BeginDrag resets its state and sets the manager, which Update and
 * OnPointerUp use, so it must run before any pointer input. OnPointerDown and Update drag the
 * hammer inside the canvas. Releasing it over a collider tagged "Check" locks it above the animal.
 * Each later click on that collider starts a swing: zaIndex goes 3→1→2→3 while the child turns
 * toward xuliRotation and then zaRotation, and ZaEnd counts each finished swing. After the third
 * swing, Next waits 0.8 s, starts the animal's escape, hides the hammer and moves the manager to
 * the next game.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_AnimalHammerController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IEventSystemHandler
{
	private Vector2 mousePos;

	public bool isDown;

	private UI_AnimalJiGameManager ui_Manager;

	/// <summary>
	/// The first target of a swing. It tilts on z the opposite way from zaRotation.
	/// </summary>
	private Quaternion xuliRotation = new Quaternion(0f, 0f, -0.2f, 1f);

	private Quaternion zaRotation = new Quaternion(0f, 0f, 0.3f, 1f);

	private float xuliSpeed = 10f;

	private float zaSpeed = 20f;

	private bool isLock;

	/// <summary>
	/// The swing phase. 3 is idle and ready for a click, 1 turns toward xuliRotation, and 2 turns
	/// toward zaRotation.
	/// </summary>
	private int zaIndex = 3;

	private bool isDone;

	private int zaCount;

	private Quaternion startRotation;

	private Transform child;

	private Vector2 lastPos;

	private float offectX;

	private float offectY;

	/// <summary>
	/// Works out offectX and offectY, which turn screen-pixel deltas into canvas units. For
	/// example, a canvas 1920 wide on a 960-pixel screen gives offectX = 2.
	/// </summary>
	private void Awake()
	{
		child = base.transform.GetChild(0);
		startRotation = Quaternion.identity;
		offectX = Global.canvasSize.x / (float)Global.ScreenWidth;
		offectY = Global.canvasSize.y / (float)Global.ScreenHeight;
	}

	/***
		 * 砸锤游戏初始化
		 * 
		 * @param ui_Manager 砸锤控制器引用
		 */
	public void BeginDrag(UI_AnimalJiGameManager ui_Manager)
	{
		isLock = false;
		isDone = false;
		zaCount = 0;
		zaIndex = 3;
		this.ui_Manager = ui_Manager;
		// Shows the hint hand from the hammer toward the animal's screen position.
		UI_HintHandController.instance.Show(base.transform.position, ui_Manager.uiCamera.WorldToScreenPoint(ui_Manager.animaHundun.transform.position), false, false, true);
	}

	/***
		 * 砸锤游戏控制
		 */
	private void Update()
	{
		if (isDone)
		{
			return;
		}
		if (isLock)
		{
			// A new swing starts only while idle and only if fewer than three hits have landed.
			if (zaIndex == 3 && zaCount < 3 && Input.GetMouseButtonDown(0))
			{
				Ray ray = ui_Manager.uiCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hitInfo;
				if (Physics.Raycast(ray, out hitInfo) && hitInfo.collider.tag.Equals("Check"))
				{
					Za();
				}
			}
			if (zaIndex == 1)
			{
				// A Lerp with t = speed × deltaTime eases toward the target. The phase advances
				// once the Euler angles are within 1 degree.
				child.rotation = Quaternion.Lerp(child.rotation, xuliRotation, xuliSpeed * Time.deltaTime);
				if (Vector3.Distance(child.rotation.eulerAngles, xuliRotation.eulerAngles) < 1f)
				{
					zaIndex = 2;
				}
			}
			else if (zaIndex == 2)
			{
				child.rotation = Quaternion.Lerp(child.rotation, zaRotation, zaSpeed * Time.deltaTime);
				if (Vector3.Distance(child.rotation.eulerAngles, zaRotation.eulerAngles) < 1f)
				{
					zaIndex = 3;
					string treasureAudioPath = GlobalResourcesPath.GetTreasureAudioPath("Hundun");
					AudioManager.Play(treasureAudioPath, Global.HundunHitSound);
					ZaEnd();
				}
			}
			return;
		}
		// Dragging happens only after OnPointerDown has set isDown and while the button is still
		// held.
		if (!isDown || !Input.GetMouseButton(0))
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
		if (!(lastPos == mousePos))
		{
			Vector2 vector = mousePos - lastPos;
			// The move is applied only if the new position stays at least 50 units inside every
			// canvas edge. For a width of 1080 the x limit is ±490. A rejected move leaves lastPos
			// unchanged, so the next delta is measured from the older point.
			if (!(base.transform.localPosition.x + vector.x * offectX > Global.canvasSize.x / 2f - 50f) && !(base.transform.localPosition.x + vector.x * offectX < 0f - (Global.canvasSize.x / 2f - 50f)) && !(base.transform.localPosition.y + vector.y * offectY > Global.canvasSize.y / 2f - 50f) && !(base.transform.localPosition.y + vector.y * offectY < 0f - (Global.canvasSize.y / 2f - 50f)))
			{
				base.transform.localPosition = new Vector3(base.transform.localPosition.x + vector.x * offectX, base.transform.localPosition.y + vector.y * offectY);
				lastPos = mousePos;
			}
		}
	}

	/***
		 * 砸一次
		 */
	private void ZaEnd()
	{
		// Three calls to this method end the round.
		zaCount++;
		AudioManager.Play(Global.GlobalFolder, Global.DamageSound);
		ui_Manager.animaHundun.SetBool("isPound", true);
		if (zaCount >= 3)
		{
			StartCoroutine(Next());
		}
	}

	private IEnumerator Next()
	{
		yield return new WaitForSeconds(0.8f);
		ui_Manager.animaHundun.SetBool("isEscape", true);
		ui_Manager.animaHundun.transform.Rotate(0f, 200f, 0f);
		AudioManager.Play(Global.GlobalFolder, Global.CrySound);
		ui_Manager.StartCoroutine(ui_Manager.HundunRun());
		base.gameObject.SetActive(false);
		AudioManager.PlayWaitOrder(string.Empty, string.Empty, true, true);
		// The manager's index and rightCount are raised before NextGame runs.
		ui_Manager.index++;
		ui_Manager.rightCount++;
		ui_Manager.NextGame();
	}

	/***
		 * 松开鼠标
		 * 
		 * @param eventData 触摸数据
		 */
	public void OnPointerUp(PointerEventData eventData)
	{
		// Ray-casts from the last pointer position saved by OnPointerDown or Update, not from
		// eventData.
		if (!isLock)
		{
			isDown = false;
			Ray ray = ui_Manager.uiCamera.ScreenPointToRay(mousePos);
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo) && hitInfo.collider.tag.Equals("Check"))
			{
				isLock = true;
				AudioManager.Play(Global.GlobalFolder, Global.JagsawLockSound);
				AudioManager.Play(Global.GlobalFolder, Global.AnimalOneRightSound);
				// Snaps the hammer 450 units above the animal's parent and keeps its own z.
				base.transform.localPosition = new Vector3(ui_Manager.animaHundun.transform.parent.localPosition.x, ui_Manager.animaHundun.transform.parent.localPosition.y + 450f, base.transform.localPosition.z);
			}
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (!isLock)
		{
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

	/// <summary>
	/// Puts the child back at identity and starts phase 1, but only from idle.
	/// </summary>
	private void Za()
	{
		if (zaIndex == 3)
		{
			child.rotation = startRotation;
			zaIndex = 1;
		}
	}
}
