using System;
using System.IO;
using UnityEngine;

public class GameDebug
{

    public static string TimeStamp()
    {
        // Twelve-hour clock with no AM/PM marker, so morning and evening times look alike.
        return String.Format("{0:yy-MM-dd hh:mm:ss.fff}\t", DateTime.Now);
    }

    public static void Log(object message)
    {
        if (Info.IsDebugLog)
        {
            Debug.Log(TimeStamp()+ message);
        }

    }

    public static void LogWarning(object message)
    {
        if (Info.IsDebugLog)
        {
            Debug.LogWarning(TimeStamp()+ message);
        }
    }

    public static void LogError(object message)
    {
        if (Info.IsDebugLog)
        {
            Debug.LogError(TimeStamp()+ message);
        }
    }

    /// <summary>
    /// Appends by rewriting the whole file, so time grows with file size; an exception mid-write
    /// loses the old contents.
    /// </summary>
    public static void AddToFile(string fileName, string text)
    {
        //grab all old logged lines into our storage
        string[] tmpLines = null;
        if (File.Exists(fileName))
        {
            tmpLines = File.ReadAllLines(fileName);
        } 

        //re-open the file for writing, the old lines are lost now...
        StreamWriter writer = File.CreateText(fileName);

        //if old lines existed, re-write them back
        //into our freshly opened file
        if (tmpLines != null)
        {
            foreach (string line in tmpLines)
            {
                writer.WriteLine(line);
            }
        }
        //append the new text
        writer.WriteLine(text);
        writer.Flush();
        writer.Close();
    }

}
