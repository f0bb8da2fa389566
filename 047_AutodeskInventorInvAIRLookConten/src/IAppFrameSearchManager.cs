/*
 * Contract for a search manager: it exposes command results and AKNItem results as observable
 * collections, which raise change notifications to bound lists. It takes selection and category
 * callbacks, clears results, stops a dispatch timer and rebases two monitors by input and reset
 * limits.
 */
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System.Windows;

namespace Autodesk.Inventor.InvAIRLookContent 
{
    public interface IAppFrameSearchManager
    {
        ObservableCollection<global::Autodesk.Internal.Windows.SearchResult> CommandsResults { get; set; }
        ObservableCollection<AKNItem> BeehiveResults { get; set; }
        void ClearSearchResults();
        void StopDispatchTimer();
        void CommandSelected(object recordValue);
        void HitSelected(object recordValue);
        void HitCategory(string category);
        void LoadItemsSource();
        void RebaseCommandsMonitor(int maxSinceLastInput, int maxSinceLastReset);
        void RebaseBeehiveMonitor(int maxSinceLastInput, int maxSinceLastReset);
    }
}
