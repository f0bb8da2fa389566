namespace Autodesk.InventorBuilder
{
    /// <summary>
    /// Being static and internal, it cannot be instantiated and is visible only inside its own
    /// assembly and any friend assemblies.
    /// </summary>
    internal static class VersionInfo
    {
        /// <summary>
        /// As a const string it can be used as an attribute argument, which must be a compile-time
        /// constant; a Version object could not.
        /// </summary>
        public const string AssemblyVersion = "31.20.33400.0000";
        public const string ProductVersionYear = "2027";
        public const string ProductVersionNumberMajor = "31";
        
        /// <summary>
        /// Each constant in this series is named after a starting year and holds a notice spanning
        /// from that year to a shared closing year, so a caller picks the one that matches its own
        /// starting year.
        /// </summary>
        public const string CopyRightFrom1996 = "Copyright © 1996-2026 Fabrikam Ltd.";
        
        public const string CopyRightFrom1997 = "Copyright © 1997-2026 Fabrikam Ltd.";
        public const string CopyRightFrom1998 = "Copyright © 1998-2026 Fabrikam Ltd.";
        public const string CopyRightFrom1999 = "Copyright © 1999-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2000 = "Copyright © 2000-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2001 = "Copyright © 2001-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2002 = "Copyright © 2002-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2003 = "Copyright © 2003-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2004 = "Copyright © 2004-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2005 = "Copyright © 2005-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2006 = "Copyright © 2006-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2007 = "Copyright © 2007-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2008 = "Copyright © 2008-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2009 = "Copyright © 2009-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2010 = "Copyright © 2010-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2011 = "Copyright © 2011-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2012 = "Copyright © 2012-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2013 = "Copyright © 2013-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2014 = "Copyright © 2014-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2015 = "Copyright © 2015-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2016 = "Copyright © 2016-2026 Fabrikam Ltd.";
        public const string CopyRightFrom2017 = "Copyright © 2017-2026 Fabrikam Ltd.";
        /// <summary>
        /// From here down, every constant holds a notice with only the closing year, not a span
        /// from the year in its name, so each of these gives the same text.
        /// </summary>
        public const string CopyRightFrom2018 = "Copyright © 2026 Fabrikam Ltd.";
        public const string CopyRightFrom2019 = "Copyright © 2026 Fabrikam Ltd.";
        public const string CopyRightFrom2020 = "Copyright © 2026 Fabrikam Ltd.";
        public const string CopyRightFrom2021 = "Copyright © 2026 Fabrikam Ltd.";
        public const string CopyRightFrom2022 = "Copyright © 2026 Fabrikam Ltd.";
        public const string CopyRightFrom2023 = "Copyright © 2026 Fabrikam Ltd.";
        public const string CopyRightFrom2024 = "Copyright © 2026 Fabrikam Ltd.";
        public const string CopyRightFrom2025 = "Copyright © 2026 Fabrikam Ltd.";
        public const string CopyRightFrom2026 = "Copyright © 2026 Fabrikam Ltd.";
    }
}
