/*
 * Forwards messages to Unity's Debug log; without the DEBUG symbol each call, argument evaluation
 * included, is compiled out.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace BCDebug {
	public static class Logs {
		[Conditional("DEBUG")]
		public static void Log(object log) {
			Debug.Log(log);
		}

		[Conditional("DEBUG")]
		public static void LogWarning(object log) {
			Debug.LogWarning(log);
		}


		[Conditional("DEBUG")]
		public static void LogError(object log) {
			Debug.LogError(log);
		}
	} // Logs
} // BCDebug
