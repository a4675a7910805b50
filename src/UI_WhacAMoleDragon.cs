/*
 * When PreHitOver runs, this character restarts WaitNext. WaitNext reports the hit to the manager,
 * shows its effect, sets its own isHit and animaHundun's isHappy, and plays HundunHappy. After 2
 * seconds it clears those flags and isPreHit, then calls HitEnd so the round goes on.
 */
using UnityEngine;
using System.Collections;

public class UI_WhacAMoleDragon : MonoBehaviour
{
    [HideInInspector]
    public Animator anima;
    [HideInInspector]
    public UI_WhacAMoleManager ui_manager;

    public GameObject effectObj;
    public AudioClip HundunHappy;

    void Awake()
    {
        anima = GetComponent<Animator>();
        // Looks up the manager among its parents, so this object must sit inside that hierarchy.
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
        ui_manager.animaHundun.anima.SetBool("isHappy", true);
        AudioManager.Play(HundunHappy);
        yield return new WaitForSeconds(2);
        anima.SetBool("isPreHit", false);
        anima.SetBool("isHit", false);
        ui_manager.animaHundun.anima.SetBool("isHappy", false);
        effectObj.SetActive(false);
        ui_manager.HitEnd();
    }
}
