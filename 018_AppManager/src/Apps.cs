/*
 * Keeps a list of installed application records, checks them against an online store over HTTP,
 * and loads each record's icons from disk. Records are created through Apps.Add. Its icon filename
 * assignments read and check the image files straight away, so each App starts in CheckingStatus
 * with its icons loaded or replaced by built-in placeholders. UpdateStatus then sends one XML
 * request listing every record and reads the XML reply. It moves each record's Status and StoreUrl
 * to the store's answer, or sets every record to CannotConnect when the exchange fails. The string
 * indexer matches records by name or upgrade code, and UpdateStatus uses it to route each reply
 * entry back to its record.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.VisualBasic;

namespace AppManager
{
    /// <summary>
    /// Extends the untyped ArrayList, so every item read through foreach or the indexers is cast to
    /// App; the two indexers declared here hide the base integer indexer with App-typed lookups.
    /// </summary>
    public class Apps : System.Collections.ArrayList
    {
        /// <summary>
        /// Raw XML text of the most recent update request and response. UpdateStatus resets both to
        /// empty first, so both stay empty after a failure before the request is built, and
        /// lastResponse stays empty whenever the reply could not be read.
        /// </summary>
        public string lastRequest;
        public string lastResponse;

        public Apps()
        {
            lastRequest = "";
            lastResponse = "";
        }

        /// <summary>
        /// Builds one App from the given values, appends it and returns it. The two icon filename
        /// assignments are not plain stores: they open the files and load 16 and 64 pixel images at
        /// once, putting placeholders in place of missing or unreadable files. So this call does
        /// file I/O, and the stored filenames may differ from the arguments.
        /// </summary>
        public App Add(string Name, string Description, string SmallIconFilename, string LargeIconFilename, string Version, string AppSize, string AutodeskApplication, string ProductCode, string UpgradeCode, string AppNameSpace, string Company, string DateInstalled, string LocalHelpFile, string WebHelpFile, string ContentPath, bool IsUninstallable)
        {
            App app = new App();
            app.Name = Name;
            app.Description = Description;
            app.SmallIconFilename = SmallIconFilename;
            app.LargeIconFilename = LargeIconFilename;
            app.Version = Version;
            app.AppSize = AppSize;
            app.ProductCode = ProductCode;
            app.UpgradeCode = UpgradeCode;
            app.AppNameSpace = AppNameSpace;
            app.AutodeskApplication = AutodeskApplication;
            app.Company = Company;
            app.DateInstalled = DateInstalled;
            app.LocalHelpFile = LocalHelpFile;
            app.WebHelpFile = WebHelpFile;
            app.ContentPath = ContentPath;
            app.IsUninstallable = IsUninstallable;

            // Resolves to the inherited Add(object) overload; the record keeps the CheckingStatus
            // set by its constructor until UpdateStatus runs.
            this.Add(app);

            return app;
        }

        /// <summary>
        /// Checks every record against the store in one POST and rewrites each Status. A failed
        /// send, an unreadable or empty reply, or any other exception sets every record to
        /// CannotConnect. Otherwise each App entry in the reply updates the matching record, and
        /// records still in CheckingStatus afterwards become NotOnStore. Records moved out of
        /// CheckingStatus by an earlier call and left out of the reply keep their earlier status.
        /// </summary>
        public void UpdateStatus()
        {
            lastRequest = "";
            lastResponse = "";
            try
            {
                //build the request
                StringBuilder RequestXml = new StringBuilder();
                RequestXml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                RequestXml.Append("<Request>");
                RequestXml.Append("<locale>en_us</locale>");
                RequestXml.Append("<Apps>");
                //here we go though the apps we have and decide what to ask to look up
                foreach (App thisApp in this)
                {
                    RequestXml.Append("<App>");
                    // The id joins namespace and upgrade code with a colon, and the version
                    // element carries the product code; the reply parser later splits that id on
                    // the colon to find the record again. Example: namespace ns and upgrade code
                    // ABC give <id>ns:ABC</id>.
                    RequestXml.Append("<id>" + thisApp.AppNameSpace + ":" + thisApp.UpgradeCode + "</id>");
                    RequestXml.Append("<version>" + thisApp.ProductCode + "</version>");
                    RequestXml.Append("</App>");
                }
                RequestXml.Append("</Apps>");
                RequestXml.Append("</Request>");

                lastRequest = RequestXml.ToString();

                //make a web request to check for updates
                byte[] PostData = Encoding.UTF8.GetBytes(RequestXml.ToString());
                // The setting APPMANAGER_STORE_URL (environment) points the update check at another store.
                HttpWebRequest WebRequest = (HttpWebRequest)HttpWebRequest.Create(new Uri(Environment.GetEnvironmentVariable("APPMANAGER_STORE_URL") ?? "http://apps.store.example/apps/v1/updates"));
                WebRequest.Method = "POST";
                WebRequest.ContentType = "application/xml;charset=UTF-8";
                // The 10000 ms limit, ten seconds, covers both GetRequestStream and GetResponse
                // below.
                WebRequest.Timeout = 10000;
                // Uses the UTF-8 byte count rather than the character count, so text with
                // non-ASCII characters still declares the correct body length.
                WebRequest.ContentLength = PostData.Length;
                Stream RequestStream = default(Stream);
                try
                {
                    // Opening the request stream is where connection failures surface; the catch
                    // marks every record CannotConnect and returns before any response is read.
                    RequestStream = WebRequest.GetRequestStream();
                    RequestStream.Write(PostData, 0, PostData.Length);
                }
                catch (Exception ex)
                {
                    //cannot connect
                    foreach (App thisApp in this)
                    {
                        thisApp.Status = App.AppStatusEnum.CannotConnect;
                    }
                    return;
                }
                finally
                {
                    // The request stream is closed here whether or not the write succeeded.
                    if (RequestStream != null)
                    {
                        RequestStream.Close();
                    }
                }

                //request back our results
                HttpWebResponse WebResponse = default(HttpWebResponse);
                string sVersions = "";
                try
                {
                    //get the response
                    WebResponse = (HttpWebResponse)WebRequest.GetResponse();
                    // Any failure here, including an HTTP error status that GetResponse raises as
                    // a WebException, leaves sVersions empty, which the branch below treats like a
                    // lost connection.
                    sVersions = new StreamReader(WebResponse.GetResponseStream()).ReadToEnd();
                }
                catch (Exception ex)
                {
                    //interpret response as just fail
                    sVersions = "";
                }
                finally
                {
                    if (WebResponse != null)
                    {
                        WebResponse.Close();
                    }
                }

                // Stored before parsing so the raw reply can be inspected even if parsing throws.
                lastResponse = sVersions;

                //parse xml
                if (sVersions != "")
                {
                    XmlTextReader xmlReader = new XmlTextReader(new StringReader(sVersions));
                    // Makes the reader skip any DOCTYPE in the reply instead of processing it.
                    xmlReader.DtdProcessing = DtdProcessing.Ignore;
                    while (xmlReader.Read())
                    {
                        if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                            // Each App element is read as a block of child elements; nodes outside
                            // App blocks are passed over by the outer loop.
                            if (xmlReader.Name == "App")
                            {
                                //found an app object, read it in
                                string thisName = "";
                                string thisStatus = "";
                                string thisUrl = "";
                                // Steps past the App start tag before scanning its children.
                                xmlReader.Read();
                                // Runs until the reader sits on the closing App tag. Known
                                // children are consumed by ReadElementString, which also advances
                                // the reader, so their cases continue straight to the next check.
                                // Any other node, such as whitespace or an unknown element's start
                                // tag, is stepped over one node at a time by the Read after the
                                // switch.
                                while (!(xmlReader.NodeType == XmlNodeType.EndElement) | xmlReader.Name != "App")
                                {
                                    switch (xmlReader.Name)
                                    {
                                        case "id":
                                            thisName = xmlReader.ReadElementString();
                                            continue;
                                        case "updateStatus":
                                            thisStatus = xmlReader.ReadElementString();
                                            continue;
                                        case "updateAvailable":
                                            // The value is read only to move past it; the status
                                            // text alone decides the outcome.
                                            xmlReader.ReadElementString();
                                            continue;
                                        case "via":
                                            thisUrl = xmlReader.ReadElementString();
                                            continue;
                                    }
                                    xmlReader.Read();
                                }

                                //set status for this app
                                if (thisName != "")
                                {
                                    try
                                    {
                                        // Takes the second colon-separated segment, the upgrade
                                        // code, and looks it up through the string indexer, which
                                        // also matches names; ns:ABC looks up ABC. An id without a
                                        // colon throws IndexOutOfRangeException here, and the
                                        // empty catch skips that entry.
                                        App CheckApp = this[thisName.Split(':')[1]];
                                        if (CheckApp != null)
                                        {
                                            // Maps the store's exact status sentences to a status;
                                            // any other text, including different wording or
                                            // casing, falls to Unknown. NotOnStore and Unknown
                                            // clear StoreUrl. UpToDate and UpdateAvailable keep
                                            // the via text, which is empty if the reply had no via
                                            // element.
                                            switch (thisStatus)
                                            {
                                                case "Content is not found.":
                                                    CheckApp.Status = App.AppStatusEnum.NotOnStore;
                                                    CheckApp.StoreUrl = "";
                                                    break;
                                                case "Client has current version.":
                                                    CheckApp.Status = App.AppStatusEnum.UpToDate;
                                                    CheckApp.StoreUrl = thisUrl;
                                                    break;
                                                case "Update available.":
                                                    CheckApp.Status = App.AppStatusEnum.UpdateAvailable;
                                                    CheckApp.StoreUrl = thisUrl;
                                                    break;
                                                case "No version nor updated was provided.":
                                                    CheckApp.Status = App.AppStatusEnum.Unknown;
                                                    CheckApp.StoreUrl = "";
                                                    break;
                                                default:
                                                    CheckApp.Status = App.AppStatusEnum.Unknown;
                                                    CheckApp.StoreUrl = "";
                                                    break;
                                            }
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        //probably an invalid ID
                                    }
                                }
                            }

                        }
                    }
                    xmlReader.Close();

                    //set any that we did not perspond for as "not on store"
                    foreach (App thisApp in this)
                    {
                        // Records the reply never mentioned still hold their constructor status
                        // CheckingStatus, so they are treated as absent from the store.
                        if (thisApp.Status == App.AppStatusEnum.CheckingStatus)
                        {
                            thisApp.Status = App.AppStatusEnum.NotOnStore;
                        }
                    }
                }
                else
                {
                    //we failed to read the xml at all, so just say that they can't connect
                    foreach (App thisApp in this)
                    {
                        // An empty reply string, whether from a failed GetResponse or an empty
                        // body, lands here.
                        thisApp.Status = App.AppStatusEnum.CannotConnect;
                    }
                }
            }
            catch (Exception ex)
            {
                //unknown failure so say that they can't connect
                foreach (App thisApp in this)
                {
                    // Catches failures outside the inner handlers, such as malformed reply XML
                    // making the reader throw; this overrides any statuses already set from
                    // earlier reply entries.
                    thisApp.Status = App.AppStatusEnum.CannotConnect;
                }
            }
        }


        /// <summary>
        /// One-based: this[1] returns base item 0, so this[0] throws ArgumentOutOfRangeException
        /// from the underlying list.
        /// </summary>
        public App this[int indexKey]
        {
            get { return (App)base[indexKey - 1]; }
        }

        /// <summary>
        /// Returns the first record whose Name or UpgradeCode equals the key, compared
        /// case-insensitively through ToUpper, or null when none matches; with duplicates, list
        /// order decides.
        /// </summary>
        public App this[string indexKey]
        {
            get
            {
                foreach (App thisApp in this)
                {
                    if (thisApp.Name.ToUpper() == indexKey.ToUpper() | thisApp.UpgradeCode.ToUpper() == indexKey.ToUpper())
                    {
                        return thisApp;
                    }
                }
                return null;
            }
        }

    }

    /// <summary>
    /// One installed application record: public fields filled by Apps.Add, a Status that
    /// UpdateStatus drives, and two icons loaded and checked when their filename properties are
    /// set.
    /// </summary>
    public class App
    {
        public string Name;
        public string Description;
        public string Version;
        public string AppSize;
        public string ProductCode;
        public string UpgradeCode;
        public string AppNameSpace;
        public string AutodeskApplication;
        public string Company;
        public string DateInstalled;
        /// <summary>
        /// Starts as CheckingStatus; UpdateStatus relies on that value to spot records the store
        /// reply left out.
        /// </summary>
        public AppStatusEnum Status;
        public string LocalHelpFile;
        public string StoreUrl;
        public string WebHelpFile;
        public string ContentPath;
        public bool IsUninstallable;
        /// <summary>
        /// Optional link to a list view row for this record; the constructor leaves it null.
        /// </summary>
        public ListViewItem ListViewItem;

        public enum AppStatusEnum
        {
            UpToDate,
            UpdateAvailable,
            CheckingStatus,
            NotOnStore,
            Unknown,
            CannotConnect
        }

        /// <summary>
        /// The filename fields hold either the path that was given or the placeholder name.
        /// </summary>
        private string m_smallIconFilename;
        private string m_largeIconFilename;
        private Image m_smallIcon;
        private Image m_largeIcon;

        public App()
        {
            Status = AppStatusEnum.CheckingStatus;
            ListViewItem = null;
            m_smallIcon = null;
            m_largeIcon = null;
        }

        public Image SmallIcon
        {
            get
            {
                return m_smallIcon;
            }
        }

        /// <summary>
        /// Setting the path loads the 16 by 16 icon immediately. An existing .ico file is read at
        /// the 16 pixel size. Other image files are decoded and resized if they are not 16 by 16,
        /// while an exactly 16 by 16 image is test-drawn by ImageIsOk instead. A missing file, a
        /// failed resize or test draw, or any exception switches both name and image to the
        /// Missing16 placeholder. Example: a 32 by 32 PNG is scaled to 16 by 16 and its path is
        /// kept.
        /// </summary>
        public string SmallIconFilename
        {
            get
            {
                return m_smallIconFilename;
            }
            set
            {
                try
                {
                    if (File.Exists(value))
                    {
                        m_smallIconFilename = value;

                        FileStream IconStream = new FileStream(m_smallIconFilename, FileMode.Open, FileAccess.Read);
                        if (Path.GetExtension(m_smallIconFilename).ToLower() == ".ico")
                        {
                            // Icon picks the image in the .ico file closest to 16 by 16; the
                            // stream is closed once the Icon is built.
                            Icon ThisIcon = new Icon(IconStream, new Size(16, 16));
                            IconStream.Close();
                            m_smallIcon = ThisIcon.ToBitmap();
                            if (m_smallIcon == null)
                            {
                                //this icon was not good, so use a missing icon
                                m_smallIconFilename = "Missing16.png";
                                m_smallIcon = My.Resources.Resources.Missing16;
                            }
                        }
                        else
                        {
                            // The decoded image is copied into a new Bitmap before the stream
                            // closes.
                            m_smallIcon = new Bitmap(Image.FromStream(IconStream));
                            IconStream.Close();
                            if (m_smallIcon.Size.Height != 16 | m_smallIcon.Size.Width != 16)
                            {
                                //resize it
                                m_smallIcon = ResizeIcon(m_smallIcon, 16, 16);
                                if (m_smallIcon == null)
                                {
                                    //this icon was not good, so use a missing icon
                                    m_smallIconFilename = "Missing16.png";
                                    m_smallIcon = My.Resources.Resources.Missing16;
                                }
                            }
                            else
                            {
                                //check that it is good
                                if (m_smallIcon.Size.Height == 16 & m_smallIcon.Size.Width == 16)
                                {
                                    if (!ImageIsOk(m_smallIcon))
                                    {
                                        //this icon was not good, so use a missing icon
                                        m_smallIconFilename = "Missing16.png";
                                        m_smallIcon = My.Resources.Resources.Missing16;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A path that does not exist, including null or empty, gets the
                        // placeholder.
                        m_smallIconFilename = "Missing16.png";
                        m_smallIcon = My.Resources.Resources.Missing16;
                    }
                }
                catch (Exception ex)
                {
                    //we were not able to read the file
                    m_smallIconFilename = "Missing16.png";
                    m_smallIcon = My.Resources.Resources.Missing16;
                }
            }
        }

        public Image LargeIcon
        {
            get
            {
                return m_largeIcon;
            }
        }

        /// <summary>
        /// Same loading rules as SmallIconFilename, at 64 by 64 with the Missing64 placeholder; a
        /// 128 by 128 PNG, for instance, is scaled down to 64 by 64.
        /// </summary>
        public string LargeIconFilename
        {
            get
            {
                return m_largeIconFilename;
            }
            set
            {
                try
                {
                    if (File.Exists(value))
                    {
                        m_largeIconFilename = value;

                        FileStream IconStream = new FileStream(m_largeIconFilename, FileMode.Open, FileAccess.Read);
                        if (Path.GetExtension(m_largeIconFilename).ToLower() == ".ico")
                        {
                            Icon ThisIcon = new Icon(IconStream, new Size(64, 64));
                            IconStream.Close();
                            m_largeIcon = ThisIcon.ToBitmap();
                            if (m_largeIcon == null)
                            {
                                //this icon was not good, so use a missing icon
                                m_largeIconFilename = "Missing64.png";
                                m_largeIcon = My.Resources.Resources.Missing64;
                            }
                        }
                        else
                        {
                            m_largeIcon = new Bitmap(Image.FromStream(IconStream));
                            IconStream.Close();
                            if (m_largeIcon.Size.Height != 64 | m_largeIcon.Size.Width != 64)
                            {
                                //resize it
                                m_largeIcon = ResizeIcon(m_largeIcon, 64, 64);
                                if (m_largeIcon == null)
                                {
                                    //this icon was not good, so use a missing icon
                                    m_largeIconFilename = "Missing64.png";
                                    m_largeIcon = My.Resources.Resources.Missing64;
                                }
                            }
                            else
                            {
                                //check that it is good
                                if (m_largeIcon.Size.Height == 64 & m_largeIcon.Size.Width == 64)
                                {
                                    if (!ImageIsOk(m_largeIcon))
                                    {
                                        //this icon was not good, so use a missing icon
                                        m_largeIconFilename = "Missing64.png";
                                        m_largeIcon = My.Resources.Resources.Missing64;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        m_largeIconFilename = "Missing64.png";
                        m_largeIcon = My.Resources.Resources.Missing64;
                    }
                }
                catch (Exception ex)
                {
                    //we were not able to read the file
                    m_largeIconFilename = "Missing64.png";
                    m_largeIcon = My.Resources.Resources.Missing64;
                }

            }
        }

        /// <summary>
        /// Draws the whole source image scaled into a new Width by Height bitmap with high-quality
        /// bicubic filtering, so the aspect ratio is not kept: a 32 by 16 source becomes a
        /// stretched 16 by 16. Returns null when any step throws, which the callers turn into the
        /// placeholder.
        /// </summary>
        private Image ResizeIcon(Image OriginalImage, int Width, int Height)
        {
            try
            {
                Bitmap TargetImage = new Bitmap(Width, Height);
                Graphics GraphicsForResize = Graphics.FromImage(TargetImage);
                GraphicsForResize.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                GraphicsForResize.DrawImage(OriginalImage, new Rectangle(0, 0, Width, Height), 0, 0, OriginalImage.Width, OriginalImage.Height, GraphicsUnit.Pixel);
                GraphicsForResize.Dispose();
                return TargetImage;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Tests whether the image can be drawn by rendering it at full size onto a scratch bitmap;
        /// a throw while drawing yields false. The drawn result is discarded.
        /// </summary>
        private bool ImageIsOk(Image CheckImage)
        {
            try
            {
                Graphics GraphicsForResize = Graphics.FromImage(new Bitmap(CheckImage.Width, CheckImage.Height));
                GraphicsForResize.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                GraphicsForResize.DrawImage(CheckImage, new Rectangle(0, 0, CheckImage.Width, CheckImage.Height), 0, 0, CheckImage.Width, CheckImage.Height, GraphicsUnit.Pixel);
                GraphicsForResize.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Starts the Windows Installer removal of this product without waiting, so the call
        /// returns while msiexec may still be running. Nothing happens unless ProductCode parses as
        /// a GUID. Any exception from starting the process is ignored, so callers get no signal of
        /// success or failure.
        /// </summary>
        public void Uninstall()
        {
            //ask the app to uninstall itself
            try
            {
                Guid productGuid;
                if (Guid.TryParse(ProductCode, out productGuid))
                {
                    Interaction.Shell("msiexec.exe /x " + ProductCode.Trim(), AppWinStyle.NormalFocus, false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Passes the stored application field to PublicFunctions.GetProductDisplayName on every
        /// read; nothing is cached.
        /// </summary>
        public string AutodeskApplicationDisplayName
        {
            get
            {
                return (PublicFunctions.GetProductDisplayName(AutodeskApplication));
            }
        }
    }

}
