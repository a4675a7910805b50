/*
 * Shows the final assembled clay model: Init tints its renderers with the chosen colours, takes
 * over the splice pieces and destroys the per-step objects, and a click plays sounds and restarts
 * its click animation.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class UI_ClayResult : MonoBehaviour {
    public List<Renderer> listRenderers;
    public List<Transform> listSplicings;
    private Animator anima;

    private void Awake() {
        anima = GetComponent<Animator>();
    }

    public void Init(List<Transform> listSplicings,List<Color> listColors,List<GameObject> listObjs) {
        // Renderer i takes colour i, so listColors needs at least as many entries as
        // listRenderers.
        for (int i = 0; i < listRenderers.Count; i++) {
            listRenderers[i].material.color = listColors[i];
        }
        for (int i = 0; i < listSplicings.Count; i++) {
            listSplicings[i].SetParent(this.listSplicings[i], false);
        }
        for (int i = 0; i < listObjs.Count; i++) {
            Destroy(listObjs[i]);
        }
    }

    private void OnMouseUp() {
        AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
        AudioManager.PlayConflict(ResourcesManager.LoadAudioClip(GlobalResourcesPath.GetCommonAudioPath("Clay"), "1"));
        StartCoroutine(Play());
    }

    private IEnumerator Play() {
        // Clearing the flag and setting it again a frame later lets the animator see a change even
        // when it was already true.
        anima.SetBool("isClick", false);
        yield return new WaitForEndOfFrame();
        anima.SetBool("isClick", true);
    }
}
