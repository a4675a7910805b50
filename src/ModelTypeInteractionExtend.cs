/// <summary>
/// Parsed from a modelinfos string; no value is named in the code.
/// </summary>
public enum ModelTypeInteractionExtend
{
}
