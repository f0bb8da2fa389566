// Stand-in for the CAD host's API: the design view a document opens in.
namespace Inventor
{
    public enum DefaultDesignViewEnum
    {
        kLastActiveDesignView = 0,
    }
}
