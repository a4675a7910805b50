/*
 * Clears the isPound or isBad bool on this object's Animator, with one parameterless method per
 * flag.
 */
using UnityEngine;

public class UI_AnimalJiHundunController : MonoBehaviour
{
    private Animator anima;

    void Awake()
    {
        anima = GetComponent<Animator>();
    }

    private void PoundOver()
    {
        anima.SetBool("isPound",false);
    }

    private void BadOver()
    {
        anima.SetBool("isBad", false);
    }

}
