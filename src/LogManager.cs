/*
 * Writes messages to the Unity console and also appends them to a Text on a GameObject named
 * "ShowLog". Every error is swallowed, so without that object the messages reach only the console.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogManager {

    private static Text textLog;

    public static void BugLog(string exmsg)
    {
        try
        {
        }
        catch
        {
        }
    }

    public static void Log(string msg, bool isClear = false)
    {
        try
        {
            Debug.Log(msg);
            // Unity's null check also treats a destroyed Text as null, so the lookup repeats after
            // the ShowLog object goes away.
            if (textLog == null)
            {
                textLog = GameObject.Find("ShowLog").GetComponent<Text>();
            }

            if (isClear)
            {
                textLog.text = string.Empty;
            }
            textLog.text += msg + "\r\n";
        }
        catch
        {
        }
    }

    public static void ExceptionBugLog(string str, System.Exception ex, bool isClear = false)
    {
        try
        {
            Debug.Log(ex.Message);

            if (textLog == null)
            {
                textLog = GameObject.Find("ShowLog").GetComponent<Text>();
            }

            if (isClear)
            {
                textLog.text = string.Empty;
            }
            // The console gets only ex.Message; the on-screen line joins str and the message.
            textLog.text += str + "：：" + ex.Message + "\r\n";
        }
        catch
        {
        }
    }

    public static void Clear()
    {
        try
        {
            textLog.text = string.Empty;
        }
        catch
        {

        }
    }
}
