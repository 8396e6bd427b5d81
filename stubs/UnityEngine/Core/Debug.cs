// Stand-in for Unity's UnityEngine.Debug: logs to standard output/error and raises Application's log events.
using System;

namespace UnityEngine
{
	public sealed partial class Debug
	{
		/// <summary>
		/// This starts true here whatever the build; Unity gives true only in the Editor and in
		/// development builds.
		/// </summary>
		internal static bool s_bDebugBuild = true;

		public static bool isDebugBuild
		{
			get { return s_bDebugBuild; }
		}

		#region Log
		public static void Log(object message)
		{
			Write(message, null, LogType.Log);
		}

		public static void Log(object message, Object context)
		{
			Write(message, context, LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Write(message, null, LogType.Warning);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(message, context, LogType.Warning);
		}

		public static void LogError(object message)
		{
			Write(message, null, LogType.Error);
		}

		public static void LogError(object message, Object context)
		{
			Write(message, context, LogType.Error);
		}

		public static void LogException(Exception exception)
		{
			Write(exception.GetType().Name + ": " + exception.Message, null, LogType.Exception, exception.StackTrace);
		}

		private static void Write(object oMessage, Object oContext, LogType eType)
		{
			Write(oMessage, oContext, eType, new System.Diagnostics.StackTrace(2, false).ToString());
		}

		private static void Write(object oMessage, Object oContext, LogType eType, string sStackTrace)
		{
			string sCondition = oMessage == null ? "Null" : oMessage.ToString();
			string sLine = oContext == null ? sCondition : sCondition + " [" + oContext.name + "]";
			if (eType == LogType.Log)
			{
				Console.Out.WriteLine(sLine);
			}
			else
			{
				Console.Error.WriteLine(eType + ": " + sLine);
			}
			Application.RaiseLog(sCondition, sStackTrace ?? "", eType);
		}
		#endregion

		#region Drawing (nothing is drawn)
		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
		#endregion
	}
}
