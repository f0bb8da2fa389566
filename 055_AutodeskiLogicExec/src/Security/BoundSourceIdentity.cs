using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.iLogic.Common.Utility;

namespace Autodesk.iLogic.Exec.Security
{
	/// <summary>
	/// Captures remote file metadata used for the approval key. Path is omitted by design.
	/// </summary>
	internal struct RemoteAssemblyContent
	{
		public string ContentSha256Hex;

		/// <summary>
		/// Uses a new GUID each time, so a failed read never reproduces an earlier key and cannot
		/// match a stored approval.
		/// </summary>
		internal static RemoteAssemblyContent ReadFailureSentinel()
		{
			return new RemoteAssemblyContent
			{
				ContentSha256Hex = "READ_FAILURE:" + Guid.NewGuid().ToString("N"),
			};
		}
	}

	/// <summary>
	/// Uses content-hash (SHA-256) when available, or a sentinel when read fails.
	/// </summary>
	internal static class BoundSourceId
	{
		private const string EntrySeparator = "|";
		private const string NameHashSeparator = ":";

		internal static string Calculate(string versionIndependentHash, IEnumerable<KeyValuePair<string, RemoteAssemblyContent>> remoteReferences)
		{
			// remoteReferences may be null or empty.
			List<KeyValuePair<string, RemoteAssemblyContent>> remote = remoteReferences?.ToList();

			// Without remote references the hash is returned unchanged.
			if (remote == null || remote.Count == 0)
				return versionIndependentHash;

			var sb = new StringBuilder(versionIndependentHash);

			// Sorted by name ignoring case, so reference order does not change the key. Example
			// text before hashing: "H|A.dll:<hashA>|b.dll:<hashB>".
			foreach (var entry in remote.OrderBy(p => p.Key, StringComparer.OrdinalIgnoreCase))
			{
				sb.Append(EntrySeparator);
				sb.Append(entry.Key);
				sb.Append(NameHashSeparator);
				sb.Append(entry.Value.ContentSha256Hex);
			}

			return SHA1HashFunction.CalculateHash(sb.ToString());
		}
	}
}
