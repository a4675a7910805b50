/*
 * Keeps one component alive across scene loads through a static Instance, and saves a screenshot
 * file on request.
 */
using UnityEngine;
using cn.sharesdk.unity3d;
using UnityEngine.UI;

public class MobSDKManager : MonoBehaviour
{

	public static MobSDKManager Instance;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(this);
	}

	void Start()
	{

	}

	public void SharePhoto()
	{
		Application.CaptureScreenshot ("Screenshot.png");
	}
}
