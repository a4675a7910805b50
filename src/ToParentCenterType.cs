/// <summary>
/// Where the parent centre goes after the parent gate (Global.pcEnum).
/// </summary>
public enum ToParentCenterType
{
    None,
    ToBinding
}
