// Stand-in for the CAD host's API: a button command; Execute does what a click in the host does.
namespace Inventor
{
    public class ButtonDefinitionObject : ButtonDefinition
    {
        internal ButtonDefinitionObject(string displayName, string internalName)
        {
            DisplayName = displayName;
            InternalName = internalName;
        }

        public string InternalName { get; }
        public string DisplayName { get; }

        public event ButtonDefinitionSink_OnExecuteEventHandler OnExecute;

        public void Execute(NameValueMap context) => OnExecute?.Invoke(context);
    }
}
