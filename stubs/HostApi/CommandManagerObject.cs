// Stand-in for the CAD host's API: holds the control definitions and the running interaction.
namespace Inventor
{
    using System;

    public partial class CommandManagerObject : CommandManager
    {
        public ControlDefinitions ControlDefinitions { get; } = new ControlDefinitionsObject();
        public CommandCategories CommandCategories { get; } = new CommandCategoriesObject();

        /// <summary>The interaction that runs now (one at a time, as in the host).</summary>
        public InteractionEventsObject ActiveInteraction { get; internal set; }

        /// <summary>The host's prompt window: given the message, the MsgBox style bits and the title, it
        /// returns the MsgBoxResult of the button the user pressed. The host program sets it; unset, a
        /// prompt is an error.</summary>
        public Func<string, int, string, int> Prompter { get; set; }

        /// <summary>The host's select command runs while no other command does.</summary>
        public string ActiveCommand => ActiveInteraction != null ? "InteractionEvents" : "AppSelectNorthwestArrowCmd";

        public void StopActiveCommand() => ActiveInteraction?.Stop();

        public InteractionEvents CreateInteractionEvents() => new InteractionEventsObject(this);

        public int PromptMessage(object Message, int Buttons, string Title, object DefaultButton,
            object Restrictions, object Strings)
        {
            if (Prompter == null)
            {
                throw new InvalidOperationException("The host has no prompt window");
            }
            return Prompter(Convert.ToString(Message), Buttons, Title);
        }

        /// <summary>A prompt of a kind (its icon) with a button set: the host's prompter shows it as the other form.</summary>
        public int PromptMessage(object Message, int MessageType, string DisplayName, int ButtonType,
            PromptMessageRestrictionsEnum Restrictions, object ExternalObject) =>
            PromptMessage(Message, ButtonType, DisplayName, null, Restrictions, null);

        internal ApplicationObject Application { get; set; }
        public UserInputEventsObject UserInputEvents { get; } = new UserInputEventsObject();
        UserInputEvents CommandManager.UserInputEvents => UserInputEvents;
    }
}
