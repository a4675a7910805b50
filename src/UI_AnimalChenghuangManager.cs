/*
 * Runs a two-round word-picking game around an animated character. Each round deals four word
 * boxes, and the player picks the one holding a randomly chosen target word and then drags a tool
 * onto the character. Init switches the shared canvas and camera into a perspective, camera-space
 * setup raised 300 units, and Done reverses that shift, so the two must be called in pairs. Boxes
 * and tool drops report back through HandleGame, which updates the shared rightCount and
 * errorCount, plays feedback and sends boxes back down. When four boxes have returned, NextGame
 * redeals. Two successes win and two errors lose, each ending in a timed coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_AnimalChenghuangManager : MonoBehaviour
{
	/// <summary>
	/// Parents whose first four children are the round-one and round-two boxes; Awake reads them by
	/// child index, so each needs at least four children carrying the box component.
	/// </summary>
	public GameObject obj_Box1s;
	public GameObject obj_Box2s;
	public UI_ChenghuangBox1[] ui_Box1s;
	public UI_ChenghuangBox2[] ui_Box2s;

	public Button buttonHint;
	public Text textHintPinyin;
	public Text textHintWord;

	[HideInInspector]
	public UI_AnimalWaterController ui_Water;
	[HideInInspector]
	public UI_AnimalTowelController ui_Towel;

	public Animator anima;
	public GameObject objFire;
	public SkinnedMeshRenderer HurtMesh;
	private Color colorDefault;
	private Material materialDefault;
	public Material materialTowel;
	/// <summary>
	/// Successful tool drops. The water and towel controllers raise it before they call HandleGame,
	/// and reaching 2 ends the game as won.
	/// </summary>
	public int rightCount;
	/// <summary>
	/// Wrong box picks across both rounds, raised inside CloseAnima; reaching 2 ends the game as
	/// lost.
	/// </summary>
	private int errorCount;
	private Word word;
	private Word[] words;
	private Canvas canvas;
	[HideInInspector]
	public Camera uiCamera;
	private ChenghuangController chenghuang;
	/// <summary>
	/// Round number. 1 uses the round-one boxes and the fire effect, and any other value uses the
	/// round-two boxes and the red tint; the water controller raises it after its drop succeeds.
	/// </summary>
	public int index = 1;

	void Awake ()
	{
		buttonHint.onClick.AddListener (Hint);

		ui_Box1s = new UI_ChenghuangBox1[4];
		ui_Box2s = new UI_ChenghuangBox2[4];
		for (int i = 0; i < 4; i++) {
			ui_Box1s [i] = obj_Box1s.transform.GetChild (i).GetComponent<UI_ChenghuangBox1> ();
			ui_Box2s [i] = obj_Box2s.transform.GetChild (i).GetComponent<UI_ChenghuangBox2> ();
		}
		// Kept so Init can undo the red tint and the towel material left by an earlier game.
		materialDefault = HurtMesh.material;
		colorDefault = HurtMesh.material.color;

	}

	void Start ()
	{
		uiCamera = UI_TreasureManager.instance.uiCamera;
		canvas = UI_TreasureManager.instance.GetComponent<Canvas> ();
		ui_Water.gameObject.SetActive (false);
		ui_Towel.gameObject.SetActive (false);
	}

	void Hint ()
	{
		AudioManager.Play (Global.GlobalFolder, Global.ClickSound);
		AudioManager.Play (TreasureManager.instance.GetClip (word.sort));
	}


	public void Init (ChenghuangController chenghuang, Word[] words)
	{
		UI_TreasureManager.instance.starsTransform.SetActive (false);
		// Init can run before this object's own Start, for example while it is still inactive, so
		// the references Start fills are fetched here when missing.
		if (canvas == null) {
			Start ();
		}
		uiCamera.orthographic = false;
		canvas.renderMode = RenderMode.ScreenSpaceCamera;
		// Canvas and camera are raised by the same 300 units, keeping their relative placement;
		// Done lowers both by the same amount.
		canvas.transform.position = new Vector3 (canvas.transform.position.x, canvas.transform.position.y + 300, canvas.transform.position.z);
		uiCamera.transform.position = new Vector3 (uiCamera.transform.position.x, uiCamera.transform.position.y + 300, uiCamera.transform.position.z);
		this.chenghuang = chenghuang;
		this.words = words;
		rightCount = 0;
		errorCount = 0;
		index = 1;
		HurtMesh.gameObject.SetActive (true);
		HurtMesh.material = materialDefault;
		HurtMesh.material.color = colorDefault;
		anima.gameObject.SetActive (true);
		// Target word, drawn from the whole array; boxes are compared against this exact entry to
		// decide which one is correct.
		word = words [Random.Range (0, words.Length)];
		textHintPinyin.text = word.pinyin;
		textHintWord.text = word.word;
		objFire.transform.localScale = Vector3.one * 3;
		objFire.SetActive (true);
		anima.SetBool ("isFire", true);
		anima.SetBool ("isWin", false);
		anima.SetBool ("isRight", false);
		anima.SetBool ("isError", false);
		anima.SetBool ("isLose", false);
		obj_Box1s.SetActive(true);
		obj_Box2s.SetActive(false);
		gameObject.SetActive (true);

		RandomWordSort ();

	}

	private void RandomWordSort ()
	{
		//第一次发声
		AudioManager.PlayWaitOrder (Global.GlobalFolder, Global.TwoSound, false, true);
		AudioManager.PlayWaitOrder (TreasureManager.instance.GetClip (word.sort), false, true);

		// Each value returned is used directly as an index into words, so words must be long
		// enough for every value.
		List<int> ranNumbers = Global.GetRandomList (4);
		if (index == 1) {
			for (int i = 0; i < 4; i++) {
				// A box is correct when its entry is the target itself; if the target is not among
				// the four dealt entries, no box is correct in this deal.
				ui_Box1s [i].Init (this, words [ranNumbers [i]], words [ranNumbers [i]] == word);
			}
		} else {
			// Groups swap only on the first round-two deal; later redeals in round two leave the
			// groups as they are.
			if(obj_Box1s.activeSelf){
				obj_Box1s.SetActive(false);
				obj_Box2s.SetActive(true);
			}
			for (int i = 0; i < 4; i++) {
				ui_Box2s [i].Init (this, words [ranNumbers [i]], words [ranNumbers [i]] == word);
			}
		}
	
	
	}

	public void HandleGame (bool isRight)
	{
		// CloseAnima runs synchronously up to its first yield, so a wrong answer has already
		// raised errorCount when CheckGame reads it below.
		StartCoroutine (CloseAnima (isRight));

		if (CheckGame ()) {
			return;
		}

		if (index == 1) {
			// In round one the first error grows the fire from scale 3 to 5, and the first
			// successful drop (rightCount 1) puts it out.
			if (!isRight && errorCount == 1) {
				objFire.transform.localScale = Vector3.one * 5;
			} else if (rightCount == 1) {
				objFire.gameObject.SetActive (false);
				anima.SetBool ("isFire", false);
			}
			
			for (int i = 0; i < 4; i++) {
				// After a right answer the correct box stays up and only the other three go down.
				// After a wrong answer all four go down, which brings the box counter to four and
				// triggers a redeal.
				if (ui_Box1s [i].isReally && isRight) {
					continue;
				}
				StartCoroutine (ui_Box1s [i].MoveDown ());
			}
		} else {
			if (errorCount == 1) {
				HurtMesh.material.color = Color.red;
			} 
			for (int i = 0; i < 4; i++) {
				if (ui_Box2s [i].isReally && isRight) {
					continue;
				}
				StartCoroutine (ui_Box2s [i].MoveDown ());
			}
		}
	}

	/// <summary>
	/// Waits 0.5 s before raising the right flag or 0.8 s before raising the error flag, then
	/// clears both flags 2 s later.
	/// </summary>
	IEnumerator CloseAnima (bool isRight)
	{
		if (isRight) {
			yield return new WaitForSeconds (0.5f);
			anima.SetBool ("isError", false);
			anima.SetBool ("isRight", true);
		} else {
			errorCount++;
			yield return new WaitForSeconds (0.8f);
			anima.SetBool ("isRight", false);
			anima.SetBool ("isError", true);
		}
		yield return new WaitForSeconds (2);
		anima.SetBool ("isRight", false);
		anima.SetBool ("isError", false);
	}

	private bool CheckGame ()
	{
		// Win is checked before loss, so the win branch is taken if both counters have reached 2.
		if (rightCount == 2) {
			AudioManager.Play (Global.GlobalFolder, Global.StoneRightSound);
			anima.SetBool ("isRight", false);
			anima.SetBool ("isError", false);
			anima.SetBool ("isWin", true);
			HurtMesh.material = materialTowel;
			StartCoroutine (EndRightGame ());
			return true;
		} else if (errorCount == 2) {
			StartCoroutine (EndFailGame ());
			return true;
		}
		return false;

	}

	/// <summary>
	/// Shows stars for 1.5 s and waits 2.6 s more. It then hides the character, opens the win panel
	/// for the target word and reports status 2 to the controller.
	/// </summary>
	IEnumerator EndRightGame ()
	{
		UI_TreasureManager.instance.starsTransform.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		UI_TreasureManager.instance.starsTransform.SetActive (false);
		yield return new WaitForSeconds (2.6f);
		anima.SetBool ("isWin", false);
		anima.gameObject.SetActive (false);
		UI_GameWin.instance.Init (word, this);
		AudioManager.Play (Global.GlobalFolder, Global.WinSound);
		chenghuang.ChangeStatus (2);
	}

	/// <summary>
	/// Starts the lose animation after 0.6 s and plays the fail sound 1 s later. After another
	/// second it hides the character, opens the lose panel and reports status 3.
	/// </summary>
	IEnumerator EndFailGame ()
	{
		yield return new WaitForSeconds (0.6f);
		anima.SetBool ("isRight", false);
		anima.SetBool ("isError", false);
		anima.SetBool ("isLose", true);
		yield return new WaitForSeconds (1);
		AudioManager.Play (Global.GlobalFolder, Global.AnimalFailSound);
		yield return new WaitForSeconds (1);
		anima.SetBool ("isLose", false);
		anima.gameObject.SetActive (false);
		UI_GameLose.instance.Init (word, this);
		AudioManager.Play (Global.GlobalFolder, Global.LoseSound);
		chenghuang.ChangeStatus (3);

	}

	/// <summary>
	/// Called by a box when the fourth box of its group has returned. It redeals using the current
	/// index, so a success in round one leads to round-two boxes.
	/// </summary>
	public void NextGame ()
	{
		anima.SetBool ("isRight", false);
		anima.SetBool ("isError", false);
		RandomWordSort ();
	}

	/// <summary>
	/// Reverses Init: each call lowers the canvas and camera by 300 units and restores the overlay
	/// render mode.
	/// </summary>
	public void Done ()
	{
		canvas.transform.position = new Vector3 (canvas.transform.position.x, canvas.transform.position.y - 300, canvas.transform.position.z);
		uiCamera.transform.position = new Vector3 (uiCamera.transform.position.x, uiCamera.transform.position.y - 300, uiCamera.transform.position.z);
		canvas.renderMode = RenderMode.ScreenSpaceOverlay;
		gameObject.SetActive (false);
	}
}
