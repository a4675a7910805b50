/// <summary>
/// Sales channel; the name is sent to the server as "channel".
/// </summary>
public enum PlatType
{
    Default
}
