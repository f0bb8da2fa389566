// Stand-in for the CAD host's API: the file dialog's Options button (shown while OptionsEnabled), which tells its
// listeners; the host program's chooser presses it.
namespace Inventor
{
    public partial class FileDialogObject
    {
        /// <summary>Presses Options: false when the dialog has no such button.</summary>
        public bool PressOptions()
        {
            if (!OptionsEnabled)
            {
                return false;
            }
            OnOptions?.Invoke(new NameValueMapObject(), out HandlingCodeEnum _);
            return true;
        }
    }
}
