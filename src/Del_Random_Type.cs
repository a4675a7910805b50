/// <summary>
/// sz_randominfo.vedioinfo values passed as int.
/// </summary>
public class Del_Random_Type
{
    public const int VideoChengYu = (int)VideoType.Cygs;
}
