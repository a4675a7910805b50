/*
 * Serializable model record of id, name, position, rotation, size, model type, an extra type
 * string and an owner int.
 */
using UnityEngine;
using System;

[Serializable]
public class ModelInfo
{
	public int id;
	public string name;
	public Vector3 pos;
	public Quaternion rotation;
	public Vector3 size;
	public ModelType modelType;//模型类型
	public string modelTypeExtend;//模型类型附件
	public int ascription; //模型从属

}
