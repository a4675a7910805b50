/// <summary>
/// Screen aspect ratio found by Global.GetSceneRate.
/// </summary>
public enum ScreenRate
{
    Screen16_9,
    Screen16_10,
    Screen16_8,
    Screen16_85,
    Screen195_9,
    Screen19_9,
    Screen4_3,
    ScreenOther
}
