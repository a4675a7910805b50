/*
 * Plays a flat pulsing fade on its object each time the object is enabled, then deactivates it.
 * OnEnable resets alpha to 1 and scale to (1, 0.01, 1) before it starts Scale, so a reused object
 * replays from the start.
 */
using UnityEngine;
using System.Collections;

public class MouseClickController : MonoBehaviour
{
    private Material material;

    private bool isMax;

    void Awake()
    {
        material = GetComponent<MeshRenderer>().material;
    }

    void OnEnable()
    {
        material.color = new Color(material.color.r, material.color.g, material.color.b, 1);
        transform.localScale = new Vector3(1, 0.01f, 1);
        isMax = false;
        StartCoroutine(Scale());
    }

    IEnumerator Scale()
    {
        // Alpha falls by Time.deltaTime each frame, so the loop ends after about one second. The z
        // scale changes twice as fast as x, and y stays at 0.01 so the mesh stays flat.
        while (material.color.a > 0)
        {
            if (isMax)
            {
                transform.localScale = new Vector3(transform.localScale.x - Time.deltaTime, 0.01f, transform.localScale.z - 2 * Time.deltaTime);
                if (transform.localScale.x > 1)
                {
                    isMax = false;
                }
            }
            else
            {
                transform.localScale = new Vector3(transform.localScale.x + Time.deltaTime, 0.01f, transform.localScale.z + 2 * Time.deltaTime);
                if (transform.localScale.x > 1.2f)
                {
                    isMax = true;
                }
            }

            material.color = new Color(material.color.r, material.color.g, material.color.b, material.color.a - Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        gameObject.SetActive(false);
    }
}
