/*
 * Static helpers used by the native library loader: packing file versions into comparable 64-bit
 * numbers, finding the running DLL and EXE, checking a file's Authenticode signer, moving strings
 * and bytes to and from unmanaged memory, and mapping enums to and from Description attributes.
 * Most helpers turn failures into a null, zero, empty or false result instead of throwing.
 */
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Autodesk
{
    class CommonUtil
    {
        static public UInt64 GetVersionFromParts(UInt64 major, UInt64 minor, UInt64 patch, UInt64 build)
        {
            return major << 48 | ((minor & 0xFFFF) << 32) | ((patch & 0xFFFF) << 16) | (build & 0xFFFF);
        }

        /// <summary>
        /// Returns 0 when the file is missing or unreadable, so such a file compares lower than any
        /// versioned file. The build part is passed as patch and the private part as build.
        /// </summary>
        static public UInt64 GetFileVersion(string inFile)
        {
            UInt64 retValue = 0;
            try
            {
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(inFile);
                retValue = CommonUtil.GetVersionFromParts((UInt64)info.FileMajorPart, (UInt64)info.FileMinorPart, (UInt64)info.FileBuildPart, (UInt64)info.FilePrivatePart);
            }
            catch { }
            return retValue;
        }
        /// <summary>
        /// Returns null on any failure, including a root path, whose parent is null so reading
        /// FullName throws inside the try.
        /// </summary>
        static public string GetParentDirectory(string inPath)
        {
            string retPath = null;
            try
            {
                retPath = Directory.GetParent(inPath).FullName;
            }
            catch(Exception)
            {
            }
            return retPath;
        }
        /// <summary>
        /// Goes through UriBuilder and unescaping to turn the assembly location into a plain
        /// file-system path.
        /// </summary>
        static public string GetCurrentDllPath()
        {
            return Path.GetFullPath(Uri.UnescapeDataString(new UriBuilder(Assembly.GetExecutingAssembly().Location).Path));
        }
        static public string GetCurrentExePath()
        {
            Assembly? entryAssembly= Assembly.GetEntryAssembly();
            // When there is no managed entry assembly, the process main module's file name is used
            // instead.
            if (null==entryAssembly)
            {
                return Process.GetCurrentProcess().MainModule.FileName;
            }
            return Path.GetFullPath(Uri.UnescapeDataString(new UriBuilder(Assembly.GetEntryAssembly().Location).Path));
        }
        /// <summary>
        /// Returns true only when the file's signer certificate chain builds successfully and one
        /// of the collected names equals "Autodesk, Inc.". Revocation is checked online for the
        /// whole chain with a one-minute retrieval timeout, while certificate expiry is ignored.
        /// Any exception, such as for an unsigned file, leaves the set empty and gives false.
        /// </summary>
        static public bool VerifyCertificate(string inFileName)
        {
            HashSet<string> verifiedDNSet = new HashSet<string>();
            X509Certificate cert = null;
            X509Certificate2 ocsp = null;
            X509Chain chain = null;
            // Process a file.
            try
            {
                cert = X509Certificate.CreateFromSignedFile(inFileName);
                ocsp = new X509Certificate2(cert);

                chain = new X509Chain {
                                          ChainPolicy = {
                                                            RevocationFlag = X509RevocationFlag.EntireChain,
                                                            RevocationMode = X509RevocationMode.Online,
                                                            UrlRetrievalTimeout = new TimeSpan(0, 1, 0),
                                                            VerificationFlags = X509VerificationFlags.IgnoreNotTimeValid
                                                        }
                                      };
                bool isChainValid = chain.Build(ocsp);
            if (isChainValid)
            {
                // The signer's subject and issuer names, plus the subject name of every chain
                // element, are collected.
                verifiedDNSet.Add(ocsp.GetNameInfo(X509NameType.DnsName, false));
                verifiedDNSet.Add(ocsp.GetNameInfo(X509NameType.DnsName, true));
                foreach (X509ChainElement chainElement in chain.ChainElements)
                {
                    verifiedDNSet.Add(chainElement.Certificate.GetNameInfo(X509NameType.DnsName, false));
                }
            }
            }
            catch (Exception)
            {

            }
            // Disposal runs whether or not an exception occurred, and the null-conditional calls
            // cover objects that were never created.
            ocsp?.Dispose();
            cert?.Dispose();
            chain?.Dispose();

            bool verified = verifiedDNSet.Contains("Autodesk, Inc.");
            return verified;
        }
        /// <summary>
        /// Returns IntPtr.Zero for null or empty input; otherwise the caller owns the block and
        /// must free it with Marshal.FreeHGlobal.
        /// </summary>
        static public IntPtr NativeUtf8FromString(string managedString)
        {
            if (string.IsNullOrEmpty(managedString))
            {
                return IntPtr.Zero;
            }

            int len = Encoding.UTF8.GetByteCount(managedString);
            // One extra byte stays zero as the terminator: "hé" takes 3 UTF-8 bytes, so 4 are
            // allocated.
            byte[] buffer = new byte[len + 1];
            Encoding.UTF8.GetBytes(managedString, 0, managedString.Length, buffer, 0);
            IntPtr nativeUtf8 = Marshal.AllocHGlobal(buffer.Length);
            Marshal.Copy(buffer, 0, nativeUtf8, buffer.Length);
            return nativeUtf8;
        }

        /// <summary>
        /// Reads bytes up to the first zero byte and decodes them as UTF-8; IntPtr.Zero gives an
        /// empty string, not null. The memory is not freed here.
        /// </summary>
        static public string StringFromNativeUtf8(IntPtr nativeUtf8)
        {
            if (nativeUtf8 == IntPtr.Zero)
            {
                return string.Empty;
            }

            int len = 0;
            while (Marshal.ReadByte(nativeUtf8, len) != 0)
            {
                ++len;
            }

            byte[] buffer = new byte[len];
            Marshal.Copy(nativeUtf8, buffer, 0, buffer.Length);

            return Encoding.UTF8.GetString(buffer);
        }
        /// <summary>
        /// The caller owns the returned block and releases it with FreeUnmanagedPtr; null or empty
        /// input gives IntPtr.Zero.
        /// </summary>
        static public IntPtr UnmanagedPtrFromBytes(byte[] inputData)
        {
            if (null == inputData || inputData.Length == 0)
            {
                return IntPtr.Zero;
            }
            IntPtr unmanagedPointer = Marshal.AllocHGlobal(inputData.Length);
            //Copy the input data to unmanaged memory
            Marshal.Copy(inputData, 0, unmanagedPointer, inputData.Length);
            return unmanagedPointer;
        }

        static public void FreeUnmanagedPtr(IntPtr unmanagedPointer)
        {
            if (unmanagedPointer != IntPtr.Zero)
            {
                //Free Memory
                Marshal.FreeHGlobal(unmanagedPointer);
            }
        }
        /// <summary>
        /// No terminator is added, and null input stays null rather than becoming an empty array.
        /// </summary>
        static public byte[] ByteFromString(string inString)
        {
            if (null == inString)
            {
                return null;
            }
            else
            {
                return Encoding.UTF8.GetBytes(inString);
            }
        }
        /// <summary>
        /// Returns the first Description attribute's text, or the member name when the member has
        /// none.
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes != null && attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            else
            {
                return value.ToString();
            }
        }
        /// <summary>
        /// Members with a Description attribute match only by that text, the others only by name.
        /// Throws when T is not an enum and returns default(T) when nothing matches.
        /// </summary>
        public static T GetValueFromDescription<T>(string description)
        {
            var type = typeof(T);
            if (!type.IsEnum) { throw new InvalidOperationException(); }
            foreach (var field in type.GetFields())
            {
                if (Attribute.GetCustomAttribute(field,typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
                {
                    if (attribute.Description == description)
                        return (T)field.GetValue(null);
                }
                else
                {
                    if (field.Name == description)
                        return (T)field.GetValue(null);
                }
            }
            return default(T);
        }
        /// <summary>
        /// Milliseconds since system start as an int, which wraps around after long uptimes.
        /// </summary>
        static public int GetTickCount()
        {
            return Environment.TickCount;
        }
    }
}
