// A handler of a ribbon element that the persistence restored.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public delegate void RibbonPersistEventHandler(object sender, RibbonPersistEventArgs e);
}
