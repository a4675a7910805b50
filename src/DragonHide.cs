/*
 * Serializable record pairing an id and animation name with a position and a rotation.
 */
using UnityEngine;
using System;

[Serializable]
public class DragonHide  {
	public int id;
	public string animaName;
	public Vector3 pos;
	public Quaternion rotation;
}
