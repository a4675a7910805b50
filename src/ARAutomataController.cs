/*
 * Animates a model each frame unless a UI is open: transfromSaomiao spins steadily, and
 * transfromHead moves back and forth between two points set in Awake around its starting position.
 */
using UnityEngine;

public enum AutomataType
{
    ankewuyong,
    kaixinniudan,
    qijiayouyong,
    xingjianlaojiang
}

public class ARAutomataController : MonoBehaviour {

    public Transform transfromPower;
    public Transform transfromSaomiao;
    public Transform transfromHead;

    Vector3 vecUP;
    Vector3 vecDown;

    bool isHeadUp = false;
    float _speed = 0.02f;

    void Awake()
    {
        // The head goes 0.04 up and 0.02 down from its start, a 0.06 trip at 0.02 units per
        // second, so each leg takes roughly three seconds.
        vecUP = transfromHead.localPosition + Vector3.up * 0.04f;
        vecDown = transfromHead.localPosition + Vector3.down * 0.02f;
    }

	// Update is called once per frame
	void Update () {

        if (Global.isOpenUI)
            return;

        // The rotation is per frame and not scaled by deltaTime, so the spin of 0.2 degrees per
        // frame follows the frame rate.
        transfromSaomiao.Rotate(_speed*10 * Vector3.back);

        if(isHeadUp)
        {
            transfromHead.localPosition = Vector3.MoveTowards(transfromHead.localPosition, vecDown, _speed * Time.deltaTime);

            // Vector2.Distance drops z, so only x and y decide when the head turns, which happens
            // within 0.01 of the target.
            if (Vector2.Distance(transfromHead.localPosition,vecDown)<0.01f)
            {
                isHeadUp = false;
            }
        }
        else
        {
            transfromHead.localPosition = Vector3.MoveTowards(transfromHead.localPosition, vecUP, _speed * Time.deltaTime);
            if (Vector2.Distance(transfromHead.localPosition, vecUP) < 0.01f)
            {
                isHeadUp = true;
            }
        }
	}
}
