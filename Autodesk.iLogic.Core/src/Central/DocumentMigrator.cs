namespace Autodesk.iLogic.Core
{
    using Inventor;

    /// <summary>What moves the rules of a document that keeps them in an older form into its rule list (the add-in's, called on open).</summary>
    public interface DocumentMigrator
    {
        bool RequiresMigration(Document doc);
        void MigrateDocument(Document document);
    }
}
