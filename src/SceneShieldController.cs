/*
 * When Global.isShield is set at start, hides the BulletButton child and disables this object's
 * BoxCollider.
 */
using UnityEngine;

public class SceneShieldController : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (Global.isShield)
        {
            transform.Find("BulletButton").gameObject.SetActive(false);
            transform.GetComponent<BoxCollider>().enabled = false;
        }
	}

}
