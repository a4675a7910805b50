using System.IO;
using UnityEngine;

/// <summary>
/// Local folders: downloads, unpacked packages and the database all live under
/// Application.persistentDataPath; each media kind has its own folder there, and a downloaded
/// media file keeps the last segment of its URL as its name.
/// </summary>
public class PathUtil
{
    /// <summary>
    /// Read by Global's static initialiser, so it only joins strings and never throws.
    /// </summary>
    public static string getDataPath()
    {
        return Application.persistentDataPath;
    }

    /// <summary>
    /// Folder of the copied Braravo.db; created here because SQLiteManager writes the file straight
    /// into it.
    /// </summary>
    public static string getDBPath()
    {
        string path = Application.persistentDataPath;
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        return path;
    }

    public static string getCygsDataPath()
    {
        return getDataPath() + "/cygs";
    }

    public static string getMusicDataPath()
    {
        return getDataPath() + "/music";
    }

    public static string getPoetryDataPath()
    {
        return getDataPath() + "/poetry";
    }

    public static string getShenhuaDataPath()
    {
        return getDataPath() + "/shenhua";
    }

    public static string getStoryDataPath()
    {
        return getDataPath() + "/story";
    }

    public static string getCygsLocalPathByUrl(string url)
    {
        return getCygsDataPath() + "/" + GetUrlFileName(url);
    }

    public static string getMusicLocalPathByUrl(string url)
    {
        return getMusicDataPath() + "/" + GetUrlFileName(url);
    }

    public static string getPoetryLocalPathByUrl(string url)
    {
        return getPoetryDataPath() + "/" + GetUrlFileName(url);
    }

    public static string getShenHuaLocalPathByUrl(string url)
    {
        return getShenhuaDataPath() + "/" + GetUrlFileName(url);
    }

    public static string getStoryLocalPathByUrl(string url)
    {
        return getStoryDataPath() + "/" + GetUrlFileName(url);
    }

    public static bool isExistsCygsByUrl(string url)
    {
        return File.Exists(getCygsLocalPathByUrl(url));
    }

    public static bool isExistsMusicByUrl(string url)
    {
        return File.Exists(getMusicLocalPathByUrl(url));
    }

    public static bool isExistsPoetryByUrl(string url)
    {
        return File.Exists(getPoetryLocalPathByUrl(url));
    }

    public static bool isExistsShenhuaByUrl(string url)
    {
        return File.Exists(getShenHuaLocalPathByUrl(url));
    }

    public static bool isExistsStoryByUrl(string url)
    {
        return File.Exists(getStoryLocalPathByUrl(url));
    }

    /// <summary>
    /// The last "/" segment, the same name the download callers save the file under.
    /// </summary>
    private static string GetUrlFileName(string url)
    {
        string[] urlSplit = url.Split('/');
        return urlSplit[urlSplit.Length - 1];
    }
}
