// Stand-in for the UI Automation client object of Windows 8 and later (CUIAutomation8): the same client.
namespace UIAutomationClient
{
    public class CUIAutomation8Class : CUIAutomation
    {
    }
}
