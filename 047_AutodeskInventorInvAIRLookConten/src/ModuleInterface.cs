namespace Autodesk.Inventor.InvAIRLookContent
{
    /// <summary>
    /// Publicly expose InvAIRLookContent module interface
    /// </summary>
    public static class ModuleInterface
    {
        /// <summary>
        /// To initialize the InvAIRLookContent module
        /// Should be called once when this moduel is loaded
        /// </summary>
        /// <returns>True on required initialization done</returns>
        public static bool Initialize()
        {
            // The factory objects are created but not kept; their constructors do whatever
            // registration they need.
            ToolbarCommTermFactory toolbarCommTermFty = new ToolbarCommTermFactory();
            RibbonCommTermFactory ribbonCommTermFty = new RibbonCommTermFactory();
            DocTabCommTermFactory docTabCommTermFty = new DocTabCommTermFactory();
            Inventor.Dialogs.ModuleInterface.Initialize();

            InitializePrompter();

            _InitializeCmdServiceProvider();

            return true;
        }

        private static void InitializePrompter()
        {
            Prompter.ModuleInterface.OutputMessages = new PrompterCallback();
        }

        private static void _InitializeCmdServiceProvider()
        {
            IPC.ModuleInterface.CmdService = new InvCmdServiceProvider();
        }
    }
}
