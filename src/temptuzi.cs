/*
 * Walks this object through the children of transformPoints in order at 20 units per second with
 * its run animation on, and sets isClick on the animator when it reaches the last point.
 */
using UnityEngine;

public class temptuzi : MonoBehaviour
{
	public Animator anima;
	public Transform transformPoints;
	private int index;
	private int speed = 20;

	void Start ()
	{
		anima.SetBool ("isRun", true);
	}

	void Update ()
	{
		if (index >= transformPoints.childCount) {
			return;
		}

		transform.position = Vector3.MoveTowards (transform.position, transformPoints.GetChild (index).transform.position, speed * Time.deltaTime);
		// Coming within 0.1 units advances to the next point; after the last point, the check at
		// the top stops all movement.
		if (Vector3.Distance (transform.position, transformPoints.GetChild (index).transform.position) < 0.1f) {
			index++;
			if (index == transformPoints.childCount) {
				anima.SetBool ("isClick", true);
			} 
		} 
	}
}
