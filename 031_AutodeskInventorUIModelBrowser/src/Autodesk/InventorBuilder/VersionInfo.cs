namespace Autodesk.InventorBuilder
{
    /// <summary>
    /// With no access modifier the class is internal. Being static, it cannot be instantiated and
    /// only exposes its constants.
    /// </summary>
    static class VersionInfo
    {
        /// <summary>
        /// Four dot-separated numeric parts, the form an assembly version takes; its first part
        /// equals ProductVersionNumberMajor.
        /// </summary>
        public const string AssemblyVersion = "31.20.33400.0000";
        public const string ProductVersionYear = "2027";
        /// <summary>
        /// This is the major number as text. It matches the first part of AssemblyVersion, so
        /// changing one without the other would leave the two out of step.
        /// </summary>
        public const string ProductVersionNumberMajor = "31";

        public const string CopyRightFrom1996 = "Copyright © 1996-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom1997 = "Copyright © 1997-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom1998 = "Copyright © 1998-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom1999 = "Copyright © 1999-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2000 = "Copyright © 2000-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2001 = "Copyright © 2001-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2002 = "Copyright © 2002-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2003 = "Copyright © 2003-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2004 = "Copyright © 2004-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2005 = "Copyright © 2005-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2006 = "Copyright © 2006-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2007 = "Copyright © 2007-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2008 = "Copyright © 2008-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2009 = "Copyright © 2009-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2010 = "Copyright © 2010-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2011 = "Copyright © 2011-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2012 = "Copyright © 2012-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2013 = "Copyright © 2013-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2014 = "Copyright © 2014-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2015 = "Copyright © 2015-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2016 = "Copyright © 2016-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2017 = "Copyright © 2017-" + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2018 = "Copyright © " + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2019 = "Copyright © " + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2020 = "Copyright © " + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2021 = "Copyright © " + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2022 = "Copyright © " + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2023 = "Copyright © " + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2024 = "Copyright © " + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2025 = "Copyright © " + AssemblyCopyrightYear + " Autodesk, Inc.";
        public const string CopyRightFrom2026 = "Copyright © " + AssemblyCopyrightYear + " Autodesk, Inc.";
        /// <summary>
        /// It is declared after the constants that use it, which C# allows for constants as long as
        /// no cycle forms. Being private, its value reaches callers only through the notices.
        /// </summary>
        private const string AssemblyCopyrightYear = "2026";
    }
}
