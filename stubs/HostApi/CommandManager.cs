// Stand-in for the CAD host's API: the host's commands.
namespace Inventor
{
    /// <summary>
    /// Declares the host's command members, with no behaviour given here.
    /// </summary>
    public interface CommandManager
    {
        ControlDefinitions ControlDefinitions { get; }
        CommandCategories CommandCategories { get; }
        string ActiveCommand { get; }
        void StopActiveCommand();
        InteractionEvents CreateInteractionEvents();
        int PromptMessage(object Message, int Buttons, string Title = "", object DefaultButton = null,
            object Restrictions = null, object Strings = null);
        int PromptMessage(object Message, int MessageType, string DisplayName, int ButtonType,
            PromptMessageRestrictionsEnum Restrictions, object ExternalObject);
        void ClearPrivateEvents();
        void PostPrivateEvent(PrivateEventTypeEnum EventType, object Data);
        UserInputEvents UserInputEvents { get; }
    }
}
