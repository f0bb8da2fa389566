using System.Windows;

namespace Autodesk.UIModel
{
    /// <summary>
    /// <see cref="UIMControl"/> that is used as header buttons of the <see cref="UIMListView"/>.
    /// This class is a customized variation of <see cref="UIMButton"/>.
    /// </summary>
    public class UIMListViewHeaderButton : UIMButton
    {
		/// <summary>
		/// Defines state of <see cref="UIMListViewHeaderButton.Order"/>.
		/// </summary>
		public enum EOrder
		{
			/// <summary>
			/// <see cref="EOrder.None"/> means <see cref="UIMListViewHeaderButton"/> is not
			/// involved in sorting.
			/// </summary>
			None = 0,
			/// <summary>
			/// <see cref="EOrder.Ascending"/> means <see cref="UIMListViewHeaderButton"/>'s
			/// is used for ascending sorting.
			/// </summary>
			Ascending,
			/// <summary>
			/// <see cref="EOrder.Descending"/> means <see cref="UIMListViewHeaderButton"/>'s
			/// is used for descending sorting.
			/// </summary>
			Descending,
		}

		/// <summary>
		/// Setting Order notifies both derived flags too, so bindings to them refresh.
		/// </summary>
		private EOrder _Order;
		public EOrder Order
		{
			get
			{
				return _Order;
			}
			set
			{
				if (_Order != value)
				{
					_Order = value;
					_NotifyPropertyChanged("Order");
					_NotifyPropertyChanged("IsOrderAscending");
					_NotifyPropertyChanged("IsOrderDescending");
				}
			}
		}

		public bool IsOrderAscending
		{
			get
			{
				return (Order == EOrder.Ascending);
			}
		}

		public bool IsOrderDescending
		{
			get
			{
				return (Order == EOrder.Descending);
			}
		}

		public UIMListViewHeaderButton()
			: base()
		{
			// Header sort buttons use their own template instead of the plain button's.
			Template = UITemplate.ListViewHeaderSortButtonDefault;
		}
    }
}
