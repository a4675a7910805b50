/*
 * Shows the out-of-power panel with the dragon's tired sound. Its back button loads the main
 * scene, and Show sets isOpenUI, which pauses UI_PowerController's timers while the panel is open.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_PowerHintManager : MonoBehaviour {
    //单例
    public static UI_PowerHintManager instance;
    public Button buttonBack;
    public Button buttonAudio;

    private void Awake()
    {
        // UI_PowerController creates the panel only while this static is still null.
        instance = this;
        buttonBack.onClick.AddListener(Close);
        buttonAudio.onClick.AddListener(Audio);
    }

    private void Close()
    {
        LoadSceneManager.LoadScene(Global.Scene_Main);
    }

    /// <summary>
    /// 效果音
    /// </summary>
    private void Audio()
    {
        AudioManager.PlayConflict(Global.TaltanorAIFolder, Global.DragonTiredTreasureSound,false);
    }

    /// <summary>
    /// 显示
    /// </summary>
    public void Show()
    {
        Global.isOpenUI = true;
        Audio();
        gameObject.SetActive(true);
    }
}
