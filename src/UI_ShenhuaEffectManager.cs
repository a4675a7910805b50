/*
 * Runs the fades of a full-screen overlay for the myth plot scene. Show covers the screen in black
 * with the parent image, moves the two player characters to the plot point held by the scene's
 * ShenhuaController, uncovers the screen, walks one character for half a second and covers it
 * again. It then fades the child image from black to the end picture. RePlay does only that final
 * fade, and Reback clears the child image and hides the object. Both coroutines set
 * Global.isEndPlot and ask UI_TreasureManager to show plot content 2 for the current scene before
 * the picture appears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UI_ShenhuaEffectManager : MonoBehaviour {

	Image imageEffect;

	Image imageParent;

	float speed = 5;


	/// <summary>
	/// The first child's Image draws above the parent's, so the parent serves as the full-screen
	/// cover and the child holds the picture.
	/// </summary>
	void Awake() {
		imageParent = GetComponent<Image> ();
		imageEffect = transform.GetChild (0).GetComponent<Image> ();
	}

	void Start(){
		imageParent.enabled = false;
	}

	public void Reback(){
		imageEffect.color = Color.clear;
		imageEffect.sprite = null;
		imageParent.enabled = false;
		gameObject.SetActive (false);
	}

	public IEnumerator RePlay(ShenhuaController temp){
		gameObject.SetActive (true);
		imageParent.enabled = true;
	
		while (imageEffect.color.a < 0.98f) {
			// Lerp closes speed × deltaTime of the remaining gap each frame. At 60 fps that is
			// about 8% per frame, so going from clear to 0.98 alpha takes roughly 45 frames, about
			// three quarters of a second.
			imageEffect.color = Color.Lerp (imageEffect.color, Color.black, speed * Time.deltaTime);
			yield return new WaitForEndOfFrame ();
		}


		Global.isEndPlot = true;
		UI_TreasureManager.instance.ShowPlotUI (ServiceShenhuaContent.GetShenhuaContentByID (TreasureManager.instance.sceneIndex, 2), temp.lookPostion);

		imageEffect.sprite = temp.spriteShenhuaEnd;

		// The black fades up to white, which shows the end picture.
		while (imageEffect.color.r < 0.98f) {
			imageEffect.color = Color.Lerp (imageEffect.color, Color.white, speed * Time.deltaTime);
			yield return new WaitForEndOfFrame ();
		}

		imageEffect.color = Color.white;
	}

	public IEnumerator Show(){
		imageEffect.color = Color.clear;
		imageParent.enabled = true;
		imageParent.color = Color.clear;
		while (imageParent.color.a < 0.98f) {
			imageParent.color = Color.Lerp (imageParent.color, Color.black, speed * Time.deltaTime);
			yield return new WaitForEndOfFrame ();
		}
		imageParent.color = Color.black;


		//设置主角至神话剧情点位置
		ShenhuaController temp = FindObjectOfType<ShenhuaController> ();
		PlayerLDController.instance.transform.position = temp.PlotPostion.position;
		PlayerLDController.instance.transform.LookAt (temp.lookPostion);
		PlayerXLController.instance.agent.enabled = false;
		// The second character is placed one unit lower on world z than the first.
		PlayerXLController.instance.transform.position = new Vector3(PlayerLDController.instance.transform.position.x, PlayerLDController.instance.transform.position.y, PlayerLDController.instance.transform.position.z - 1);



		// The cover is not snapped to clear afterwards, so about 2% alpha stays until the next
		// fade.
		while (imageParent.color.a > 0.02f) {
			imageParent.color = Color.Lerp (imageParent.color, Color.clear, speed * Time.deltaTime);
			yield return new WaitForEndOfFrame ();
		}

		yield return new WaitForSeconds (0.5f);

		float time = 0;
		while (time < 0.5f) {
			time += Time.deltaTime;
			PlayerLDController.instance.IsMove (true);
			yield return new WaitForEndOfFrame ();
		}
		PlayerLDController.instance.IsMove (false);

		yield return new WaitForSeconds (0.5f);


		while (imageParent.color.a < 0.98f) {
			imageParent.color = Color.Lerp (imageParent.color, Color.black, speed * Time.deltaTime);
			yield return new WaitForEndOfFrame ();
		}


		Global.isEndPlot = true;
		UI_TreasureManager.instance.ShowPlotUI (ServiceShenhuaContent.GetShenhuaContentByID (TreasureManager.instance.sceneIndex, 2), temp.lookPostion);

		imageEffect.sprite = temp.spriteShenhuaEnd;

		while (imageEffect.color.r < 0.98f) {
			imageEffect.color = Color.Lerp (imageEffect.color, Color.white, speed * Time.deltaTime);
			yield return new WaitForEndOfFrame ();
		}

		imageEffect.color = Color.white;
	}
}
