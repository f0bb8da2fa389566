// Stand-in for the CAD host's API: a design project: its name, file and library paths.
namespace Inventor
{
    public interface DesignProject
    {
        string Name { get; }
        string FullFileName { get; }
        ProjectPaths LibraryPaths { get; }
        ObjectTypeEnum Type { get; }
        string WorkspacePath { get; }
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
