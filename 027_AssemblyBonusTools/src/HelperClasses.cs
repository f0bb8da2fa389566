using System;
using System.Windows.Forms;
using AssemblyBonusTools.My.Resources;

namespace AssemblyBonusTools {
    /// <summary>
    /// Convert DrawingImage to IPictureDisplay。
    /// Used to Load Image As Button's Icon。
    /// </summary>
    public sealed class ImageToPictureConverter
    : AxHost {
        /// <summary>
        /// Constructor.
        /// </summary>
        private ImageToPictureConverter()
            : base(null) {
        }

        /// <summary>
        /// Methods.
        /// Convert Image to IPictureDisp.
        /// </summary>
        public static stdole.IPictureDisp Convert(System.Drawing.Image image) {
            // GetIPictureDispFromPicture is a protected static member of AxHost, which is why this
            // class derives from AxHost and has a private constructor.
            stdole.IPictureDisp pictureDisp =
                (stdole.IPictureDisp)GetIPictureDispFromPicture(image);
            return pictureDisp;

        }
    }

    /// <summary>
    /// Utility class.For Help.
    /// </summary>
    public class CommandUtil {
        private string m_HelpFileName;
        public string HelpFileName {
            get { return m_HelpFileName; }
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public CommandUtil() {
            string strHelpName = string.Empty;
            try {
                Inventor.Application applInventor = StandardAddInServer.InventorApplication;
                // The help file name comes from a format string that takes the major version as
                // {0} and the minor version as {1}. If this fails, HelpFileName stays null rather
                // than empty.
                int iMajorVersion = applInventor.SoftwareVersion.Major;
                int iMinorVersion = applInventor.SoftwareVersion.Minor;
                //' Construct help file name.
                strHelpName = Resources.IDS_HELP_FILENAME;
                m_HelpFileName = string.Format(strHelpName, iMajorVersion.ToString(), iMinorVersion.ToString());
            } catch (Exception ex) {
                strHelpName = string.Empty;
            }

        }
    }
}
