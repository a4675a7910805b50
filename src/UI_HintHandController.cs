/*
 * A hint hand shared through a static instance. The longer Show overload moves the hand child from
 * start toward end again and again. The one-argument Show parks it at one point and pulses the
 * circle image instead. Update does one or the other each frame, depending on isMove. Positions
 * use world or local space according to isWorld, and the one-argument Show reuses the isWorld
 * value from the last longer call.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_HintHandController : MonoBehaviour
{
    public static UI_HintHandController instance;

    private Vector2 startPos;
    private Vector2 endPos;
    private Image imageYuan;
    //两个放大
    private Vector2 bigVec;
    private Color color;

    private bool isMove;
    private bool isWorld;

    private float speed = 4;
    // Use this for initialization
    private void Awake()
    {
        instance = this;
        color = new Color(1, 1, 1, 0);
        bigVec = new Vector2(1.5f, 1.5f);
        // Child 0 is the moving hand and child 1 holds the pulsing image, so the hierarchy must
        // keep that order.
        imageYuan = transform.GetChild(1).GetComponent<Image>();
    }

    private void Start()
    {
        gameObject.SetActive(false);
    }

    public void Show(Vector2 start, Vector2 end, bool isSpeedUp = false, bool isSpeedDown = false, bool isWorld = true)
    {
        startPos = start;
        endPos = end;
        this.isWorld = isWorld;
        // If both flags are set, speeding up wins. With neither flag set, the default is 4 units
        // per frame.
        if (isSpeedUp)
        {
            speed = 10;
        }
        else if (isSpeedDown)
        {
            speed = 2;
        }
        else
        {
            speed = 4;
        }

        if (isWorld)
            transform.position = startPos;
        else 
            transform.localPosition = startPos;

        isMove = true;
        imageYuan.gameObject.SetActive(false);
        transform.GetChild(0).gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    public void Show(Vector2 start)
    {
        startPos = start;
        if (isWorld)
            transform.position = startPos;
        else
            transform.localPosition = startPos;
        isMove = false;
        transform.GetChild(0).gameObject.SetActive(false);
        imageYuan.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
     

    private void Update()
    {

        if (isMove)
        {
            if (isWorld)
            {
                // MoveTowards steps a fixed distance each frame, not scaled by deltaTime. Within 5
                // units of the end, the hand jumps back to the start and the motion loops.
                transform.position = Vector2.MoveTowards(transform.position, endPos,
                speed);
                if (Vector2.Distance(transform.position, endPos) < 5)
                {
                    transform.position = startPos;
                }
            }
            else
            {
                transform.localPosition = Vector2.MoveTowards(transform.localPosition, endPos,
                speed);
                if (Vector2.Distance(transform.localPosition, endPos) < 5)
                {
                    transform.localPosition = startPos;
                }
            }


        }
        else
        {
            // The image fades toward transparent white while growing toward a scale of 1.5. Near
            // that size it resets to opaque white at scale 1, so the pulse repeats.
            imageYuan.color = Color.Lerp(imageYuan.color, color, Time.deltaTime * 0.6f);

            //传送变大
            imageYuan.transform.localScale = Vector2.MoveTowards(imageYuan.transform.localScale, bigVec, Time.deltaTime * 0.2f);
            if (Vector2.Distance(imageYuan.transform.localScale, bigVec) < 0.02f)
            {
                imageYuan.transform.localScale = Vector2.one;
                imageYuan.color = Color.white;
            }
        }

    }

}
