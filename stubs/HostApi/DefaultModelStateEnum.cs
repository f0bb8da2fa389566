// Stand-in for the CAD host's API: the model state a document opens in.
namespace Inventor
{
    public enum DefaultModelStateEnum
    {
        kLastActiveModelState = 0,
    }
}
