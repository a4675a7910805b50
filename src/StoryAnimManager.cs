/*
 * Wires story objects so a button click plays an animation and a click sound. The Animation
 * component is created and its clip loaded on the first click, then reused on later clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryAnimManager : MonoBehaviour
{
	public static StoryAnimManager instance;
    
	public GameObject[] gameObjects;

    void Awake ()
	{
		instance = this;

	}
	void Start ()
	{

	}

	public static void StoryTouLanAnimPlay (GameObject obj, string name, string animName, string audioName)
	{
		// Each call adds another listener, so registering the same object twice makes one click
		// run ObjClick twice.
		obj.GetComponent<Button> ().onClick.AddListener (() => {
			ObjClick (obj, name, animName, audioName);
		});

	}

	public static void ObjClick (GameObject obj, string rootDir, string animName, string audioName)
	{
		Animation anim = obj.GetComponent<Animation> ();
		// The clip is loaded only when the object has no Animation yet, and it is registered under
		// animName so later clicks replay it.
		if (anim == null) {
			anim = obj.AddComponent<Animation> ();
			anim.playAutomatically = false;
			string str3 = GlobalResourcesPath.GetStoryAnimationClipPath (rootDir);
			anim.clip = ResourcesManager.LoadAnimationClip (str3, animName);
			anim.AddClip (ResourcesManager.LoadAnimationClip (str3, animName), animName);
			anim.Play ();
		} else {
			// A click while the animation is still playing returns early, which also skips the
			// sound.
			if (anim.isPlaying) {
				return;
			}
			anim.Play ();
		}

		// The sound plays on every click that is not rejected above, including the first.
		string path = GlobalResourcesPath.GetStoryClickAudioPath (rootDir);
		AudioManager.Play (path, audioName);
	}



}
