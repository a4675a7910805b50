/*
 * One selectable answer in the word cage. Init stores its word, whether it is the target and the
 * owning controller, and keeps the button disabled for two seconds through WaitClick so early taps
 * do nothing. A click plays feedback, queues the right-answer sound only for the target, queues
 * the word's clip and reports to the controller, which then disables all leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ChestCageLeafController : MonoBehaviour
{
    private Button buttonCheck;
    private Text textWord;
    private bool isReally;
    private Word word;
    private UI_ChestCageController ui_Manager;

    private void Awake()
    {
        buttonCheck = GetComponent<Button>();
        textWord = GetComponentInChildren<Text>();
        buttonCheck.onClick.AddListener(Check);
    }
    private void Check()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
        if (isReally)
        {
            AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.TwoRightSound, false, true);
        }
        AudioManager.PlayWaitOrder(TreasureManager.instance.GetClip(word.sort), false, true);
        ui_Manager.ResultCheck(isReally);
    }

    public void Init(UI_ChestCageController ui_Manager, Word word, bool isReally)
    {
        this.ui_Manager = ui_Manager;
        this.isReally = isReally;
        this.word = word;
        textWord.text = word.word;

        buttonCheck.enabled = false;
        StartCoroutine(WaitClick());
    }

    public void Disable()
    {
        buttonCheck.enabled = false;
    }

    private IEnumerator WaitClick()
    {
        yield return new WaitForSeconds(2.0f);
        buttonCheck.enabled = true;
    }
}
