// Stand-in for the CAD host's API: makes the helper objects that callers ask for.
namespace Inventor
{
    public partial class TransientObjectsObject : TransientObjects
    {
        public NameValueMap CreateNameValueMap() => new NameValueMapObject();
        public TranslationContext CreateTranslationContext() => new TranslationContextObject();
        public DataMedium CreateDataMedium() => new DataMediumObject();
        public ObjectCollection CreateObjectCollection(object Collection = null)
        {
            var collection = new ObjectCollectionObject();
            if (Collection is System.Collections.IEnumerable items)
                foreach (object item in items)
                    collection.Add(item);
            return collection;
        }
    }
}
