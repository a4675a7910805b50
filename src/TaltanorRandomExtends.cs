using UnityEngine;

/// <summary>
/// One step of a Taltanor random action; pos and quaternion are used only when their flags are set.
/// </summary>
public class TaltanorRandomExtends {

	public int id;
	public int randomid;
	public string desc;
	public bool isMove;
	public Vector3 pos;
	public bool isRotation;
	public Quaternion quaternion;
	public string animaName;
	public float duration;

}
