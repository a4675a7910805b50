/*
 * Spins the object and moves it in fixed steps per frame toward the middle of the canvas's right
 * edge, once FlyBegin has placed it.
 */
using UnityEngine;

public class UI_JumpCircleFlyHundun : MonoBehaviour
{
    Vector2 posStart;
    Vector2 posEnd;
    bool isBegin;
    int speed = 15;
    int rotationSpeed = 20;

    void Awake()
    {
        posStart = transform.position;
        // Sets the end point from the canvas size. The start that Awake reads is replaced in
        // FlyBegin.
        posEnd = new Vector2(Global.canvasSize.x, Global.canvasSize.y / 2);
    }
    void Start()
    {
        // Hidden at start, so it shows only after FlyBegin.
        gameObject.SetActive(false);
    }

    public void FlyBegin(Vector3 pos)
    {
        isBegin = true;
        posStart = pos;
        transform.rotation = Quaternion.identity;
        transform.localPosition = posStart;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (isBegin)
        {
            transform.Rotate(Vector3.back * rotationSpeed);
            // Moves 15 units and turns 20° each frame without time scaling. It keeps spinning at
            // posEnd.
            transform.localPosition = Vector2.MoveTowards(transform.localPosition, posEnd, speed);
        }
    }
}
