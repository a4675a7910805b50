/*
 * Clears flag bools on the dragon's Animator: each public method sets one of six bools to false on
 * the Animator that Start fetches, so a call made before Start runs would find dragonAnim still
 * null.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class ClothDragonAnimEvent : MonoBehaviour {
    public Transform dragon;
    private Animator dragonAnim;
    
    // Start is called before the first frame update
    void Start () {
        dragonAnim = dragon.GetComponent<Animator> ();
    }

    public void ShoeEvent () {
        dragonAnim.SetBool ("isShoe", false);
    }

    public void ClothesEvent () {
        dragonAnim.SetBool ("isCloth", false);
    }

    public void BodyEvent () {
        dragonAnim.SetBool ("isBody", false);
    }

    public void CapEvent () {
        dragonAnim.SetBool ("isCap", false);
    }

    public void Change1Event () {
        dragonAnim.SetBool ("isChange1", false);
    }

    public void Change2Event () {
        dragonAnim.SetBool ("isChange2", false);
    }
}
