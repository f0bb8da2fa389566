namespace Autodesk.Inventor.UIModel.PropertyPanel
{
    public static class InvDialogModule
    {
        /// <summary>
        /// Registers the factory of the dialogs' term ("InvDialog"), then hands 060 the retriever of the panels'
        /// resources (a WPF converter: where WPF is missing, the start stops there, after the factory).
        /// </summary>
        public static bool Initialize()
        {
            new InvDialogFactory();
            _SetResourceRetriever();
            return true;
        }

        private static void _SetResourceRetriever()
        {
            Autodesk.UIModel.ModuleInterface.ResourceRetriever = new InvResourceRetriever();
        }
    }
}
