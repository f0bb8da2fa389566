using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Drawing_Resource_Transfer_Wizard {
public class WinAPIUtil
{
    const int OFN_ALLOWMULTISELECT = 0x200;
    const int OFN_CREATEPROMPT = 0x2000;
    const int OFN_ENABLEHOOK = 0x20;
    const int OFN_ENABLETEMPLATE = 0x40;
    const int OFN_ENABLETEMPLATEHANDLE = 0x80;
    const int OFN_EXPLORER = 0x80000;
    const int OFN_EXTENSIONDIFFERENT = 0x400;
    const int OFN_FILEMUSTEXIST = 0x1000;
    const int OFN_HIDEREADONLY = 0x4;
    const int OFN_LONGNAMES = 0x200000;
    const int OFN_NOCHANGEDIR = 0x8;
    const int OFN_NODEREFERENCELINKS = 0x100000;
    const int OFN_NOLONGNAMES = 0x40000;
    const int OFN_NONETWORKBUTTON = 0x20000;
    const int OFN_NOREADONLYRETURN = 0x8000;
    const int OFN_NOTESTFILECREATE = 0x10000;
    const int OFN_NOVALIDATE = 0x100;
    const int OFN_OVERWRITEPROMPT = 0x2;
    const int OFN_PATHMUSTEXIST = 0x800;
    const int OFN_READONLY = 0x1;
    const int OFN_SHAREAWARE = 0x4000;
    const int OFN_SHAREFALLTHROUGH = 2;
    const int OFN_SHAREWARN = 0;
    const int OFN_SHARENOWARN = 1;
    const int OFN_SHOWHELP = 0x10;
    
    //Common Dialog error codes, must call CommDlgExtendedError to retrieve them
    const int CDERR_STRUCTSIZE = 0x1; //The lStructSize member of one of the structures is invalid. 
    const int CDERR_LOADRESFAILURE = 0x7; //The function could not lock the specified template resource.
    const int FNERR_SUBCLASSFAILURE = 0x3001; //An attempt to subclass a list box failed because sufficient memory was not available. 
    const int FNERR_INVALIDFILENAME = 0x3002; //A file name is invalid. 
    const int FNERR_BUFFERTOOSMALL = 0x3003; //The buffer pointed to by the lpstrFile member of the OPENFILENAME structure is too small for the file name specified by the user. The first two bytes of the lpstrFile buffer contain an integer value specifying the size, in TCHARs, required to receive the full name.
    const int VER_PLATFORM_WIN32_NT = 2;

    [DllImport("comdlg32.dll", CharSet=CharSet.Auto)]
    public static extern int GetOpenFileName([In, Out] OPENFILENAME OFN);
	
    [DllImport("comdlg32.dll")]
    public static extern int CommDlgExtendedError();
	
    [DllImport("KERNEL32", CharSet=CharSet.Auto, SetLastError=true)]
    public static extern bool GetVersionEx([In, Out] OSVERSIONINFO ver);

    public bool IsWin2000Plus()
    {
        OSVERSIONINFO osv = new OSVERSIONINFO();
        osv.dwOSVersionInfoSize = Marshal.SizeOf(osv);
        GetVersionEx(osv);
        // Only major version 5 qualifies, so later NT versions return false here and get the
        // shortened struct size.
        return (osv.dwPlatformId == VER_PLATFORM_WIN32_NT) & (osv.dwMajorVersion == 5) & (osv.dwMinorVersion >= 0);
    }

    /// <summary>
    /// True only when the folder equals its own root, e.g. "C:\". A trailing-slash mismatch makes
    /// this false.
    /// </summary>
    private bool IsRootFolder(string folder)
    {
        if (folder == System.IO.Path.GetPathRoot(folder))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool OpenFileDialog(OpenFileDialog dlgToReplace, IntPtr OwnerHwnd, int MaxBuffer, ref string SelectedFolder, ref ArrayList SelectedFiles)
    {            
        // Do not process if we do not have a dialogbox to handle or we're passed
        // an instance of that we did not initialize
        if ((dlgToReplace == null) || SelectedFiles.Count != 0 || MaxBuffer < 1)
        {
            return false;
        }
        
        OPENFILENAME ofn = new OPENFILENAME();
        bool result = false;
        
        try
        {
            ofn.nStructSize = Marshal.SizeOf(ofn);
            
            // For Win2K+
            // We must link to v5.0 of ComDlg32.dll to get the extended version of the OFN
            // struct (OFN_Ex) with FlagsEx fields. Only on Win2000+. No easy way to link to
            // different dll, so let's cheat here.
            if (!this.IsWin2000Plus())
            {
                // On platforms before 5.x the size drops the trailing reserved and flagsEx fields,
                // so the dialog accepts the older, shorter struct layout.
                ofn.nStructSize = ofn.nStructSize - (Marshal.SizeOf(ofn.reservedPtr) + Marshal.SizeOf(ofn.reservedInt) + Marshal.SizeOf(ofn.flagsEx));
            }
            
            ofn.hWndOwner = OwnerHwnd.ToInt64();
            // OFN_EXPLORER makes multiselect results come back null-separated rather than
            // space-separated, which the parsing loop below depends on.
            ofn.flags = OFN_PATHMUSTEXIST | OFN_CREATEPROMPT | OFN_EXPLORER | OFN_LONGNAMES;
            
            if (dlgToReplace.Multiselect)
            {
                ofn.flags = ofn.flags | OFN_ALLOWMULTISELECT;
            }
            
            // If NOT Dialog.ReadOnly - then - set flag to hide the checkbox.
            if (!dlgToReplace.ReadOnlyChecked)
            {
                ofn.flags = ofn.flags | OFN_HIDEREADONLY;
            }
            
            // Take the filter string from the .NET dialog
            string Filter = dlgToReplace.Filter.Replace("|", "\0");
            // Added 2 null characters for safety
            Filter += "\0\0";
            ofn.sFilter = Filter;
            ofn.nFilterIndex = dlgToReplace.FilterIndex;
            ofn.sDefFileExt = null;
            ofn.sFileTitle = null; // Retrieves the filename only if this is set
            ofn.nMaxTitle = 0;
            
            // Set Initial Directory to the one set with .NET dialog
            ofn.sInitialDir = dlgToReplace.InitialDirectory + "\0\0"; // Added 2 null characters
            
            // Set dialog windows's title bar to the one set with .NET dialog
            ofn.sDialogTitle = dlgToReplace.Title + "\0\0"; // Added 2 null characters
            ofn.sTemplateName = null;
            
            // Maximum chars for the buffer. BEFORE calling GetOpenFileName, it's also
            // how many chars were allocated to sFile member.
            ofn.nMaxFile = MaxBuffer;
            
            // Allocate the whole buffer and clear its start
            ofn.sFile = Marshal.AllocHGlobal((ofn.nMaxFile + 1) * Marshal.SystemDefaultCharSize);
            // Zeroing the first four bytes gives an empty initial name, so the dialog does not
            // prefill the file box with leftover memory.
            Marshal.WriteInt32(ofn.sFile, 0, 0);
            
            //Show the Dialog box, check the result, and assign global variables as appropriate.
            if (WinAPIUtil.GetOpenFileName(ofn) != 0)
            {
                // Parse the pointer (ofn.sFile) to retrieve multiple filenames.
                // Buffered filenames are saved in series of null-terminated strings.
                IntPtr cur = ofn.sFile;
                int readinglength = 0;
                
                // Read each file and insert it to our results collection
                while (true)
                {
                    // When converted to .NET string, only up to the first null is read. Good.
                    string temp = Marshal.PtrToStringAuto(cur);
                    // Each entry is null-terminated, so the step is the string length plus one
                    // terminator, in bytes. For example, a 10-char name with 2-byte chars advances
                    // 22 bytes.
                    readinglength = (1 + temp.Length) * Marshal.SystemDefaultCharSize;
                    cur = new IntPtr(cur.ToInt64() + readinglength);
                    SelectedFiles.Add(temp);
                    
                    // Marshal.ReadInt16 reads by Shorts
                    if (!dlgToReplace.Multiselect || Marshal.ReadInt16(cur) == 0) // Double nulls signify end of list.
                    {
                        break;
                    }
                }
                
                // Work with SelectedFiles.
                // Adjust results to work as usual with the result of common dialog
                if (SelectedFiles.Count == 1) // When dialog was in multiselect mode but user picked only one file
                {
                    string tempPath = System.Convert.ToString(SelectedFiles[0]);
                    SelectedFolder = System.IO.Path.GetDirectoryName(tempPath);
                    // We remove the path part containing directory names from the filename
                    if (!this.IsRootFolder(SelectedFolder))
                    {
                        SelectedFolder = System.Convert.ToString(SelectedFolder + System.IO.Path.DirectorySeparatorChar);
                    }
                    SelectedFiles.RemoveAt(0);
                    SelectedFiles.Add(System.IO.Path.GetFileName(tempPath));
                }
                else // If more than one file was picked up:
                {
                    // First returned string is the folder
                    SelectedFolder = System.Convert.ToString(SelectedFiles[0]);
                    if (!this.IsRootFolder(SelectedFolder))
                    {
                        SelectedFolder = System.Convert.ToString(SelectedFolder + System.IO.Path.DirectorySeparatorChar);
                    }
                    // First returned string (folder) was removed
                    SelectedFiles.RemoveAt(0);
                }
                
                result = true;
            }
            else
            {
                // Handle possible common dialogbox returned values...
                int CommError = WinAPIUtil.CommDlgExtendedError();
                // Every branch only breaks, so any extended error, and a cancel (code 0), all end
                // with a false result.
                switch (CommError)
                {
                    case CDERR_STRUCTSIZE:
                    {
                        break;
                    }
                    case CDERR_LOADRESFAILURE:
                    {
                        break;
                    }
                    case FNERR_INVALIDFILENAME:
                    {
                        break;
                    }
                    case 0x0000:
                    {
                        break;
                    }
                }
                
                // Nothing was returned, either User has pressed cancel or quitted the dialog
                result = false;
            }
            
            // Release the file buffer
            if (!ofn.sFile.Equals(IntPtr.Zero))
            {
                Marshal.FreeHGlobal(ofn.sFile);
            }
        }
        catch (Exception)
        {
            result = false;
        }
        
        return result;
    }
}
}
