/// <summary>
/// Mutable static settings; ResourceUrl is the base of every download URL that
/// GlobalDownLoadZipPath builds.
/// </summary>
public class GlobalSystem {

    public static string GameVersion = "1.0.9";

    public static string AssetBunldesVersion = "108";

    //正式服
    public static string ResourceUrl = "http://resources.example";
}
