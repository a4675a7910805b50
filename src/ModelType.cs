/// <summary>
/// modelinfos model type, cast from its int column; no value is named in the code.
/// </summary>
public enum ModelType
{
}
