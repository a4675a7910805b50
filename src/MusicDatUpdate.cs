/*
 * Plays the update-music sound when the hint button is clicked, first stopping whatever audio the
 * StopAudio flags select.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 音乐界面中的提示按钮脚本
/// </summary>
public class MusicDatUpdate : MonoBehaviour
{
    public Button tishiBT;//提示按钮

    void Start()
    {
        tishiBT.onClick.AddListener(tishi);
    }

    private void tishi()
    {
        AudioManager.StopAudio(true, false, false, true);
        AudioManager.Play(Global.GlobalFolder, Global.UpdateMusicSound);

    }
}
