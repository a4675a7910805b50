using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class ZipUtil
{
    /// <summary>
    /// Unpacks zipFilePath into unZipDir, entry paths kept. While running, callBack gets
    /// (false, share of entries done); at the end (true, 1) on success, or (false, 1) when the zip
    /// cannot be read or written out, the failure the callers test for.
    /// </summary>
    public static void UnzipFile(string zipFilePath, string unZipDir, string password, Action<bool, float> callBack)
    {
        bool result = false;
        try
        {
            string root = Path.GetFullPath(unZipDir + "/");
            using (ZipFile zipFile = new ZipFile(zipFilePath))
            {
                if (!string.IsNullOrEmpty(password))
                {
                    zipFile.Password = password;
                }
                long count = zipFile.Count;
                long index = 0;
                foreach (ZipEntry entry in zipFile)
                {
                    string path = Path.GetFullPath(Path.Combine(root, entry.Name));
                    // An entry name leading outside the target folder is not written.
                    if (!path.StartsWith(root, StringComparison.Ordinal))
                    {
                        throw new IOException("zip entry outside target folder: " + entry.Name);
                    }
                    if (entry.IsDirectory)
                    {
                        Directory.CreateDirectory(path);
                    }
                    else if (entry.IsFile)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        using (Stream input = zipFile.GetInputStream(entry))
                        using (FileStream output = File.Create(path))
                        {
                            input.CopyTo(output);
                        }
                    }
                    index++;
                    if (callBack != null && index < count)
                    {
                        callBack.Invoke(false, (float)index / count);
                    }
                }
            }
            result = true;
        }
        catch (Exception ex)
        {
            Debug.Log("unzip " + zipFilePath + " failed: " + ex.Message);
        }
        if (callBack != null)
        {
            callBack.Invoke(result, 1f);
        }
    }
}
