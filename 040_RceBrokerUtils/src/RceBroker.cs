/*
 * Builds ordered lists of BrokerProcess steps for each request (open, list views, count elements,
 * render an image, translate, create or update files, read versions, close, shut down) and hands
 * each list to a new BackgroundBroker, which runs the steps in the background. Blocking callers
 * then wait on that worker for the BrokerResult, while non-blocking callers usually get null at
 * once. Almost every list starts with a BrokerInitProcess; Shutdown is the exception, and it does
 * nothing until BrokerInitializationInfo reports being initialized. Element counts and images are
 * first looked up in CachingFolder, so only missing pieces are requested. Static state shared
 * across calls includes the single progress bar window, the cancel and visibility flags it reads
 * and writes, and a per-major-version cache of TranslationInfo.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace RceBrokerUtils
{
    public static class RceBroker
    {
        #region Lists Broker and Count

        /// <summary>
        /// A BrokerProcess list that is itself the job for GetImageAndCount. It always queues init
        /// and category exclusion. It adds a count step only when CachingFolder holds no count for
        /// the key, and an image step only when the cached JPEG file is missing.
        /// </summary>
        private class ListBrokersImageCount : List<BrokerProcess>, IDisposable
        {
            /// <summary>
            /// Set by each constructor call, so it always refers to the most recently built list.
            /// </summary>
            public static ListBrokersImageCount Instance { get; set; }

            /// <summary>
            /// Stays null when a count was already cached at construction, because only a cache
            /// miss adds the count step.
            /// </summary>
            private readonly BrokerElementsCountProcess _brokerElementsCountProcess;

            private readonly string _fileName;
            private readonly long _viewId;
            private readonly List<long> _excludedCats;
           

            public ListBrokersImageCount(string fileName, long viewId, List<long> excludedCats)
            {
                Instance = this;
                _fileName = fileName;
                _viewId = viewId;
                _excludedCats = excludedCats;
                Add(new BrokerInitProcess());
                Add(new BrokerExcludeCategoryProcess(fileName, viewId, excludedCats));

                // A negative value means nothing is cached for this file, view and excluded
                // category set.
                var elementsCount = CachingFolder.GetElementsCount(_fileName, _viewId, _excludedCats);
                if(elementsCount < 0)
                {
                    Add(_brokerElementsCountProcess = new BrokerElementsCountProcess(fileName , viewId, excludedCats));
                }

                // The cache path itself is passed to the image step as its output name, so the
                // produced image lands where JpgFile and IsAllCached look for it.
                var jpegFile = CachingFolder.GetJpegFileName(_fileName, _viewId, _excludedCats);
                if (!File.Exists(jpegFile))
                {
                    Add(new BrokerImageProcess(fileName, jpegFile, viewId));
                }
            }

            /// <summary>
            /// Prefers the cached value. Otherwise it reads the count step's result and writes it
            /// to the cache once it is non-negative, so later reads and IsAllCached find it. A
            /// negative return means no count is known yet.
            /// </summary>
            public int ElementsCount
            {
                get
                {
                    var elementsCount = CachingFolder.GetElementsCount(_fileName, _viewId, _excludedCats);
                    if(elementsCount >= 0) 
                    {
                        return elementsCount;
                    }
                    // at this point, BrokerCountIds may or may not have completed
                    elementsCount = _brokerElementsCountProcess.ElementsCount;
                    if (elementsCount >= 0)
                    {
                        // note that even if elementsCount == 0, we cache the value
                        CachingFolder.SetElementsCount(_fileName, _viewId, _excludedCats, elementsCount);
                    }
                    return elementsCount;
                }
            }

            public string JpgFile
            {
                get
                {
                    return CachingFolder.GetJpegFileName(_fileName, _viewId, _excludedCats);
                }
            }

            /// <summary>
            /// Fills both out values in every case, but reports true only when the count is
            /// non-negative and the image file exists. For example, a count of -1 with an existing
            /// file still gives false.
            /// </summary>
            public static bool IsAllCached(string fileName, long viewId, List<long> excludedCats, out string imageFile, out int elementsCount)
            {
                elementsCount= CachingFolder.GetElementsCount(fileName, viewId, excludedCats);
                imageFile = CachingFolder.GetJpegFileName(fileName, viewId, excludedCats);
                return elementsCount >= 0 && File.Exists(imageFile);
            }

            #region IDisposable

            /// <summary>
            /// Only the count step is disposed here; the other steps in the list are not touched.
            /// </summary>
            public void Dispose()
            {
                _brokerElementsCountProcess?.Dispose();
            }

            #endregion
        }
        #endregion

        #region Setup

        /// <summary>
        /// Stores the settings in BrokerInitializationInfo and always returns true.
        /// </summary>
        public static bool Init(
            string rceBroker, string rceHost, string rcePath, int locale)
        {
            BrokerInitializationInfo.Init(rceBroker, rceHost, rcePath, locale);
            return true;
        }

        public static void UnlockExecutable()
        {
            BrokerInitializationInfo.UnlockExecutable();
        }

        #endregion

        public static string RcePath
        {
            get
            {
                return BrokerInitializationInfo.RcePath;
            }
        }

        public static int InventorLocale 
        {
            get
            {
                return BrokerInitializationInfo.InventorLocale; 
            }
            set
            {
                BrokerInitializationInfo.InventorLocale = value;
            }
        }

        /// <summary>
        /// Sets BrokerInitializationInfo.Locale, which is a separate value from InventorLocale.
        /// </summary>
        public static void SetRceLocale(int locale)
        {
            BrokerInitializationInfo.Locale = locale;
        }

        #region Misc Public RceBroker

        /// <summary>
        /// Looks up processes named like the host executable, then keeps only those whose main
        /// module path equals the full host path, ignoring case. Any exception, such as one thrown
        /// while reading MainModule of another process, ends the search and returns whatever was
        /// collected so far, possibly nothing.
        /// </summary>
        public static Process[] HostProcesses
        {
            get
            {
                var tmp = new List<Process>();
                try
                {
                    var rceHost = Path.GetFullPath(BrokerInitializationInfo.HostExe);
                    var rceHostName = Path.GetFileNameWithoutExtension(rceHost);
                    var hosts = Process.GetProcessesByName(rceHostName);
                    foreach (var host in hosts)
                    {
                        // matching process file name should suffice, but don't want to risk edge cases
                        if (    host.MainModule != null 
                            &&  string.Equals(host.MainModule.FileName, rceHost, StringComparison.OrdinalIgnoreCase))
                        {
                            tmp.Add(host);
                        }
                    }
                }
                catch
                {
                    //swallow exception
                }
                return tmp.ToArray();
            }
        }

        /// <summary>
        /// Gives the number of matching host processes, or 0 when there are none or an error
        /// occurs.
        /// </summary>
        public static int GetRceHostCounts()
        {
            try 
            {
                return HostProcesses.Length;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Works on the static BackgroundBroker.Instance. A null Result is taken to mean the job is
        /// still running; in that case it requests cancellation and then blocks until the worker
        /// finishes.
        /// </summary>
        public static void AbortActiveJob()
        {
            if (BackgroundBroker.Instance == null)
            {
                return;
            }
            // Abort only if the job is still running
            if (BackgroundBroker.Instance.Result == null)
            {
                BackgroundBroker.Instance.CancelAsync();
                BackgroundBroker.Instance.Wait();
            }
        }

        /// <summary>
        /// Blocks until the current worker finishes, and does nothing when there is no worker.
        /// </summary>
        public static void WaitBrokersToComplete()
        {
            BackgroundBroker.Instance?.Wait();
        }

        #endregion

        #region Processes Sequencing helpers

        /// <summary>
        /// The order is init, open, then info. The info step receives the same open step object
        /// that precedes it in the list.
        /// </summary>
        private static IEnumerable<BrokerProcess> OpenSequence(string fileName)
        {
            var openProcess = new BrokerOpenProcess(fileName);
            return new List<BrokerProcess>
                { new BrokerInitProcess(),
                  openProcess,
                  new BrokerInfoProcess(fileName, openProcess)
                };
        }

        #endregion

        #region Process Requests

        /// <summary>
        /// Runs the open sequence, optionally creates an everything view, and then lists the views.
        /// When not blocking it returns null, and the result is held only by the worker.
        /// </summary>
        public static BrokerResult Get3DViews(string fileName, bool createEverythingView, bool blocking)
        {
            var processes = new List<BrokerProcess>(OpenSequence(fileName));

            if (createEverythingView)
            {
                processes.Add(new BrokerCreateEverythingView(fileName));
            }

            processes.Add(new BrokerViewsProcess(fileName));
            
            var bgWorker = new BackgroundBroker(processes);
            bgWorker.RunWorkerAsync();
            return blocking ? bgWorker.Wait() : null;
        }

        /// <summary>
        /// Category exclusion is queued before the image step, in the same order that
        /// ListBrokersImageCount uses.
        /// </summary>
        public static BrokerResult CreateImage(string fileName, string jpgName, long viewId, List<long> excludedCats, bool blocking )
        {
            var processes = new List<BrokerProcess>
                { new BrokerInitProcess(),
                  new BrokerExcludeCategoryProcess(fileName, viewId, excludedCats),
                  new BrokerImageProcess(fileName, jpgName, viewId)
                };
            BackgroundBroker bgWorker = new BackgroundBroker(processes);
            bgWorker.RunWorkerAsync();
           return  blocking ? bgWorker.Wait() : null;
        }
        /// <summary>
        /// The file is opened before the IFC step; no init-open-info sequence is used here.
        /// </summary>
        public static BrokerResult CreateIFC(string rvtFileName, string ifcFormat, bool blocking)
        {
            var processes = new List<BrokerProcess>
                { new BrokerInitProcess(),
                  new BrokerOpenProcess(rvtFileName),
                  new BrokerCreateIFCProcess(rvtFileName, ifcFormat)
                };
            var bgWorker = new BackgroundBroker(processes);
            bgWorker.RunWorkerAsync();
            return blocking ? bgWorker.Wait() : null;
        }
        
        /// <summary>
        /// Returns the count step's ElementsCount right away. When not blocking, the step may not
        /// have run yet, so the value may not be final. ListBrokersImageCount.ElementsCount treats
        /// a negative count as not known.
        /// </summary>
        public static int GetElementsCount(string fileName, long viewId, List<long> excludedCats, bool blocking)
        {
            var elementsCount = new BrokerElementsCountProcess(fileName, viewId, excludedCats);
            var processes = new List<BrokerProcess>
                { new BrokerInitProcess(),
                  new BrokerExcludeCategoryProcess(fileName,viewId, excludedCats),
                  elementsCount
                };
            BackgroundBroker bgWorker = new BackgroundBroker(processes);
            bgWorker.RunWorkerAsync();
            if (blocking) // we block only if the user is waiting for something,
            {               // else we cancel the process when we start creating the jpeg
                bgWorker.Wait();
            }
            return elementsCount.ElementsCount;
        }

        // returns immediately
        public static string CalculateJpgFileName(string fileName, long viewId, List<long> excludedCats)
        {
            // Only computes the cache path; the file may not exist yet.
            return CachingFolder.GetJpegFileName(fileName, viewId, excludedCats);
        }

        /// <summary>
        /// The caller has 2 data elements: the image and the element count. In a perfect world
        /// these 2 data elements would be obtained in one call. But the business logic is such that
        /// we make a separate RCEBroker call to find out if we have both elements at once, then
        /// if they are not both available we call a RCEBroker method that gets them and caches with
        /// asynchronous syncs to the caller which  triggers them. So the reason for this method is to 
        /// determine if both pieces of data are available simultaneously - out of the gate.
        /// Assuming that both data elements are available, those values are returned.
        /// </summary>
        public static bool ImageAndCountAreAvailable(string fileName, long viewId, List<long> excludedCats, out string imageFile, out int elementsCount)
        {
            // Only checks the cache and starts no background work.
            return ListBrokersImageCount.IsAllCached(fileName, viewId, excludedCats, out imageFile, out elementsCount);
        }

        // returns immediately
        public static void GetImageAndCount(string fileName, long viewId, List<long> excludedCats, out string imageFile, out int elementsCount)
        {
            // The out values are always these placeholders. The background job only fills in what
            // the cache lacks, and this method does not wait for it.
            imageFile = String.Empty;
            elementsCount = -1;
            // Constructing the list also replaces ListBrokersImageCount.Instance with it.
            var requests = new ListBrokersImageCount(fileName, viewId, excludedCats);
            BackgroundBroker bgWorker = new BackgroundBroker(requests);
            bgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Uses a count step with an empty exclusion list and no exclusion step, so nothing is
        /// excluded. Returns the step's Categories, which may not be filled yet when not blocking.
        /// </summary>
        public static List<IdWithName> GetCategories(string fileName, long viewId, bool blocking)
        {
            var elementsCount = new BrokerElementsCountProcess(fileName, viewId, new List<long>());
            var processes = new List<BrokerProcess>
                { new BrokerInitProcess(),
                  elementsCount
                };
            var bgWorker = new BackgroundBroker(processes);
            bgWorker.RunWorkerAsync();
            if(blocking)
            {
                bgWorker.Wait();
            }
            return elementsCount.Categories;
        }

        public static RevitPositioningInfo GetRevitLocationInfo(string fileName, bool blocking)
        {
            // The temp folder and the XML file inside it are deleted when this using block ends,
            // so the file must be read before returning.
            using (var location = new TempFolder(true))
            {
                string file = Path.Combine(location.Location, "Location.xml");
                // Only .rvt files (any case) get an open step before the location step and a close
                // step after it; other extensions skip both.
                bool closeRevit = String.Equals(Path.GetExtension(fileName), ".rvt", StringComparison.OrdinalIgnoreCase);
                var processes = new List<BrokerProcess> { new BrokerInitProcess() };
                if (closeRevit)
                {
                    processes.Add(new BrokerOpenProcess(fileName));
                }
                processes.Add(new BrokerRevitLocationProcess(fileName, file));
                if (closeRevit)
                {
                    processes.Add(new BrokerCloseProcess(fileName));
                }
                BackgroundBroker bgWorker = new BackgroundBroker(processes);
                bgWorker.RunWorkerAsync();
                if (blocking)
                {
                    bgWorker.Wait();
                }
                // When the file is absent, for example when not blocking and the job has not
                // written it yet, an empty RevitPositioningInfo with null points is returned.
                return File.Exists(file) ? XmlStringSerializer.FromXmlString<RevitPositioningInfo>(File.ReadAllText(file)) : new RevitPositioningInfo();
            }
        }

        #endregion Process Requests

        /// <summary>
        /// Runs only init and exclusion. When not blocking it returns null.
        /// </summary>
        public static BrokerResult ExcludeCategoriesFromView(string fileName, long viewId,
            List<long> excludedCategories, bool blocking)
        {
            var processes = new List<BrokerProcess>
                { new BrokerInitProcess(),
                  new BrokerExcludeCategoryProcess(fileName, viewId, excludedCategories),
                };
            BackgroundBroker bgWorker = new BackgroundBroker(processes);
            bgWorker.RunWorkerAsync();
            return blocking ? bgWorker.Wait() : null;
        }

        #region Revit-Inventor Translations

        #region Helpers 

        /// <summary>
        /// Evaluated once on first use; later changes to Application.Current are not seen.
        /// </summary>
        private static readonly Lazy<bool> _lazyHasApp = new Lazy<bool>(() => Application.Current != null);
        // Check to see if we are executed in the context of an app where the ProgressBar would be useful
        public static bool IsInApplication => _lazyHasApp.Value;
        private static RceBrokerProgressBar _progressBar;
        /// <summary>
        /// Creates the window with an empty label on first access. CloseProgressBar clears the
        /// field, so the next access builds a new window.
        /// </summary>
        public static RceBrokerProgressBar RCEProgressBar => _progressBar ?? (_progressBar = new RceBrokerProgressBar(""));

        public static bool ProgressBarExists =>  _progressBar != null;

        /// <summary>
        /// Converts the window's Left and Top from 96-per-inch units to screen pixels using the
        /// DPI. For example, at 144 DPI a Left of 100 becomes 150. Returns false with 0,0 when no
        /// bar exists.
        /// </summary>
        public static bool GetProgressScreenCoordinates(out int x, out int y)
        {
            var screenPosObtained = false;
            
            x = 0;
            y = 0;
            if (ProgressBarExists)
            {
                using (var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                {
                    x = (int)((graphics.DpiX / 96f) * _progressBar.Left);
                    y = (int)((graphics.DpiX / 96f) * _progressBar.Top);
                }
                screenPosObtained = true;
            }

            return screenPosObtained;
        }
        
        /// <summary>
        /// Set to true by the progress bar when it is cancelled or closed.
        /// </summary>
        public static bool IsCancelled { get; set; }

        public static void CloseProgressBar()
        {
            if (_progressBar != null)
            {
                _progressBar.Close();
                _progressBar = null;
            }
        }

        /// <summary>
        /// Display or hide the progress bar
        /// </summary>
        public static bool ProgressBarVisible { get; set; }

        /// <summary>
        /// When true, closing the window counts as normal completion rather than a cancel (see
        /// Window_Closing). DisplayProgressBar clears it on every call.
        /// </summary>
        public static bool CloseProgressBarForBrokerTaskComplete { get; set; }

        /// <summary>
        /// Does nothing outside an application context. The bar is forced hidden when no
        /// BackgroundBroker exists. On the window's own thread, ShowDialog or Hide is called
        /// directly; from any other thread, the call is queued on the application dispatcher and
        /// this method returns without waiting.
        /// </summary>
        public static void DisplayProgressBar(bool bVisible)
        {
            if (!IsInApplication)
            {
                return;
            }
            if(RCEProgressBar == null)
            {
                return;
            }
            // Locks on the window instance, so concurrent callers change the flag and queue show
            // or hide calls one at a time.
            lock (RCEProgressBar)
            {
                //reset the value to false for next time
                CloseProgressBarForBrokerTaskComplete = false;

                if (BackgroundBroker.Instance == null)
                {
                    bVisible = false;
                }
                // ShowDialog and Hide are dispatched when called from another thread, so that they run on the same thread as Close
                if (bVisible)
                {
                    if (RCEProgressBar.Dispatcher.CheckAccess())
                    {
                        RCEProgressBar?.ShowDialog();
                    }
                    else
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => RCEProgressBar?.ShowDialog()));
                    }
                }
                else
                {
                    if (RCEProgressBar.Dispatcher.CheckAccess())
                    {
                        RCEProgressBar?.Hide();
                    }
                    else
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => RCEProgressBar?.Hide()));
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// The title and label are set through a queued dispatcher call, so they are applied later
        /// on the UI thread rather than before the worker starts. The bar is then shown or hidden
        /// according to ProgressBarVisible. When not blocking, this returns null.
        /// </summary>
        public static BrokerResult TranslateRevitFile(string fileName, string atfFile, long viewId, bool blocking)
        {
            var processes = new List<BrokerProcess> {new BrokerInitProcess(),
                new BrokerTranslateProcess(fileName, atfFile, viewId) };
            if(IsInApplication)
             Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                    //Use string resource here
                    RCEProgressBar.DialogTitle = RceBrokerUtils.Properties.Resources.IDS_TU_PROGRESS_BAR_TITLE_TRANSLATE;
                    RCEProgressBar.WorkLabel = fileName; 
                }));
            // Need to pack up Request inside the Process
            var bgWorker = new BackgroundBroker(processes);

            bgWorker.RunWorkerAsync();

            //Show progress bar only if it is an app context.
            if (IsInApplication)
            {
                DisplayProgressBar(ProgressBarVisible);
            }

            return blocking ? bgWorker.Wait() : null;
        }

        /// <summary>
        /// Same flow as TranslateRevitFile, but with an update step that also takes the snapshot
        /// file.
        /// </summary>
        public static BrokerResult UpdateRevitFile(string fileName, string atfFile, string snapshotFile, long viewId, bool blocking)
        {
            var processes = new List<BrokerProcess> { new BrokerInitProcess(),
                new BrokerUpdateProcess(fileName, atfFile, snapshotFile, viewId) };
            if (IsInApplication)
                Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                    //Use string resource here
                    RCEProgressBar.DialogTitle = RceBrokerUtils.Properties.Resources.IDS_TU_PROGRESS_BAR_TITLE_TRANSLATE;
                    RCEProgressBar.WorkLabel = fileName;
                }));
            // Need to pack up Request inside the Process
            var bgWorker = new BackgroundBroker(processes);

            bgWorker.RunWorkerAsync();

            //Show progress bar only if it is an app context.
            if (IsInApplication)
            {
                DisplayProgressBar(ProgressBarVisible);
            }
            
            return blocking ? bgWorker.Wait() : null;
        }

        #region RVT/RFA Exports

        /// <summary>
        /// When blocking, returns the localized cancel text if the job was cancelled, the patched
        /// error message if it failed, or an empty string on success; a whitespace-only message
        /// also becomes empty. When not blocking, returns null.
        /// </summary>
        public static String CreateRvtFile(
            string rvtFileName,
            string revitTemplate,
            string atfFileName,            
            bool isMetric,
            int rvtStructure,
            string guid,
            bool blocking)
        {
            var processes = new List<BrokerProcess> 
                { new BrokerInitProcess(),
                  new BrokerCreateRvtProcess(rvtFileName, revitTemplate, atfFileName, isMetric, rvtStructure, guid)
                };
            BackgroundBroker bgWorker = new BackgroundBroker(processes);
            bgWorker.RunWorkerAsync();

            if (blocking)
            {
                string returnValue = null;
                var result = bgWorker.Wait();
                if (result.Cancelled)
                {
                    returnValue = RceBrokerUtils.Properties.Resources.IDS_CANCEL;
                }
                else if (result.HasError)
                {
                    returnValue = BrokerResult.PatchError(result.Error.Message);
                }
                return !string.IsNullOrWhiteSpace(returnValue) ? returnValue : string.Empty;
            }

            return null;
        }
                
        /// <summary>
        /// After a blocking wait, the caller's warnings list is cleared and refilled from the
        /// worker's RevitWarnings, but only on success. When not blocking, the list is left
        /// untouched and null is returned.
        /// </summary>
        public static String CreateRfaFile(
           string rfaFileName, 
           string dwgFileName,
           string xmlFileName, 
           bool isMetric,
           bool blocking, 
           List<string> warnings)
        {
            var processes = new List<BrokerProcess> 
                { new BrokerInitProcess(),
                  new BrokerCreateRFAProcess(rfaFileName, dwgFileName, xmlFileName, isMetric)                  
                };
            BackgroundBroker bgWorker = new BackgroundBroker(processes);
            bgWorker.RunWorkerAsync();

            if (blocking)
            {
                string returnValue = null;
                var result = bgWorker.Wait();
                warnings.Clear();
                if (result.Cancelled)
                {
                    returnValue = RceBrokerUtils.Properties.Resources.IDS_CANCEL;
                }
                else if (result.HasError)
                {
                    returnValue = BrokerResult.PatchError(result.Error.Message);
                }
                else
                {
                    warnings.AddRange(bgWorker.RevitWarnings);
                }
                return !string.IsNullOrWhiteSpace(returnValue) ? returnValue : string.Empty;
            }

            return null;
        }

        /// <summary>
        /// Uses the same return rules as CreateRvtFile: cancel text, patched error message, empty
        /// string on success, or null when not blocking.
        /// </summary>
        public static String UpdateRvtFile(
           string rvtFileName, 
           string atfFileName,
           int rvtStructure,
           string guid,
           bool blocking)
        {
            var processes = new List<BrokerProcess> 
                { new BrokerInitProcess(),
                  new BrokerUpdateRvtProcess(rvtFileName, atfFileName, rvtStructure, guid)                  
                };
            BackgroundBroker bgWorker = new BackgroundBroker(processes);
            bgWorker.RunWorkerAsync();
            if (blocking)
            {
                string returnValue = null;
                var result = bgWorker.Wait();
                if (result.Cancelled)
                {
                    returnValue = RceBrokerUtils.Properties.Resources.IDS_CANCEL;
                }
                else if (result.HasError)
                {
                    returnValue = BrokerResult.PatchError(result.Error.Message);
                }
                return !string.IsNullOrWhiteSpace(returnValue) ? returnValue : string.Empty;
            }

            return null;
        }

        #endregion

        #region Revit Versions 

        /// <summary>
        /// Keyed by the major version of the broker executable, so version data is fetched once per
        /// major version for the life of the process.
        /// </summary>
        private static readonly Dictionary<int, TranslationInfo> TranslationInfos = new Dictionary<int, TranslationInfo>();

        /// <summary>
        /// Always blocks. On a cache miss it runs the version step into a temporary XML file, then
        /// parses and caches the result only if that file appeared. Otherwise it returns null and
        /// caches nothing, so the next call tries again.
        /// </summary>
        public static TranslationInfo ExtractRevitVersions()
        {
            int inventorMajor = BrokerProcess.BrokerInfo.MajorVersion(BrokerInitializationInfo.BrokerExe);
            if (TranslationInfos.TryGetValue(inventorMajor, out TranslationInfo translationInfo))
            {
                return translationInfo;
            }
            using (var location = new TempFolder(true))
            {
                string fileName = Path.Combine(location.Location, "version.xml");
                var processes = new List<BrokerProcess> 
                    { new BrokerInitProcess(),
                      new BrokerVersionProcess(fileName)
                    };
                BackgroundBroker bgWorker = new BackgroundBroker(processes);
                bgWorker.RunWorkerAsync();
                bgWorker.Wait();
                if(File.Exists(fileName))
                {
                    translationInfo = XmlStringSerializer.FromXmlString<TranslationInfo>(File.ReadAllText(fileName));
                    TranslationInfos[inventorMajor] = translationInfo;
                }
                return translationInfo;
            }
        }

        /// <summary>
        /// Example: for a.atf it reads a.sss and a.atf.settings and writes a.atf.ti. If the
        /// snapshot or settings file is missing, that field stays null.
        /// </summary>
        public static void CreateTranslationInfo(string atfFile, int inventorMajor, int atfMajor, int asmMajor)
        {
            var translationInfoFileName = atfFile + ".ti";
            var snapshotFileName = Path.ChangeExtension(atfFile, ".sss");
            var modelingSettingsFileName = atfFile + ".settings";
            var translationInfo = new TranslationInfo {
                ClientVersion = inventorMajor,
                ClientAtfVersion = atfMajor,
                ClientAsmVersion = asmMajor, 
                // revit versions are not written by client
                RevitVersion = 0,
                RevitAtfVersion = 0,
                RevitAsmVersion = 0,
                Snapshot = ToBase64String(snapshotFileName),
                ModelingSettings = ToBase64String(modelingSettingsFileName)
            };
            XmlStringSerializer.WriteToFile(translationInfo, translationInfoFileName);
        }

        /// <summary>
        /// Returns null rather than an empty string when the file does not exist.
        /// </summary>
        private static string ToBase64String(string fileName)
        {
            string returnValue = null;
            if(File.Exists(fileName))
            {
                returnValue = Convert.ToBase64String(File.ReadAllBytes(fileName));
            }
            return returnValue;
        }

        #endregion Revit Versions 

        public static BrokerResult CloseRevitFile(string fileName, bool blocking)
        {
            // For a zip-packaged file, no close step is queued. The broker is shut down with a
            // blocking call, and null is returned.
            if(IsRvtZip(fileName))
            {
                // just ignore this request
                // exe will be shutdown in Shutdown()
                Shutdown(true);
                return null;
            }
            var processes = new List<BrokerProcess> 
            { 
                new BrokerInitProcess(),
                new BrokerCloseProcess(fileName)
            };
            BackgroundBroker bgWorker = new BackgroundBroker(processes);
            bgWorker.RunWorkerAsync();
            return blocking ? bgWorker.Wait() : null;
        }

        /// <summary>
        /// True when the file opens as a zip archive and some entry's file name (ignoring its
        /// folder) equals the file's own name, for example model.rvt containing sub/model.rvt. A
        /// file that is missing, unreadable or not a zip gives false.
        /// </summary>
        public static bool IsRvtZip(string rvtFileName)
        { 
            string rvtName = Path.GetFileName(rvtFileName);
            bool isRvtZip = false; 
            try
            {
                using (var archive = System.IO.Compression.ZipFile.OpenRead(rvtFileName))
                {
                    foreach (var entry in archive.Entries)
                    {
                        if (entry.Name == rvtName)
                        {
                            isRvtZip = true;
                            break;
                        }
                    }
                }
            }
            catch
            {
                // swallow
            }
            return isRvtZip;
        } 

        /// <summary>
        /// Queues only the shutdown step, with no init step before it.
        /// </summary>
        public static void Shutdown(bool blocking)
        {
            if (!BrokerInitializationInfo.IsInitialized)
            {
                return;
            }
            var processes = new List<BrokerProcess> 
            {
                new BrokerShutDownProcess()
            };
            BackgroundBroker bgWorker = new BackgroundBroker(processes);
            bgWorker.RunWorkerAsync();
            if(blocking)
            {
                bgWorker.Wait();
            }
        }

        #endregion
    }
}
