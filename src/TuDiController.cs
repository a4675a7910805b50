/*
 * Drives a wandering NPC on a NavMeshAgent. TreasureManager hides it in safe scenes or places it
 * through StartPoint. Update idles until the LD player first comes within 10 units, then picks a
 * random point near the player every 8 seconds. WaitView, started on that first meeting or by a
 * nearby click, stops the agent, faces the player, plays a random clip and resumes wandering.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

public class TuDiController : MonoBehaviour {

	public static TuDiController instance;

	private Animator anima;
	private NavMeshAgent agent;
	private int index;
	private List<AudioClip> list_Clips;

	void Awake(){
		instance = this;
		anima = GetComponent<Animator> ();
		agent = GetComponent<NavMeshAgent> ();
		string path = GlobalResourcesPath.GetTreasureAudioPath ("TudiRandom");
		list_Clips = ResourcesManager.LoadAudioList(path);
	}

	Quaternion rotaion;
	float _time;
	bool isStop;
	float _timeMax = 8;
	bool isFristIn=true;
	void Start(){
		// Starts at 4, so the first-meeting phase hides after about 12 more seconds (past 16).
		_time = _timeMax / 2;
	}

	/// <summary>
	/// The agent is turned off so the transform can jump directly, then turned on again at the new
	/// spot.
	/// </summary>
	public void StartPoint(Vector3 vec){
		agent.enabled = false;
		transform.position = vec;
		agent.enabled = true;
	}

	void Update(){
		if (Global.isOpenUI || Global.isOpenVerificationUI) {
			return;
		}

		if(isStop){
			return;
		}

		if (!agent.enabled) {
			return;
		}

		if (isFristIn) {
			_time += Time.deltaTime;
			if(_time>_timeMax*2){
				isFristIn=false;
				anima.SetBool("isHideIdel",true);
			}
			if (Vector3.Distance (PlayerLDController.instance.transform.position, transform.position) < 10) {
				isFristIn=false;
				StartCoroutine(WaitView(true));
				// Setting 8 makes the first wander start on the first frame after WaitView ends,
				// because isStop blocks Update until then.
				_time=_timeMax;
			} 
		} else {
			_time += Time.deltaTime;
			if (_time > _timeMax) {
				_time = 0;
				agent.enabled = true;
				agent.isStopped = false;
				agent.SetDestination(new Vector3(PlayerLDController.instance.transform.position.x + Random.Range(-15, 15), transform.position.y, PlayerLDController.instance.transform.position.z+ Random.Range(-15, 15)));
			}
		}
	}

	void OnMouseDown(){
		if (Global.isOpenUI || Global.isOpenVerificationUI) {
			return;
		}

		// index is nonzero while WaitView runs, so clicks cannot start an overlapping greeting.
		if (Vector3.Distance (PlayerLDController.instance.transform.position, transform.position) < 8 && index == 0) {
			StartCoroutine(WaitView(false));
		}
	}

	IEnumerator WaitView(bool isFrist){

		isStop = true;

		if (!isFrist) {
			_time = _timeMax/2;
		}
		agent.isStopped = true;
		agent.enabled = false;
		index++;
		anima.SetBool ("isView", true); 
		if (!isFrist) {
			AudioManager.Play(Global.GlobalFolder,Global.TudiViewSound);
		}
		transform.LookAt(PlayerLDController.instance.transform.position);
		yield return new WaitForEndOfFrame ();
		transform.LookAt(PlayerLDController.instance.transform.position);
		if (!isFrist) {
			yield return new WaitForSeconds (3);
		}
		anima.SetBool ("isTalk", true);
		AudioClip clip=list_Clips[Random.Range(0,list_Clips.Count)];
		AudioManager.PlayConflict (clip,false);
		yield return new WaitForSeconds (clip.length+0.2f);
		anima.SetBool ("isHide", true); 
		yield return new WaitForSeconds (1f);
		anima.SetBool ("isHide", false);
		anima.SetBool ("isTalk", false);
		anima.SetBool ("isView", false);
		anima.SetBool ("isHideIdel", true);
		index = 0;
		isStop = false;
		agent.enabled = true;
		agent.isStopped = false;
	}
}
