/// <summary>
/// sz_obstacle.ObstacleState of a bridge.
/// </summary>
public enum QiaoType
{
    Normal = 0,
    Bad = 1
}
