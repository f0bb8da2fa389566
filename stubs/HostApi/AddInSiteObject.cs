// Stand-in for the CAD host's API: the site handed to an add-in on activation.
namespace Inventor
{
    public class AddInSiteObject : ApplicationAddInSite
    {
        public AddInSiteObject(Application application)
        {
            Application = application;
        }

        public Application Application { get; }
    }
}
