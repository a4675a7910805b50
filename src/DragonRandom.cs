using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// A random or looping dragon animation group, with its bubble settings and its steps.
/// </summary>
[Serializable]
public class DragonRandom  {
	public int id;
	public string name;
	//随机动画的类型（随机或循环）
	public DragonRandomType randomtype;
	//气泡类型
	public BubbletType bubbletype;
	//气泡名称
	public BubbletUIType bubblename;
	/// <summary>
	/// 随机动画的具体信息集合
	/// </summary>
	/// <value>The list extend.</value>
	public List<DragonRandomExtend> list_extend;
}

/// <summary>
/// One step of a random animation; randomid links it to its parent DragonRandom.id.
/// </summary>
[Serializable]
public class DragonRandomExtend {
	public int id;
	//动画的父标签ID
	public int randomid;
	//游戏对象名字
	public string name;
	//是否需要移动
	public bool ismove;
	//x轴移动坐标
	public float posx;
	//y轴移动坐标
	public float posy;
	/// <summary>
	/// posx, posy and posz are used only when ismove is true.
	/// </summary>
	public float posz;
	//是否需要旋转
	public bool isrotation;
	//旋转参数
	public Quaternion rotation;
	//动画名称
	public string animaname;
	//动画时间
	public float duration;
	//音频名称
	public string landisoundname;
	//角度动画名称
	public string landianima;
}
