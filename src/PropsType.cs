/// <summary>
/// Props ids named in the code.
/// </summary>
public enum PropsType
{
    DIAMOND = 25
}
