namespace Autodesk.ADPDesktopSDK
{
    /// <summary>
    /// The parts of what the SDK is told: the product, an event's core fields and the user. Each is filled as a JSON
    /// object and built into the message that is sent.
    /// </summary>
    public static class Facets
    {
        public abstract class Facet : JsonValue
        {
            /// <summary>
            /// A copy of the fields, which the message may add to.
            /// </summary>
            public JsonValue Build() => new JsonValue(this);
        }

        public class Product : Facet
        {
        }

        public class Core : Facet
        {
        }

        public class User : Facet
        {
        }
    }
}
