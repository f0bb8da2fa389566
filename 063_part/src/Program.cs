/*
 * Console program that loads the Apprentice Server once from a fixed folder, then loops. Each pass
 * reads a file path, opens the document to print its name and creating version, closes it, and
 * packs the file into a PackAndGoOutput folder beside it. The loop ends only when the continue
 * prompt gets n.
 */
using System;
using System.IO;
using Inventor;
using PackAndGoLib;

class Program
{
    static void Main(string[] args)
    {
        // Path to the Inventor installation folder
        string strApprenticeServerFolder = @"C:\Program Files\Autodesk\Inventor 2027\Bin";

        Console.WriteLine($"Loading Apprentice Server from: {strApprenticeServerFolder}");

        // Load Apprentice Server
        ApprenticeServerComponent oApprenticeServer = InventorUtilities.LoadApprenticeServer(strApprenticeServerFolder);

        if (oApprenticeServer == null)
        {
            uint error = InventorUtilities.GetLastError();
            // X8 prints eight hex digits; for example, 0x8000FFFF means the load failed before the
            // loader export was called.
            Console.WriteLine($"Failed to load Apprentice Server, error code: 0x{error:X8}");
            return;
        }

        Console.WriteLine($"Successfully loaded Apprentice Server, version: {oApprenticeServer.SoftwareVersion.DisplayName}");

        bool bStopLooping = false;
        while (!bStopLooping)
        {
            // Open the Inventor file
            Console.WriteLine("Inventor file to be loaded: ");
            string strFileName = Console.ReadLine() ?? "";

            ApprenticeServerDocument? oDocument;
            try
            {
                oDocument = oApprenticeServer.Open(strFileName);
            }
            catch (Exception)
            {
                oDocument = null;
            }

            if (oDocument == null)
            {
                Console.WriteLine($"Failed to open file: {strFileName}");
                // A failed open goes straight back to the file prompt, skipping both packing and
                // the continue question.
                continue;
            }

            SoftwareVersion version = oDocument.SoftwareVersionCreated;
            Console.WriteLine($"Display Name: {oDocument.DisplayName}");
            Console.WriteLine($"Created in version: Major={version.Major}, Minor={version.Minor}");

            // The document is closed before packing, because HandlePackAndGo works from the path
            // alone.
            oDocument.Close();

            HandlePackAndGo(strApprenticeServerFolder, strFileName);

            // Ask to continue
            Console.WriteLine("Continue (y/n) ?: ");
            string answer = Console.ReadLine() ?? "";

            // Requires an exact, case-insensitive match, so n or N stops the loop while any other
            // answer, including an empty line, loops again.
            if (answer.Equals("n", StringComparison.OrdinalIgnoreCase))
            {
                bStopLooping = true;
            }
        }
    }

    /// <summary>
    /// Loads a new pack-and-go component on every call, reusing the loader module that Main's
    /// server load already cached for the same folder. It then configures the package, searches for
    /// references, adds files and builds the package, in that order.
    /// </summary>
    internal static void HandlePackAndGo(string strApprenticeServerFolder, string fileName)
    {
        // Load PackAndGo
        PackAndGoComponent? oPackAndGo = InventorUtilities.LoadPackAndGo(strApprenticeServerFolder);
        if (oPackAndGo == null)
        {
            Console.WriteLine("Failed to load PackAndGoComponent");
            return;
        }

        // Set up output folder
        string packAndGoOutputFolder = $"{Directory.GetParent(fileName)?.FullName}{Path.DirectorySeparatorChar}PackAndGoOutput";
        if (!Directory.Exists(packAndGoOutputFolder))
        {
            Directory.CreateDirectory(packAndGoOutputFolder);
        }

        // Create Pack and Go
        PackAndGo? oPack = oPackAndGo.CreatePackAndGo(fileName, packAndGoOutputFolder);
        if (oPack == null)
        {
            Console.WriteLine("Failed to load packAndGo");
            return;
        }

        // Passed by ref to the reference search, which can replace it; starting as an empty array
        // keeps the argument non-null.
        string[] strMissingOrOutdatedFiles = Array.Empty<string>();
        object arrMissingOrOutdatedFilesIterationMarker = new();

        // Configure Pack and Go settings
        oPack.SkipLibraries = true;
        oPack.SkipStyles = true;
        oPack.SkipTemplates = true;
        oPack.CollectWorkgroups = false;
        oPack.KeepFolderHierarchy = true;
        oPack.IncludeLinkedFiles = true;

        // Search and add files
        oPack.SearchForReferencedFiles(ref strMissingOrOutdatedFiles,
            ref arrMissingOrOutdatedFilesIterationMarker);

        var oPack2 = oPack;
        // Passes the search result on through local copies, so AddFilesToPackage can replace this
        // local array without changing strMissingOrOutdatedFiles; oPack2 is the same object as
        // oPack.
        var strMissingOrOutdatedFilesLocalCopy = strMissingOrOutdatedFiles;
        oPack2.AddFilesToPackage(ref strMissingOrOutdatedFilesLocalCopy);

        // Create package
        oPack.CreatePackage(false);
    }
}
