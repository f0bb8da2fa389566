/*
 * Contract for building a WPF ImageSource preview from a file path.
 */
using System.Windows.Media;

namespace Autodesk.UIModel
{
    public interface IFilePreviewImageFactory
    { 
        ImageSource CreateFilePreviewImage(string filePath);
    }
}
