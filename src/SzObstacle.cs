/*
 * Serializable obstacle row with an id and integer codes for obstacle type, state and scene type,
 * each exposed through a plain get/set property.
 */
using UnityEngine;
using System;

/// <summary>
/// overview:障碍表 
/// </summary>
[Serializable]
public class SzObstacle
{
    /// <summary>
    /// 主键
    /// </summary>
    private int id;

    /// <summary>
    /// 对应物品类型
    /// </summary>
    private int obstacleType;

    /// <summary>
    /// 对应物品状态
    /// </summary>
    private int obstacleState;

    /// <summary>
    /// 场景类型
    /// </summary>
    private int sceneType;

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public int ObstacleType
    {
        get { return obstacleType; }
        set { obstacleType = value; }
    }

    public int ObstacleState
    {
        get { return obstacleState; }
        set { obstacleState = value; }
    }

    /// <summary>
    /// No validation is done here, so any int is stored as given, including zero and negative
    /// values.
    /// </summary>
    public int SceneType
    {
        get { return sceneType; }
        set { sceneType = value; }
    }
}
