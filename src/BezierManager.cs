/*
 * Evaluates a quadratic Bezier curve by weighting three control points with the Bernstein terms of
 * t.
 */
using UnityEngine;

public class BezierManager
{
    #region 计算二阶贝塞尔曲线基本逻辑
    public static Vector3 BezierCurve(Vector3 P0, Vector3 P1, Vector3 P2, float t)
    {
        Vector3 vecTemp = Vector3.zero;
        float fCalc1 = (1 - t) * (1 - t);
        float fCalc2 = t * (1 - t);
        float fCalc3 = t * t;
        // At t = 0.5 the weights are 0.25, 0.5 and 0.25.
        vecTemp = fCalc1 * P0 + 2 * fCalc2 * P1 + fCalc3 * P2;
        return vecTemp;
    }
    #endregion
}
