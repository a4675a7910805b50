/*
 * Lose panel. Init shows it, plays the lose sound and keeps the close button disabled for two
 * seconds. Closing restores the global UI flags and closes the box manager as a loss.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class UI_UnknownShowLose : MonoBehaviour {

    public Button buttonClose;

    public Button buttonAudio;

    UI_UnknownBoxManager ui_Manager;
	// Use this for initialization
	void Awake ()
    {
        buttonClose.onClick.AddListener(Close);
        buttonAudio.onClick.AddListener(PlayAudio);
    }

    /// <summary>
    /// Also bound to buttonAudio, so the lose sound can be replayed.
    /// </summary>
    void PlayAudio()
    {
        AudioManager.PlayConflict(Global.GlobalFolder, Global.UnknownBoxLoseSound, false);
    }

    void Start ()
    {
        gameObject.SetActive(false);
    }

	void Close()
    {
        Global.isCanRest = true;
        Global.isOpenUI = false;
        gameObject.SetActive(false);
        ui_Manager.Close(false);
        TreasureManager.instance.PlayAudio();
    }

    public void Init(UI_UnknownBoxManager ui_Manager)
    {
        gameObject.SetActive(true);
        this.ui_Manager = ui_Manager;
        buttonClose.enabled = false;
        PlayAudio();
        StartCoroutine(WaitClose());
    }

    IEnumerator WaitClose()
    {
        yield return new WaitForSeconds(2);
        buttonClose.enabled = true;
    }
}
