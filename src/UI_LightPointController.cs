/*
 * A floating light particle for the UI. Awake gives it a random alpha, a random size of 30 to 79
 * pixels, a random position and a random direction-change interval. Update then drifts it and
 * pulses its alpha. Every _timeMax seconds it picks a new vertical and horizontal direction,
 * moving 30 units per second vertically and 10 horizontally, while its colour eases back and forth
 * between 0.4 alpha and opaque white.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LightPointController : MonoBehaviour {

    private enum MoveUpDown
    {
        Up,
        Down
    }

    private enum MoveLeftRight
    {
        Left,
        Right
    }

    private Image image;
    private RectTransform rect;
    /// <summary>
    /// Both start at their zero values, Up and Left, until _time first passes _timeMax.
    /// </summary>
    private MoveUpDown moveDirectionFrist;
    private MoveLeftRight moveDirectionTwo;

    private float firstSpeed = 30;
    private float twoSpeed = 10;
    private Color color = new Color(1, 1, 1, 0.4f);
    private bool isTran;
    private float colorSpeed = 3;
    private float _time;
    private float _timeMax = 1;

    private void Awake()
    {
        image = GetComponent<Image>();
        image.color = new Color(1, 1, 1, Random.Range(0.4f, 1));
        rect = GetComponent<RectTransform>();
        // x spans from -width/2 to width/2 of Global.canvasSize, and y only from -height/2 to 0.
        rect.localPosition = new Vector2(Random.Range(-Global.canvasSize.x / 2, Global.canvasSize.x / 2), Random.Range(-Global.canvasSize.y / 2, 0));
        int size = Random.Range(30, 80);
        rect.sizeDelta = new Vector2(size, size);
        _timeMax = Random.Range(0.5f, 2);

    }


    private void Move()
    {
        _time += Time.deltaTime;
        if (_time > _timeMax)
        {
            _time = 0;
            // The integer overload of Random.Range excludes the upper bound, so each direction is
            // 0 or 1.
            moveDirectionFrist = (MoveUpDown)Random.Range(0, 2);
            moveDirectionTwo = (MoveLeftRight)Random.Range(0, 2);


        }
        switch (moveDirectionFrist)
        {
            case MoveUpDown.Down:
                transform.Translate(Vector2.down * firstSpeed * Time.deltaTime);
                break;
            case MoveUpDown.Up:
                transform.Translate(Vector2.up * firstSpeed * Time.deltaTime);
                break;
        }

        switch (moveDirectionTwo)
        {
            case MoveLeftRight.Left:
                transform.Translate(Vector2.left * twoSpeed * Time.deltaTime);
                break;
            case MoveLeftRight.Right:
                transform.Translate(Vector2.right * twoSpeed * Time.deltaTime);
                break;
        }

        // Lerp only approaches its target, so the flags flip at 0.99 and 0.42 instead of 1 and
        // 0.4; at 60 fps with colorSpeed 3, each frame closes 5% of the remaining gap.
        if (isTran)
        {
            if (image.color.a > 0.99)
            {
                isTran = false;
            }
            image.color = Color.Lerp(image.color, Color.white, colorSpeed * Time.deltaTime);
        }
        else
        {
            if (image.color.a < 0.42f)
            {
                isTran = true;
            }
            image.color = Color.Lerp(image.color, color, colorSpeed * Time.deltaTime);
        }
    }

    private void Update()
    {
        Move();
    }
}
