/*
 * Builds the names, download URLs and local paths of the resource zip packages. Indexed packages
 * (scene, word, wordpackage) are named prefix + index + "_" + platform name + resource version +
 * ".zip". UI packages are named prefix + "_" + platform name + ".zip". The same name is joined to
 * GlobalSystem.ResourceUrl for the download and to the zip folder under the data path for the
 * saved archive. An extraction folder under the data path is derived from the prefix alone. All
 * methods are static and hold no state.
 */
using UnityEngine;
public class GlobalDownLoadZipPath  {

    /// <summary>
    /// Example: index 3 and version "108" give ResourceUrl + "/scene3_" + platform + "108.zip".
    /// </summary>
    public static string GetSceneZipUrl(int index,string resourseVersion)
    {
        string url = GetDownZipURL("scene", index, resourseVersion);
        return url;
    }

    public static string GetSingleWordZipUrl(int index, string resourseVersion)
    {
        string url = GetDownZipURL("word", index,resourseVersion);
        return url;
    }

    /// <summary>
    /// Uses the prefix wordpackage, while GetSingleWordZipUrl uses word; both are indexed and
    /// versioned.
    /// </summary>
    public static string GetWordZipUrl(int index, string resourseVersion)
    {
        string url = GetDownZipURL("wordpackage", index,resourseVersion);
        return url;
    }

    public static string GetShenHuaZipUrl()
    {
        string url = GetDownUIZipURL("shenhuaui");
        return url;
    }

    public static string GetSrotyZipUrl()
    {
        string url = GetDownUIZipURL("storyui");
        return url;
    }

    public static string GetCygsZipUrl()
    {
        string url = GetDownUIZipURL("cygsui");
        return url;
    }

    public static string GetPoetryZipUrl()
    {
        string url = GetDownUIZipURL("poetryui");
        return url;
    }

    public static string GetMusicZipUrl()
    {
        string url = GetDownUIZipURL("musicui");
        return url;
    }
 
    public static string GetSceneZipName(int index, string resourseVersion)
    {
        string url = GetZipFillName("scene", index, resourseVersion);
        return url;
    }


    public static string GetSingleWordZipName(int index,string resourseVersion)
    {
        string url = GetZipFillName("word", index, resourseVersion);
        return url;
    }

    public static string GetWordZipName(int index, string resourseVersion)
    {
        string url = GetZipFillName("wordpackage", index, resourseVersion);
        return url;
    }

    public static string GetMusicUIZipName()
    {
        string url = GetUIZipFillName("musicui");
        return url;
    }

    public static string GetCygsUIZipName()
    {
        string url = GetUIZipFillName("cygsui");
        return url;
    }

    public static string GetPoetryUIZipName()
    {
        string url = GetUIZipFillName("poetryui");
        return url;
    }
    public static string GetStoryUIZipName()
    {
        string url = GetUIZipFillName("storyui");
        return url;
    }
    public static string GetShenHuaUIZipName()
    {
        string url = GetUIZipFillName("shenhuaui");
        return url;
    }

    //得到解压路径

    public static string GetSceneUnZipPath()
    {
        // Extraction folders carry no index or version, so every scene package resolves to
        // <dataPath>/scene.
        string url = GetUnZipPath("scene");
        return url;
    }

    public static string GetWordUnZipPath()
    {
        // Resolves to <dataPath>/word; CheckWordIsDown looks for per-word subfolders inside it.
        string url = GetUnZipPath("word");
        return url;
    }

    public static string GetMusicUIUnZipPath()
    {
        string url = GetUnZipPath("musicui");
        return url;
    }

    public static string GetPoetryUIUnZipPath()
    {
        string url = GetUnZipPath("poetryui");
        return url;
    }

    public static string GetCygsUIUnZipPath()
    {
        string url = GetUnZipPath("cygsui");
        return url;
    }

    public static string GetStoryUIUnZipPath()
    {
        string url = GetUnZipPath("storyui");
        return url;
    }

    public static string GetShenHuaUIUnZipPath()
    {
        string url = GetUnZipPath("shenhuaui");
        return url;
    }

    public static string GetSceneZipPath(int index,string resourseVersion)
    {
        // The saved archive is <dataPath>/zip/ plus the same file name used in the download URL,
        // so a download and its local copy share one name.
        string url = ZipFliePath()+"/"+ GetSceneZipName(index,resourseVersion);
        return url;
    }

    public static string GetSingleWordZipPath(int index,string resourseVersion)
    {
        string url = ZipFliePath()+"/"+ GetSingleWordZipName(index,resourseVersion);
        return url;
    }

    public static string GetWordZipPath(int index, string resourseVersion)
    {
        string url = ZipFliePath()+"/"+ GetWordZipName(index, resourseVersion);
        return url;
    }

    public static string GetMusicUIZipPath()
    {
        string url = ZipFliePath()+ "/"+ GetMusicUIZipName();
        return url;
    }

    public static string GetPoetryUIZipPath()
    {
        string url = ZipFliePath()+"/"+ GetPoetryUIZipName();
        return url;
    }

    public static string GetStroyUIZipPath()
    {
        string url = ZipFliePath()+"/"+ GetStoryUIZipName();
        return url;
    }

    public static string GetShenHuaUIZipPath()
    {
        string url = ZipFliePath()+"/"+ GetShenHuaUIZipName();
        return url;
    }

    public static string GetCygsUIZipPath()
    {
        string url = ZipFliePath()+ "/" + GetCygsUIZipName();
        return url;
    }

    

    public static string ZipFliePath()
    {
        // One shared folder holds every downloaded archive, indexed or UI.
        string zipFilePath = PathUtil.getDataPath() + "/zip";
        return zipFilePath;
    }

    public static string GetUIZipFillName(string fillName)
    {
        string filePath = fillName + "_" + PlaformUtil.GetPlatformName() + ".zip";
        return filePath;
    }

    public static string GetZipFillName(string fillName,int index,string resourseVersion)
    {
        // There is no separator between platform and version, e.g. ("word", 12, "108") gives
        // "word12_" + platform + "108.zip".
        string filePath = fillName + index +"_"+ PlaformUtil.GetPlatformName()+resourseVersion +".zip";
        return filePath;
    }

    public static string GetDirectoryName(string directoryName, int index)
    {
        // No separator is added: ("word", 5) gives "word5".
        string  directory = directoryName +index;
        return directory;
    }

    public static string GetDownUIZipURL(string fillName)
    {
        string downUrl = GlobalSystem.ResourceUrl + "/" + GetUIZipFillName(fillName);
        return downUrl;
    }

    public static string GetDownZipURL(string fillName,int index,string resourseVersion)
    {
        string downUrl = GlobalSystem.ResourceUrl + "/" + GetZipFillName(fillName,index, resourseVersion);
        return downUrl;
    }

    public static string GetUnZipPath(string directoryName)
    {
        string path = PathUtil.getDataPath() + "/" + directoryName;
        return path;
    }

    public static string GetDeleteFillZipName(string directoryName ,string fillName, int index,string resourseVersion)
    {
        // Unlike GetSceneZipPath, this looks for the archive inside directoryName under the data
        // path, not in the zip folder.
        string path = PathUtil.getDataPath() + "/" + directoryName+"/" + GetZipFillName(fillName,index, resourseVersion);
        return path;
    }

    public static string GetDeleteDirectoryName(string directoryName,string DirectoryName, int index)
    {
        // directoryName picks the extraction folder, and DirectoryName plus index picks the
        // subfolder, e.g. ("word", "word", 5) gives <dataPath>/word/word5.
        string path = GetUnZipPath(directoryName) + "/" + GetDirectoryName(DirectoryName,index);
        return path;
    }


    public static bool CheckWordIsDown(int wordIndex)
    {
        // A word counts as downloaded once its extracted folder exists, e.g. wordIndex 5 checks
        // <dataPath>/word/word5; the folder's contents are not examined.
        return System.IO.Directory.Exists(GetWordUnZipPath() + "/word" + wordIndex); 
    }


}
