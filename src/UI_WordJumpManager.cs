/*
 * Staggers the child jump animations: Awake disables the UI_WordJump on every child, and Start
 * re-enables them one at a time, 0.05 seconds apart.
 */
using UnityEngine;
using System.Collections;

public class UI_WordJumpManager : MonoBehaviour
{
    UI_WordJump[] ui_wordJumpArrs;
    private void Awake()
    {
        ui_wordJumpArrs = new UI_WordJump[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            // Each child must carry a UI_WordJump, or this line throws.
            ui_wordJumpArrs[i] = transform.GetChild(i).GetComponent<UI_WordJump>();
            ui_wordJumpArrs[i].enabled = false;
        }
    }


    IEnumerator Start()
    {
        for (int i = 0; i < ui_wordJumpArrs.Length; i++)
        {
            ui_wordJumpArrs[i].enabled = true;
            yield return new WaitForSeconds(0.05f);
        }
    }

}
