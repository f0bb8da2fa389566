/*
 * Checks a file's Authenticode signature through the Windows trust API and, when the file
 * verifies, returns the certificate of its first signer. TryVerifySigner builds the native request
 * and calls WinVerifyTrust in verify mode. It then reads the signer from the returned state via
 * TryGetSignerCertificate, and in its finally block closes any returned state and frees the
 * unmanaged file record. Revocation is not checked and no UI is requested.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace Autodesk.iLogic.Exec.Security
{
	/// <summary>
	/// Verifies Authenticode signatures using WinTrust (Windows Platform trust policy).
	/// </summary>
	internal static class AuthenticodeVerifier
	{
		/// <summary>
		/// Returns true only when WinVerifyTrust reports 0 and a signer certificate could be read.
		/// A blank path, a non-zero result or an exception all return false with signer null.
		/// </summary>
		internal static bool TryVerifySigner(string filePath, out X509Certificate2 signer)
		{
			signer = null;
			if (string.IsNullOrWhiteSpace(filePath))
				return false;

			IntPtr fileInfoPtr = IntPtr.Zero;
			Guid actionGuid = NativeMethods.WinTrustActionGenericVerifyV2;
			NativeMethods.WinTrustData winTrustData = new NativeMethods.WinTrustData
			{
				cbStruct = (uint)Marshal.SizeOf(typeof(NativeMethods.WinTrustData)),
				dwUIChoice = NativeMethods.WtdUiNone,
				fdwRevocationChecks = NativeMethods.WtdRevokeNone,
				dwUnionChoice = NativeMethods.WtdChoiceFile,
				dwStateAction = NativeMethods.WtdStateActionVerify,
				dwProvFlags = NativeMethods.WtdSaferFlag | NativeMethods.WtdCacheOnlyUrlRetrieval
			};

			try
			{
				var fileInfo = new NativeMethods.WinTrustFileInfo
				{
					cbStruct = (uint)Marshal.SizeOf(typeof(NativeMethods.WinTrustFileInfo)),
					pcwszFilePath = filePath
				};

				// The file record must sit in unmanaged memory because WinTrustData holds only a
				// pointer to it. false is passed because the block is fresh and holds nothing to
				// destroy first.
				fileInfoPtr = Marshal.AllocHGlobal((int)fileInfo.cbStruct);
				Marshal.StructureToPtr(fileInfo, fileInfoPtr, false);
				winTrustData.pFile = fileInfoPtr;

				int hr = NativeMethods.WinVerifyTrust(NativeMethods.InvalidHandleValue, ref actionGuid, ref winTrustData);
				if (hr == 0)
				{
					// The certificate is built here, while the verify state is still open; the
					// finally block closes that state afterward.
					signer = TryGetSignerCertificate(winTrustData.hWVTStateData);
				}
				else
				{
					Trace.WriteLine($"Authenticode verification failed for {filePath}: 0x{hr:X8}");
				}

				return signer != null;
			}
			catch (Exception ex)
			{
				Trace.WriteLine($"Authenticode verification error for {filePath}: {ex.Message}");
				signer?.Dispose();
				signer = null;
				return false;
			}
			finally
			{
				// A second call with the close action releases the state that the verify call
				// allocated. It is skipped when no state was returned.
				if (winTrustData.hWVTStateData != IntPtr.Zero)
				{
					winTrustData.dwStateAction = NativeMethods.WtdStateActionClose;
					try
					{
						NativeMethods.WinVerifyTrust(NativeMethods.InvalidHandleValue, ref actionGuid, ref winTrustData);
					}
					catch (Exception ex)
					{
						Trace.WriteLine($"Could not close WinVerifyTrust state: {ex.Message}");
					}
				}

				if (fileInfoPtr != IntPtr.Zero)
				{
					// DestroyStructure frees the native copy of the path string made by
					// StructureToPtr, so it must run before the block itself is freed.
					Marshal.DestroyStructure(fileInfoPtr, typeof(NativeMethods.WinTrustFileInfo));
					Marshal.FreeHGlobal(fileInfoPtr);
				}
			}
		}

		/// <summary>
		/// Walks from state data to provider data, then to signer 0 (not a countersigner), then to
		/// certificate 0 of that signer's chain. A null pointer at any step returns null.
		/// </summary>
		private static X509Certificate2 TryGetSignerCertificate(IntPtr stateData)
		{
			if (stateData == IntPtr.Zero)
				return null;

			IntPtr provData = NativeMethods.WTHelperProvDataFromStateData(stateData);
			if (provData == IntPtr.Zero)
				return null;

			IntPtr sgnr = NativeMethods.WTHelperGetProvSignerFromChain(provData, 0, false, 0);
			if (sgnr == IntPtr.Zero)
				return null;

			IntPtr provCertPtr = NativeMethods.WTHelperGetProvCertFromChain(sgnr, 0);
			if (provCertPtr == IntPtr.Zero)
				return null;

			NativeMethods.CryptProviderCert provCert = (NativeMethods.CryptProviderCert)Marshal.PtrToStructure(
				provCertPtr, typeof(NativeMethods.CryptProviderCert));

			if (provCert.pCert == IntPtr.Zero)
				return null;

			return new X509Certificate2(provCert.pCert);
		}

		private static class NativeMethods
		{
			internal const uint WtdUiNone = 2;
			internal const uint WtdRevokeNone = 0;
			internal const uint WtdChoiceFile = 1;
			internal const uint WtdStateActionVerify = 1;
			internal const uint WtdStateActionClose = 2;
			internal const uint WtdSaferFlag = 0x100;
			internal const uint WtdCacheOnlyUrlRetrieval = 0x1000;

			internal static readonly IntPtr InvalidHandleValue = new IntPtr(-1);
			internal static readonly Guid WinTrustActionGenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

			/// <summary>
			/// These sequential layouts must match the native records field for field, since
			/// wintrust.dll reads them by offset and by cbStruct.
			/// </summary>
			[StructLayout(LayoutKind.Sequential)]
			internal struct WinTrustFileInfo
			{
				internal uint cbStruct;
				[MarshalAs(UnmanagedType.LPWStr)]
				internal string pcwszFilePath;
				internal IntPtr hFile;
				internal IntPtr pgKnownSubject;
			}

			[StructLayout(LayoutKind.Sequential)]
			internal struct WinTrustData
			{
				internal uint cbStruct;
				internal IntPtr pPolicyCallbackData;
				internal IntPtr pSIPClientData;
				internal uint dwUIChoice;
				internal uint fdwRevocationChecks;
				internal uint dwUnionChoice;
				internal IntPtr pFile;
				internal uint dwStateAction;
				internal IntPtr hWVTStateData;
				internal IntPtr pwszURLReference;
				internal uint dwProvFlags;
				internal uint dwUIContext;
				internal IntPtr pSignatureSettings;
			}

			/// <summary>
			/// Only the leading fields up to pCert are declared, since nothing after pCert is read.
			/// </summary>
			[StructLayout(LayoutKind.Sequential)]
			internal struct CryptProviderCert
			{
				internal uint cbStruct;
				internal IntPtr pCert;
			}

			[DllImport("wintrust.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
			internal static extern int WinVerifyTrust(IntPtr hwnd, ref Guid pgActionID, ref WinTrustData pWVTData);

			[DllImport("wintrust.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
			internal static extern IntPtr WTHelperProvDataFromStateData(IntPtr hStateData);

			[DllImport("wintrust.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
			internal static extern IntPtr WTHelperGetProvSignerFromChain(IntPtr pProvData, uint idxSigner, [MarshalAs(UnmanagedType.Bool)] bool fCounterSigner, uint idxCounterSigner);

			[DllImport("wintrust.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
			internal static extern IntPtr WTHelperGetProvCertFromChain(IntPtr pSgnr, uint idxCert);
		}
	}
}
