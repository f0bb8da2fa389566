// Stand-in for the CAD host's API: a balloon tip that the host shows at the frame.
namespace Inventor
{
    public interface BalloonTip
    {
        void Display(string Anchor);
        void Delete();
    }
}
