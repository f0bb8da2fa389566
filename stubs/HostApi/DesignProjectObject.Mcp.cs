// Stand-in for the CAD host's API: what the MCP tools read of a design project: plain values (no workspace, library, content
// center, template or asset settings of its own); activating another project is not modelled.
namespace Inventor
{
    public partial class DesignProjectObject
    {
        /// <summary>
        /// In this stub Activate always throws, unlike Inventor, which makes this project the
        /// active one.
        /// </summary>
        public void Activate(bool SetAsDefaultProject) => throw new System.NotSupportedException("Activate: the host stand-in does not do this.");
        public ProjectAssetLibrary ActiveAppearanceLibrary { get; set; }
        public ProjectAssetLibrary ActiveMaterialLibrary { get; set; }
        /// <summary>
        /// The library and path collections start empty in this stub, whereas Inventor fills them
        /// from the project file.
        /// </summary>
        public ProjectAssetLibraries AppearanceLibraries { get; set; } = EmptyCollection.Instance;
        public string ContentCenterPath { get; set; }
        public bool ContentCenterPathOverridden { get; set; }
        public System.DateTime CreationTime { get; set; }
        public string DesignDataPath { get; set; }
        public bool DesignDataPathOverridden { get; set; }
        public ProjectPaths FrequentlyUsedPaths { get; set; } = EmptyCollection.Instance;
        public string IncludedProject { get; set; }
        public ProjectAssetLibraries MaterialLibraries { get; set; } = EmptyCollection.Instance;
        public int OldVersionsToKeep { get; set; }
        public string Owner { get; set; }
        public string PresetsPath { get; set; }
        public bool PresetsPathOverridden { get; set; }
        public MultiUserModeEnum ProjectType { get; set; }
        public string ReleaseId { get; set; }
        public StylesLibraryAccessEnum StylesLibraryAccess { get; set; }
        public string TemplatesPath { get; set; }
        public bool TemplatesPathOverridden { get; set; }
        public ObjectTypeEnum Type { get; set; }
        public bool UsingUniqueFileNames { get; set; }
        public string VaultName { get; set; }
        public string VaultPublishPath { get; set; }
        public string VaultServer { get; set; }
        public string VaultVirtualPath { get; set; }
        public ProjectPaths WorkgroupPaths { get; set; } = EmptyCollection.Instance;
        public string WorkspacePath { get; set; }
    }
}
