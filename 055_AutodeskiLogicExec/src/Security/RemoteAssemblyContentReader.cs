/*
 * Hashes a remote assembly's file content with SHA-256 for the approval key. On failure it returns
 * a read-failure sentinel, unique per call, instead of throwing.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Autodesk.iLogic.Exec.Security
{
	/// <summary>
	/// Safely reads remote assembly bytes for content hashing without retaining file handles.
	/// </summary>
	internal static class RemoteAssemblyContentReader
	{
		internal static RemoteAssemblyContent Read(string resolvedPath)
		{
			if (string.IsNullOrWhiteSpace(resolvedPath))
				return RemoteAssemblyContent.ReadFailureSentinel();

			try
			{
				if (!File.Exists(resolvedPath))
					return RemoteAssemblyContent.ReadFailureSentinel();

				return new RemoteAssemblyContent
				{
					ContentSha256Hex = ComputeSha256Hex(resolvedPath),
				};
			}
			catch
			{
				return RemoteAssemblyContent.ReadFailureSentinel();
			}
		}

		private static string ComputeSha256Hex(string resolvedPath)
		{
			// The sharing flags let the file open even while others hold it for writing or
			// deletion, and both disposables are released on return.
			using (var stream = new FileStream(resolvedPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
			using (SHA256 sha = SHA256.Create())
			{
				byte[] hash = sha.ComputeHash(stream);
				// Uppercase hex, two characters per byte: 64 characters for the 32-byte digest.
				var sb = new StringBuilder(hash.Length * 2);
				foreach (byte b in hash)
					sb.Append(b.ToString("X2"));

				return sb.ToString();
			}
		}
	}
}
