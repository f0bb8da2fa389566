namespace Autodesk.InventorBuilder
{
	/// <summary>
	/// Static and internal, so it holds no state and is never created; members are read directly as
	/// VersionInfo.Name.
	/// </summary>
	internal static class VersionInfo
	{
		/// <summary>
		/// A four-part version string kept as text, so a typical use is a string-taking assembly
		/// attribute rather than arithmetic.
		/// </summary>
		public const System.String AssemblyVersion = "31.20.33400.0000";

		/// <summary>
		/// The year and the major number are separate strings with no link in code, so changing one
		/// does not update the other.
		/// </summary>
		public const System.String ProductVersionYear = "2027";
		public const System.String ProductVersionNumberMajor = "31";
		/// <summary>
		/// Choose the constant whose name matches the component's starting year; the range text is
		/// fixed here and is not computed from that year.
		/// </summary>
		public const System.String CopyRightFrom1996 = "Copyright © 1996-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom1997 = "Copyright © 1997-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom1998 = "Copyright © 1998-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom1999 = "Copyright © 1999-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2000 = "Copyright © 2000-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2001 = "Copyright © 2001-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2002 = "Copyright © 2002-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2003 = "Copyright © 2003-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2004 = "Copyright © 2004-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2005 = "Copyright © 2005-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2006 = "Copyright © 2006-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2007 = "Copyright © 2007-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2008 = "Copyright © 2008-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2009 = "Copyright © 2009-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2010 = "Copyright © 2010-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2011 = "Copyright © 2011-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2012 = "Copyright © 2012-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2013 = "Copyright © 2013-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2014 = "Copyright © 2014-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2015 = "Copyright © 2015-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2016 = "Copyright © 2016-2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2017 = "Copyright © 2017-2026 Autodesk, Inc.";
		/// <summary>
		/// From this constant on, the text has no starting year and no range; the notice is the
		/// same for every remaining name.
		/// </summary>
		public const System.String CopyRightFrom2018 = "Copyright © 2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2019 = "Copyright © 2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2020 = "Copyright © 2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2021 = "Copyright © 2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2022 = "Copyright © 2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2023 = "Copyright © 2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2024 = "Copyright © 2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2025 = "Copyright © 2026 Autodesk, Inc.";
		public const System.String CopyRightFrom2026 = "Copyright © 2026 Autodesk, Inc.";
	}
}
