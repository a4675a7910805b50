/// <summary>
/// Network kind as NetWorkWindow.CheckNetWorkType reads it from Application.internetReachability.
/// </summary>
public enum UserNetWorkType
{
    Phone,
    Wifi,
    None
}
