using System;
using System.ComponentModel;

using Autodesk.Inventor.Prompter;

namespace Autodesk.Inventor.Prompter
{
#region Component Specific enum type(s)

    /// <summary>
    /// Specifies type of response it is, basically instructing
    /// that which button appears as default
    /// </summary>
    public enum PrompterDefaultButton
    {
            MB_DEFBUTTON1 = 0x00000000       ,                  // the default button is the first control button in the prompt
            MB_DEFBUTTON2 = 0x00000100       ,                  // the default button is the second control button in the prompt
            MB_DEFBUTTON3 = 0x00000200       ,                  // the default button is the third control button in the prompt
    };

    /// <summary>
    /// Set of values for prompting type enumeration.
    /// This is how the set of buttons can get selected.
    /// These values are selected to match the same values
    /// used by Windows so that a cast straight across will
    /// work.
    /// </summary>
    public enum PrompterType
    {
        MB_OK                   =0x00000000      ,                  // button selection is just 'OK'
        MB_OKCANCEL             =0x00000001      ,
        MB_ABORTRETRYIGNORE     =0x00000002      ,
        MB_YESNOCANCEL          =0x00000003      ,
        MB_YESNO                =0x00000004      ,
        MB_RETRYCANCEL          =0x00000005      ,
        MB_CANCELTRYCONTINUE	=0x00000006      ,
    };

     /// <summary>
     /// Set of the valid return magic numbers that are returned
     /// from the Custom Prompter after it closes
     /// These values are selected to match the same values
     /// used by Windows so that a cast straight across will
     /// work.
     /// </summary>
    public enum PrompterResponseValue
    {
        IDNONE      = 0,
        IDOK        = 1,
        IDCANCEL    = 2,
        IDABORT     = 3,
        IDRETRY     = 4,
        IDIGNORE    = 5,
        IDYES       = 6,
        IDNO        = 7,
        /// <summary>
        /// Values 8 and 9 are skipped to match the Windows ID numbering.
        /// </summary>
        IDTRYAGAIN	= 10,
        IDCONTINUE	= 11
    }

    /// <summary>
    /// Set of valid values for prompting options.
    /// This is what is used to enable the group of radio
    /// box options for a user to select from the controlling
    /// prompter
    /// These values are selected to match the same values
    /// as defined in the middle-layer so riding through can occur
    /// properly.
    /// </summary>
    [Flags]
    public enum PrompterOptionEnum
    {
        None = 0,
        Always = 1,
        OncePerOper = 2,
        NotThisSession = 4,
        NeverAgain = 8,
    };

    /// <summary>
    /// Values sent across in 'long' that represent the various
    /// option masks going across for the prompting system. These
    /// guys have to be changed if the typedef guys above change their values.
    /// </summary>
    internal static class PrompterOptionMasks
    {
        public const uint ALWAYS = 0x7777;
        public const uint ONCE = 0x1000;
        public const uint SESSION = 0x2000;
        public const uint NEVER = 0x4000;
    };
    
    /// <summary>
    /// Returns the enumeration associated with the X button selection on a prompter.
    /// </summary>
    public enum XButtonValueEnum
    {
        /// <summary>
        /// Mimics the X button to the adminstrator/end user.
        /// </summary>
        IDNONE = 0,
        /// <summary>
        /// Disables the X button in the prompter dialog.
        /// </summary>
        DISABLED = 1
    }

#endregion

#region Misc object definition for Prompter engine
    // +-----------------------------------------------------------------------
    // Interface:
    //      IPrompterOutputMessages
    // Function:
    //      Interface to obtain various details related to modal system
    //
    // ------------------------------------------------------------------------
    public interface IPrompterOutputMessages
    {
        /// <summary>
        /// Represents a method to ask the host application to show the spoofed 
        /// help topic on the native help facility
        /// </summary>
        /// <param name="helpTopic">Value to be spoofed along with local repository</param>
        void ShowHelpTopic(string helpTopic);

        /// <summary>
        /// Opens the specified URL from default browser
        /// </summary>
        /// <param name="url">Complete URL for the html</param>
        void OpenURL(string url);

        /// <summary>
        /// Asks inventor to get the title for dialog message where prompter failed to
        /// get prefilled title
        /// </summary>
        /// <returns>Default title for prompting dialog</returns>
        string GetDefaultTitle();

        void CustomizeUIDirty();
    }



#endregion
}
