using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Ordered animation steps for one story page sequence, with its name and description.
/// </summary>
[Serializable]
public class StoryInfo
{
	private int storyIndex;
	private string storyName;
	private string desc;
	private List<StoryItem> pageList;

	/// <summary>
	/// 动画序列组
	/// </summary>
	/// <value>The page list.</value>
	public List<StoryItem> PageList {
		// May be null until assigned; callers iterate it without a default list.
		get { return pageList; }
		set { pageList = value; }
	}

	/// <summary>
	/// 动画播放序号
	/// </summary>
	/// <value>The story index.</value>
	public int StoryIndex {
		get { return storyIndex; }
		set { storyIndex = value; }
	}

	/// <summary>
	/// 名称
	/// </summary>
	/// <value>The name of the story.</value>
	public string StoryName {
		get { return storyName; }
		set { storyName = value; }
	}
	/// <summary>
	/// 描述
	/// </summary>
	/// <value>The desc.</value>
	public string Desc {
		get { return desc; }
		set { desc = value; }
	}
}
