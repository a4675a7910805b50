/*
 * Plays a one-shot word-card reveal. It shows itself, runs its child Animation and queued sounds,
 * and swaps in the current word's card sprite. It then holds the animation frozen, hides itself
 * and refreshes the bookshelf item.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_WordMagicManager : MonoBehaviour
{
    public static UI_WordMagicManager instance;
    public Image imageCard;

    Animation anima;

    void Awake()
    {
        instance = this;
        anima = GetComponentInChildren<Animation>();
        // Hidden right after the instance is cached; Init reactivates it, so callers reach it
        // through the static instance.
        gameObject.SetActive(false);
    }
    public void Init()
    {
        gameObject.SetActive(true);
        anima.enabled = true;
        anima.Play();
        AudioManager.Play(Global.GlobalFolder, Global.ZuanshiFlySound);
        AudioClip clip = ResourcesManager.GetAudio(Global.GlobalFolder, Global.FourEndSound);

        // Two clips are queued through PlayWaitOrder: first the global end sound, then the current
        // word's clip, named by its id plus "m".
        AudioManager.PlayWaitOrder(clip, false, true);
        clip = ResourcesManager.LoadAudioClip(GlobalResourcesPath.GetWordAudioPath(UI_WordManager.instance.word.id, "Word"), UI_WordManager.instance.word.id + "m");
        AudioManager.PlayWaitOrder(clip, false, true);
        StartCoroutine(Effset());
    }

    IEnumerator Effset()
    {
        string tempPath = GlobalResourcesPath.GetWordSpritetPath(UI_WordManager.instance.word.id, "wordwritebackground");
        imageCard.sprite = ResourcesManager.LoadSprite(tempPath, UI_WordManager.instance.word.id + "d");
        yield return new WaitForSeconds(0.4f);
        // Freezes the "wordCard" state 0.4 s in and resumes it 2.2 s later, then waits a full clip
        // length before hiding; with a 1 s clip the card closes 3.6 s after Init.
        anima["wordCard"].speed = 0;
        yield return new WaitForSeconds(0.2f);
        yield return new WaitForSeconds(2);
        anima["wordCard"].speed = 1;
        yield return new WaitForSeconds(anima.clip.length);
        anima.enabled = false;
        gameObject.SetActive(false);
        // The bookshelf item is refreshed only after the card has been hidden.
        UI_BookShelfItem.instance.Init();
    }
}
