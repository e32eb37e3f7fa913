// Attribute : Conditional(UNITY_EDITOR) <<Only live in editor>>
// Attribute : Conditional(DLLOG_I) <<You can define this symbol in other build settings to limit this log output>>
// Attribute : Conditional(DLLOG_W) <<You can define this symbol in other build settings to limit this warning output>>
// Attribute : Conditional(DLLOG_E) <<You can define this symbol in other build settings to limit this error output>>

namespace DORLABEX.Logging
{
	using System;
	using System.Diagnostics;
	using System.Runtime.CompilerServices;
	using UnityEngine;
	using Debug = UnityEngine.Debug;

	/// <summary>
	/// Wraps Unity's Debug logging so each message is prefixed as "[LEVEL]#tag# message", and the
	/// compiler removes the calls unless a matching symbol is defined. Each method formats one
	/// string and passes it to Debug.Log, LogWarning or LogError. Several Conditional attributes on
	/// one method combine as OR, so the levels nest. DLLOG_E keeps errors and exceptions, DLLOG_W
	/// adds warnings, DLLOG_I adds info and trace, and UNITY_EDITOR keeps everything. When a call
	/// is removed, its arguments are not evaluated either.
	/// </summary>
	public static class TLog
	{
		/// <summary>
		/// The compiler fills callerMemberName with the calling member's name. Trace("Net") called
		/// from a method Connect logs "[TRACE]#Net# Connect", and passing the argument explicitly
		/// overrides it.
		/// </summary>
		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		public static void Trace(string tag, [CallerMemberName] string callerMemberName = "")
		{
			string text = string.Format("[TRACE]#{0}# {1}", tag, callerMemberName);
			Debug.Log(text);
		}
		
		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		public static void TraceWithArg(string tag, object message, [CallerMemberName] string callerMemberName = "")
		{
			// The message is placed after the member name, so TraceWithArg("Net", 3) inside
			// Connect logs "[TRACE]#Net# Connect 3".
			string text = string.Format("[TRACE]#{0}# {1} {2}", tag, callerMemberName, message);
			Debug.Log(text);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		public static void Info(string tag, object message)
		{
			string text = string.Format("[INFO]#{0}# {1}", tag, message);
			Debug.Log(text);
		}

		/// <summary>
		/// When the console entry is selected, Unity uses the context object to highlight it in the
		/// editor.
		/// </summary>
		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		public static void Info(string tag, object message, UnityEngine.Object context)
		{
			string text = string.Format("[INFO]#{0}# {1}", tag, message);
			Debug.Log(text, context);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		public static void InfoFormat(string tag, string format, params object[] args)
		{
			// The caller's format is expanded first and passed as an argument, so braces in its
			// result are not parsed again. A placeholder index beyond args throws FormatException.
			string text = string.Format("[INFO]#{0}# {1}", tag, string.Format(format, args));
			Debug.Log(text);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DLLOG_W")]
		public static void Warning(string tag, object message)
		{
			string text = string.Format("[WARNING]#{0}# {1}", tag, message);
			Debug.LogWarning(text);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DLLOG_W")]
		public static void Warning(string tag, object message, UnityEngine.Object context)
		{
			string text = string.Format("[WARNING]#{0}# {1}", tag, message);
			Debug.LogWarning(text, context);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DLLOG_W")]
		public static void WarningFormat(string tag, string format, params object[] args)
		{
			string text = string.Format("[WARNING]#{0}# {1}", tag, string.Format(format, args));
			Debug.LogWarning(text);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DLLOG_W")]
		[Conditional("DLLOG_E")]
		public static void Error(string tag, object message)
		{
			string text = string.Format("[ERROR]#{0}# {1}", tag, message);
			Debug.LogError(text);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DLLOG_W")]
		[Conditional("DLLOG_E")]
		public static void Error(string tag, object message, UnityEngine.Object context)
		{
			string text = string.Format("[ERROR]#{0}# {1}", tag, message);
			Debug.LogError(text, context);
		}

		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DLLOG_W")]
		[Conditional("DLLOG_E")]
		public static void ErrorFormat(string tag, string format, params object[] args)
		{
			string text = string.Format("[ERROR]#{0}# {1}", tag, string.Format(format, args));
			Debug.LogError(text);
		}
		
		[Conditional("UNITY_EDITOR")]
		[Conditional("DLLOG_I")]
		[Conditional("DLLOG_W")]
		[Conditional("DLLOG_E")]
		public static void Exception(string tag, System.Exception exception)
		{
			// Unity logs the exception's type, message and stack trace as an error.
			Debug.LogException(exception);
		}
	}
}
