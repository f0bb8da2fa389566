/*
 * Holds a set of WPF brushes for document tabs, the InfoCenter search and login boxes, the
 * application menu button and ribbon rollover buttons. Every property is a settable auto-property
 * with no initializer, so each brush stays null until a caller assigns it. The class only stores
 * the brushes and applies none of them itself.
 */
using System.Windows;
using System.Windows.Media;

namespace Autodesk.Inventor.InvAIRLookResources
{
	public class InvTheme
	{
		/// <summary>
		/// The document tab brushes cover the strip background, plain and active text, and the tab
		/// background in its normal, preview, active, current and highlighted states.
		/// </summary>
		public Brush DocTabBackground { get; set; }

		public Brush DocTabText { get; set; }

		public Brush DocTabTabBackground { get; set; }

		public Brush DocTabPreviewTabBackground { get; set; }

		public Brush DocTabActiveText { get; set; }

		public Brush DocTabActiveTabBackground { get; set; }

		public Brush DocTabCurrentTabBackground { get; set; }

		public Brush DocTabHighlightTabBackground { get; set; }

		/// <summary>
		/// The search box brushes cover its normal, warning and disabled text plus its dropdown
		/// list, expander arrow, items and separators.
		/// </summary>
		public Brush InfoCenter_SearchBoxForeground { get; set; }

		public Brush InfoCenter_SearchBoxBackground { get; set; }

		public Brush InfoCenter_LoginBoxForeground { get; set; }

		public Brush InfoCenter_SearchBoxWarningForeground { get; set; }

		public Brush InfoCenter_SearchBoxDisabledForeground { get; set; }

		public Brush InfoCenter_SearchBoxDropdownListBackground { get; set; }

		public Brush InfoCenter_SearchBoxDropdownListForeground { get; set; }

		public Brush InfoCenter_SearchBoxDropdownListExpanderBackground { get; set; }

		public Brush InfoCenter_SearchBoxDropdownListExpanderArrow { get; set; }

		public Brush InfoCenter_SearchBoxDropdownItemBackground { get; set; }

		public Brush InfoCenter_SearchBoxDropdownItemBorder { get; set; }

		public Brush InfoCenter_SearchBoxDropdownSeparatorBackground { get; set; }

		public Brush ApplicationMenuButtonBackgroundBrush { get; set; }

		/// <summary>
		/// The hover and press brushes pair with the plain background above for the button's three
		/// states.
		/// </summary>
		public Brush ApplicationMenuButtonHoverBackgroundBrush { get; set; }

		public Brush ApplicationMenuButtonPressBackgroundBrush { get; set; }

		public Brush RibbonItem_RollOverButtonBackground { get; set; }

		public Brush RibbonItem_RollOverButtonBorder { get; set; }
	}
}
