/*
 * Represents one toy in the toy box. A click spends a diamond through UI_MainToyBoxManager, plays
 * a fill effect over the toy, opens that toy's mini-game through UI_MainManager.ShowToysGameUI,
 * and then resets. The manager's isPlaying flag is set for the whole sequence, so only one toy can
 * run at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_MainToyBoxItem : MonoBehaviour
{

    public Transform ZuanshiPos;
    public Image coverUI;
    public Button slfeButton;
    public Image effect;

    private int id;
    private float addnum = 0;
    private float progressNumber = 0.001f;
    /// <summary>
    /// The step added each fixed update grows by 1/250, so progress equals 0.001 + n(n+1)/500 after
    /// n steps. That is 0.005 after one step, and it passes 1 at step 22, so the fill completes in
    /// 22 fixed steps.
    /// </summary>
    void FixedUpdate()
    {
        if (effect.gameObject.activeSelf)
        {
            addnum = addnum + 1;
            progressNumber = progressNumber + addnum / 250;
            effect.fillAmount = progressNumber;
        }
   }
    #region common

    public void Init(int ID)
    {
        id = ID;
        effect.gameObject.SetActive(false);
        effect.fillAmount = 0;
        string path_sprite = GlobalResourcesPath.GetTreasureImagePath("Toys");
        coverUI.sprite = ResourcesManager.LoadSprite(path_sprite, id.ToString());

        // Removing the listener before adding it keeps exactly one handler when Init runs again on
        // a reused item.
        slfeButton.onClick.RemoveListener(SlfeButton);
        slfeButton.onClick.AddListener(SlfeButton);
    }

    public void SlfeButton()
    {
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        if (UI_MainToyBoxManager.instance.isPlaying)
        {
            return;
        }
        
        // Returns without starting when the manager reports no diamond to spend.
        if (!UI_MainToyBoxManager.instance.ZuanShiMove(ZuanshiPos))
        {
            return;
        }
        UI_MainToyBoxManager.instance.isPlaying = true;
        StartCoroutine(OpenEffect());
    }

    /// <summary>
    /// The timeline is as follows. After 1.5 s the diamond has arrived and the fill starts. 1.3 s
    /// later the mini-game opens. 2 s after that, the fill counters and the diamond are reset and
    /// isPlaying is cleared.
    /// </summary>
    IEnumerator OpenEffect()
    {

        yield return new WaitForSeconds(1.5f);
        AudioManager.PlayConflict(Global.GlobalFolder, Global.ZuanshiArriveSound, false);
        effect.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.3f);
        UI_MainManager.instance.ShowToysGameUI(id);
        yield return new WaitForSeconds(2f);
        progressNumber = 0.001f;
        addnum = 0;
        effect.gameObject.SetActive(false);
        UI_MainToyBoxManager.instance.ZuanshiReback();
        UI_MainToyBoxManager.instance.isPlaying = false;

    }

    #endregion

}
