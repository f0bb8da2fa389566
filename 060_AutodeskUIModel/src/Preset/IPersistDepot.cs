namespace Autodesk.UIModel.Preset
{
    public interface IPersistDepot
    {
        /// <summary>
        /// Makes a nested depot under the given name.
        /// </summary>
        IPersistDepot CreateChild(string depotName);

        IPersistDepot GetChild(string depotName);

        //the persist depot also contains some global property, like version number, etc
        void SetProperty(string propName, string propValue);

        /// <summary>
        /// Reads back a value stored with SetProperty under the same name.
        /// </summary>
        string GetProperty(string propName);

        bool GetPersistable();
    }
}
