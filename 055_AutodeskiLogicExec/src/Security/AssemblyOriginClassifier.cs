/*
 * Decides where the assembly file behind a script reference comes from, so compile-time checks can
 * treat non-local files differently. Classify checks the UNC/WebDAV path form first, then a drive
 * letter mapped to a network share, then the untrusted-zone mark, and answers Local only when none
 * matches. Any exception gives Unknown. IsRemote counts every origin except Local as remote,
 * Unknown included. AssemblyReferenceOriginInfo classifies each reference as it is added, then
 * yields display lines and content hashes for the remote ones.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Autodesk.iLogic.Common.Utility;

namespace Autodesk.iLogic.Exec.Security
{
	/// <summary>
	/// Classifies a resolved assembly path for script compile-time security checks.
	/// </summary>
	internal static class AssemblyOriginClassifier
	{
		private const int WNetGetConnectionTimeoutMs = 2000;
		/// <summary>
		/// WNetGetConnection result codes: not a network connection, and buffer too small, in which
		/// case bufferLength holds the needed size.
		/// </summary>
		private const int ErrorNotConnected          = 2250;
		private const int ErrorMoreData              = 234;

		public static AssemblyOrigin Classify(string resolvedPath)
		{
			if (string.IsNullOrWhiteSpace(resolvedPath))
				return AssemblyOrigin.Unknown;

			// Each helper returns Local to mean no match, so the checks run in order and the first
			// non-Local answer wins.
			try
			{
				AssemblyOrigin uncOrWebDav = ClassifyUncOrWebDav(resolvedPath);
				if (uncOrWebDav != AssemblyOrigin.Local)
					return uncOrWebDav;

				AssemblyOrigin mappedDrive = ClassifyMappedDrive(resolvedPath);
				if (mappedDrive != AssemblyOrigin.Local)
					return mappedDrive;

				if (MarkOfTheWeb.IsFromUntrustedZone(resolvedPath))
					return AssemblyOrigin.MarkOfTheWeb;

				return AssemblyOrigin.Local;
			}
			catch
			{
				return AssemblyOrigin.Unknown;
			}
		}

		public static bool IsRemote(AssemblyOrigin origin)
		{
			return origin != AssemblyOrigin.Local;
		}

		/// <summary>
		/// Example: \\host@SSL@8080\share\a.dll gives WebDav and \\host\share\a.dll gives Unc. \\\x
		/// and \\host, with no backslash after a non-empty server name, give Unknown.
		/// </summary>
		private static AssemblyOrigin ClassifyUncOrWebDav(string resolvedPath)
		{
			if (!resolvedPath.StartsWith(@"\\", StringComparison.Ordinal))
				return AssemblyOrigin.Local;

			string afterUnc = resolvedPath.Substring(2);
			int slash = afterUnc.IndexOf('\\');
			if (slash <= 0)
				return AssemblyOrigin.Unknown;

			string server = afterUnc.Substring(0, slash);
			if (IsWebDavServerSegment(server))
				return AssemblyOrigin.WebDav;

			return AssemblyOrigin.Unc;
		}

		private static bool IsWebDavServerSegment(string serverSegment)
		{
			int at = serverSegment.IndexOf('@');
			if (at <= 0 || at >= serverSegment.Length - 1)
				return false;

			string[] segments = serverSegment.Substring(at + 1).Split('@');
			if (segments.Length == 0)
				return false;

			foreach (string segment in segments)
			{
				if (segment.Length == 0)
					return false;

				if (!string.Equals(segment, "SSL", StringComparison.OrdinalIgnoreCase) &&
				    !int.TryParse(segment, out _))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Only drive-letter roots are looked up, so relative paths, UNC roots and non-letter roots
		/// stay Local. For a looked-up drive, an empty result means not a network drive (Local),
		/// null means the lookup failed or timed out (Unknown), a \\ path means a mapped share, and
		/// anything else is Unknown.
		/// </summary>
		private static AssemblyOrigin ClassifyMappedDrive(string resolvedPath)
		{
			string root = Path.GetPathRoot(resolvedPath);
			if (string.IsNullOrEmpty(root))
				return AssemblyOrigin.Local;

			if (root.StartsWith(@"\\", StringComparison.Ordinal))
				return AssemblyOrigin.Local;

			char driveLetter = char.ToUpperInvariant(root[0]);
			if (driveLetter < 'A' || driveLetter > 'Z')
				return AssemblyOrigin.Local;

			string networkPath = GetNetworkConnectionForDrive(driveLetter);
			if (networkPath == string.Empty)
				return AssemblyOrigin.Local;

			if (networkPath == null)
				return AssemblyOrigin.Unknown;

			if (networkPath.StartsWith(@"\\", StringComparison.Ordinal))
				return AssemblyOrigin.MappedDriveToRemote;

			return AssemblyOrigin.Unknown;
		}

		/// <summary>
		/// Only non-null results are cached, so failed or timed-out lookups are retried on the next
		/// call. A stored answer, including the empty not-connected one, is reused for the rest of
		/// the process.
		/// </summary>
		private static readonly ConcurrentDictionary<char, string> NetworkConnectionByDrive = new ConcurrentDictionary<char, string>();

		private static string GetNetworkConnectionForDrive(char driveLetter)
		{
			if (NetworkConnectionByDrive.TryGetValue(driveLetter, out string cached))
				return cached;

			string result = TryGetNetworkConnectionWithTimeout(driveLetter + ":");
			if (result != null)
				NetworkConnectionByDrive.TryAdd(driveLetter, result);

			return result;
		}

		/// <summary>
		/// Runs the native lookup on a background thread and waits at most
		/// WNetGetConnectionTimeoutMs. If the wait expires, null is returned and the thread is left
		/// running; as a background thread it does not keep the process alive.
		/// </summary>
		private static string TryGetNetworkConnectionWithTimeout(string localDriveName)
		{
			string remotePath = null;
			var worker = new Thread(() => { remotePath = TryGetNetworkConnection(localDriveName); })
			{
				IsBackground = true
			};

			worker.Start();
			if (!worker.Join(WNetGetConnectionTimeoutMs))
				return null;

			return remotePath;
		}

		/// <summary>
		/// When the 512-character buffer is too small, the call is repeated once with the size the
		/// first call reported. Any other non-zero result, or an exception, gives null.
		/// </summary>
		private static string TryGetNetworkConnection(string localDriveName)
		{
			try
			{
				var remoteNameBuffer = new StringBuilder(512);
				int bufferLength = remoteNameBuffer.Capacity;
				int result = NativeMethods.WNetGetConnection(localDriveName, remoteNameBuffer, ref bufferLength);

				if (result == ErrorNotConnected)
					return string.Empty;

				if (result == ErrorMoreData)
				{
					remoteNameBuffer = new StringBuilder(bufferLength);
					bufferLength = remoteNameBuffer.Capacity;
					result = NativeMethods.WNetGetConnection(localDriveName, remoteNameBuffer, ref bufferLength);
				}

				if (result != 0)
					return null;

				return remoteNameBuffer.ToString();
			}
			catch
			{
				return null;
			}
		}

		private static class NativeMethods
		{
			[DllImport("mpr.dll", CharSet = CharSet.Unicode, SetLastError = true)]
			internal static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int bufferLength);
		}
	}

	/// <summary>
	/// Aggregates remote-origin reference info for a single script compile.
	/// </summary>
	internal sealed class AssemblyReferenceOriginInfo
	{
		private readonly List<Entry> _entries = new List<Entry>();

		internal void Add(string referenceName, string resolvedPath)
		{
			AssemblyOrigin origin = AssemblyOriginClassifier.Classify(resolvedPath);
			_entries.Add(new Entry(referenceName, resolvedPath, origin));
		}

		internal bool HasRemoteOriginReference
		{
			get
			{
				foreach (var entry in _entries)
					if (AssemblyOriginClassifier.IsRemote(entry.Origin))
						return true;

				return false;
			}
		}

		/// <summary>
		/// Lazy iterator: each enumeration re-reads and hashes every remote file at that moment. An
		/// unreadable file yields a read-failure sentinel rather than an exception.
		/// </summary>
		internal IEnumerable<KeyValuePair<string, RemoteAssemblyContent>> GetRemoteReferencesForBinding()
		{
			foreach (var entry in _entries)
			{
				if (!AssemblyOriginClassifier.IsRemote(entry.Origin))
					continue;

				yield return new KeyValuePair<string, RemoteAssemblyContent>(
					entry.ReferenceName,
					RemoteAssemblyContentReader.Read(entry.ResolvedPath));
			}
		}

		internal IList<string> GetRemoteOriginDisplayStrings()
		{
			var displayStrings = new List<string>();
			foreach (var entry in _entries)
			{
				if (!AssemblyOriginClassifier.IsRemote(entry.Origin))
					continue;

				displayStrings.Add($"{GetOriginLabel(entry.Origin)}: {entry.ResolvedPath} (AddReference \"{entry.ReferenceName}\")");
			}

			return displayStrings;
		}

		/// <summary>
		/// Unknown, and any value without its own case, uses the default label.
		/// </summary>
		private static string GetOriginLabel(AssemblyOrigin origin)
		{
			switch (origin)
			{
				case AssemblyOrigin.MappedDriveToRemote:
					return Properties.Resources.RemoteAssemblyOriginMappedDrive;
				case AssemblyOrigin.Unc:
					return Properties.Resources.RemoteAssemblyOriginUnc;
				case AssemblyOrigin.WebDav:
					return Properties.Resources.RemoteAssemblyOriginWebDav;
				case AssemblyOrigin.MarkOfTheWeb:
					return Properties.Resources.RemoteAssemblyOriginMarkOfTheWeb;
				default:
					return Properties.Resources.RemoteAssemblyOriginDefault;
			}
		}

		private sealed class Entry
		{
			internal Entry(string referenceName, string resolvedPath, AssemblyOrigin origin)
			{
				ReferenceName = referenceName;
				ResolvedPath = resolvedPath;
				Origin = origin;
			}

			internal string ReferenceName { get; }
			internal string ResolvedPath { get; }
			internal AssemblyOrigin Origin { get; }
		}
	}
}
