/*
 * Matches doc-tab actions so that nested messages can be suppressed, and decides whether the
 * right-scroll control of the tab strip shows. DocTabRecursiveMessageBlockerInfo describes one
 * bar, item and action. DocTabRecursiveMessageBlocker rejects new info when any stored entry
 * matches it. ScrollingRightVisibilityConverter hides the control once the view is scrolled fully
 * right.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using static Autodesk.Inventor.IPC.Utility;
using System.Windows.Data;

namespace Autodesk.Inventor.InvAIRLookContent
{
	internal class DocTabRecursiveMessageBlockerInfo : IComparable
	{
		public ulong DocTabBar { get; set; }
		public ulong DocTabItem { get; set; }
		public EDocTabActionCode Code { get; set; } = EDocTabActionCode.NoActionCode;
		public DocTabRecursiveMessageBlockerInfo(ulong docTabBar, ulong docTabItem, EDocTabActionCode code) 
		{ 
			DocTabBar = docTabBar; 
			DocTabItem = docTabItem; 
			Code = code; 
		}
		public int CompareTo(object obj)
		{
			DocTabRecursiveMessageBlockerInfo info = obj as DocTabRecursiveMessageBlockerInfo;
			if (info is null)
				return -1;
			// The stored entry (this) acts as the pattern: item 0 matches any item on the same
			// bar, and NoActionCode matches any code. For example, a stored entry (bar 5, item 0,
			// ActivateDocItem) matches (bar 5, item 9, ActivateDocItem). Only 0 or -1 is ever
			// returned, so this is an equality test, not an ordering.
			if (DocTabBar == info.DocTabBar && (DocTabItem == info.DocTabItem || DocTabItem == 0) && (Code == EDocTabActionCode.NoActionCode || Code == info.Code))
				return 0;
			return -1;
		}
	}

	internal class DocTabRecursiveMessageBlocker : Autodesk.UIModel.RecursiveMessageBlockerBase<DocTabRecursiveMessageBlockerInfo>
	{
		public DocTabRecursiveMessageBlocker(ulong docTabBar, ulong docTabItem, EDocTabActionCode code) =>
			AddValidInfo(new DocTabRecursiveMessageBlockerInfo(docTabBar, docTabItem, code));
		/// <summary>
		/// Each stored blocker is compared against the candidate, and a single match makes the
		/// candidate invalid (false).
		/// </summary>
		protected override bool IsValidBlockerInfo(DocTabRecursiveMessageBlockerInfo info)
		{
			bool blocked = false;
			foreach (var x in _Blockers)
			{
				if (x.CompareTo(info) == 0)
				{
					blocked = true;
					break;
				}
			}
			if (blocked)
				return false;
			return true;
		}
	}

	internal class ScrollingRightVisibilityConverter : IMultiValueConverter
	{
		public ScrollingRightVisibilityConverter() { }

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// If fewer than three values arrive or any is still unset, the converter falls back to
			// Visible instead of casting.
			if (values.Length < 3 || values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue || values[2] == DependencyProperty.UnsetValue)
				return Visibility.Visible;
			if ((Visibility)values[0] != Visibility.Visible)
				return Visibility.Hidden;
			double offsetRight = (double)values[1];
			double scrollableWidth = (double)values[2];
			// For example, an offset of 300 with a scrollable width of 300 means the right edge is
			// reached, so the control is Hidden.
			if (offsetRight >= scrollableWidth)
				return Visibility.Hidden;
			return Visibility.Visible;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) => throw new NotSupportedException();
	}
}
