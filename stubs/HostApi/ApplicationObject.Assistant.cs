// Stand-in for the CAD host's API: what the assistant add-in reads of the application: the assistant session, which
// is empty (no assistant SDK runs here; only a test's own call sets it), and the theme that
// the user picks in the application options.
namespace Inventor
{
    public partial class ApplicationObject
    {
        public string ADPSessionId { get; set; } = "";

        /// <summary>The options are applied: the handlers are told before and after the theme changes.</summary>
        public void ChangeTheme(string name)
        {
            m_events.ApplicationOptionChange(EventTimingEnum.kBefore);
            ((ThemeManagerObject)ThemeManager).Activate(name);
            m_events.ApplicationOptionChange(EventTimingEnum.kAfter);
        }
    }
}
