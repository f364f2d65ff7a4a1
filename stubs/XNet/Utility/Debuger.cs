// Stand-in for the XNet library's logging (namespace XNet.Libs.Utility): Debuger hands each log
// line to the Loger the application installs (JDRAppliaction does), or to the trace output
// when none is set.
using System;

namespace XNet.Libs.Utility
{
	public enum LogerType
	{
		Debug,
		Error,
		Infomation,
	}

	public class DebugerLog
	{
		public LogerType Type;
		public string Message;
		public DateTime Time;

		public override string ToString()
		{
			return "[" + Time.ToString("HH:mm:ss.fff") + "] " + Type + ": " + Message;
		}
	}

	public interface Loger
	{
		void WriteLog(DebugerLog log);
	}

	public static class Debuger
	{
		public static Loger Loger { get; set; }

		public static void DebugLog(string message) { Write(LogerType.Debug, message); }
		public static void Log(string message) { Write(LogerType.Infomation, message); }
		public static void LogError(string message) { Write(LogerType.Error, message); }

		static void Write(LogerType type, string message)
		{
			DebugerLog log = new DebugerLog { Type = type, Message = message, Time = DateTime.Now };
			Loger loger = Loger;
			if (loger != null)
				loger.WriteLog(log);
			else
				System.Diagnostics.Trace.WriteLine(log.ToString());
		}
	}
}
