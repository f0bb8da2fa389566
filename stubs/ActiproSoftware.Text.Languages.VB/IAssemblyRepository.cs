// Stand-in for the Actipro syntax editor's .NET/VB language add-on: where the data read from referenced assemblies is kept between sessions.
namespace ActiproSoftware.Text.Languages.DotNet.Reflection
{
    public interface IAssemblyRepository
    {
        void PruneCache();
    }
}
