/*
 * Keeps the current Inventor theme as static colours for WinForms and WPF code. ThemeState.Update
 * reads the active theme from the Inventor application, takes three colours from its theme manager
 * and fills the rest from fixed light or dark values. It then copies four colours into
 * WpfThemeColors and rebuilds that class's brushes. Until Update runs, every colour property holds
 * its default value. Readers see new values only the next time they read them.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Controls;
using WColor = System.Windows.Media.Color;
using WForms = System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.UI
{
	public static class ThemeState
	{
		/// <summary>
		/// True when the active theme name contains "Dark". The match is case-sensitive, so a name
		/// like "Light" gives false.
		/// </summary>
		public static bool IsDarkTheme { get; private set; }

		public static Color ApplicationBackgroundColor { get; private set; }
		public static Color BrowserBackgroundColor { get; private set; }
		public static Color BrowserTextColor { get; private set; }
		public static Color BrowserSelectColor { get; private set; }
		public static Color DialogBackgroundColor { get; private set; }
		public static Color ControlBackgroundColor { get; private set; }
		public static Color EditBackgroundColor { get; private set; }
		public static Color EditBackgroundColor2 { get; private set; }
		public static Color EditBorderColor { get; private set; }
		public static Color BorderColor { get; private set; }
		public static Color SelectColor { get; private set; }
		public static Color HighlightColor { get; private set; }
		public static Color TreeLineColor { get; private set; }
		public static Color ContextMenuBackgroundColor { get; private set; }
		public static Color ContextMenuHoverColor { get; private set; }
		public static Color ContextMenuHoverOpaqueColor { get; private set; }
		public static Color ContextMenuSeparatorColor { get; private set; }

		public static Color InactiveTextColor { get; private set; }

		public static Color DropDownArrowIconColor { get; private set; }

		[CLSCompliant(false)]
		public static void Update(Inventor.Application app)
		{
			// Needs a live Inventor application. Any failure reading its ThemeManager propagates
			// out of Update before any colour is set.
			Inventor.ThemeManager tm = app.ThemeManager;
			IsDarkTheme = tm.ActiveTheme.Name.Contains("Dark");

			// Only these three colours come from the Inventor theme; all others are fixed per
			// theme below.
			ApplicationBackgroundColor = InventorToDrawingColor(tm.GetComponentThemeColor("ApplicationFrame_BackgroundColor"));
			BrowserBackgroundColor = InventorToDrawingColor(tm.GetComponentThemeColor("BrowserPane_BackgroundColor"));
			BrowserTextColor = InventorToDrawingColor(tm.GetComponentThemeColor("BrowserPane_TextColor"));

			// Both branches assign the same set of properties, so every colour is refreshed
			// whichever theme is active.
			if(IsDarkTheme )
            {
				DialogBackgroundColor = Color.FromArgb(46, 52, 64);
				ControlBackgroundColor = Color.FromArgb(69, 79, 97);
				EditBackgroundColor = Color.FromArgb(44, 52, 64);
				EditBackgroundColor2 = Color.FromArgb(39, 45, 56);
				EditBorderColor = Color.FromArgb(44, 52, 64);
				BorderColor = Color.FromArgb(34, 41, 51);
				SelectColor = Color.FromArgb(56, 171, 223);
				HighlightColor = Color.FromArgb(58, 99, 125);
				BrowserSelectColor = Color.FromArgb(6, 150, 215);
				// With four arguments, the first one is alpha: 25 out of 255 makes tree lines
				// mostly transparent.
				TreeLineColor = Color.FromArgb(25, 188, 211, 238);
				ContextMenuBackgroundColor = Color.FromArgb(69, 79, 97);
				ContextMenuHoverColor = Color.FromArgb(102, 34, 41, 51);
				ContextMenuHoverOpaqueColor = Color.FromArgb(55, 63, 78);
				// The separator reuses TreeLineColor, so this line must come after that assignment
				// in each branch.
				ContextMenuSeparatorColor = TreeLineColor;
				InactiveTextColor = Color.FromArgb(171, 174, 180);
				DropDownArrowIconColor = Color.FromArgb(209, 222, 238);
			}
			else
            {
				DialogBackgroundColor = Color.FromArgb(238, 238, 238);
				ControlBackgroundColor = Color.FromArgb(255, 255, 255);
				EditBackgroundColor = Color.FromArgb(255, 255, 255);
				EditBackgroundColor2 = Color.FromArgb(255, 255, 255);
				// FromArgb(alpha, baseColor) keeps Gray's RGB and replaces its alpha with 51.
				EditBorderColor = Color.FromArgb(51, Color.Gray);
				BorderColor = Color.FromArgb(217, 217, 217);
				SelectColor = Color.FromArgb(6, 150, 215);
				HighlightColor = Color.FromArgb(182, 223, 241);
				BrowserSelectColor = Color.FromArgb(6, 150, 215);
				TreeLineColor = Color.FromArgb(25, 60, 60, 60);
				ContextMenuBackgroundColor = Color.FromArgb(255, 255, 255);
				ContextMenuHoverColor = Color.FromArgb(25, Color.Gray);
				ContextMenuHoverOpaqueColor = Color.FromArgb(243, 243, 243);
				ContextMenuSeparatorColor = TreeLineColor;
				InactiveTextColor = Color.FromArgb(134, 134, 134);
				DropDownArrowIconColor = Color.FromArgb(102, 102, 102);
			}



			// Where WPF is missing (mono) its half cannot load: the WinForms colours above stand.
			try
			{
				// Runs after both branches, because the WPF colours are derived from the WinForms
				// values set above.
				UpdateWpfColors();
			}
			catch (Exception ex) when (ex is TypeLoadException || ex is System.IO.FileNotFoundException)
			{
			}
		}

		/// <summary>
		/// NoInlining makes the JIT compile this method on its own when it is first called. That
		/// way, missing WPF types fail inside the try block in Update rather than while Update
		/// itself is being compiled, where the catch could not run.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void UpdateWpfColors()
		{
			WpfThemeColors.ApplicationBackgroundColor = WinFormsToWpfColor(ApplicationBackgroundColor);
			WpfThemeColors.BrowserBackgroundColor = WinFormsToWpfColor(BrowserBackgroundColor);
			WpfThemeColors.BrowserTextColor = WinFormsToWpfColor(BrowserTextColor);
			WpfThemeColors.SelectColor = WinFormsToWpfColor(SelectColor);

			// Brushes are built from the colours just assigned, so this call must come last.
			WpfThemeColors.UpdateBrushes();
		}

		[CLSCompliant(false)]
		public static Color InventorToDrawingColor(Inventor.Color invColor)
		{
			// Alpha is dropped, so the result is always opaque. Color.FromArgb throws
			// ArgumentException for any component outside 0 to 255.
			return Color.FromArgb((int)invColor.Red, (int)invColor.Green, (int)invColor.Blue);
		}

		[CLSCompliant(false)]
		public static WColor WinFormsToWpfColor(Color c)
		{
			// Only RGB is copied, so the WPF colour is always opaque, whatever the alpha of the
			// source.
			return WColor.FromRgb(c.R, c.G, c.B);
		}
	}
	/// <summary>
	/// Do not use directly, always should refer to ThemeState.
	/// </summary>
	public static class WpfThemeColors
	{
		/// <summary>
		/// Creates new brush objects on every call. Code that kept an earlier brush still holds the
		/// old colour.
		/// </summary>
		public static void UpdateBrushes()
		{
			ApplicationBackgroundBrush = new System.Windows.Media.SolidColorBrush(ApplicationBackgroundColor);
			BrowserBackgroundBrush = new System.Windows.Media.SolidColorBrush(BrowserBackgroundColor);
			BrowserTextBrush = new System.Windows.Media.SolidColorBrush(BrowserTextColor);
			SelectBrush = new System.Windows.Media.SolidColorBrush(SelectColor);
			// Shares the browser background brush instance rather than making a copy.
			TabItemUnselectedBrush = BrowserBackgroundBrush;
			// Dark themes darken the tab text and light themes lighten it. For example, a
			// component of 200 becomes 150 in a dark theme, and 230 becomes 255 after clipping in
			// a light theme.
			TabItemUnselectedForegroundBrush = new System.Windows.Media.SolidColorBrush(AddToAllComponents(BrowserTextColor, ThemeState.IsDarkTheme ? -50 : 50));
            // Example: a dark-theme SelectColor of (56, 171, 223) gives a mouse-over colour of
            // (61, 176, 228).
            MouseOverColor = AddToAllComponents(SelectColor, 5);
		}

		public static WColor ApplicationBackgroundColor { get; set; }
		public static WColor BrowserBackgroundColor { get; set; }
		public static WColor BrowserTextColor { get; set; }
		public static WColor SelectColor { get; set; }
		/// <summary>
		/// Only UpdateBrushes sets this value; it stays default until ThemeState.Update has run.
		/// </summary>
		public static WColor MouseOverColor { get; set; }
		/// <summary>
		/// Worked out on every read from IsDarkTheme by parsing a fixed hex string, so Update does
		/// not store it.
		/// </summary>
		public static WColor DialogBackgroundColor 
        { 
            get
            { 
                if (!ThemeState.IsDarkTheme)
                    return (WColor)System.Windows.Media.ColorConverter.ConvertFromString("#EEEEEE");
                else
                    return (WColor)System.Windows.Media.ColorConverter.ConvertFromString("#2E3440");
            }
        }
		/// <summary>
		/// Like DialogBackgroundColor, this is chosen and parsed on each get from the current theme
		/// flag.
		/// </summary>
		public static WColor ControlBorderColor
        {
            get
            {
                if (!ThemeState.IsDarkTheme)
                    return (WColor)System.Windows.Media.ColorConverter.ConvertFromString("#D9D9D9");
                else
                    return (WColor)System.Windows.Media.ColorConverter.ConvertFromString("#222933");
            }
        }
		public static System.Windows.Media.Brush ApplicationBackgroundBrush { get; set; }
		public static System.Windows.Media.Brush BrowserBackgroundBrush { get; set; }
		public static System.Windows.Media.Brush BrowserTextBrush { get; set; }
		public static System.Windows.Media.Brush SelectBrush { get; set; }
		public static System.Windows.Media.Brush TabItemUnselectedBrush { get; set; }
		public static System.Windows.Media.Brush TabItemUnselectedForegroundBrush { get; set; }

		/// <summary>
		/// Adds a value to all components (ARGB) and clips each value within [0, 255]
		/// </summary>
		/// <param name="c">color to add to</param>
		/// <param name="addend">value to add to each component</param>
		/// <returns>new color with addend applied</returns>
		public static WColor AddToAllComponents(WColor c, int addend)
		{
			// Alpha passes through unchanged; only R, G and B are shifted and clipped.
			return WColor.FromArgb(c.A, AddToAndClipByte(c.R, addend), AddToAndClipByte(c.G, addend), AddToAndClipByte(c.B, addend));
		}

		/// <summary>
		/// Adds a value to a byte and clips within [0, 255]
		/// </summary>
		/// <param name="b">byte to add to</param>
		/// <param name="addend">value to add</param>
		/// <returns>clipped byte</returns>
		public static byte AddToAndClipByte(byte b, int addend)
		{
			// The sum is computed as an int, so it cannot wrap. Example: 250+10=260 becomes 255,
			// and 3-50=-47 becomes 0.
			return (byte)Math.Max(Math.Min(b + addend, 255), 0);
		}
	}
}
