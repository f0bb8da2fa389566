/*
 * Checks whether a file can be opened for reading or for writing by opening a stream and closing
 * it at once. Any exception, such as a missing file, a sharing conflict or denied access, yields
 * false.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.IO;

namespace Drawing_Resource_Transfer_Wizard
{
    public class ReadWriteCheckUtil
    {
        public ReadWriteCheckUtil()
        {
        }

        public bool CanRead(string Filename)
        {
            try
            {
                var FS = File.OpenRead(Filename);
                FS.Close();
                return true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                ProjectData.ClearProjectError();
                return false;
            }
        }

        public bool CanWrite(string Filename)
        {
            try
            {
                // File.OpenWrite creates the file when it does not exist, so a successful check on
                // a new path leaves an empty file behind.
                var FS = File.OpenWrite(Filename);
                FS.Close();
                return true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                ProjectData.ClearProjectError();
                return false;
            }
        }
    }
}
