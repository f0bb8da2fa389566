// Stand-in for the Actipro syntax editor's .NET/VB language add-on: keeps the data of referenced assemblies as files in a folder; pruning deletes the files of assemblies that are gone.
namespace ActiproSoftware.Text.Languages.DotNet.Reflection.Implementation
{
    using System;
    using System.IO;

    public class FileBasedAssemblyRepository : IAssemblyRepository
    {
        public FileBasedAssemblyRepository(string path)
        {
            Path = path;
        }

        public string Path { get; }

        // Each file is named after the assembly file that it describes, with the path's slashes as underscores.
        public void PruneCache()
        {
            if (!Directory.Exists(Path))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(Path, "*.dat"))
            {
                string source = System.IO.Path.GetFileNameWithoutExtension(file).Replace('_', System.IO.Path.DirectorySeparatorChar);
                if (!File.Exists(source))
                {
                    File.Delete(file);
                }
            }
        }
    }
}
