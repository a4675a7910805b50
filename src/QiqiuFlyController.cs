/*
 * Moves its object up 2 units per second along its own up axis and deactivates it above world
 * height 30.
 */
using UnityEngine;

public class QiqiuFlyController : MonoBehaviour
{
    private void Update()
    {
        transform.Translate(Vector3.up * 2 * Time.deltaTime);

        if (transform.position.y > 30)
        {
            gameObject.SetActive(false);
        }
    }
}
