/*
 * Represents a product version as major, minor and a combined alpha/beta number. It parses a
 * version from dotted text, renders it back to text, and orders versions field by field.
 * VersionInfoComparer uses that ordering for equality and hashing, so versions can serve as
 * dictionary or set keys. CmdVersionInfo pairs a command's created and updated versions, each
 * parsed from text, and uses VersionInfo.Empty where the text cannot be parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Inventor.InvAIRLookResources
{
    /// <summary>
    /// The version information format uses {Major}.{Minor}.{AlphaBeta} format
    /// </summary>
    public class VersionInfo
    {
        /// <summary>
        /// All numbers are 0; ParseVersion returns this instance whenever a number part fails to
        /// parse.
        /// </summary>
        public static VersionInfo Empty = new VersionInfo("", 0, 0, 0);
        public static VersionInfoComparer Comparer = new VersionInfoComparer();
        public int Major;
        public int Minor;
        /// <summary>
        /// alpha/beta version is represent by the formular (alphaVersion + betaVersion * 100)
        /// </summary>
        public int AlphaBeta;
        /// <summary>
        /// The text the version was parsed from, or the text ToRawString built when the version was
        /// constructed from numbers.
        /// </summary>
        public string RawVersionString;
        private static string _AlphaVersion = "alpha";
        private static string _BetaVersion = "beta";

        private VersionInfo(string rawVersion, int major, int minor, int alphaBeta)
        {
            Major = major;
            Minor = minor;
            AlphaBeta = alphaBeta;
            RawVersionString = rawVersion;
        }
        public VersionInfo(int major, int minor, int alphaBeta)
        {
            Major = major;
            Minor = minor;
            AlphaBeta = alphaBeta;
            RawVersionString = ToRawString(major, minor, alphaBeta);
        }
        public static VersionInfo ParseVersion(string version)
        {
            int major = 0;
            int minor = 0;
            int alphaBeta = 0;
            // Parts after the third are ignored, and a missing part leaves its number at 0, so
            // "2025" gives 2025.0.0.
            string[] parts = version.Split('.');
            for ( int i = 0; i < parts.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        if (!int.TryParse(parts[i], out major))
                        {
                            return Empty;
                        }
                        break;
                    case 1:
                        if (!int.TryParse(parts[i], out minor))
                        {
                            return Empty;
                        }
                        break;
                    case 2:
                        int alpha = 0;
                        int beta = 0;
                        // Example: for "alpha3" the letters of "alpha" are trimmed from both ends,
                        // leaving "3", so alpha is 3; the exact text "alpha" counts as 1. "beta2"
                        // gives beta 2, which is stored as 200. A third part with neither word,
                        // such as "5", leaves AlphaBeta at 0.
                        if ( parts[i].IndexOf(_AlphaVersion, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            if (string.Equals(_AlphaVersion, parts[i]))
                            {
                                alpha = 1;
                            }
                            else if (!int.TryParse(parts[i].Trim(_AlphaVersion.ToArray()), out alpha))
                            {
                                return Empty;
                            }
                        }
                        else if (parts[i].IndexOf(_BetaVersion, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            if (string.Equals(_BetaVersion, parts[i]))
                            {
                                beta = 1;
                            }
                            else if (!int.TryParse(parts[i].Trim(_BetaVersion.ToArray()), out beta))
                            {
                                return Empty;
                            }
                        }
                        alphaBeta = alpha + beta * 100;
                        break;
                }

            }
            // Keeps the caller's original string as RawVersionString instead of rebuilding it.
            return new VersionInfo(version, major, minor, alphaBeta);
        }

        /// <summary>
        /// Zero minor and zero alpha/beta parts are left out: (2025, 0, 0) gives "2025" and (2025,
        /// 1, 0) gives "2025.1".
        /// </summary>
        public static string ToRawString(int major, int minor, int alphaBeta)
        {
            string rawVersion = major.ToString();
            if ( minor > 0 )
            {
                rawVersion = rawVersion + "." + minor.ToString();
            }
            if ( alphaBeta > 0 )
            {
                rawVersion = rawVersion + "." + alphaBeta.ToString();
            }
            return rawVersion;
        }

        /// <summary>
        /// Compares Major, then Minor, then AlphaBeta, returning 1, 0 or -1. For example, 2025.1
        /// compared with 2025.0.200 returns 1, because Minor decides before AlphaBeta is checked.
        /// </summary>
        public static int Compare(VersionInfo v1, VersionInfo v2)
        {
            if (v1.Major > v2.Major)
            {
                return 1;
            }
            else if (v1.Major == v2.Major)
            {
                if (v1.Minor > v2.Minor)
                {
                    return 1;
                }
                else if (v1.Minor == v2.Minor)
                {
                    if (v1.AlphaBeta > v2.AlphaBeta)
                    {
                        return 1;
                    }
                    else if (v1.AlphaBeta == v2.AlphaBeta)
                    {
                        return 0;
                    }
                    return -1;
                }
                return -1;
            }
            return -1;
        }
    }
    public class VersionInfoComparer : IEqualityComparer<VersionInfo>
    {
        public bool Equals(VersionInfo v1, VersionInfo v2)
        {
            return VersionInfo.Compare(v1, v2) == 0;
        }

        public int GetHashCode(VersionInfo v)
        {
            // Versions that Compare finds equal get equal hashes. The fields stay apart while
            // Minor is below 100 and AlphaBeta below 10000; for example, 2025.1.0 hashes to
            // 2025010000.
            return v.Major * 1000000 + v.Minor * 10000 + v.AlphaBeta;
        }
    }

    /// <summary>
    /// A command can has two versions, the version when the command is added and the version when the command is updated/renamed
    /// Using two versions allows us to show and hide the upgrade notification and IconAnimation
    /// </summary>
    public class CmdVersionInfo
    {
        public VersionInfo CreatedVersion;
        public VersionInfo UpdatedVersion;

        public CmdVersionInfo()
        {
            CreatedVersion = VersionInfo.Empty;
            UpdatedVersion = VersionInfo.Empty;
        }
        public CmdVersionInfo(string createdVersion, string updatedVersion)
        {
            // Text that cannot be parsed yields VersionInfo.Empty for that field.
            CreatedVersion = VersionInfo.ParseVersion(createdVersion);
            UpdatedVersion = VersionInfo.ParseVersion(updatedVersion);
        }

    }
}
