/*
 * Shows a reward picture for an item id and plays its sound, marking the UI as open and resting as
 * blocked until closing resets both Global flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TaskRewardManager : MonoBehaviour {

	public static UI_TaskRewardManager instance;

	public Image imageReward;
	public Button buttonAudio;
	public Button buttonClose;

	int itemid;

	bool isFrist;

	void Awake() {
		instance = this;

		buttonClose.onClick.AddListener (Close);

		buttonAudio.onClick.AddListener (PlayAudio);

		gameObject.SetActive (false);
	}

	void Close(){

		Global.isOpenUI = false;
		Global.isCanRest = true;
		gameObject.SetActive (false);
	}

	void PlayAudio() {
		// Only Init sets isFrist, so the item-found sound precedes the item clip on the first play
		// only. Later audio-button presses play just the item clip.
		if (isFrist) {
			isFrist = false;
			AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.ItemFindSound, false, true);
		}
		AudioManager.PlayWaitOrder (GlobalResourcesPath.GetCommonAudioPath("Item"), itemid.ToString(), false, true);
	}

	public void Init(int itemid){
		isFrist = true;
		AudioManager.Play (Global.GlobalFolder, Global.WinSound);
		this.itemid = itemid;
		Global.isOpenUI = true;
		Global.isCanRest = false;
		string path = string.Empty;

		path = GlobalResourcesPath.GetCommonImagePath ("Item");

		// The sprite and the clip are both named by the id, so item 7 loads picture 7 and sound 7.
		imageReward.sprite = ResourcesManager.LoadSprite (path, itemid.ToString ());

		PlayAudio ();

		gameObject.SetActive (true);
	}
}
