/// <summary>
/// Media kinds; the number is sz_randominfo.vedioinfo (Poetry 1, Shenhua 3, Music 4 are written as
/// literals by their managers).
/// </summary>
public enum VideoType
{
    Poetry = 1,
    Story = 2,
    Shenhua = 3,
    Music = 4,
    Cygs = 5
}
