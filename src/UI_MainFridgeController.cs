/*
 * A fridge prompt panel. Opening it plays the search sound, and both the close and find buttons
 * close the fridge door and hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MainFridgeController : MonoBehaviour
{
    public Button buttonClose;
    public Button buttonAudio;
    public Button buttonFind;

    private FridgeController fridge;

    private void Awake()
    {
        buttonClose.onClick.AddListener(Close);
        buttonAudio.onClick.AddListener(Audio);
        buttonFind.onClick.AddListener(Find);
    }

    private void Start()
    {
        gameObject.SetActive(false);
    }

    public void Init()
    {
        Audio();
        gameObject.SetActive(true);
    }

    void Close()
    {
        // The FridgeController is looked up on first use and cached, so the scene must contain
        // one.
        if (fridge == null)
        {
            fridge = FindObjectOfType<FridgeController>();
        }
        fridge.CloseDoor(null);
        gameObject.SetActive(false);
    }

    void Audio()
    {
        AudioManager.PlayConflict(Global.GlobalFolder, Global.XunZhaoSound, false);
    }

    void Find()
    {
        if (fridge == null)
        {
            fridge = FindObjectOfType<FridgeController>();
        }
        fridge.CloseDoor(null);
        gameObject.SetActive(false);
    }
}
