// Stand-in for the CAD host's API: a design project: its name and file, a workspace (the user's documents folder),
// no library, workgroup or frequently used paths and no asset libraries; single user, unique file names.
namespace Inventor
{
    using System;

    public class DesignProjectObject : DesignProject
    {
        private readonly DesignProjectManagerObject m_manager;

        internal DesignProjectObject(DesignProjectManagerObject manager, string name, string fullFileName)
        {
            m_manager = manager;
            Name = name;
            FullFileName = fullFileName;
        }

        public ObjectTypeEnum Type => ObjectTypeEnum.kDesignProjectObject;
        public string Name { get; }
        public string FullFileName { get; }
        public string WorkspacePath { get; } = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
        public ProjectPaths LibraryPaths => EmptyCollection.Instance;
        public ProjectPaths WorkgroupPaths => EmptyCollection.Instance;
        public ProjectPaths FrequentlyUsedPaths => EmptyCollection.Instance;
        public string ContentCenterPath => "";
        public string TemplatesPath => "";
        public string IncludedProject => "";
        public StylesLibraryAccessEnum StylesLibraryAccess => default;
        public DateTime CreationTime { get; } = DateTime.Now;
        public string DesignDataPath => "";
        public bool DesignDataPathOverridden => false;
        public string PresetsPath => "";
        public bool PresetsPathOverridden => false;
        public bool ContentCenterPathOverridden => false;
        public bool TemplatesPathOverridden => false;
        public ProjectAssetLibrary ActiveAppearanceLibrary => null;
        public ProjectAssetLibrary ActiveMaterialLibrary => null;
        public ProjectAssetLibraries AppearanceLibraries => EmptyCollection.Instance;
        public ProjectAssetLibraries MaterialLibraries => EmptyCollection.Instance;
        public MultiUserModeEnum ProjectType => default;
        public bool UsingUniqueFileNames => true;
        public int OldVersionsToKeep => 0;
        public string Owner => "";
        public string ReleaseId => "";
        public string VaultName => "";
        public string VaultServer => "";
        public string VaultPublishPath => "";
        public string VaultVirtualPath => "";

        public void Activate(bool SetAsDefaultProject = false) => m_manager.ActiveDesignProject = this;
    }
}
