// Stand-in for DevExpress WinForms (DevExpress.Utils): a list of images (a WinForms image list), sized by its owner.
namespace DevExpress.Utils
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public class ImageCollection : Component
    {
        public ImageCollection()
        {
        }

        public ImageCollection(IContainer container)
        {
            container.Add(this);
        }

        public ImageList ImageList { get; } = new ImageList { ColorDepth = ColorDepth.Depth32Bit };

        public ImageList.ImageCollection Images => ImageList.Images;

        public System.Drawing.Size ImageSize
        {
            get => ImageList.ImageSize;
            set => ImageList.ImageSize = value;
        }

        /// <summary>Image lists are handed to WinForms controls as their image list.</summary>
        public static implicit operator ImageList(ImageCollection collection) => collection?.ImageList;
    }
}
