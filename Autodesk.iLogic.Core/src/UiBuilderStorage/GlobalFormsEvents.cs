namespace Autodesk.iLogic.Core.UiBuilderStorage
{
    using System;

    /// <summary>
    /// Tells the add-in that the global forms changed: the list (forms added or renamed, or the forms folder
    /// changed) or one form removed; the global form store and the add-in's forms page raise them.
    /// </summary>
    public static class GlobalFormsEvents
    {
        public static event EventHandler<FormsListEventArgs> FormsListChanged;
        public static event EventHandler<FormEventArgs> FormRemoved;

        public static void OnFormsListChanged(bool directoryChanged) => FormsListChanged?.Invoke(null, new FormsListEventArgs(directoryChanged));

        public static void OnFormRemoved(string name) => FormRemoved?.Invoke(null, new FormEventArgs(name));
    }

    public class FormsListEventArgs : EventArgs
    {
        public FormsListEventArgs(bool directoryChanged) => DirectoryChanged = directoryChanged;

        /// <summary>The global forms folder itself changed (the forms are read from another folder).</summary>
        public bool DirectoryChanged { get; }
    }

    public class FormEventArgs : EventArgs
    {
        public FormEventArgs(string name) => Name = name;

        public string Name { get; }
    }
}
