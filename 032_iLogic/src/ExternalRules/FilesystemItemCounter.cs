/*
 * Counts files and directories against two fixed limits, for callers that walk a file system and
 * must stop once either count has passed its limit.
 */
using System.Timers;

namespace iLogic.ExternalRules
{
    internal class FilesystemItemCounter
    {
        private int maxFileCount;
        private int maxDirectoryCount;

        internal FilesystemItemCounter(int maxFileCount, int maxDirectoryCount)
        {
            this.maxFileCount = maxFileCount;
            this.maxDirectoryCount = maxDirectoryCount;
        }

        internal int FileCount { get; set; }
        internal int DirectoryCount { get; set; }

        internal void AddFile()
        {
            FileCount++;
        }

        internal void AddDirectory()
        {
            DirectoryCount++;
        }

        /// <summary>
        /// The limits are inclusive: with maxFileCount 100, the 100th file still passes and the
        /// 101st makes this true.
        /// </summary>
        internal bool IsOverTheLimit => FileCount > maxFileCount || DirectoryCount > maxDirectoryCount;

    }
}
