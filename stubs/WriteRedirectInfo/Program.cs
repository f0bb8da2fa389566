// Stand-in for the host's redirect writer (WriteRedirectInfo.exe <document> <redirections.xml>): in a document saved by the host stand-in, the
// reference with each redirection's index (from 1: its documents, then its linked files) is pointed from the old file to the new one.
namespace WriteRedirectInfo
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    internal static class Program
    {
        private static int Main(string[] args)
        {
            try
            {
                XDocument document = XDocument.Load(args[0]);
                var references = document.Root.Elements("Reference").Concat(document.Root.Elements("LinkedFile")).ToList();
                // The caller writes the XML text as UTF-8 under a UTF-16 declaration: it is read as text.
                XElement redirections = XDocument.Parse(File.ReadAllText(args[1])).Root;
                foreach (XElement redirection in redirections.Elements().Elements("Redirection"))
                {
                    int index = (int)redirection.Attribute("Index");
                    string oldPath = (string)redirection.Element("OldLoc").Attribute("FullPath");
                    XAttribute file = index >= 1 && index <= references.Count ? references[index - 1].Attribute("file") : null;
                    if (file == null || !string.Equals(Path.GetFullPath(file.Value), Path.GetFullPath(oldPath), StringComparison.OrdinalIgnoreCase))
                    {
                        Console.Error.WriteLine(args[0] + ": reference " + index + " is not " + oldPath);
                        return 1;
                    }
                    file.Value = (string)redirection.Element("NewLoc").Attribute("FullPath");
                }
                document.Save(args[0]);
                return 0;
            }
            catch (Exception ex) when (ex is IOException || ex is System.Xml.XmlException || ex is IndexOutOfRangeException || ex is UnauthorizedAccessException)
            {
                Console.Error.WriteLine(ex.Message);
                return 2;
            }
        }
    }
}
