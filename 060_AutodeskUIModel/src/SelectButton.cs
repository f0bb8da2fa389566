using System.Windows;
using System.Windows.Controls;
namespace Autodesk.UIModel
{
	/// <summary>
	/// Button that shows a theme specific arrow image.
	/// </summary>
	public class SelectButton : Button
	{
        /// <summary>
        /// Set theme specific arrow image
        /// </summary>
		public System.Uri ArrImage
		{
			get { return (System.Uri)GetValue(ArrImageProperty); }
			set { SetValue(ArrImageProperty, value); }
		}
		/// <summary>
		/// Used when neither a style nor a local value sets ArrImage. Uri is immutable, so one
		/// instance serves every button.
		/// </summary>
		private static readonly System.Uri _DefaultArrImage = new System.Uri(@"/AdUIModel;Component/Resources/Icon/Selection_Pointer.xaml", System.UriKind.RelativeOrAbsolute);
		/// <summary>
		/// DependencyProperty as the backing store for ArrImage.
		/// This enables styling the property.
		/// For FrameworkPropertyMetadata info, see,
		/// http://msdn.microsoft.com/en-us/library/system.windows.frameworkpropertymetadata.aspx.
		/// </summary>
		public static DependencyProperty ArrImageProperty = DependencyProperty.Register("ArrImage", typeof(System.Uri), typeof(SelectButton), new FrameworkPropertyMetadata(_DefaultArrImage));
	}
}
