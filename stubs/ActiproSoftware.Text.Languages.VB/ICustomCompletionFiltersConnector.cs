// Stand-in for the Actipro syntax editor's .NET/VB language add-on: what the host tells the completion list: the names always and never shown, the filters' images and which filters are on.
namespace ActiproSoftware.Text.Languages.VB.Implementation
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    public interface ICustomCompletionFiltersConnector
    {
        ISet<string> AlwaysAvailableKeywords { get; set; }

        ISet<string> AlwaysAvailableClasses { get; set; }

        ISet<string> AlwaysAvailableStructures { get; set; }

        ISet<string> AlwaysAvailableInSystem { get; set; }

        ISet<string> NeverAvailableiLogicMembers { get; set; }

        ISet<string> NeverAvailableiLogicTypes { get; set; }

        ISet<string> NeverAvailable { get; set; }

        ISet<string> OnlyAvailableOnSystem { get; set; }

        Image InventorImage { get; set; }

        Image SystemImage { get; set; }

        Image iLogicImage { get; set; }

        bool GetFilterIsActive(string filterName);

        void SaveFilterActivity(IDictionary<string, bool> filterActivity);
    }
}
