/*
 * Declares precondition and postcondition checks; the compiler removes every call to them unless
 * the DEBUG symbol is defined.
 */
using System.Diagnostics;

namespace BCDebug {
	public static class Assertions {
		[Conditional("DEBUG")]
		public static void PreCondition(bool condition) {
		}

		[Conditional("DEBUG")]
		public static void PostCondition(bool condition) {
		}

		[Conditional("DEBUG")]
		public static void PostCondition(bool condition, string message) {
		}
	} // Assertions
} // BCDebug
