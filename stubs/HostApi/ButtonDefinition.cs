// Stand-in for the CAD host's API: a button command; the host fires OnExecute when it is clicked.
namespace Inventor
{
    public interface ButtonDefinition : ControlDefinition
    {
        event ButtonDefinitionSink_OnExecuteEventHandler OnExecute;
        event ButtonDefinitionSink_OnHelpEventHandler OnHelp;
        bool Enabled { get; set; }
        bool Pressed { get; set; }
        object StandardIcon { get; set; }
        object LargeIcon { get; set; }
        ProgressiveToolTip ProgressiveToolTip { get; }
        void Execute();
    }
}
