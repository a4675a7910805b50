/*
 * Init arms the cannon, making it white and clickable. A click has the manager launch bubbles from
 * the cannon's position and disables the button until the next Init. A coroutine moves the barrel
 * out to (-50,-50) and back, then greys both images.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UI_ToysCannon : MonoBehaviour
{
    public Image imageCannon;
    public Image imagePaoguan;
    Vector2 pos;

    float speed = 8;
    UI_HitBubbleManager ui_Manager;
    Button buttonClick;

    void Awake()
    {
        buttonClick = GetComponent<Button>();
        buttonClick.onClick.AddListener(Atk);
        buttonClick.enabled = false;
        // Offset of the barrel in local space for the recoil.
        pos = new Vector2(-50, -50);
    }
    public void Init(UI_HitBubbleManager ui_Manager)
    {
        this.ui_Manager = ui_Manager;
        imageCannon.color = Color.white;
        imagePaoguan.color = Color.white;
        buttonClick.enabled = true;
    }
    public void Atk()
    {
        // Clicks are ignored while the controller reports isBegin.
        if (UI_ToysGameController.instance.isBegin)
        {
            return;
        }
        ui_Manager.Atk(transform.position);

        StartCoroutine(Atking());
        buttonClick.enabled = false;
    }
    IEnumerator Atking()
    {
        // The barrel moves 8 units per end of frame in each direction, not scaled by time.
        while (Vector2.Distance(imagePaoguan.transform.localPosition, pos) > 1)
        {
            imagePaoguan.transform.localPosition = Vector2.MoveTowards(imagePaoguan.transform.localPosition, pos, speed);
            yield return new WaitForEndOfFrame();
        }
        while (Vector2.Distance(imagePaoguan.transform.localPosition, Vector2.zero) > 1)
        {
            imagePaoguan.transform.localPosition = Vector2.MoveTowards(imagePaoguan.transform.localPosition, Vector2.zero, speed);
            yield return new WaitForEndOfFrame();
        }
        // The grey colour shows the cannon is spent until Next calls Init again.
        yield return new WaitForSeconds(0.1f);
        imageCannon.color = Color.gray;
        imagePaoguan.color = Color.gray;
    }
}
