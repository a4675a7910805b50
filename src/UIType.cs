/// <summary>
/// Content packs; the name is the folder under the data path and the pack's zip name.
/// </summary>
public enum UIType
{
    storyui,
    cygsui,
    poetryui,
    shenhuaui,
    musicui
}
