/*
 * When this object's collider is clicked, calls TreasureManager.instance.StopAudio unless
 * Global.isOpenUI is set.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {
    private string url = "http://qnvideo.norvevel.example/Poetry5.mp4";
    private int index;
    void OnMouseDown() {
        if (Global.isOpenUI) {
            return;
        }
        TreasureManager.instance.StopAudio();
    }
}
