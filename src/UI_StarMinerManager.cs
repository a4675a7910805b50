/*
 * Swings the claw back and forth about the Z axis between two fixed tilts, turning a fixed number
 * of degrees each frame.
 */
using UnityEngine;

/// <summary>
/// 挖星星的管理类
/// </summary>
public class UI_StarMinerManager : MonoBehaviour
{
    /// <summary>
    /// 爪子
    /// </summary>
    public Transform transformZhua;
    /// <summary>
    /// 爪子朝向
    /// </summary>
    private readonly Quaternion rightRotation = new Quaternion(0f, 0f, 0.5f, 0.9f);
    /// <summary>
    /// 爪子朝向
    /// </summary>
    private readonly Quaternion leftRotation = new Quaternion(0f, 0f, -0.5f, 0.9f);

    private Vector3 rightRotationEuler;
    private Vector3 leftRotationEuler;
    /// <summary>
    /// 是否左移动
    /// </summary>
    private bool isLeft;
    /// <summary>
    /// 记录的index
    /// </summary>
    public int index;
    /// <summary>
    /// 旋转速度
    /// </summary>
    private int speed = 2;
    private void Awake()
    {
        // The target tilts are compared as Euler angles, so the negative tilt shows up as an angle
        // just under 360 degrees.
        rightRotationEuler = rightRotation.eulerAngles;
        leftRotationEuler = leftRotation.eulerAngles;
    }
    /// <summary>
    /// 旋转
    /// </summary>
    private void Update()
    {
        // Each frame the claw turns by speed (2) degrees, per frame and not per second; once its
        // Euler angles come within 5 of the target, the direction flips.
        if (isLeft)
        {
            transformZhua.Rotate(Vector3.back * speed);
            if (Vector3.Distance(transformZhua.rotation.eulerAngles, leftRotationEuler) < 5)
            {
                isLeft = false;
                return;
            }
        }
        else
        {
            transformZhua.Rotate(Vector3.forward * speed);
            if (Vector3.Distance(transformZhua.rotation.eulerAngles, rightRotationEuler) < 5)
            {
                isLeft = true;
                return;
            }
        }
    }
}
