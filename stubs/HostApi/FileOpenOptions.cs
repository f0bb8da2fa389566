// Stand-in for the CAD host's API: which model state and design view a part or assembly opens in.
namespace Inventor
{
    public interface FileOpenOptions
    {
        DefaultModelStateEnum DefaultModelStateInPart { get; set; }
        DefaultModelStateEnum DefaultModelStateInAssembly { get; set; }
        DefaultDesignViewEnum DefaultDesignViewInPart { get; set; }
        DefaultDesignViewEnum DefaultDesignViewInAssembly { get; set; }
    }
}
