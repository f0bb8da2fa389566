namespace Autodesk.iLogic.iCopy
{
    /// <summary>
    /// Values follow declaration order from zero. Inserting a member changes the display order and
    /// the values of every member after it.
    /// </summary>
    public enum ProcessorMessageType
    {
        // the order of these determines the display order for the tree view in ProgressForm
        Start,                               // bold, message displayed in Text property
        StartFile,                           // bold, message displayed in Text property
        StartPostProcessing,                 // whether we've started our dirt roads post processing (copy, dependencies, etc.)
        FinishedPostProcessing,
        DeletingRules,
        LevelOfDetailRepresentationNotFound,
        RemovingSuppressedComponents,
        CannotRemovePatternedComponent,
        SavingFile,
        FinishedFile,
        Info,                                // bold
        Warning,
        Canceled,
        Finished,                            // bold, must be last message, message displayed in Text property, can also display Error, Code, File
    }
}
