/*
 * Serializable start pose: position as three floats, rotation as four quaternion component floats,
 * plus an animation name and duration.
 */
using UnityEngine;
using System;
[Serializable]
public class DragonStart  {
	public int id;
	public string name;
	public float posx;
	public float posy;
	public float posz;
	public float rotationx;
	public float rotationy;
	public float rotationz;
	public float rotationw;
	public string animaname;
	public float duration;//动画时间
}
