/*
 * Backs the selector view model with a control whose ControlTemplate is swapped according to
 * ViewType. Changing ViewType, directly or through the SwitchViewType command, runs
 * UpdateTemplate. The command handler also refreshes the selector's collection view, so item and
 * separator templates are chosen again for the new view. Mouse enter and leave are copied to the
 * data context's IsMouseHovered. Clicks in views other than the dropdown lists move keyboard focus
 * to the focusable element that was clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Autodesk.UIModel
{
	public partial class SelectorControl : Control
	{
		/// <summary>
		/// The ViewType change callback does not run for the registered default, DropdownList. The
		/// explicit UpdateTemplate call here covers the dropdown views, which would otherwise get
		/// no template.
		/// </summary>
		public SelectorControl()
		{
			InitializeComponent();
			if (ViewType == UIMSelectorViewType.DropdownList || ViewType == UIMSelectorViewType.FileDropdownList)
			{
				UpdateTemplate();
			}
		}

		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			// Special case for DropdownList and FileDropdownList. When clicked, give it the keyboard focus.
			// For the other views, just at mouse focus.
			if ((ViewType != UIMSelectorViewType.DropdownList) && (ViewType != UIMSelectorViewType.FileDropdownList))
			{
				// Walks up the visual tree from the clicked element and focuses the first
				// focusable UIElement it meets. If nothing on the path is focusable, focus does
				// not change.
				DependencyObject v = e.OriginalSource as DependencyObject;
				while (v != null)
				{
					UIElement elm = v as UIElement;
					if (elm != null && elm.Focusable)
					{
						elm.Focus();
						break;
					}
					v = VisualTreeHelper.GetParent(v);
				}
			}

			// Called after focusing, so the normal click handling runs with focus already moved.
			base.OnPreviewMouseLeftButtonDown(e);
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			// Hover state is only reported when the DataContext is a UIMSelector; any other
			// context is ignored.
			UIMSelector selector = this.DataContext as UIMSelector;
			if (selector != null)
			{
				selector.IsMouseHovered = true;
			}
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			UIMSelector selector = this.DataContext as UIMSelector;
			if (selector != null)
			{
				selector.IsMouseHovered = false;
			}
		}

		public UIMSelectorViewType ViewType
		{
			get { return (UIMSelectorViewType)GetValue(ViewTypeProperty); }
			set { SetValue(ViewTypeProperty, value); }
		}
		/// <summary>
		/// Default is DropdownList. Every later change runs _ViewTypeChanged, which reapplies the
		/// control template.
		/// </summary>
		public static readonly DependencyProperty ViewTypeProperty = DependencyProperty.Register("ViewType", typeof(UIMSelectorViewType), typeof(SelectorControl), new FrameworkPropertyMetadata(UIMSelectorViewType.DropdownList, FrameworkPropertyMetadataOptions.AffectsRender, _ViewTypeChanged));
		public bool CanSwitchViewType
		{
			get { return (bool)GetValue(CanSwitchViewTypeProperty); }
			set { SetValue(CanSwitchViewTypeProperty, value); }
		}
		public static readonly DependencyProperty CanSwitchViewTypeProperty = DependencyProperty.Register("CanSwitchViewType", typeof(bool), typeof(SelectorControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));
		/// <summary>
		/// The static callback forwards to the instance that changed; other DependencyObjects are
		/// ignored.
		/// </summary>
		private static void _ViewTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			SelectorControl sc = d as SelectorControl;
			if (sc != null)
			{
				sc.UpdateTemplate();
			}
		}

		/// <summary>
		/// Maps each view type to a named ControlTemplate found with FindResource, which throws
		/// when the key is not found. The IconOnly dropdown key uses a different word order from
		/// its enum name. Values with no case leave the current Template in place.
		/// </summary>
		private void UpdateTemplate()
		{
			switch (ViewType)
			{
				case UIMSelectorViewType.Icons:
					this.Template = this.FindResource("CtrlTemplate_Icons") as ControlTemplate;
					break;
				case UIMSelectorViewType.TypeIcons:
					this.Template = this.FindResource("CtrlTemplate_TypeIcons") as ControlTemplate;
					break;
				case UIMSelectorViewType.DropdownList:
					this.Template = this.FindResource("CtrlTemplate_DropdownList") as ControlTemplate;
					break;
				case UIMSelectorViewType.FileDialogTopDropdownList:
					this.Template = this.FindResource("CtrlTemplate_FileDialogTopDropdownList") as ControlTemplate;
					break;
				case UIMSelectorViewType.FileDialogBottomDropdownList:
					this.Template = this.FindResource("CtrlTemplate_FileDialogBottomDropdownList") as ControlTemplate;
					break;
				case UIMSelectorViewType.FileDropdownList:
					this.Template = this.FindResource("CtrlTemplate_FileDropdownList") as ControlTemplate;
					break;
				case UIMSelectorViewType.ExpandedList:
					this.Template = this.FindResource("CtrlTemplate_ExpandedList") as ControlTemplate;
					break;
				case UIMSelectorViewType.PalletIcons:
					this.Template = this.FindResource("CtrlTemplate_PalletIcons") as ControlTemplate;
					break;
				case UIMSelectorViewType.DropdownListIconOnly:
					this.Template = this.FindResource("CtrlTemplate_IconOnlyDropdownList") as ControlTemplate;
					break;
			}
		}

		/// <summary>
		/// A null parameter is ignored. Any other parameter is unboxed, so it must be a
		/// UIMSelectorViewType value.
		/// </summary>
		private void SwitchViewType_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter == null) return;
			UIMSelectorViewType newViewType = (UIMSelectorViewType)e.Parameter;
			this.ViewType = newViewType;
			e.Handled = true;

			// update the collection view of UIMSelector to make sure,
			// if the selector uses a separator, the separator is updated to use a different template
			SelectorControl control = sender as SelectorControl;
			if (control != null)
			{
				UIMSelector uimSelector = control.DataContext as UIMSelector;
				if (uimSelector != null)
				{
					uimSelector.GetCollectionView().Refresh();
				}
			}
		}
	}
	public static class SelectorControlCommands
	{
		/// <summary>
		/// Its parameter is the target view type, which SwitchViewType_Executed casts to
		/// UIMSelectorViewType.
		/// </summary>
		public static readonly RoutedUICommand SwitchViewType = new RoutedUICommand("SwitchViewType", "SwitchViewType", typeof(SelectorControlCommands));
	}
}
