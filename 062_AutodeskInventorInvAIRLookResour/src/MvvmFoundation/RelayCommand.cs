// A command that runs a delegate with its parameter.
namespace Autodesk.Inventor.InvAIRLookResources.MvvmFoundation
{
    public class RelayCommand<T>
    {
    }
}
