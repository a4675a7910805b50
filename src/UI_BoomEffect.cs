/*
 * Singleton burst effect. Show moves it to the screen position of a world point and resets its
 * scale to 1. A coroutine then grows it toward 2 each frame until its x scale passes 1.9, and then
 * hides it.
 */
using UnityEngine;
using System.Collections;

public class UI_BoomEffect : MonoBehaviour
{
    public static UI_BoomEffect instance;

    private Camera camMain;

    private Vector2 sizeBig;
    private float speed = 10;

    private void Awake()
    {
        instance = this;
        camMain = Camera.main;
        sizeBig = Vector2.one * 2;
    }

    private void Start()
    {
        gameObject.SetActive(false);
    }

    public void Show(Vector3 pos)
    {
        transform.position = camMain.WorldToScreenPoint(pos);
        transform.localScale = Vector2.one;
        gameObject.SetActive(true);
        StartCoroutine(Boom());
    }

    private IEnumerator Boom()
    {
        // A lerp with factor 10×deltaTime only approaches 2, so the loop stops 0.1 short.
        while (transform.localScale.x < sizeBig.x - 0.1f)
        {
            transform.localScale = Vector2.Lerp(transform.localScale, sizeBig, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        gameObject.SetActive(false);
    }
}
