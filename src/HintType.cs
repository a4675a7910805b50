/// <summary>
/// Hints of the toy games; the name is the hint's child name under UI_ToysHintController.
/// </summary>
public enum HintType
{
    Click,
    ShootBall,
    Trampoline
}
