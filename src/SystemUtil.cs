using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Versions kept in PlayerPrefs (the game version the database was copied for, and the installed
/// word and scene package versions) and the sign of the server requests.
/// </summary>
public class SystemUtil
{
    private const string VersionConfigKey = "VersionConfig";
    private const string WordResourseVersionKey = "WordResourseVersion";
    private const string SceneResourseVersionKey = "SceneResourseVersion";

    /// <summary>
    /// The game version stored by WriteVersionConfig, or "" before the first copy of the database.
    /// </summary>
    public static string GetCurrentVersion()
    {
        return PlayerPrefs.GetString(VersionConfigKey, string.Empty);
    }

    /// <summary>
    /// Stores the running GlobalSystem.GameVersion, so later starts with the same version skip the
    /// database copy.
    /// </summary>
    public static void WriteVersionConfig()
    {
        PlayerPrefs.SetString(VersionConfigKey, GlobalSystem.GameVersion);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The res_version of the installed word package, or "" when none was installed.
    /// </summary>
    public static string GetWordResourseVersion(int wordId)
    {
        return PlayerPrefs.GetString(WordResourseVersionKey + wordId, string.Empty);
    }

    public static void WriteWordResourseVersion(int wordId, string version)
    {
        PlayerPrefs.SetString(WordResourseVersionKey + wordId, version);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The res_version of the installed scene package, or "" when none was installed.
    /// </summary>
    public static string GetSceneResourseVersion(int index)
    {
        return PlayerPrefs.GetString(SceneResourseVersionKey + index, string.Empty);
    }

    public static void WriteSceneResourseVersion(int index, string version)
    {
        PlayerPrefs.SetString(SceneResourseVersionKey + index, version);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Sign of a POST: the parameters as "key=value" sorted by key (ordinal), then "key=" plus
    /// Global.appkey, joined with "&amp;", UTF-8, MD5 in lower-case hex. A null dictionary signs the
    /// key alone, e.g. {a:1,b:2} signs "a=1&amp;b=2&amp;key=APPKEY".
    /// </summary>
    public static string GetParsMd5(Dictionary<string, string> pars)
    {
        List<string> keys = new List<string>();
        if (pars != null)
        {
            keys.AddRange(pars.Keys);
        }
        keys.Sort(string.CompareOrdinal);

        List<string> items = new List<string>();
        for (int i = 0; i < keys.Count; i++)
        {
            items.Add(keys[i] + "=" + pars[keys[i]]);
        }
        items.Add("key=" + Global.appkey);

        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(string.Join("&", items)));
            StringBuilder sign = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sign.Append(hash[i].ToString("x2"));
            }
            return sign.ToString();
        }
    }
}
