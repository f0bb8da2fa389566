using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Net;
using System.Diagnostics;
using System.ComponentModel;

using Autodesk.Internal.Windows;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Inventor.InvAIRLookResources.Util;

using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookContent
{
    /// <summary>
    /// Runs the command search and the knowledge base search on two BackgroundWorkers, paced by a
    /// 100ms timer and two MonitorDelay instances. Results replace the contents of two long-lived
    /// collections, so bindings keep seeing the same instances.
    /// </summary>
    internal class AppFrameSearchManager : IAppFrameSearchManager
    {
        private readonly IGetCurrentQueryText _querySource;
        private readonly ObservableCollection<Autodesk.Internal.Windows.SearchResult> _commandsResults;
        private readonly ObservableCollection<AKNItem> _beehiveResults;
        private string _commandsQuery;
        private string _beehiveQuery;
        private BackgroundWorker _bwCommandSearch;
        private BackgroundWorker _bwAKNSearch;
        private DispatcherTimer _dt;
        private MonitorDelay _commandsMonitor;
        private MonitorDelay _beehiveMonitor;

        public AppFrameSearchManager(IGetCurrentQueryText querySource)
        {
            _querySource = querySource;

            _commandsResults = new ObservableCollection<Autodesk.Internal.Windows.SearchResult>();
            _beehiveResults = new ObservableCollection<AKNItem>();

            // Start as empty strings so the CompareTo calls in dt_Tick always have a non-null left
            // side, and any non-empty query counts as changed.
            _commandsQuery = "";
            _beehiveQuery = "";

            _bwCommandSearch = new BackgroundWorker();
            _bwCommandSearch.DoWork += new DoWorkEventHandler(CommandSearch_DoWork);
            _bwCommandSearch.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CommandSearch_RunWorkerCompleted);

            // This worker gets its handlers from SetAKNHandlers, not here, so they can be detached
            // while disconnected.
            _bwAKNSearch = new BackgroundWorker();

            // Create timer to control when to fire off the search
            // The timer is stopped at different times.  When a search result is displayed in the Application Frame.
            // When no longer used - popup closed
            //
            // Start the timer when the first time a search is requested
            // Start of every LoadItemsSource 
            //
            // 1.  A search is fired off the when the string has not changed for 100ms
            // 2.  After 100ms and the string has changed, a search is fired off
            // 3.  Restart the timer when LoadItemsSource is called
            //
            _dt = new DispatcherTimer(DispatcherPriority.Input);
            // The timer runs on the dispatcher of the creating thread. Ticks and the workers'
            // completion handlers therefore run on the UI thread when the manager is built there.
            _dt.Interval = TimeSpan.FromMilliseconds(100);
            _dt.Tick += new EventHandler(dt_Tick);
                        
            // The two searches are paced independently. The Rebase methods below can replace
            // either pair of values later.
            _commandsMonitor = new MonitorDelay(2, 8);
            _beehiveMonitor = new MonitorDelay(4, 12);

            // The static list keeps a reference to each manager so SetDarkSkyLevels can rewire
            // every one of them.
            _instances.Add(this);

            SetAKNHandlers();
        }

        // Need to turn accessing beehive off in situations where it takes a while and interferes with other potentially import stuff going on.
        private static bool bDarkSkyDisconnected = false;
        private static bool bDarkSkyReadOnly = false;
        private static List<AppFrameSearchManager> _instances = new List<AppFrameSearchManager>();

        /// <summary>
        /// Changes every existing manager at once. Managers created later pick up the flags through
        /// SetAKNHandlers in their constructor.
        /// </summary>
        public static void SetDarkSkyLevels(bool isDisconnected, bool isReadOnly)
        {
            bDarkSkyDisconnected = isDisconnected;
            bDarkSkyReadOnly = isReadOnly;
                       
            foreach(AppFrameSearchManager zz in _instances)
            {
                zz.SetAKNHandlers();
            }
        }

        private void SetAKNHandlers()
        {
            if (_bwAKNSearch != null)
            {
                // Detach first so repeated calls never subscribe the handlers twice. Removing a
                // delegate that was never attached does nothing.
                _bwAKNSearch.DoWork -= new DoWorkEventHandler(AKNSearch_DoWork);
                _bwAKNSearch.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(AKNSearch_RunWorkerCompleted);

                // While disconnected the worker has no DoWork handler. LoadBeehiveItemsSource can
                // still start it, but no query runs and no completion handler fires.
                if (!bDarkSkyDisconnected)
                {
                    _bwAKNSearch.DoWork += new DoWorkEventHandler(AKNSearch_DoWork);
                    _bwAKNSearch.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AKNSearch_RunWorkerCompleted);
                }
            }
        }

        //**************************
        //
        // IAppFrameSeachManager Interface implementation
        //
        //**************************

        // Returns the set of Ribbon Commands found from the search
        //
        public ObservableCollection<Autodesk.Internal.Windows.SearchResult> CommandsResults
        {
            get
            {
                return _commandsResults;
            }
            set
            {
                // An empty assignment keeps the current results. A non-empty one is copied into
                // the existing collection rather than replacing it. A null value throws.
                if (value.Count > 0)
                {
                    _commandsResults.Clear();
                    foreach (Autodesk.Internal.Windows.SearchResult ri in value)
                    {                      
                        _commandsResults.Add(ri);
                    }
                }
            }
        }

        // Returns the set of AKNItem found from the search
        //
        public ObservableCollection<AKNItem> BeehiveResults
        {
            get
            {
                return _beehiveResults;
            }
            set
            {
                // Same rule as CommandsResults: empty input leaves the current results, and null
                // throws.
                if (value.Count > 0)
                {                    
                    _beehiveResults.Clear();
                    foreach (AKNItem ri in value)
                    {
                        _beehiveResults.Add(ri);
                    }
                }
            }
        }

        // Clear the search result and the associated strings
        //
        public void ClearSearchResults()
        {
            _commandsResults.Clear();
            _beehiveResults.Clear();
            _commandsQuery = "";
            _beehiveQuery = "";
        }

        // Stop the search result retrieve timer and the monitors
        //
        public void StopDispatchTimer()
        {
            // Clearing the saved queries here means the next search request treats any text as
            // changed.
            _dt.Stop();
            ClearSearchResults();
            _commandsMonitor.Reset();
            _beehiveMonitor.Reset();
        }

        // Command from the userinterface.  Bind during AddingItem of each individual ApplicationMenu.
        //
        public void CommandSelected(object recordValue)
        {
            SearchResult mResult = recordValue as SearchResult;
           
            if (mResult == null)
            {
                System.Windows.MessageBox.Show("Not yet implemented");
            }
            else
            {
                Autodesk.Windows.ComponentManager.ApplicationMenu.CommandHandler.Execute(mResult);     
            }
                        
            // Once a choice is made, the timer stops and the results and saved queries are
            // cleared.
            StopDispatchTimer();
        }


        //Command from the userinterface.  Bind during AddingItem of each individual ApplicationMenu.
        //
        public void HitSelected(object recordValue)
        {
            AKNItem mAKN = recordValue as AKNItem;

            if (mAKN == null || mAKN.Url == null)
            {
                System.Windows.MessageBox.Show("Not yet implemented");
            }
            else
            {
                // Accumlated search result hit reporting
                ADPUtil.OnAKNSearchHyperlinkClicked(mAKN);

                //  Open the hyperlink
                //
                Process myProcess = new Process();
                // UseShellExecute must be true to open a URL in the default browser. Without it,
                // .NET treats the URL as an executable path and Start fails.
                myProcess.StartInfo.UseShellExecute = true;
                myProcess.StartInfo.FileName = mAKN.Url;
                myProcess.Start();
            }

            StopDispatchTimer();
        }
        private static string EncodeForWikiHelpSearch(string unencoded)
        {
            // For a "simple" unencoded string, the following produces a more human readable
            // URI Ex: "How does ,+- space encode" => "How%20does%20,+-%20space%20encode"
            // Here is what that would look like in the original strategy used to encode these
            // values: "How does ,+- space encode" => "How+does+%2C%2B%2D+space+encode"

            if (string.IsNullOrWhiteSpace(unencoded))
                return string.Empty;
            // UrlEncode turns a space into "+" and a literal "+" into "%2B", so the Replace
            // changes only encoded spaces. For example, "a b+c" becomes "a+b%2Bc" and then
            // "a%20b%2Bc".
            string temporaryEncode = WebUtility.UrlEncode(unencoded);
            return temporaryEncode?.Replace("+", "%20") ?? string.Empty;
        }

        // Command from the userinterface.  Bind during AddingItem of each individual ApplicationMenu.
        //
        public void HitCategory(string category)
        {
            // This clears the saved queries, not the text source, so GetCurrentQueryText below
            // still returns what the user typed.
            StopDispatchTimer();
         
            string query = EncodeForWikiHelpSearch(GetCurrentQueryText());
            string cat = EncodeForWikiHelpSearch(category);

            ContentUtil.RibbonMessageHandler.NavigateToSearchPage(cat, query);
        }

        // Load the scibe CommandSearch and AKNSearch thru backgroundworkers
        //        
        public void LoadItemsSource()
        {
            // Start the dispatch timer
            //
            if ( !_dt.IsEnabled)
            {       
                // Started on the first request. It keeps ticking until StopDispatchTimer.
                _dt.Start();
            }

            // Evaluation and load of the CommandsSearch
            // Load the string
            //
            if (_commandsMonitor.Input())
            {
                // Input() decides whether this keystroke starts a search now. Otherwise dt_Tick
                // starts one later if the text differs from the last searched query.
                LoadCommandsItemsSource();
            }                       

            // Execute the AKNSearch
            // Evaluation and load of the BeehiveSearch
            // Load the string
            //
            if (_beehiveMonitor.Input())
            {
                LoadBeehiveItemsSource();
            }
        }

        public void RebaseCommandsMonitor(int maxSinceLastInput, int maxSinceLastReset)
        {
            _commandsMonitor.Rebase(maxSinceLastInput, maxSinceLastReset);
        }

        public void RebaseBeehiveMonitor(int maxSinceLastInput, int maxSinceLastReset)
        {
            _beehiveMonitor.Rebase(maxSinceLastInput, maxSinceLastReset);
        }

        #region Support
        //**************************
        //
        // Implementation
        //
        //**************************
              
        // Execute the CommandSearch 
        //
        private void LoadCommandsItemsSource()
        {
            // A request that arrives while a search is running is dropped. The next tick repeats
            // it if the text still differs from _commandsQuery.
            if (!_bwCommandSearch.IsBusy)
            {
                _bwCommandSearch.RunWorkerAsync(GetCurrentQueryText());
            }
        }

        // Execute the AKNSearch
        //
        private void LoadBeehiveItemsSource()
        {
            if (!_bwAKNSearch.IsBusy)
            {
                _bwAKNSearch.RunWorkerAsync(GetCurrentQueryText());
            }
        }

        // Perform a scribe ribbon CommandSearch.  This work is done in a separate thread by the use of BackgroundWorker
        //
        private void CommandSearch_DoWork(object sender, DoWorkEventArgs e)
        {
            WorkerCommandResults results = new WorkerCommandResults();
            // The query travels with the results so the completion handler records the text that
            // was actually searched, not the text current on completion.
            results.Query = e.Argument as string;

            // Search
            //
            InvFlowRibbonSearcher.Inst.Search(results.Query, results);

            e.Result = results;
        }

        // Master function to query Dark Sky.
        // This is performed in a separate thread so that the network operations do not slow down the UI thread.
        //
        private void AKNSearch_DoWork(object sender, DoWorkEventArgs e)
        {
            WorkerAKNResults results = new WorkerAKNResults();
            results.Query = e.Argument as string;

            // Runs off the UI thread. An exception here arrives as e.Error, and the completion
            // handler then keeps the old results and query.
            results.Response = AKNSearch.Search(results.Query);
            
            e.Result = results;
        }

        // CommandSearch Completed 
        // 
        private void CommandSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On error nothing changes, so _commandsQuery still differs from the text and the next
            // tick searches again.
            if (e.Error == null)
            {
                WorkerCommandResults results = e.Result as WorkerCommandResults;

                RibbonItemCollection ribbonCommandItems = new RibbonItemCollection();
                ObservableCollection<Autodesk.Internal.Windows.SearchResult> ribbonItems = new ObservableCollection<Autodesk.Internal.Windows.SearchResult>();
                
                // This count includes entries dropped by the type check below. It is the value
                // passed to NotifyCommandResult.
                int totalRibbonCmds = 0;
                                
                // Get the results
                totalRibbonCmds = results.Results.Count;

                // Add the results to the final set.
                //
                for (int i = 0; i < totalRibbonCmds; i++)
                {
                    InventorSearchResult searchResult = results.Results[i] as InventorSearchResult;
                    
                    if (searchResult != null)
                    {
                        ribbonItems.Add(searchResult);
                        ribbonCommandItems.Add(searchResult);
                    }                    
                } 
 
                //
                // Reconnect the tooltip to new RibbonItem instances
                //
                UpdateUIHelper.Instance.FindAndUpdateCmd(ribbonCommandItems, false);

                _commandsResults.Clear();
                foreach (Autodesk.Internal.Windows.SearchResult each in ribbonItems)
                {
                    _commandsResults.Add(each);
                }
                                
                // Remember the query for the next time it changes.
                _commandsQuery = results.Query;

                // Notify the query source that there is a change now    
                _querySource.NotifyCommandResult(totalRibbonCmds);
            }
        }

        // AKNSearch Completed 
        // 
        private void AKNSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                ObservableCollection<AKNItem> beehiveItems = new ObservableCollection<AKNItem>();
                int totalItems = 0;

                WorkerAKNResults results = e.Result as WorkerAKNResults;
                if (results.Response != null)
                {
                    if ((results.Response.Entries != null) && (results.Response.Entries.Item != null))
                    {
                        totalItems = results.Response.Entries.Item.Length;

                        // At most 10 entries are shown. For example, 25 entries show the first 10,
                        // while TotalResult below still reports the full count.
                        if (totalItems > 10)
                        {
                            totalItems = 10;
                        }

                        for (int i = 0; i < totalItems; i++)
                        {
                            AKNItem item = results.Response.Entries.Item[i];

                            beehiveItems.Add(item);
                        }
                    }
                }

                // Replaced even when the response is null, which leaves the list empty.
                _beehiveResults.Clear();
                foreach (AKNItem each in beehiveItems)
                {
                    _beehiveResults.Add(each);
                }

                // Remember the query for the next time it changes.
                _beehiveQuery = results.Query;

                // Notify the query source that there is a change now    
                if (results.Response == null)
                {
                    // -1 means no response at all, as distinct from 0 for a response with no Bin
                    // or no hits.
                    _querySource.NotifyAKNResult(-1, null);
                }
                else
                {
                    if ((results.Response.Bin != null) && (results.Response.TotalResult != 0))
                    {
                        _querySource.NotifyAKNResult(results.Response.TotalResult, results.Response.Bin);
                    }
                    else
                    {
                        _querySource.NotifyAKNResult(0, null);
                    }
                }
            }
        }

        // Dispatch Timer
        //
        private void dt_Tick(object sender, EventArgs e)
        {
            //
            // Calls monitors for Commands and Beehive. 
            // Fires off a search in the background if the following conditions are met
            //
            // 1. The monitor has fallen over after the idle delay
            // 2. After the idle test, the string has changed from the string used in the search
            //
            if (_commandsMonitor.Tick())
            {
                // Search again only when the text differs from the last completed query, so an
                // idle popup does not repeat searches. A null text compares as different.
                if (_commandsQuery.CompareTo(GetCurrentQueryText()) != 0)
                {
                    LoadCommandsItemsSource();
                }
            }

            if (_beehiveMonitor.Tick())
            {
                if (_beehiveQuery.CompareTo(GetCurrentQueryText()) != 0)
                {
                    LoadBeehiveItemsSource();
                }
            }
        }

        // Get the current string that will be used for searching
        //
        private string GetCurrentQueryText()
        {
            return _querySource.GetCurrentQueryText();
        }


        // Arguments to BackgroundWorker Command Search
        //
        private class WorkerCommandResults : ISearchResults
        {
            public WorkerCommandResults()
            {
                _results = new List<SearchResult>();
            }

            // Search has not been canceled
            //
            // Anyone else calling into scribe search will be able to cancel the ongoing search,                
            // so we need to pass this back to the callers.  It isn't cancelable now anyway, so...
            //
            public bool IsSearchCanceled
            {
                // Always false: a search started here cannot be cancelled.
                get { return false; }
            }

            // Add a ribbon item to the results
            // 
            public void Add(SearchResult result)
            {
                // Filled by the searcher on the worker thread. The list is read only after DoWork
                // returns.
                Results.Add(result);
            }

            // Query string passed into the search
            //
            public string Query
            {
                get;
                set;
            }

            // Search results collection in which to add ribbon items
            // 
            public List<SearchResult> Results
            {
                get { return _results; }
            }

            List<SearchResult> _results;
        }


        // Arguments to AKNSearch
        //
        private class WorkerAKNResults
        {
            public WorkerAKNResults()
            {
            }

            public string Query
            {
                get;
                set;
            }

            public AKNResponse Response
            {
                get;
                set;
            }
        }
        #endregion
    }
}
