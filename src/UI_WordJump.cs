/*
 * Bounces this object up by height units and back down in a loop, pausing one second at the bottom
 * between bounces.
 */
using UnityEngine;

public class UI_WordJump : MonoBehaviour
{
    Vector2 startPos;
    Vector2 heightPos;
    bool isHeight;
    float _time;
    float _waitTime = 1f;
    public int height = 30;
    public int speed = 10;
    private void Awake()
    {
        startPos = transform.position;
        heightPos = new Vector2(transform.position.x, transform.position.y + height);
        // Starting the timer at the wait time skips the first pause, so the first rise begins on
        // the first update.
        _time = _waitTime;
    }

    private void Update()
    {
        if(_time < _waitTime)
        {
            _time += Time.deltaTime;
            return;
        }

        if (isHeight)
        {
            // Each frame, Lerp covers speed times deltaTime of the remaining distance, so the
            // motion eases out; at speed 10 and 60 frames per second that is about a sixth. A
            // distance under 1 unit counts as arrival, and only the return to the start resets the
            // pause.
            transform.position = Vector2.Lerp(transform.position, startPos, speed * Time.deltaTime);
            if (Vector2.Distance(transform.position, startPos) < 1)
            {
                isHeight = false;
                _time = 0;
            }
        }
        else
        {
            transform.position = Vector2.Lerp(transform.position, heightPos, speed * Time.deltaTime);
            if (Vector2.Distance(transform.position, heightPos) < 1)
            {
                isHeight = true;
            }
            
        }
    }
}
