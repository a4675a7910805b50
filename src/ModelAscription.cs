/// <summary>
/// modelinfos.ascription; no value is named in the code.
/// </summary>
public enum ModelAscription
{
}
