/*
 * Writes Unity log messages to a per-day text file under persistentDataPath. Info does nothing
 * except in the editor, and Init installs both behaviours.
 */
using System;
using System.IO;
using UnityEngine;

public class Log
{
    public delegate void OnDelegate(object message);
    public static OnDelegate Info = (OnDelegate)DebugLogEmpty;
    /// <summary>
    /// The date in the name is fixed when the class initializes, so a session running past midnight
    /// keeps writing to the first day's file.
    /// </summary>
    static string Path = Application.persistentDataPath + "/" + DateTime.Now.ToString("yy-MM-dd") + "_log.txt";
    public static void Init()
    {
        if (Application.isEditor)
            Info = Debug.Log;
        // The threaded event may call Handler from any thread, and a second Init would subscribe
        // it twice.
        Application.logMessageReceivedThreaded += Handler;
    }
    private static void DebugLogEmpty(object message)
    {
    }
    static void Handler(string logString, string stackTrace, LogType type)
    {
        string str = "[Type]" + type.ToString() + " [Log]" + logString + ((type== LogType.Log) ? string.Empty : " [Stack]" + stackTrace);

        try
        {
            StreamWriter file = File.AppendText(Path);

            if (file != null)
            {
                file.WriteLine(DateTime.Now.TimeOfDay + " " + str);
                file.Flush();
                file.Close();
            }
        }
        catch { }
    }
    public static void Update()
    {
    }
}
