/*
 * Maps prompter settings to what a dialog needs: the button responses of a PrompterType in display
 * order, a conversion both ways between a PrompterOptionEnum and its index in
 * Module.PrompterOptions, and a WPF image of a system icon. The methods keep no state. The index
 * conversions follow the order of Module.PrompterOptions, so reordering that array changes every
 * index.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Autodesk.Inventor.Prompter
{
    internal static class Helper
    {
        /// <summary>
        /// The responses of the buttons of a type, in the order the buttons are shown.
        /// </summary>
        public static PrompterResponseValue[] GetAllResponseValues(PrompterType type)
        {
            switch (type)
            {
                // InvPrompterDefinition.DefaultButton indexes these arrays with
                // MessageBoxDefaultButton shifted right by 8. It falls back to element 0 past the
                // end: index 2 on MB_OKCANCEL gives IDOK.
                case PrompterType.MB_OKCANCEL:
                    return new[] { PrompterResponseValue.IDOK, PrompterResponseValue.IDCANCEL };
                case PrompterType.MB_ABORTRETRYIGNORE:
                    return new[] { PrompterResponseValue.IDABORT, PrompterResponseValue.IDRETRY, PrompterResponseValue.IDIGNORE };
                case PrompterType.MB_YESNOCANCEL:
                    return new[] { PrompterResponseValue.IDYES, PrompterResponseValue.IDNO, PrompterResponseValue.IDCANCEL };
                case PrompterType.MB_YESNO:
                    return new[] { PrompterResponseValue.IDYES, PrompterResponseValue.IDNO };
                case PrompterType.MB_RETRYCANCEL:
                    return new[] { PrompterResponseValue.IDRETRY, PrompterResponseValue.IDCANCEL };
                case PrompterType.MB_CANCELTRYCONTINUE:
                    return new[] { PrompterResponseValue.IDCANCEL, PrompterResponseValue.IDTRYAGAIN, PrompterResponseValue.IDCONTINUE };
                // Any type not matched above yields a single IDOK button.
                default:
                    return new[] { PrompterResponseValue.IDOK };
            }
        }

        /// <summary>
        /// The position of an option in Module.PrompterOptions (the host's option index), -1 for
        /// none.
        /// </summary>
        public static int PrompterOptionValueToIndex(PrompterOptionEnum option)
        {
            // Only Id is compared, so the first entry with a matching Id wins; no match gives -1.
            return Array.FindIndex(Module.PrompterOptions, x => x.Id == option);
        }

        public static PrompterOptionEnum PrompterOptionIndexToOptionValue(int index)
        {
            // This check turns -1, or any out-of-range index, into None instead of throwing.
            if (index < 0 || index >= Module.PrompterOptions.Length)
            {
                return PrompterOptionEnum.None;
            }
            return Module.PrompterOptions[index].Id;
        }

        /// <summary>
        /// The system icon of a message box image, null for none.
        /// </summary>
        public static ImageSource GetImageSource(MessageBoxImage image)
        {
            Icon icon;
            switch (image)
            {
                case MessageBoxImage.Error: icon = SystemIcons.Hand; break;
                case MessageBoxImage.Question: icon = SystemIcons.Question; break;
                case MessageBoxImage.Warning: icon = SystemIcons.Exclamation; break;
                case MessageBoxImage.Information: icon = SystemIcons.Asterisk; break;
                // Any other value, None included, gives null, so callers must allow for no image.
                default: return null;
            }
            // Int32Rect.Empty takes the whole icon, and the empty size options keep the icon's own
            // size.
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
    }
}
