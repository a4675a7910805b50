using UnityEngine;
using System;

/// <summary>
/// One animation step: the object to animate, its clip and voice, and an optional parent object.
/// </summary>
[Serializable]
public class StoryItem
{
	private string gameObject;
	private string animationName;
	private string voiceName;
	private bool hasParent;
	private string parGameObject;

	/// <summary>
	/// 模型路径
	/// </summary>
	/// <value>The game object.</value>
	public string GameObject {
		get { return gameObject; }
		set { gameObject = value; }
	}

	/// <summary>
	/// 动画资源名称
	/// </summary>
	/// <value>The name of the animation.</value>
	public string AnimationName {
		get { return animationName; }
		set { animationName = value; }
	}

	/// <summary>
	/// 动画配音资源名称
	/// </summary>
	/// <value>The name of the voice.</value>
	public string VoiceName {
		get { return voiceName; }
		set { voiceName = value; }
	}

	/// <summary>
	/// When true, ParGameObject names the parent the object is found under.
	/// </summary>
	public bool HasParent {
		get { return hasParent; }
		set { hasParent = value; }
	}

	/// <summary>
	/// Only meaningful when HasParent is true.
	/// </summary>
	public string ParGameObject {
		get { return parGameObject; }
		set { parGameObject = value; }
	}
}
