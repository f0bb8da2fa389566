// Stand-in for the CAD host's API: restrictions of a prompt (the callers pass it on unchanged).
namespace Inventor
{
    public enum PromptMessageRestrictionsEnum
    {
        kNoPromptMessageRestrictions = 0,
        kAllowCancel,
        kSuppressMessages = 2,
        kSupressAlerts = 4,
        kAskQuestionFirst = 8,
        kAcknowledgeWithNativeCancel = 16,
        kSuppressFutureMsgs = 32,
    }
}
