/*
 * Downloads a URL with Unity's WWW inside a coroutine and writes the received bytes to a file.
 * DownloadAndSave reports progress through the optional callback every frame. Once the request is
 * done it calls SaveAssets, then invokes the callback a last time with the outcome and a progress
 * of 1.
 */
using System.Collections; 

using System.Collections.Generic;

using System.IO;

using System;

using UnityEngine; 



/// <summary>

/// 向服务器下载函数库

/// </summary>

public class DownLoadUtil 

{

	public static IEnumerator DownloadAndSave (string url, string path, string name, Action<bool,float> Finish = null)
    {

        // The URL is escaped here, so callers pass it unescaped.
        url = Uri.EscapeUriString(url);



        float loading = 0.0f;

        bool result = false;



        WWW www = new WWW (url);



        if (www.error != null)

        {

            Debug.Log ("error:" + www.error);

			Debug.Log ("error:" + www.error);

        }



        while (www.isDone == false)

        {

            loading = www.progress;



            if (Finish != null)

                Finish.Invoke(result, loading);



            yield return 1;

        }



        // Saving is attempted only when progress exceeds 0.9, there is no error and the body is
        // non-empty; otherwise result stays false.
        if (www.isDone)
        {

            loading = www.progress;

            if (loading > 0.9f && www.error == null)

            {

                byte[] bytes = www.bytes;



                if (bytes.Length == 0)

                {

                    result = false;

                }

                else 

                {

                    result = SaveAssets(path, name, bytes);

                }

            }



            if (Finish != null)

                Finish.Invoke(result, 1);



            yield return 1;

        }

    }



    public static bool SaveAssets (string path, string name, byte[] bytes)

    {

        DirectoryInfo dir = new DirectoryInfo(path);



        if (!dir.Exists)

        {

            dir.Create ();

        }



        Stream stream;



        FileInfo file = new FileInfo(path + "//" + name);



        // An existing file is left as it is and still counts as success; an exception while
        // creating or writing a new file returns false.
        if (!file.Exists)

        {

            try {

                stream = file.Create();

                stream.Write(bytes, 0, bytes.Length);

                stream.Close();

                stream.Dispose();

                return true;

            } catch (Exception) {

                return false;

            }



        }

        else

        {

            return true;

        }



    }

}
