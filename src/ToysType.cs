/// <summary>
/// Toy mini-games; the name is the prefab name and the number is the toy's props id.
/// </summary>
public enum ToysType
{
    DrawLine = 1,
    Football,
    HitBubble,
    JumpCircle,
    ShootBall,
    Trampoline,
    WhacAMole
}
