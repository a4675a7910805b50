/*
 * Moves a star or trophy sideways, bouncing between the half-width limits of the canvas, with a
 * random direction and speed picked at start.
 */
using UnityEngine;

/// <summary>
/// 星星和奖杯的移动
/// </summary>
public class UI_StarMinerItemController : MonoBehaviour
{
    /// <summary>
    /// T:星星 F:奖杯
    /// </summary>
    public bool isStar;
    /// <summary>
    /// 是否向左移动
    /// </summary>
    private bool isLeft;
    /// <summary>
    /// 移动速度
    /// </summary>
    private int speed = 5;
    private void Start()
    {
        Init();
    }
    public void Init()
    {
        // Values 5 to 9 mean left, so each direction has even odds; the speed is 4 to 7 because
        // the integer upper bound is exclusive.
        isLeft = Random.Range(0, 10) > 4;
        speed = Random.Range(4, 8);
    }
    public void Catch()
    {

    }
    /// <summary>
    /// 往左右移动
    /// </summary>
    private void Update()
    {
        // The step is speed units per frame, not scaled by time, and the direction flips once the
        // local x passes canvasSize.x/2 on either side.
        if (isLeft)
        {
            transform.Translate(speed * Vector2.left);
            if (transform.localPosition.x < -Global.canvasSize.x / 2f)
            {
                isLeft = !isLeft;
                return;
            }
        }
        else
        {
            transform.Translate(speed * Vector2.right);
            if (transform.localPosition.x > Global.canvasSize.x / 2f)
            {
                isLeft = !isLeft;
                return;
            }
        }
    }
}
