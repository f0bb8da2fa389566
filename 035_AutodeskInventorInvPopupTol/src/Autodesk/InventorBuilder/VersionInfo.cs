using System;

namespace Autodesk.InventorBuilder
{
    internal static class VersionInfo
    {
        /// <summary>
        /// Four dotted numeric parts in the usual major.minor.build.revision layout.
        /// </summary>
        public const String AssemblyVersion = "31.10.27000.0001";
        public const String ProductVersionYear = "2027";
        /// <summary>
        /// Repeats the first dotted part of AssemblyVersion, so the two must be edited together to
        /// stay consistent.
        /// </summary>
        public const String ProductVersionNumberMajor = "31";
        /// <summary>
        /// Every notice in the range-style group has the same shape: the year in the constant's
        /// name, a dash, then the same end year.
        /// </summary>
        public const String CopyRightFrom1996 = "Copyright © 1996-2026 Example Software, Inc.";
        public const String CopyRightFrom1997 = "Copyright © 1997-2026 Example Software, Inc.";
        public const String CopyRightFrom1998 = "Copyright © 1998-2026 Example Software, Inc.";
        public const String CopyRightFrom1999 = "Copyright © 1999-2026 Example Software, Inc.";
        public const String CopyRightFrom2000 = "Copyright © 2000-2026 Example Software, Inc.";
        public const String CopyRightFrom2001 = "Copyright © 2001-2026 Example Software, Inc.";
        public const String CopyRightFrom2002 = "Copyright © 2002-2026 Example Software, Inc.";
        public const String CopyRightFrom2003 = "Copyright © 2003-2026 Example Software, Inc.";
        public const String CopyRightFrom2004 = "Copyright © 2004-2026 Example Software, Inc.";
        public const String CopyRightFrom2005 = "Copyright © 2005-2026 Example Software, Inc.";
        public const String CopyRightFrom2006 = "Copyright © 2006-2026 Example Software, Inc.";
        public const String CopyRightFrom2007 = "Copyright © 2007-2026 Example Software, Inc.";
        public const String CopyRightFrom2008 = "Copyright © 2008-2026 Example Software, Inc.";
        public const String CopyRightFrom2009 = "Copyright © 2009-2026 Example Software, Inc.";
        public const String CopyRightFrom2010 = "Copyright © 2010-2026 Example Software, Inc.";
        public const String CopyRightFrom2011 = "Copyright © 2011-2026 Example Software, Inc.";
        public const String CopyRightFrom2012 = "Copyright © 2012-2026 Example Software, Inc.";
        public const String CopyRightFrom2013 = "Copyright © 2013-2026 Example Software, Inc.";
        public const String CopyRightFrom2014 = "Copyright © 2014-2026 Example Software, Inc.";
        public const String CopyRightFrom2015 = "Copyright © 2015-2026 Example Software, Inc.";
        public const String CopyRightFrom2016 = "Copyright © 2016-2026 Example Software, Inc.";
        public const String CopyRightFrom2017 = "Copyright © 2017-2026 Example Software, Inc.";
        /// <summary>
        /// From this constant onward the notice carries a single year, not a from-to range, so the
        /// starting year in the name no longer appears in the text.
        /// </summary>
        public const String CopyRightFrom2018 = "Copyright © 2026 Example Software, Inc.";
        public const String CopyRightFrom2019 = "Copyright © 2026 Example Software, Inc.";
        public const String CopyRightFrom2020 = "Copyright © 2026 Example Software, Inc.";
        public const String CopyRightFrom2021 = "Copyright © 2026 Example Software, Inc.";
        public const String CopyRightFrom2022 = "Copyright © 2026 Example Software, Inc.";
        public const String CopyRightFrom2023 = "Copyright © 2026 Example Software, Inc.";
        public const String CopyRightFrom2024 = "Copyright © 2026 Example Software, Inc.";
        public const String CopyRightFrom2025 = "Copyright © 2026 Example Software, Inc.";
        public const String CopyRightFrom2026 = "Copyright © 2026 Example Software, Inc.";
    }
}
