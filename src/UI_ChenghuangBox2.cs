using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Implements one of the four round-two word boxes, matching the round-one box except that a
/// correct pick starts the towel drag. Init resets text, sprite and position and starts MoveUp,
/// which makes the box clickable only after it has risen and waited a second. Check reports each
/// answer to the manager, and MoveDown brings the box back and counts arrivals. The fourth arrival
/// asks the manager to redeal.
/// </summary>
public class UI_ChenghuangBox2: MonoBehaviour
{
	public Button buttonCheck;
	public Text textWord;
	public Image imageBox;

	public Sprite spriteOpenBox;
	private Sprite spriteDefaultBox;

	public bool isReally;
	private bool isClick;
	private Vector2 startPos;
	private UI_AnimalChenghuangManager ui_Manager;

	/// <summary>
	/// One total shared by every round-two box; Init and Check set it back to 0.
	/// </summary>
	private static int downCount;
	private Word word;
	private float speed=3;
	void Awake ()
	{
		buttonCheck = GetComponentInChildren<Button> ();
		textWord = GetComponentInChildren<Text> ();
		imageBox = transform.GetChild (0).GetChild (0).GetComponent<Image> ();
		buttonCheck.onClick.AddListener (Check);
		spriteDefaultBox = imageBox.sprite;
		// Zero marks an unknown resting position until the first MoveUp stores it.
		startPos = Vector2.zero;
		buttonCheck.enabled = false;

	}


	void Check ()
	{
		if (Input.touchCount > 1 || isClick) {
			return;
		}
		// Cleared before boxes are sent down, so arrivals for this answer count from zero.
		downCount = 0;
		AudioManager.Play (Global.GlobalFolder, Global.AnimalClick);
		isClick = true;
		buttonCheck.enabled = false;
		AudioManager.PlayWaitOrder (TreasureManager.instance.GetClip (word.sort), false, true);
		if (isReally) {
			AudioManager.PlayWaitOrder (Global.GlobalFolder, Global.AnimalRightSound, false, true);
			textWord.text = string.Empty;
			imageBox.sprite = spriteOpenBox;
			Transform trans = ui_Manager.ui_Towel.transform.parent;
			// Places the towel 30 pixels right of the pointer and 120 above this box, in screen
			// coordinates.
			ui_Manager.ui_Towel.transform.position = new Vector3 (Input.mousePosition.x+30, transform.position.y+120, 0);
			ui_Manager.ui_Towel.BeginDrag (ui_Manager);
		} else {
			AudioManager.PlayWaitOrder (Global.GlobalFolder, Global.AnimalErrorSound, false, true);
		}
		ui_Manager.HandleGame (isReally);
	}

	public IEnumerator MoveDown ()
	{
		buttonCheck.enabled = false;
		yield return new WaitForEndOfFrame ();
		while (Vector2.Distance (buttonCheck.transform.localPosition, startPos) > 5) {
			// Closes speed × deltaTime of the gap each frame and stops within 5 units of startPos;
			// for example, about 73 frames at 60 fps from 210 units away.
			buttonCheck.transform.localPosition = Vector2.Lerp (buttonCheck.transform.localPosition, startPos, speed * Time.deltaTime);
			yield return new WaitForEndOfFrame ();
		}
		downCount++;
		// With a wrong pick all four boxes return and the last arrival redeals; with a right pick
		// only three return.
		if (downCount == 4) {
			ui_Manager.NextGame ();
		}
	}

	public IEnumerator MoveUp ()
	{
		yield return new WaitForSeconds (0.1f);
		if (startPos == Vector2.zero) {
			startPos = buttonCheck.transform.localPosition;
		}
		// Rises 210 units from the current spot, which Init has reset to startPos after the first
		// deal.
		Vector2 vec = new Vector2 (buttonCheck.transform.localPosition.x, buttonCheck.transform.localPosition.y + 210);
		while (Vector2.Distance (buttonCheck.transform.localPosition, vec) > 5) {
			buttonCheck.transform.localPosition = Vector2.Lerp (buttonCheck.transform.localPosition, vec, speed * Time.deltaTime);
			yield return new WaitForEndOfFrame ();
		}
		yield return new WaitForSeconds (1f);
		buttonCheck.enabled = true;
	}



	public void Init (UI_AnimalChenghuangManager ui_Manager, Word word, bool isReally)
	{
		this.word = word;
		// Snaps back to the recorded resting spot so each deal rises the same distance.
		if (startPos != Vector2.zero) {
			buttonCheck.transform.localPosition = startPos;
		}
		this.ui_Manager = ui_Manager;
		this.isReally = isReally;
		isClick = false;
		textWord.text = word.word;
		downCount = 0;
		imageBox.sprite = spriteDefaultBox;

		buttonCheck.enabled = false;
		StartCoroutine (MoveUp ());
	}
}
