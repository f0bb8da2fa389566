// Stand-in for the CAD host's API: a design project object, with the members that the callers read.
namespace Inventor
{
    public interface DesignProject
    {
        ObjectTypeEnum Type { get; }
        string Name { get; }
        string FullFileName { get; }
        string WorkspacePath { get; }
        ProjectPaths LibraryPaths { get; }
        string ContentCenterPath { get; }
        string TemplatesPath { get; }
        string IncludedProject { get; }
        ProjectPaths WorkgroupPaths { get; }
        StylesLibraryAccessEnum StylesLibraryAccess { get; }
        System.DateTime CreationTime { get; }
        string DesignDataPath { get; }
        bool DesignDataPathOverridden { get; }
        string PresetsPath { get; }
        bool PresetsPathOverridden { get; }
        ProjectPaths FrequentlyUsedPaths { get; }
        bool ContentCenterPathOverridden { get; }
        bool TemplatesPathOverridden { get; }
        ProjectAssetLibrary ActiveAppearanceLibrary { get; }
        ProjectAssetLibrary ActiveMaterialLibrary { get; }
        ProjectAssetLibraries AppearanceLibraries { get; }
        ProjectAssetLibraries MaterialLibraries { get; }
        MultiUserModeEnum ProjectType { get; }
        bool UsingUniqueFileNames { get; }
        int OldVersionsToKeep { get; }
        string Owner { get; }
        string ReleaseId { get; }
        string VaultName { get; }
        string VaultServer { get; }
        string VaultPublishPath { get; }
        string VaultVirtualPath { get; }
        void Activate(bool SetAsDefaultProject = false);
    }
}
