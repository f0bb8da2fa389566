// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): how a text change is applied.
namespace ActiproSoftware.Text
{
    public class TextChangeOptions
    {
        public TextChangeOffsetDelta OffsetDelta { get; set; }

        public bool RetainSelection { get; set; }

        public bool CanMergeIntoPreviousChange { get; set; }
    }
}
