/*
 * Stands for a UI model item whose content lives in a separate XAML component. Setting SourceUri
 * loads that component and keeps its root in SourceItem, while this item itself uses no template.
 */
using System;
using System.Xml.Serialization;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;


namespace Autodesk.UIModel
{
    public class UIMStaticResource : UIMItem
    {
        #region Constructors

        public UIMStaticResource()
        {
            Template = UITemplate.NoTemplate;
        }

        #endregion


        public UIMItem? SourceItem { get; private set; }

        #region SourceUri

        public const string SourceUriPropertyName = "SourceUri";

        private string _SourceUri = String.Empty;

        public string SourceUri
        {
            get
            {
                return this._SourceUri;
            }
            set
            {
                if (this._SourceUri != value)
                {
                    this._SourceUri = value;
                    // Loading runs only when the string actually changes, and the path may be
                    // relative or absolute.
                    Uri uri = new Uri(this._SourceUri, UriKind.RelativeOrAbsolute);
                    // If the loaded root isn't a UIMItem, the as-cast leaves SourceItem null
                    // rather than throwing.
                    this.SourceItem = Application.LoadComponent(uri) as UIMItem;
                    
                    // Notification comes after SourceItem is replaced, so listeners already see
                    // the new item.
                    this._NotifyPropertyChanged(UIMStaticResource.SourceUriPropertyName);
                }
            }
        }
        #endregion
    }
}
