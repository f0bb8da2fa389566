/*
 * Implements the InfoCenter communication-center connector by supplying product details gathered
 * once, in the constructor. GetProdProfile pulls registry paths, locale, serial number and similar
 * fields from ContentUtil.RibbonMessageHandler into a ProductProfile, adds the release year, and
 * as a side effect parses the install date into mInstallDate. The constructor then copies the
 * profile's HKCU path into ProductRootKey. Later calls return these cached values or fixed ones,
 * and CurrentProfileChanged fires only when OnCurrentProfileChanged is called.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using Autodesk.Internal.InfoCenter;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public class CommCtrConnector : Autodesk.Internal.InfoCenter.ICommunicationCenterConnector
    {
        public CommCtrConnector()
        {
            // GetProdProfile also sets mInstallDate, so both the profile and the install date are
            // ready once construction ends.
            mProductProfile = GetProdProfile();
            // Copied once, so ProductRootKey keeps this value for the connector's lifetime.
            mProductRootKey = mProductProfile.ProductHKCUPath;
        }

        private string GetVersion()
        {
            var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

            try
            {
                return version.ToString(2);
            }
            catch (ArgumentException)
            {
                return System.Windows.Forms.Application.ProductVersion;
            }
        }

        private Autodesk.Internal.InfoCenter.ProductProfile GetProdProfile()
        {
            Autodesk.Internal.InfoCenter.ProductProfile retProfile = new ProductProfile();
            string ProductHKCUPath;
            string ProductHKLMPath;
            string ProductNameVersion;
            string ProductMsiGuid;
            string ProductPath;
            string Locale;
            string SerialNumber;
            string UserDataFilePath;
            string InstallationDate;
            string ProductLine;

            ContentUtil.RibbonMessageHandler.GetProductProfile(out ProductHKCUPath, out ProductHKLMPath, out ProductNameVersion, out ProductMsiGuid,
                out ProductPath, out Locale, out SerialNumber, out UserDataFilePath, out InstallationDate, out ProductLine);

            retProfile.ProductHKCUPath = ProductHKCUPath;
            retProfile.ProductHKLMPath = ProductHKLMPath;
            retProfile.Locale = Locale;
            retProfile.SerialNumber = SerialNumber;
            retProfile.ProductPath = ProductPath;
            retProfile.ProductNameVersion = ProductNameVersion;
            // ProductName comes from the Windows Forms Application, not from the message handler
            // like the other fields.
            retProfile.ProductName = Application.ProductName;
            retProfile.UserDataFilePath = UserDataFilePath;
            retProfile.ProductMsiGuid = ProductMsiGuid;
            retProfile.ProductLine = ProductLine;
            string release;
            ContentUtil.RibbonMessageHandler.GetProductReleaseYear(out release);
            retProfile.Release = release;

            try
            {
                // The text must be exactly eight digits of year, month and day; null or any other
                // shape throws, and the catch falls back to the current local time.
                mInstallDate = DateTime.ParseExact(InstallationDate, @"yyyyMMdd", null);
            }
            catch (Exception)
            {
                mInstallDate = DateTime.Now;
            }
            return retProfile;
        }

        internal void OnCurrentProfileChanged()
        {
            // Subscribers get empty EventArgs, so any new data has to be read back from the
            // connector.
            if (CurrentProfileChanged != null)
                CurrentProfileChanged(this, new EventArgs());
        }

        #region ICommunicationCenterConnector Members

        Autodesk.Internal.InfoCenter.ProductProfile mProductProfile;

        public Autodesk.Internal.InfoCenter.ProductProfile GetProductProfile()
        {
            return mProductProfile;
        }

        private string mProductRootKey;

        public string ProductRootKey
        {
            get { return mProductRootKey; }
        }

        /// <summary>
        /// Always modal: showModal and persistSizeAndPosition have no effect, and the form's own
        /// ShowDialog result is returned.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner, Form form, bool showModal, bool persistSizeAndPosition)
        {
            return form.ShowDialog(owner);
        }

        public string SubAwareClientInfo
        {
            get { return string.Empty; }
        }

        DateTime mInstallDate;

        public DateTime GetInstallDate()
        {
            return mInstallDate;
        }

        public void LaunchSubAwareModule(short resReqId, string CourseId, string ModuleId)
        {
            // none
        }

        public System.Globalization.CultureInfo CurrentUICulture()
        {
            // Returns the UI culture of the calling thread, whichever thread that is.
            return System.Threading.Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>
        /// Fixed search endpoint returned by SearchServiceUrl; nothing in this class changes it.
        /// </summary>
        string mSearchServiceUrl = "http://productsearch.example:8380/search/search";

        public string CurrentProfileKey
        {
            get { return string.Empty; }
        }

        public string SubAwareServiceUrl
        {
            get { return string.Empty; }
        }

        public string SearchServiceUrl
        {
            get { return mSearchServiceUrl; }
        }


        public event EventHandler<EventArgs> CurrentProfileChanged;

        #endregion
    }
}
