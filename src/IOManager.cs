/*
 * Reads and writes files, either by a full path or by a path relative to the data path from
 * PathUtil. The data-path read is asynchronous: it builds the full path and passes it to the
 * WWWLoader singleton, whose coroutine hands the finished UnityWebRequest to the caller's handler.
 * The synchronous read and write catch every exception and log it; the read then returns null.
 * IOManager itself is a singleton created on first use of Instance.
 */
using UnityEngine;
using System.IO;
using System;
using UnityEngine.Networking;

public class IOManager {
    //资源加载类
    private static IOManager instance;

    public static IOManager Instance {
        get {
            if (instance == null) {
                instance = new IOManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// 读取自身数据文件,异步加载
    /// </summary>
    public void ReadFileFromDataPath(string paramPath, Action<UnityWebRequest> paramHandler) {
        // Each load keeps the handler passed with it, so overlapping calls report to their own
        // handler.
        paramPath = PathUtil.getDataPath() + "/" + paramPath;
        WWWLoader.Instance.Startload(paramPath, paramHandler);
    }

    /// <summary>
    /// 使用FileStream读取数据的Demo
    /// </summary>
    public byte[] ReadFile(string param) {
        byte[] bytes = null;
        try {
            using (FileStream fs = new FileStream(param, FileMode.Open, FileAccess.Read)) {
                // The buffer is sized to the whole file, and the read below casts the length to
                // int.
                bytes = new byte[fs.Length];
                fs.Read(bytes, 0, (int)fs.Length);
                return bytes;
            }
        } catch (Exception ex) {
            Debug.Log(ex.ToString());
        }
        // Reached only when opening or reading the file threw an exception.
        return null;
    }

    /// <summary>
    /// 向本地文件写入数据
    /// </summary>
    public void WriteFileToDataPath(string paramPath, byte[] paramBytes) {
        paramPath = PathUtil.getDataPath() + "/" + paramPath;
        WriteFile(paramPath, paramBytes);
    }

    public void WriteFile(string paramPath, byte[] paramBytes) {
        try {
            // Missing parent directories are created first so the stream can open. FileMode.Create
            // then makes a new file or truncates an existing one.
            string dirPath = Path.GetDirectoryName(paramPath);
            if (!Directory.Exists(dirPath)) {
                Directory.CreateDirectory(dirPath);
            }
            using (FileStream fs = new FileStream(paramPath, FileMode.Create, FileAccess.Write)) {
                fs.Write(paramBytes, 0, paramBytes.Length);
            }
        } catch (Exception ex) {
            Debug.Log(ex.ToString());
        }
    }
}
