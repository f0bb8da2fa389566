// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): what made a text change (typing, delete, paste, a command...).
namespace ActiproSoftware.Text
{
    public sealed class TextChangeType
    {
        public TextChangeType(string key)
        {
            Key = key;
        }

        public string Key { get; }

        public override string ToString() => Key;
    }
}
