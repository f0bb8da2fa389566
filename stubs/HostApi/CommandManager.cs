// Stand-in for the CAD host's API: the host's commands.
namespace Inventor
{
    public interface CommandManager
    {
        ControlDefinitions ControlDefinitions { get; }
        CommandCategories CommandCategories { get; }
        string ActiveCommand { get; }
        void StopActiveCommand();
        InteractionEvents CreateInteractionEvents();
        int PromptMessage(object Message, int Buttons, string Title, object DefaultButton,
            PromptMessageRestrictionsEnum Restrictions, object Strings);
        void ClearPrivateEvents();
        void PostPrivateEvent(PrivateEventTypeEnum EventType, object Data);
    }
}
