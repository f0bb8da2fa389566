/*
 * Checks the Inventor files and then the other files, asking whether each copy's final path, after
 * any rename, already exists. It counts those and keeps the file name of the first one it meets.
 */
using System.IO;
using Autodesk.iLogic.iCopy.Data;

namespace Autodesk.iLogic.iCopy
{
    /// <summary>
    /// Counts the copies that would replace files already in the destination, and names the first.
    /// </summary>
    internal sealed class FileOverwiteCounter
    {
        internal FileOverwiteCounter(iCopyInstructions instructions)
        {
            Count(instructions, instructions.InventorFilesToCopy);
            Count(instructions, instructions.OtherFilesToCopy);
        }

        internal int OverwriteCount { get; private set; }

        internal string FirstOverwriteName { get; private set; }

        private void Count(iCopyInstructions instructions, FilesToCopy files)
        {
            foreach (FileToCopy file in files)
            {
                FileInfo target = instructions.GetFinalPath(file.FileInfo, file.RenameFile);
                if (target.Exists)
                {
                    OverwriteCount++;
                    // Only the first existing target sets the name; with three existing targets
                    // the count is 3 and the name stays the first one's.
                    FirstOverwriteName ??= target.Name;
                }
            }
        }
    }
}
