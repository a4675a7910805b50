/*
 * PreHitOver restarts WaitNext, which reports to the manager, shows the effect, sets this
 * character's isHit and animaXiaolong's isHappy, and plays clipDragonHappy. After 2 seconds it
 * clears those flags and isPreHit, hides the effect and calls HitEnd.
 */
using UnityEngine;
using System.Collections;

public class UI_WhacAMoleHundun : MonoBehaviour
{

    [HideInInspector]
    public Animator anima;
    [HideInInspector]
    public UI_WhacAMoleManager ui_manager;

    public GameObject effectObj;
    public AudioClip clipDragonHappy;
    void Awake()
    {
        // The Animator must be on this same object.
        anima = GetComponent<Animator>();
        ui_manager = GetComponentInParent<UI_WhacAMoleManager>();
        effectObj.SetActive(false);
    }
    void PreHitOver()
    {
        StopCoroutine(WaitNext());
        StartCoroutine(WaitNext());
    }
    IEnumerator WaitNext()
    {
        ui_manager.TaltanorHitResult();
        effectObj.SetActive(true);
        anima.SetBool("isHit", true);
        ui_manager.animaXiaolong.anima.SetBool("isHappy", true);
        AudioManager.Play(clipDragonHappy);
        yield return new WaitForSeconds(2);
        anima.SetBool("isPreHit", false);
        anima.SetBool("isHit", false);
        ui_manager.animaXiaolong.anima.SetBool("isHappy", false);
        effectObj.SetActive(false);
        ui_manager.HitEnd();
    }

}
