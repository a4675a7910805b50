/*
 * A hint sprite with two modes, chosen by the y of the position passed to Show. With y == 0 it
 * sits at the dragon's head, faces the camera and pulses, and a click calls InteractionClick. With
 * any other y it is placed transparent at the given position, and a click calls DragonHideClick.
 * Each click plays a sound and deactivates the sprite.
 */
using UnityEngine;

public class XiaolongEatRandomController : MonoBehaviour
{
    public Transform dragonHead;
    SpriteRenderer sprite;
    Vector2 bigVec;
    Vector2 startVec;
    Color color;
    private Transform cam;

    private void Awake()
    {
        cam = Camera.main.transform;
        sprite = GetComponent<SpriteRenderer>();
        color = new Color(1, 1, 1, 0);
        startVec = new Vector2(0.5f, 0.5f);
        bigVec = new Vector2(0.8f, 0.8f);
    }
    void Start()
    {
        gameObject.SetActive(false);
    }
    bool isShowImage;
    public void Show(Vector3 startPos)
    {
        if (startPos.y != 0)
        {
            isShowImage = false;
            // Alpha 0 makes the sprite invisible in this mode, although it can still receive
            // clicks.
            sprite.color = color;
            transform.localScale = bigVec;
            transform.position = startPos;
        }
        else
        {
            isShowImage = true;
            sprite.color = Color.white;
            // The sprite is set 0.5 units toward negative z from the dragon's head.
            transform.position = new Vector3(dragonHead.transform.position.x, dragonHead.transform.position.y, dragonHead.transform.position.z - 0.5f);

        }
        gameObject.SetActive(true);

    }


    public void Close()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (isShowImage)
        {
            sprite.color = Color.Lerp(sprite.color, color, Time.deltaTime * 0.6f);
            // Scale grows from 0.5 toward 0.8, a distance of about 0.42, at 0.2 per second. It
            // comes within 0.02 after about 2 seconds, then snaps back to 0.5 and opaque white, so
            // the pulse repeats.
            transform.localScale = Vector2.MoveTowards(transform.localScale, bigVec, Time.deltaTime * 0.2f);
            if (Vector2.Distance(transform.localScale, bigVec) < 0.02f)
            {
                transform.localScale = startVec;
                sprite.color = Color.white;
            }
        }
    }
    void LateUpdate()
    {
        if (isShowImage)
            transform.LookAt(cam);
    }

    void OnMouseDown()
    {
        if (isShowImage)
        {
            XiaolongMainController.instance.InteractionClick();
        }
        else
        {
            XiaolongMainController.instance.DragonHideClick();
        }
        AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
        Close();
    }
}
