// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): a classification type by key.
namespace ActiproSoftware.Text.Implementation
{
    public class ClassificationType : IClassificationType
    {
        public ClassificationType(string key, string description)
        {
            Key = key;
            Description = description;
        }

        public string Key { get; }

        public string Description { get; }

        public override bool Equals(object obj) => obj is IClassificationType other && other.Key == Key;

        public override int GetHashCode() => Key.GetHashCode();
    }
}
