/*
 * A WPF dialog lets the user name and publish a shared view of an Inventor document, then hands
 * the result to an upload session. The constructor reads saved publish options into the check
 * boxes, and each check box handler writes its state back into the same configuration object. The
 * share button runs Publish, which saves those options and reads the flags. It translates the
 * document on a background task into a file under a per-session temp folder, either a DWG for
 * drawings or a collaboration file for other documents. On success it registers an upload session
 * and shows a status dialog. On failure it swaps the buttons for a report-or-back panel.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using Inventor;
using System.IO;
using System.Runtime.InteropServices;
using System.Configuration;
using SharedViews.Properties;
using Autodesk.UIModel;
using Autodesk.Weave.Wpf;
using Autodesk.Weave.Wpf.ElementProperties;
using Autodesk.InventorAddins.Common;
using Path = System.IO.Path;
using File = System.IO.File;
using TextBox = System.Windows.Controls.TextBox;

namespace SharedViews
{
    public partial class Window_Create_a_Shared_View : Window, IThemeSupport
    {
        /// <summary>
        /// Configuration object behind the check boxes; the check box handlers mutate it and
        /// SavePublishOptions persists it, and a null value makes all of these do nothing.
        /// </summary>
        private PublishDialogConfiguration pdc;
        /// <summary>
        /// Document to publish; the translation methods read it from a background task.
        /// </summary>
        private Document doc;
        /// <summary>
        /// True only when the document is a drawing; it selects the DWG path in Publish and
        /// disables the transparent thumbnail background.
        /// </summary>
        private bool _isDrawing;
        private TranslatorAddIn SVFTrans;
        /// <summary>
        /// GUID string that names the per-session temp folder returned by GetSessionDirectory; it
        /// is only set by CreateSessionId.
        /// </summary>
        private string sessionId;
        /// <summary>
        /// Snapshot of the dialog flags taken at the start of Publish, so the background
        /// translation reads fixed values rather than touching WPF controls off the UI thread.
        /// </summary>
        private bool m_ExportFileProperties;
        private bool m_ObfuscateLabels;
        private bool m_HideAnnotations;
        private bool m_ExportActiveViewOnly;
        /// <summary>
        /// Status dialog that receives the upload session in Publish and is closed by CloseWindow.
        /// </summary>
        private Window_ShowUploadingStatus m_uploadStatusDialog;
        /// <summary>
        /// Full path of the translated file: a GUID-named file inside the session folder, set in
        /// Publish and then read by the translators, the size check and enqueueUpload.
        /// </summary>
        private string OutputFilePath { get; set; }
        /// <summary>
        /// Name the user sees for the uploaded file: the typed name plus an extension chosen in
        /// Publish.
        /// </summary>
        private string SharedFileDisplayName { get; set; }

        /// <summary>
        /// Escape-key checker consulted after translation and disposed when publishing ends.
        /// </summary>
        private EscapeKeyChecker m_ekc;

        /// <summary>
        /// Returns the current global theme on every read rather than a value stored by this
        /// window.
        /// </summary>
        public UIMColorTheme Theme
        {
            get { return UIMColorTheme.Current; }
        }

        /// <summary>
        /// Constructor with passing the Document
        /// </summary>
        /// <param name="document">Document</param>
        public Window_Create_a_Shared_View(Document document)
        {
            // The theme is picked by checking whether Inventor's active theme name contains
            // "Dark", and it is applied before InitializeComponent so the controls pick up the
            // styles as they are built.
            var isDarkTheme = SharedViewsAddInServer.Instance.InventorApplication.ThemeManager.ActiveTheme.Name.Contains("Dark");
            Utils.ApplyTheme(this, isDarkTheme ? Utils.ThemeId.Dark : Utils.ThemeId.Light);
            Utils.ApplyControlStyles(this);

            doc = document;
            InitializeComponent();
            _isDrawing = false;

            if (document != null)
            {
                // Drawings are published as DWG, which takes none of the view options, so the
                // whole options panel and its four check boxes are hidden.
                if (document.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                {
                    _isDrawing = true;
                    Shared_View_Options.Visibility = Visibility.Collapsed;
                    CheckBox_HideComponentNames.Visibility = Visibility.Collapsed;
                    CheckBox_HidePartProperties.Visibility = Visibility.Collapsed;
                    CheckBox_HideAnnotations.Visibility = Visibility.Collapsed;
                    CheckBox_ExportActiveViewOnly.Visibility = Visibility.Collapsed;
                }
            }

            // pdc is assigned before the check boxes are set, so any Checked or Unchecked handler
            // fired by initializePublishOptions writes the same value straight back into it.
            pdc = SharedViewsConfiguration.GetPublishDialogConfiguration();
            initializePublishOptions(pdc);

            // The default name is the file name without folder or extension, so
            // "C:\parts\Bracket.ipt" gives "Bracket"; a document with an empty full file name
            // falls back to "Unsaved".
            string defaultPublishName = Path.GetFileNameWithoutExtension(doc.FullFileName);
            if (string.IsNullOrEmpty(defaultPublishName))
            {
                defaultPublishName = "Unsaved";
            }
            SharedViewName = defaultPublishName;

            // Add a event to track Escape key
            PreviewKeyDown += Create_a_Shared_View__KeyDown;
        }

        /// <summary>
        /// Dependency Property
        /// </summary>
        public static readonly DependencyProperty SharedViewNameProperty =
            DependencyProperty.Register("SharedViewName", typeof(string), typeof(Window_Create_a_Shared_View),
                new PropertyMetadata(""));

        /// <summary>
        /// Property of SharedViewName
        /// </summary>
        public string SharedViewName
        {
            // Backed by the dependency property registered above, whose default is the empty
            // string.
            get { return (string)GetValue(SharedViewNameProperty); }
            set { SetValue(SharedViewNameProperty, value); }
        }

        /// <summary>
        /// Load the options from configuration
        /// </summary>
        /// <param name="pdc"></param>
        private void initializePublishOptions(PublishDialogConfiguration pdc)
        {
            // With no configuration the check boxes keep their XAML defaults.
            if (pdc == null)
            {
                return;
            }

            CheckBox_HideComponentNames.IsChecked = pdc.IsHideComponentNames;
            CheckBox_HidePartProperties.IsChecked = pdc.IsHidePartProperties;
            CheckBox_HideAnnotations.IsChecked = pdc.IsHideAnnotations;
            CheckBox_ExportActiveViewOnly.IsChecked = pdc.IsExportActiveViewOnly;
        }

        /// <summary>
        /// Close CreateSharedViewWindow
        /// </summary>
        private void Create_a_Shared_View_WindowTitleBar_CloseButton__Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Enable hide component names
        /// </summary>
        private void CheckBox_HideComponentNames_Checked(object sender, RoutedEventArgs e)
        {
            // Each Checked/Unchecked pair mirrors one check box into pdc so that the next
            // SavePublishOptions call persists the user's choice; a null pdc skips the update.
            if (pdc == null)
            {
                return;
            }

            pdc.IsHideComponentNames = true;
        }

        /// <summary>
        /// Disable hide component names
        /// </summary>
        private void CheckBox_HideComponentNames_Unchecked(object sender, RoutedEventArgs e)
        {
            if (pdc == null)
            {
                return;
            }

            pdc.IsHideComponentNames = false;
        }

        /// <summary>
        /// Enable hide part properties
        /// </summary>
        private void CheckBox_HidePartProperties_Checked(object sender, RoutedEventArgs e)
        {
            if (pdc == null)
            {
                return;
            }

            pdc.IsHidePartProperties = true;
        }

        /// <summary>
        /// Disable hide part properties
        /// </summary>
        private void CheckBox_HidePartProperties_Unchecked(object sender, RoutedEventArgs e)
        {
            if (pdc == null)
            {
                return;
            }

            pdc.IsHidePartProperties = false;
        }

        /// <summary>
        /// Enable hide annotations
        /// </summary>
        private void CheckBox_HideAnnotations_Checked(object sender, RoutedEventArgs e)
        {
            if (pdc == null)
            {
                return;
            }

            pdc.IsHideAnnotations = true;
        }

        /// <summary>
        /// Disable hide annotations
        /// </summary>
        private void CheckBox_HideAnnotations_Unchecked(object sender, RoutedEventArgs e)
        {
            if (pdc == null)
            {
                return;
            }

            pdc.IsHideAnnotations = false;
        }

        /// <summary>
        /// Enable export active view only
        /// </summary>
        private void CheckBox_ExportActiveViewOnly_Checked(object sender, RoutedEventArgs e)
        {
            if (pdc == null)
            {
                return;
            }

            pdc.IsExportActiveViewOnly = true;
        }

        /// <summary>
        /// Disable export active view only
        /// </summary>
        private void CheckBox_ExportActiveViewOnly_Unchecked(object sender, RoutedEventArgs e)
        {
            if (pdc == null)
            {
                return;
            }

            pdc.IsExportActiveViewOnly = false;
        }

        /// <summary>
        /// Event fired when the Navigate link is fired. This is used by the help link.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            SharedViewsAddInServer.Instance.LaunchHelp(HelpTopicType.CreateSharedView);
        }

        /// <summary>
        /// Keydown event for Escape key. When the user presses Escape, close the window.
        /// </summary>
        private void Create_a_Shared_View__KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Save the options to configuration
        /// </summary>
        /// <param name="pdc"></param>
        private void SavePublishOptions(PublishDialogConfiguration pdc)
        {
            // Writes only the settings that changed; any failure to save is swallowed so
            // publishing still goes ahead.
            if (pdc == null)
            {
                return;
            }

            try
            {
                pdc.CurrentConfiguration.Save(ConfigurationSaveMode.Modified);
            }
            catch (Exception)
            {
                // If it could not be saved, keep going.
            }
        }

        /// <summary>
        /// A new random GUID in its default hyphenated text form.
        /// </summary>
        private string GetGuidString()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Must run before GetSessionDirectory is used, because the session folder name is taken
        /// from sessionId.
        /// </summary>
        private void CreateSessionId()
        {
            sessionId = GetGuidString();
        }

        private string GetSessionId()
        {
            return sessionId;
        }

        /// <summary>
        /// The session folder is the user's temp folder combined with the session GUID; a null
        /// session id gives the temp folder itself.
        /// </summary>
        private string GetSessionDirectory()
        {
            return Path.Combine(Path.GetTempPath(), GetSessionId());
        }

        /// <summary>
        /// Start to do publish
        /// </summary>
        private async void Create_a_Shared_View_ShareButton__Click(object sender, RoutedEventArgs e)
        {
            // async void is needed for a click handler; the try/catch keeps exceptions from
            // escaping onto the dispatcher, and an AggregateException is unwrapped to its first
            // inner exception before it is shown.
            try
            {
                //start to do publishing
                await Publish();
            }
            catch (AggregateException error)
            {
                SharedViewsAddInServer.Instance.ShowErrorMessage(error.InnerException);
            }
            catch (Exception error)
            {
                SharedViewsAddInServer.Instance.ShowErrorMessage(error);
            }
            finally
            {
                m_ekc.Dispose();
            }
        }

        /// <summary>Temporarily sets Inventor to not show this. Will set back when done.</summary>
        private void _MakeSureShow3DIndicatorIs(bool show3DIndicator)
        {
            // Does nothing when the add-in server or the application object is missing.
            if (SharedViewsAddInServer.Instance != null)
            {
                var inventorApp = SharedViewsAddInServer.Instance.InventorApplication;
                if (inventorApp != null)
                {
                    // Writes the option again until reading it back matches the requested value,
                    // so the caller can rely on the indicator state before it captures the view.
                    while (inventorApp.GeneralOptions.Show3DIndicator != show3DIndicator)
                    {
                        inventorApp.GeneralOptions.Show3DIndicator = show3DIndicator;
                    }
                }
            }
        }

        /// Used for ui_data.json assets thumbnail.
        private string _GetBitmapImageFileName(bool isDrawing)
        {
            // Renders a 120 by 120 pixel PNG of the active view into the temp folder and returns
            // its path, which Publish stores as the session thumbnail.
            NameValueMap saveAsBitmapOptions = SharedViewsAddInServer.Instance.InventorApplication.TransientObjects.CreateNameValueMap();
            // GetTempPath already ends with a separator, so the path contains a doubled separator
            // before the GUID file name.
            string imageFileName = Path.GetTempPath() + @"\" + System.Guid.NewGuid().ToString() + "." + Extension.png;
            // Only non-drawing views get a transparent background.
            if (!isDrawing)
            {
                saveAsBitmapOptions.set_Value("TransparentBackground", true);
            }
            saveAsBitmapOptions.set_Value("HideAnnotations", m_HideAnnotations);
            // The original setting is captured first so the indicator can be restored after the
            // bitmap is saved.
            bool origShow3DIndicator = SharedViewsAddInServer.Instance.InventorApplication.GeneralOptions.Show3DIndicator;
            _MakeSureShow3DIndicatorIs(false); // Temporarily sets Inventor to not show this. Will set back when done.

            SharedViewsAddInServer.Instance.InventorApplication.ActiveView.SaveAsBitmapWithOptions(imageFileName, 120, 120, saveAsBitmapOptions);
            _MakeSureShow3DIndicatorIs(origShow3DIndicator);

            return imageFileName;
        }

        /// <summary>
        /// Options are saved and the flags are read on the UI thread, and only then does the
        /// translation run on a background task. The result then leads to one of three endings: a
        /// size-limit error shown in the status dialog, an upload started, or the failure panel.
        /// </summary>
        internal async Task Publish()
        {
            try
            {
                // Save publish option settings
                SavePublishOptions(pdc);

                // Get publish option
                m_ExportFileProperties = !CheckBox_HidePartProperties.IsChecked.Value;
                // The dialog asks to hide part properties while the translator option exports
                // them, so m_ExportFileProperties is the inverse of that check box; the other
                // three flags copy their check boxes directly.
                m_ObfuscateLabels = CheckBox_HideComponentNames.IsChecked.Value;
                m_HideAnnotations = CheckBox_HideAnnotations.IsChecked.Value;
                m_ExportActiveViewOnly = CheckBox_ExportActiveViewOnly.IsChecked.Value;

                //Set the save path
                string sharedViewName = Shared_View_Name_Input_Box.Text;
                bool result = false;
                // For a drawing the display name takes the active document's extension, so "Plan"
                // with an .idw document becomes "Plan.idw", while the file written is a GUID-named
                // .dwg in the session folder.
                if (_isDrawing)
                {
                    SharedFileDisplayName = sharedViewName + Path.GetExtension(InventorApiHelper.GetActiveDocumentFullFileName());
                    OutputFilePath = Path.Combine(GetSessionDirectory(), System.Guid.NewGuid().ToString() + "." + Extension.dwg);
                    result = await AsyncTranslateDrawing();
                }
                else
                {
                    // Non-drawings use the collaboration extension for both the display name and
                    // the GUID-named output file.
                    SharedFileDisplayName = sharedViewName + "." + Extension.collaboration;
                    OutputFilePath = Path.Combine(GetSessionDirectory(), System.Guid.NewGuid().ToString() + "." + Extension.collaboration);
                    result = await AsyncTranslate();
                }

                // If Escape ended the operation, the window closes without uploading or showing
                // the failure panel, whatever the translation result.
                if (m_ekc.IsTerminatedByEscapeKey())
                {
                    Close();
                    return;
                }

                // The session is registered with the manager under its own Id and attached to the
                // status dialog before any branch shows that dialog.
                if (result)
                {
                    var session = new SVxUploadingSession { DisplayName = SharedFileDisplayName };
                    SVxUploadingSessionManager.Instance.Add(session.Id, session);
                    m_uploadStatusDialog.UploadSession = session;

                    var sizeInfo = new FileInfo(OutputFilePath);
                    // The limit is 2^30 = 1,073,741,824 bytes; the comparison is strict, so a file
                    // of exactly that size still uploads.
                    double gb = Math.Pow(2, 30);
                    if (sizeInfo.Length > gb)
                    {
                        // An oversize file is not uploaded: the status dialog opens carrying the
                        // error code, and this window stays visible.
                        session.ErrorCode = ErrorCode.UploadSizeExceedsLimit;
                        WpfUtilities.SetOwnerWindow(m_uploadStatusDialog, new IntPtr(SharedViewsAddInServer.Instance.InventorApplication.MainFrameHWND));
                        m_uploadStatusDialog.Show();
                    }
                    else
                    {
                        // This window is hidden and detached from its owner, and the status dialog
                        // is parented to Inventor's main frame so it stays with the application.
                        HideWindow();
                        WpfUtilities.SetOwnerWindow(m_uploadStatusDialog, new IntPtr(SharedViewsAddInServer.Instance.InventorApplication.MainFrameHWND));
                        m_uploadStatusDialog.Show();
                        // The thumbnail is captured after the status dialog is shown and before
                        // the upload is queued, because the session carries it.
                        session.ThumbnailFile = _GetBitmapImageFileName(_isDrawing);

                        // Start to upload files
                        enqueueUpload(session);
                    }
                }
                else
                {
                    // A failed translation replaces the progress text and share buttons with the
                    // report-or-back panel; the Back button handler reverses this.
                    Processing_Press_ESC_To_Cancel.Visibility = Visibility.Collapsed;
                    Main_Share_Buttons.Visibility = Visibility.Collapsed;
                    Report_To_Autodesk_Or_Back.Visibility = Visibility.Visible;
                    Report_To_Autodesk_Or_Back_Buttons.Visibility = Visibility.Visible;
                }

                // Wait out the remaining time of the escape key checker
                if (m_ekc.HasRemainingTime())
                {
                    // Delays completion by whatever time the checker still reports as remaining.
                    await Task.Delay(m_ekc.GetRemainingTime());
                }
            }
            catch (AggregateException error)
            {
                SharedViewsAddInServer.Instance.ShowErrorMessage(error.InnerException);
            }
            catch (Exception error)
            {
                SharedViewsAddInServer.Instance.ShowErrorMessage(error);
            }
            finally
            {
                m_ekc.Dispose();
            }
        }

        /// <summary>
        /// For the notification
        /// </summary>
        public void CloseWindow()
        {
            //close SendingUploadingStatus Window
            m_uploadStatusDialog.Close();

            // close current window
            Close();
        }

        /// <summary>
        /// Hide CreateSharedViewWindow
        /// </summary>
        private void HideWindow()
        {
            // After hiding, the owner is cleared by passing IntPtr.Zero.
            Hide(); //hide this window
            WpfUtilities.SetOwnerWindow(this, IntPtr.Zero);
        }

        /// <summary>
        /// Doing the Translator AddIn translation in the background
        /// </summary>
        private Task<bool> AsyncTranslate()
        {
            // Runs the translation on a thread-pool thread so the dialog stays responsive while
            // Publish awaits it.
            return Task.Run(() =>
            {
                return TranslateNonDrawing();
            });
        }

        /// <summary>
        /// Thread-pool counterpart for drawings, awaited by Publish the same way.
        /// </summary>
        private Task<bool> AsyncTranslateDrawing()
        {
            return Task.Run(() =>
            {
                return TranslateDrawing();
            });
        }

        private bool TranslateNonDrawing()
        {
            // The caller's SilentOperation value is saved here and restored in the finally block,
            // so dialogs are suppressed only while translating, even when an error occurs.
            bool isSilentOperation = SharedViewsAddInServer.Instance.InventorApplication.SilentOperation;

            try
            {
                // Check if the SVF translator is available.
                if (SVFTrans == null)
                {
                    // The translator add-in is looked up by class id once and cached in SVFTrans
                    // for later publishes from the same window.
                    SVFTrans = (TranslatorAddIn)SharedViewsAddInServer.Instance.InventorApplication.ApplicationAddIns
                        .get_ItemById("{C200B99B-B7DD-4114-A5E9-6557AB5ED8EC}");
                }

                // Get the necessary values for upload.
                var hostObject = SharedViewsWebView.Instance.GetHostObject();
                // With no host object or no OAuth2 token the method returns false, and Publish
                // shows the failure panel.
                if (hostObject == null)
                {
                    return false;
                }
                string oAuth2Token = hostObject.GetOAuth2Token();
                if (oAuth2Token == null)
                {
                    // User is not logged in.
                    return false;
                }

                // Suppress displaying dialogs.
                SharedViewsAddInServer.Instance.InventorApplication.SilentOperation = true;

                // The translator writes into the session folder, which is also the parent of
                // OutputFilePath.
                string svfFileOutputDir = GetSessionDirectory();

                // Setup the translation context
                TranslationContext oContext = SharedViewsAddInServer.Instance.InventorApplication.TransientObjects.CreateTranslationContext();
                // File-browse I/O with a DataMedium gives the translator a local file target; the
                // file is uploaded separately afterwards.
                oContext.Type = IOMechanismEnum.kFileBrowseIOMechanism;

                // Setup the options
                NameValueMap oOptions = SharedViewsAddInServer.Instance.InventorApplication.TransientObjects.CreateNameValueMap();

                // Specifies to use the new High Performance API.
                oOptions.set_Value("EnableExpressTranslation", true);

                // Enable the publish options
                oOptions.set_Value("ExportFileProperties", m_ExportFileProperties);
                oOptions.set_Value("ObfuscateLabels", m_ObfuscateLabels);
                oOptions.set_Value("HideAnnotations", m_HideAnnotations);
                oOptions.set_Value("ExportActiveViewOnly", m_ExportActiveViewOnly);

                // The values for these 3 keys are required by the add-in. They are used to be passed to the client application.
                oOptions.set_Value("SVFFileOutputDir", svfFileOutputDir);
                oOptions.set_Value("SessionId", GetSessionId());
                oOptions.set_Value("GenerateThumbnail", true);

                // Set the Region, Environment, CredentialType and OAuth2Token values.
                oOptions.set_Value("Region", hostObject.GetRegion());
                oOptions.set_Value("Environment", hostObject.GetServerTypeString());
                oOptions.set_Value("CredentialType", (int)CredentialTypeEnum.kOAuth2);
                oOptions.set_Value("OAuth2Token", oAuth2Token ?? "");

                // Cant save directly to the store, need to save locally, then send
                DataMedium oDataMedium = SharedViewsAddInServer.Instance.InventorApplication.TransientObjects.CreateDataMedium();
                // The translator writes to OutputFilePath, which the final existence check looks
                // for.
                oDataMedium.FileName = OutputFilePath;
               
                // First check if the translator has 'SaveCopyAs' options, if not then this translator doesn't support translation
                if (SVFTrans.get_HasSaveCopyAsOptions(doc, oContext, oOptions))
                {
                    Directory.CreateDirectory(GetSessionDirectory());
                    SVFTrans.SaveCopyAs(doc, oContext, oOptions, oDataMedium);
                }

                // Success means only that the expected output file now exists.
                return File.Exists(OutputFilePath);
            }
            catch
            {
                // Any exception, including a failed add-in cast or lookup, becomes a false result.
                return false;
            }
            finally
            {
                SharedViewsAddInServer.Instance.InventorApplication.SilentOperation = isSilentOperation;
            }
        }

        /// <summary>
        /// The same save, silence and restore pattern as the non-drawing path, but writing a DWG
        /// through the drawing document itself; if the document is not a DrawingDocument no save
        /// happens and the result depends only on whether the file already exists.
        /// </summary>
        private bool TranslateDrawing()
        {
            bool isSilentOperation = SharedViewsAddInServer.Instance.InventorApplication.SilentOperation;
            bool result = false;
            try
            {
                // The query suffix goes only on the path passed to the save call; the existence
                // check below uses the bare OutputFilePath.
                DrawingDocument drawDoc = doc as DrawingDocument;
                if (drawDoc != null)
                {
                    // The clientname=cloudtranslation parameter indicates
                    // that the save is coming from the client cloud translation service.
                    String outDwgPath = OutputFilePath + "?clientname=cloudtranslation";

                    // The session folder must exist before the DWG can be written into it.
                    Directory.CreateDirectory(GetSessionDirectory());

                    // Suppress displaying dialogs
                    SharedViewsAddInServer.Instance.InventorApplication.SilentOperation = true;

                    // saveInventorFormat is true, so avoid saving copy
                    drawDoc.SaveAsInventorDWG(outDwgPath, true);
                }

                // As with the other translator, success is judged only by the file existing at the
                // expected path.
                result = File.Exists(OutputFilePath);

                return result;
            }
            catch
            {
                // An exception before the existence check leaves result false.
                return result;
            }
            finally
            {
                SharedViewsAddInServer.Instance.InventorApplication.SilentOperation = isSilentOperation;
            }
        }

        public void CancelUploading()
        {
            // Cancels the session that Publish attached to the status dialog.
            SharedViewsWebView.Instance.CancelUpload(m_uploadStatusDialog.UploadSession);
        }

        private bool enqueueUpload(SVxUploadingSession session)
        {
            // Hands the session and the translated file path to the web view, which starts the
            // upload; the returned flag is ignored by Publish.
            return SharedViewsWebView.Instance.StartUpload(session, OutputFilePath);
        }

        private void Create_a_Shared_View_WindowTitleBar__MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the window by its custom title bar.
            DragMove();
        }

        /// <summary>
        /// Go back to create share options
        /// </summary>
        private void Create_a_Shared_View_BackButton__Click(object sender, RoutedEventArgs e)
        {
            // Reverses the failure-panel swap done in Publish so the user can change options and
            // share again.
            Report_To_Autodesk_Or_Back.Visibility = Visibility.Collapsed;
            Report_To_Autodesk_Or_Back_Buttons.Visibility = Visibility.Collapsed;
            Main_Share_Buttons.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Report the errors
        /// </summary>
        private void Create_a_Shared_View_ReportToAutodeskButton__Click(object sender, RoutedEventArgs e)
        {
            // Opens the help forum in the browser through the web view's host object, then closes
            // the dialog.
            var msg = "https://forums.example/t5/inventor-forum/bd-p/78";

            SharedViewsWebView.Instance.GetHostObject().LaunchBrowser(msg, true);

            this.Close();
        }

        private void setTextError(TextBox textBox, String errorMessage)
        {
            // The error is shown only when Text has a binding; an unbound box is left unchanged.
            BindingExpression bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
            {
                // A validation error is built by hand and marked on the binding so the box shows
                // its error style, while the message text appears through the TextBoxProperties
                // attached property.
                ValidationError validationError = new ValidationError(new ExceptionValidationRule(), bindingExpression);
                validationError.ErrorContent = "Error";
                Validation.MarkInvalid(bindingExpression, validationError);

                TextBoxProperties.SetMessageText(textBox, errorMessage);
            }
        }

        private void clearTextError(TextBox textBox)
        {
            // Clears the validation error and the message set by setTextError.
            BindingExpression bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
            {
                Validation.ClearInvalid(bindingExpression);

                TextBoxProperties.SetMessageText(textBox, String.Empty);
            }
        }

        private void Shared_View_Name_Input_Box__TextChanged(object sender, TextChangedEventArgs e)
        {
            // Checks run in order, so only the first failure is reported: a name with any of \ / :
            // * ? " < > | is rejected, for example "Bracket:v2".
            if (Shared_View_Name_Input_Box.Text.IndexOfAny("\\/:*?\"<>|".ToCharArray()) != -1)
            {
                setTextError(Shared_View_Name_Input_Box, Properties.Resources.Resource_SharedViewNameErrorMessage_InvalidChar_Text);
                Share_Button.IsEnabled = false;
            }
            else if (Shared_View_Name_Input_Box.Text.Length > 255)
            {
                // Names longer than 255 characters are rejected; exactly 255 is allowed.
                setTextError(Shared_View_Name_Input_Box, Properties.Resources.Resource_SharedViewNameErrorMessage_TooLong_Text);
                Share_Button.IsEnabled = false;
            }
            else if (Shared_View_Name_Input_Box.Text.Length == 0)
            {
                // An empty name is rejected, so the share button stays disabled until at least one
                // valid character is typed.
                setTextError(Shared_View_Name_Input_Box, Properties.Resources.Resource_SharedViewNameErrorMessage_TooShort_Text);
                Share_Button.IsEnabled = false;
            }
            else
            {
                // Only a name that passes all three checks clears the error and enables sharing.
                clearTextError(Shared_View_Name_Input_Box);
                Share_Button.IsEnabled = true;
            }
        }

        private void Create_a_Shared_View__Loaded(object sender, RoutedEventArgs e)
        {
            // Records a usage waypoint when the dialog opens, then focuses the name box with its
            // default text selected, so typing replaces it.
            CIPUtil.CreateWaypoint(CIPUtil.CIPWaypointName.WSVDialogOpened);

            Shared_View_Name_Input_Box.Focus();
            Shared_View_Name_Input_Box.SelectAll();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Pairs with the registration in Window_Initialized, so the add-in server stops
            // tracking this window once it closes.
            SharedViewsAddInServer.Instance.UnregisterShareViewWindow(this);
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
            // Registers the window with the add-in server once it is initialized.
            SharedViewsAddInServer.Instance.RegisterShareViewWindow(this);
        }
    }
}
