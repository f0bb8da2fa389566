// Stand-in for the CAD host's API: every control definition that add-ins created.
namespace Inventor
{
    public interface ControlDefinitions : System.Collections.IEnumerable
    {
        int Count { get; }
        ControlDefinition this[object Index] { get; }
        ButtonDefinition AddButtonDefinition(string DisplayName, string InternalName, CommandTypesEnum Classification,
            object ClientId = null, string DescriptionText = "", string ToolTipText = "",
            object StandardIcon = null, object LargeIcon = null,
            ButtonDisplayEnum ButtonDisplay = ButtonDisplayEnum.kDisplayTextInLearningMode);
    }
}
