/*
 * MigrateContext pairs the running version with the version read from a preset file, and
 * MigratorBase subclasses carry a TargetVersion and convert one stored value in Up.
 */
using System;

namespace Autodesk.UIModel.Preset
{
    public class MigrateContext
    {
        public MigrateContext(int runtimeVersion, int fileVersion)
        {
            this.RuntimeVersion = runtimeVersion;
            this.FileVersion = fileVersion;
        }
        // Current runtime version
        public int RuntimeVersion { get; private set; }
        public int FileVersion { get; private set; }
    }

    public abstract class MigratorBase
    {
        public int            TargetVersion { get; set; }

        public abstract object Up(Object obj);
    }
}
