// Stand-in for the CAD host's API: the file options, held in memory.
namespace Inventor
{
    public partial class FileOptionsObject : FileOptions, FileOpenOptions
    {
        public FileOpenOptions FileOpenOptions => this;
        public DefaultModelStateEnum DefaultModelStateInPart { get; set; }
        public DefaultModelStateEnum DefaultModelStateInAssembly { get; set; }
        public DefaultDesignViewEnum DefaultDesignViewInPart { get; set; }
        public DefaultDesignViewEnum DefaultDesignViewInAssembly { get; set; }
    }
}
