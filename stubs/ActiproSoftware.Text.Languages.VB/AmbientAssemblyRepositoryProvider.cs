// Stand-in for the Actipro syntax editor's .NET/VB language add-on: the repository that projects use.
namespace ActiproSoftware.Text.Languages.DotNet.Reflection.Implementation
{
    public static class AmbientAssemblyRepositoryProvider
    {
        public static IAssemblyRepository Repository { get; set; }
    }
}
