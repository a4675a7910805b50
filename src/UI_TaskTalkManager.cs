/*
 * Plays an NPC conversation line by line, with a portrait, text, an optional voice clip and
 * buttons to go on or hear a line again. Init stores one or two lists of lines and starts the
 * ViewTalk coroutine, which the buttons steer only through the isCanNext and isRepeat flags. When
 * a second list is given, the first list is shown without a mask fade. After it ends, the
 * coroutine moves the second list into place, sets isEnd and starts itself again. The closing pass
 * then fades to black, updates the current NPC's task and destroys its item object. Close calls
 * AudioManager.StopAudio, resets the Global flags and, after a closing pass, calls NPCManager's
 * EndCheck.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UI_TaskTalkManager : MonoBehaviour {

	public Image imageParent;

	public Image imageRoleLeft;
	public Image imageRoleRight;
	public Button buttonLeft;
	public Button buttonRight;

	public Button buttonNext;

	public GameObject buttonObj;

	public Text text_Name;
	public Text text_Content;


	public Image imageMask;

	List<SzNPCTaskTalk> listTalks;

	List<SzNPCTaskTalk> listTalks2;

	Dictionary<int, AudioClip> dicNPCTalks;

	public float waitNext = 2f;

	bool isEnd;
	bool isRepeat;
	bool isWait;

	Color defaultColor;

	bool isCanNext = false;

	float colorSpeed = 3;

	void Awake() {
		imageParent = GetComponent<Image> ();
		defaultColor = imageParent.color;
		buttonLeft.onClick.AddListener (RepeatTalk);
		buttonRight.onClick.AddListener (RepeatTalk);

		buttonNext.onClick.AddListener (NextTalk);
	}

	public void Init(List<SzNPCTaskTalk> listTalks, bool isWait, Dictionary<int, AudioClip> dicNPCTalks) {
		this.isWait = isWait;
		this.dicNPCTalks = dicNPCTalks;
		isEnd = false;
		this.listTalks = listTalks;

		gameObject.SetActive (true);
		UI_TreasureManager.instance.HideButton (true);
		StartCoroutine (ViewTalk ());
	}

	public void Init(List<SzNPCTaskTalk> listTalks, List<SzNPCTaskTalk> listTalks2, bool isWait) {
		this.isWait = isWait;
		isEnd = false;
		this.listTalks = listTalks;
		this.listTalks2 = listTalks2;
		gameObject.SetActive (true);
		UI_TreasureManager.instance.HideButton (true);
		StartCoroutine (ViewTalk ());
	}

	IEnumerator ViewTalk() {

		imageRoleLeft.gameObject.SetActive (false);
		imageRoleRight.gameObject.SetActive (false);
		text_Name.text = string.Empty;
		text_Content.text = string.Empty;
		buttonObj.SetActive (false);
		buttonNext.gameObject.SetActive (false);

		// Only a one-list talk or the closing pass fades the mask. While raycastTarget is set, the
		// mask catches clicks until it is cleared below.
		if (listTalks2 == null) {

			imageMask.raycastTarget = true;
			imageMask.color = Color.clear;



			while (imageMask.color.a < 0.9f) {
				imageMask.color = Color.Lerp (imageMask.color, Color.black, colorSpeed * Time.deltaTime);
				yield return new WaitForEndOfFrame ();
			}
			imageMask.color = Color.black;

		
			// The task change and item removal happen while the screen is fully black.
			if (isEnd) {
				NPCManager.instance.currentNPC.ChangeTaskStatus ();
				Destroy (NPCManager.instance.currentItemObj);
			}
			yield return new WaitForSeconds (0.1f);

			while (imageMask.color.a > 0.1f) {
				imageMask.color = Color.Lerp (imageMask.color, Color.clear, colorSpeed * Time.deltaTime);
				yield return new WaitForEndOfFrame ();
			}
		}
		if (isEnd) {
			float time = 0;
			while (time < 0.5f) {
				time += Time.deltaTime;
				PlayerLDController.instance.IsMove (true);
				yield return new WaitForEndOfFrame ();
			}
			PlayerLDController.instance.IsMove (false);

			yield return new WaitForSeconds (1f);
		}

	

		imageParent.color = defaultColor;

		imageMask.color = Color.clear;
		imageMask.raycastTarget = false;
		buttonObj.SetActive (true);

		string imagePath = GlobalResourcesPath.GetTreasureImagePath ("NPC");

		float waitTime = 0;

		// An empty list skips the loop and goes straight to the second list or to Close.
		for (int i = 0; i < listTalks.Count; i++) {

			if (!isRepeat) {
				buttonNext.gameObject.SetActive (false);
				isCanNext = false;
			}
			// A hidden Next button means this line's short wait has not finished, so the timer
			// starts over. A replay of a line whose button was already shown keeps the timer and
			// skips the wait.
			if (!buttonNext.gameObject.activeSelf) {
				waitTime = 0;
			}

			isRepeat = false;
			switch (listTalks [i].talkRole) {
			case 100:
				// Roles 100 and 101 load a right-hand portrait from the NPC image folder, named by
				// role, N and emoji, so role 100 with emoji 2 loads 100N2. Every other role takes
				// the left portrait from NPCManager's head table with the same key.
				imageRoleRight.sprite = ResourcesManager.LoadSprite (imagePath, listTalks [i].talkRole.ToString()+"N" + listTalks[i].talkRoleEmoji);
				imageRoleLeft.gameObject.SetActive (false);
				imageRoleRight.gameObject.SetActive (true);
				break;
			case 101:
				imageRoleRight.sprite = ResourcesManager.LoadSprite (imagePath, listTalks [i].talkRole.ToString() + "N" + listTalks[i].talkRoleEmoji);
				imageRoleLeft.gameObject.SetActive (false);
				imageRoleRight.gameObject.SetActive (true);
				break;
			default:
				imageRoleLeft.sprite = NPCManager.instance.dicHeads [listTalks [i].talkRole.ToString() + "N" + listTalks[i].talkRoleEmoji];
				imageRoleLeft.gameObject.SetActive (true);
				imageRoleRight.gameObject.SetActive (false);
				break;
			}
			text_Content.text = listTalks [i].content;

			AudioClip talkClip = dicNPCTalks != null && dicNPCTalks.ContainsKey (listTalks [i].id) ? dicNPCTalks [listTalks [i].id] : null;


			// This replaces whatever waitNext held, so the Next button appears 0.1 s after each
			// new line.
			waitNext = 0.1f;
			AudioManager.PlayConflict (talkClip, false);

			while (waitTime < waitNext) {
				waitTime += Time.deltaTime;

				if (isRepeat) {
					break;
				}
				yield return new WaitForEndOfFrame ();
			}

			if (!isRepeat) {
				buttonNext.gameObject.SetActive (true);
			}
			while (!isCanNext && !isRepeat) {
				yield return new WaitForEndOfFrame ();
			}

			// Stepping i back makes the loop show and voice the same line again.
			if (isRepeat) {
				i--;
			}


		}

		if (listTalks2 != null) {

			imageRoleLeft.gameObject.SetActive (false);
			imageRoleRight.gameObject.SetActive (false);

			buttonObj.SetActive (false);
			buttonNext.gameObject.SetActive (false);
			imageParent.color = Color.clear;

			yield return new WaitForSeconds (1f);

			isEnd = true;

			listTalks = listTalks2;
			listTalks2 = null;
			// The new coroutine runs the closing pass, and this one ends here.
			StartCoroutine (ViewTalk ());

		} else {
			Close ();
		}
	}

	void Close() {

		AudioManager.StopAudio (true, true, true, true);

		Global.isOpenUI = false;

		Global.isCanRest = true;

		listTalks = null;
		listTalks2 = null;
		UI_TreasureManager.instance.HideButton (false);
		if (isEnd) {
			NPCManager.instance.EndCheck ();
		}

		gameObject.SetActive (false);
	}

	void NextTalk() {
		isCanNext = true;
	}

	void RepeatTalk() {
		isRepeat = true;
	}
}
