/// <summary>
/// Platform suffix of the resource zips and of the update list folder.
/// </summary>
public class PlaformUtil
{
    /// <summary>
    /// The game ships its Android build (VersionCheckWindow always reports "Android"); zip names
    /// use the lower-case form, e.g. "scene3_android.zip".
    /// </summary>
    public static string GetPlatformName()
    {
        return "android";
    }
}
