using System.Collections.ObjectModel;
using Autodesk.Inventor.InvAIRLookResources;
using System.Windows;
using Size = System.Windows.Size;

namespace Autodesk.Inventor.InvAIRLookContent.InvTutorial
{
    // A clue is a visual cue that guides the user, can be a command button on the ribbon, 
    // or a visual element on sample screen, a sample screen can shows multiple 
    // visual element at the same time or peridically to the corresponding text.
    internal class StepClue
    {
        #region Properties

        public string Text
        { get; set; }

        public string CmdID
        { get; set; }

        public string IndicatorAttrName
        { get; set; }

        public string ModelBrowserNodeName
        { get; set; }

        /// <summary>
        /// A clue counts as visual when it names a command, an indicator attribute or a
        /// model-browser node.
        /// </summary>
        public bool IsVisual
        {
            get { return !string.IsNullOrEmpty(CmdID) || !string.IsNullOrEmpty(IndicatorAttrName) || !string.IsNullOrEmpty(ModelBrowserNodeName); }
        }
        #endregion Properties
    }

    // A collection of the clues belong to the same bullet item.
    internal class StepClues : ObservableCollection<StepClue>
    { }
}
