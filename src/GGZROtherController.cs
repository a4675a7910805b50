/*
 * Bobs its object up and down along Y, between its starting position and a random height 0.5 to 2
 * units above it, moving `speed` units per second.
 */
using UnityEngine;

public class GGZROtherController : MonoBehaviour
{
    private Vector3 vecStart;
    private Vector3 vecTop;

    private bool isTop;
    public float speed = 0.3f;

    private void Awake()
    {
        vecStart = transform.position;

        vecTop = new Vector3(vecStart.x, vecStart.y + Random.Range(0.5f, 2f), vecStart.z);
    }

    private void Update()
    {
        if (isTop)
        {
            transform.position = Vector3.MoveTowards(transform.position, vecStart, speed * Time.deltaTime);

            // The 0.02 margin flips direction just before the end point is reached.
            if (transform.position.y < vecStart.y + 0.02f)
            {
                isTop = false;
            }
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, vecTop, speed * Time.deltaTime);

            if (transform.position.y > vecTop.y - 0.02f)
            {
                isTop = true;
            }
        }

    }
}
