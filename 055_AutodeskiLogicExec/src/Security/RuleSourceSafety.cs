/*
 * Scans rule source text line by line for a listed late-binding name, ignoring case, and returns
 * the first match or null.
 */
using System;

namespace Autodesk.iLogic.Exec.Security
{
	public class RuleSourceSafety
	{
		/// <summary>
		/// Stops at the first matching line; an empty array returns null.
		/// </summary>
		public static string FindUnsafeType(string[] code)
		{
			var allLines = code;

			foreach (var line in allLines)
			{
				var uc = FindUnsafeType(line);
				if (uc != null)
				{
					return uc;
				}
			}

			return null;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0057:Use range operator", Justification = "To be compatible with .NET Framework 4.8 and without advanced complexity about how to target it, the Range operator will not be used")]
		private static string FindUnsafeType(string code)
		{
			string[] unsafeSources = { "NewLateBinding" };

			foreach (string source in unsafeSources)
			{
				// A substring match, so the name inside a longer word or a comment also counts.
				if (code.IndexOf(source, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					return source;
				}
			}

			return null;
		}
	}
}
