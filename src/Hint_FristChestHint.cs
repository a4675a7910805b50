/*
 * Singleton hint panel that starts hidden. Init plays its clip, blocks other input through
 * Global.isOpenUI and shows the panel. Any press on the panel releases that flag, closes the hand
 * hint and hides it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Hint_FristChestHint : MonoBehaviour,  IPointerDownHandler
{
    public AudioClip clipHint;

    public static Hint_FristChestHint instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        gameObject.SetActive(false);
    }

    public void Init()
    {
        AudioManager.PlayConflict(clipHint, false);
        Global.isOpenUI = true;
        gameObject.SetActive(true);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Global.isOpenUI = false;
        UI_HintHandController.instance.Close();
        gameObject.SetActive(false);
    }
}
