using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// The files attached to the document; files dropped on the list are attached, each once.
    /// </summary>
    public class AttachmentsViewModel : ObservableObject
    {
        public ObservableCollection<string> Attachments { get; } = new ObservableCollection<string>();

        public void HandleFileDrop(string[] files)
        {
            foreach (var file in files)
            {
                if (!Attachments.Contains(file, StringComparer.OrdinalIgnoreCase))
                    Attachments.Add(file);
            }
        }
    }
}
