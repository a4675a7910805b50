/*
 * Shows a found item's picture in a panel that hides itself on start and when its close button is
 * pressed, while two rings spin in opposite directions. The picture comes from NPCManager's item
 * table by name or from the scene's ShenhuaController.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TaskItemManager : MonoBehaviour {

	public static UI_TaskItemManager instance;

	public Button buttonClose;

	public Image imageItem;

	public Transform transformRotation;
	public Transform transformRotation2;

	public int speed = 10;
	public int speed2 = 15;
	void Awake() {
		instance = this;
		buttonClose.onClick.AddListener (Close);

	}

	void Start() {
		Close ();
	}
	void Close() {
		gameObject.SetActive (false);
	}
	public void Init(string itemname) {

		AudioManager.Play (Global.GlobalFolder, Global.Win2Sound);
		imageItem.sprite = NPCManager.instance.dicItems[itemname];
		gameObject.SetActive (true);
	}

	public void Init() {
	
		imageItem.sprite = FindObjectOfType<ShenhuaController>().spriteShenhuaItem;
		gameObject.SetActive (true);
	}
	// Update is called once per frame
	void Update () {
		// Rotate takes Euler degrees, so the rings turn at speed and speed2 degrees per second.
		transformRotation.Rotate (speed * Vector3.forward * Time.deltaTime);
		transformRotation2.Rotate (speed2 * Vector3.back * Time.deltaTime);
	}
}
