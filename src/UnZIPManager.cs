/*
 * Component that only registers itself as the static instance during Awake.
 */
using UnityEngine;

public class UnZIPManager : MonoBehaviour {
	public static UnZIPManager instance;
	void Awake(){
		instance = this;
	}

}
