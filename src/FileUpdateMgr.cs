using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Brings the files under persistentDataPath/update/ in line with the server's list: one
/// "relativePath md5 size" line per file at the list URL, each file at listUrl + "/" + path.
/// The local copy of the list is kept there as files.txt. Everything runs synchronously, so the
/// callbacks come on the caller's thread; a server that cannot be reached means nothing to update.
/// </summary>
public class FileUpdateMgr
{
    const string ListFile = "files.txt";

    public bool needUpdate;
    /// <summary>Share of the changed files handled so far, 0..1.</summary>
    public float progress;

    string serverUrl;
    string folder;
    bool serverReached;
    Dictionary<string, string> serverList = new Dictionary<string, string>();
    List<string> changed = new List<string>();

    /// <summary>
    /// Reads both lists and collects the files that are new, changed or missing on disk;
    /// onChecked gets their count.
    /// </summary>
    public void Init(string serverListUrl, Action<float> onChecked)
    {
        serverUrl = serverListUrl;
        folder = Application.persistentDataPath + "/update/";
        string localText = File.Exists(folder + ListFile) ? File.ReadAllText(folder + ListFile) : string.Empty;
        Dictionary<string, string> localList = ReadList(localText);
        try
        {
            using (WebClient client = new WebClient())
            {
                serverList = ReadList(client.DownloadString(serverListUrl));
            }
            serverReached = true;
        }
        catch (WebException ex)
        {
            Debug.Log("update list not reached: " + ex.Message);
        }
        foreach (KeyValuePair<string, string> pair in serverList)
        {
            string old;
            if (!localList.TryGetValue(pair.Key, out old) || old != pair.Value || !File.Exists(folder + pair.Key))
            {
                changed.Add(pair.Key);
            }
        }
        needUpdate = changed.Count > 0;
        onChecked(changed.Count);
    }

    /// <summary>
    /// Downloads the changed files (a file whose md5 does not match is not saved), writes the new
    /// local list without the files that failed, so they are tried again next start, then calls
    /// allDone.
    /// </summary>
    public void StartUpdate(Action allDone, Action<string> oneFileDone)
    {
        List<string> failed = new List<string>();
        using (WebClient client = new WebClient())
        {
            for (int i = 0; i < changed.Count; i++)
            {
                string path = changed[i];
                try
                {
                    byte[] bytes = client.DownloadData(serverUrl + "/" + path);
                    if (Md5(bytes) != serverList[path].Split(' ')[0])
                    {
                        throw new IOException("md5 differs");
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(folder + path));
                    File.WriteAllBytes(folder + path, bytes);
                }
                catch (Exception ex)
                {
                    Debug.Log("update of " + path + " failed: " + ex.Message);
                    failed.Add(path);
                }
                progress = (float)(i + 1) / changed.Count;
                if (!failed.Contains(path))
                {
                    oneFileDone(path);
                }
            }
        }
        if (serverReached)
        {
            Directory.CreateDirectory(folder);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in serverList)
            {
                if (!failed.Contains(pair.Key))
                {
                    lines.Add(pair.Key + " " + pair.Value);
                }
            }
            File.WriteAllLines(folder + ListFile, lines.ToArray());
        }
        progress = 1;
        allDone();
    }

    /// <summary>path -> "md5 size"; a path leading out of the folder is left out.</summary>
    static Dictionary<string, string> ReadList(string text)
    {
        Dictionary<string, string> list = new Dictionary<string, string>();
        foreach (string line in text.Split('\n'))
        {
            string[] parts = line.Trim().Split(' ');
            if (parts.Length == 3 && !parts[0].Contains(".."))
            {
                list[parts[0]] = parts[1] + " " + parts[2];
            }
        }
        return list;
    }

    static string Md5(byte[] bytes)
    {
        using (MD5 md5 = MD5.Create())
        {
            return BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", "").ToLowerInvariant();
        }
    }
}
