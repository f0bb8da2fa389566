using System;
using System.Collections.Generic;
using Autodesk.iLogic.iCopy.Data;

namespace Autodesk.iLogic.iCopy
{
    /// <summary>
    /// Finds the copies that two source files would make under one destination name (for example when
    /// a replacement turns two names into the same one).
    /// </summary>
    internal sealed class DestinationCollisionDetector
    {
        internal DestinationCollisionDetector(iCopyInstructions instructions)
        {
            var targets = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (FilesToCopy files in new[] { instructions.InventorFilesToCopy, instructions.OtherFilesToCopy })
            {
                foreach (FileToCopy file in files)
                {
                    string target = instructions.GetFinalPath(file.FileInfo, file.RenameFile).FullName;
                    if (targets.TryGetValue(target, out string other) && !string.Equals(other, file.FileInfo.FullName, StringComparison.OrdinalIgnoreCase))
                    {
                        CollidingNames.Add(target);
                    }
                    targets[target] = file.FileInfo.FullName;
                }
            }
        }

        /// <summary>The destination names that two source files would both get.</summary>
        internal List<string> CollidingNames { get; } = new List<string>();
    }
}
