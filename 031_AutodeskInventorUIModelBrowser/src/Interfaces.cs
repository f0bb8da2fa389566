#region interfaces
namespace Autodesk.Inventor.UIModel.Browser
{
    // -------------------------
    // Type Definition
    // -------------------------

    // Browser Action Id
    // OEM extended ribbon as the right-most icon on each tree node

    // AddAction: Action Id should start from zero

    public enum BrowserActionId : uint
    {
        AddAction = 0,      // Basic example
    };

    // Browser Drop Type
    // Position of a dropped node relative to the target node

    public enum BrowserDropType
    {
        /// <summary>
        /// The values are single bits, so they can be OR'ed into a mask of allowed drop positions.
        /// </summary>
        DROPEFFECT_DONTKNOW = 1,
        DROPEFFECT_BEFORE = 2,
        DROPEFFECT_AFTER = 4,
        DROPEFFECT_INTO_AS_FIRST_CHILD = 8,
    };

    // Browser Entry Font Style
    // Flags for the text style of each node

    public static class BrowserEntryFontStyle
    {
        /// <summary>
        /// Bit flags. Combine them with OR, for example Bold | Italic = 3.
        /// </summary>
        public const uint FONT_Bold = 1;
        public const uint FONT_Italic = 2;
        public const uint FONT_Underline = 4;
        public const uint FONT_StrikeThru = 8;
    };

    // Browser Part Define

    public enum BrowserPartEnum
    {
        /// <summary>
        /// Members after PART_None take consecutive values from 1, so inserting a member in the
        /// middle shifts the values of every member after it.
        /// </summary>
        PART_None = 0,   // Mouse moved out of any part. When inside a node, such as whitespace
        PART_Icon,    // Assembly, Part icon
        PART_FirstStateIcon,
        PART_SecondStateIcon,
        PART_Text,    // Best position to pop-up a rename editor
        PART_Editor,  // Only shows up when 'Rename' systemic entry activated
        PART_LastStateIcon,
        PART_ToolIndicator, // right-click affordance (white box with down arrow within, as shown in UI)
        PART_TextMargin,   // Partial 'Text' area, without treatment of highlighting
        // No node was hit (a click on the blank area): the same value as PART_None.
        BrowserNodeNone = PART_None
    };


    // Edit scope
    // EditScopeMember - Editing partial Assembly intermediate part
    // EditScopeGlobal - Editing overall Assembly part

    public enum EditScopeEnum : uint
    {
        /// <summary>
        /// The numeric values are fixed with an explicit uint base. Keep them unchanged when adding
        /// members.
        /// </summary>
        None = 0,
        Member = 1,
        Global = 2,
        ///Multi Editing state (Weld Bead can be in Member, Global)
        MultiEdit = 3,
        EditingActiveMember = 4,
        EditingInactiveMember = 5,
        NotEditingMember = 6,
    }


    // -------------------------
    // Interfaces
    // -------------------------


    public interface INativeConnection
    {
        /// <summary>
        /// The native handle, held as a 64-bit value.
        /// </summary>
        ulong Handle { get; }
    };
}
// end of namespace Autodesk.Inventor.UIModel.Browser
#endregion
