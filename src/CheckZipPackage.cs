/*
 * A download error dialog reached through the static instance set in Awake, which also hides it at
 * start. Open shows it and plays the error sound, the speaker button replays that sound, and the
 * other two buttons just close it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckZipPackage : MonoBehaviour
{
    public static CheckZipPackage instance;
    public Button closeButton;
    public Button gotoButton;
    public Button labaButton;
    private void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }
    void Start()
    {
        closeButton.onClick.AddListener(Close);
        gotoButton.onClick.AddListener(Close);
        labaButton.onClick.AddListener(OnPlaySoundClick);
    }
    public void Open()
    {
        gameObject.SetActive(true);
        OnPlaySoundClick();
    }
    private void Close()
    {
        gameObject.SetActive(false);
    }
    private void OnPlaySoundClick()
    {
        AudioManager.Play(Global.GlobalFolder, Global.DownZipEerrorSound);
    }
}
