/*
 * Passes trigger contacts to the nearest UI_ShootBallManager above this object: HitCheck false for
 * Dragon, true for Ball.
 */
using UnityEngine;

public class UI_ShootArrowController : MonoBehaviour {

	private UI_ShootBallManager ui_Manager;

	void Awake ()
	{
		ui_Manager = GetComponentInParent<UI_ShootBallManager> ();
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.name.Equals ("Dragon"))
		{
			ui_Manager.HitCheck (false);
		}
		else if (other.name.Equals ("Ball"))
		{
			ui_Manager.HitCheck (true);
		}
	}
}
