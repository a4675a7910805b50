/*
 * Flies a bee in from an offset to its resting spot, then pops the bubble it was given and
 * re-enables an effect. The static bubble field is shared by every bee, so a new flight hides any
 * bubble an earlier bee still held.
 */
using UnityEngine;

public class UI_BeeController : MonoBehaviour
{
    GameObject objEffect;

    float speed = 6;

    Vector3 targetVec;

    static GameObject objcurrentBubble;

    public AudioClip clipBubbleDie;

    public void Init(GameObject objBubble, GameObject objEffect)
    {
        if (objcurrentBubble != null)
        {
            objcurrentBubble.gameObject.SetActive(false);
        }
        objcurrentBubble = objBubble;
        this.objEffect = objEffect;

        // The current spot becomes the target, and the bee starts 50 units left of it and 50 units
        // up.
        targetVec = transform.localPosition;
        transform.localPosition = new Vector3(
            transform.localPosition.x - 50,
            transform.localPosition.y + 50,
            transform.localPosition.z);
        gameObject.SetActive(true);
    }

    void Update()
    {
        // Moves a fixed 6 units per frame, not scaled by frame time.
        transform.localPosition = Vector3.MoveTowards(
            transform.localPosition,
            targetVec,
            speed);

        if (Vector2.Distance(transform.localPosition, targetVec) < 1)
        {
            if (objcurrentBubble != null)
            {
                objcurrentBubble.SetActive(false);
            }
            objcurrentBubble = null;
            gameObject.SetActive(false);
            // Switching the effect off and then on re-enables it even if it is still active from
            // an earlier pop.
            objEffect.SetActive(false);
            objEffect.SetActive(true);
            AudioManager.Play(clipBubbleDie);
        }
    }
}
