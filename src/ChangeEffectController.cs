/*
 * Keeps this object at PlayerXLController's position every frame.
 */
using UnityEngine;

public class ChangeEffectController : MonoBehaviour
{

    private void Update()
    {
        this.transform.position = PlayerXLController.instance.transform.position;
    }
}
