/*
 * Plain data describing a task dialog: title and texts, common buttons, custom push and radio
 * buttons with default ids, progress bar and timer switches, a verification checkbox, an
 * expandable section and a footer. Buttons and RadioButtons are get-only lists created with the
 * object, so callers fill them rather than replace them.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Autodesk.Inventor.TaskDialog
{
    /// <summary>
    /// One custom button: the id it is known by, its label text and its note text.
    /// </summary>
    public class ButtonDefinition
    {
        public EButtonID Id { get; set; }
        public string Text { get; set; }
        public string Note { get; set; }
    }

    public class ButtonDefinitions : List<ButtonDefinition>
    {
    }

    public class TaskDialogDefinition
    {
        // Enable cancel button (X) on title bar
        public bool EnableCancel { get; set; } = true;

        // Enable title bar minimize button
        public bool CanMinimize { get; set; } = false;
        public ECommonButton CommonButtons { get; set; }
        public string Title { get; set; }

        public bool ShowProgressBar { get; set; }
        public bool ShowMarqueeProgressBar { get; set; }
        public bool EnableCallbackTimer { get; set; }
        /// <summary>
        /// Each icon can be given either as a common enum value or as a custom bitmap.
        /// </summary>
        public ECommonIcon MainIcon_Common { get; set; }
        public BitmapSource MainIcon_Custom { get; set; }

        public string MainInstruction { get; set; }
        public string Content { get; set; }

        /// <summary>
        /// Created once per definition and exposed without a setter, so the list instance never
        /// changes.
        /// </summary>
        ButtonDefinitions _Buttons = new ButtonDefinitions();
        public ButtonDefinitions Buttons
        {
            get { return _Buttons; }
        }
        public EButtonID DefaultButtonId { get; set; }
        public bool ShowButtonsAsLinks { get; set; }

        ButtonDefinitions _RadioButtons = new ButtonDefinitions();
        public ButtonDefinitions RadioButtons
        {
            get { return _RadioButtons; }
        }
        public EButtonID DefaultRadioButtonId { get; set; }

        public string VerificationText { get; set; }
        public bool IsVerificationChecked { get; set; }

        /// <summary>
        /// Text for the expandable section; the two control texts label its toggle in the expanded
        /// and collapsed states.
        /// </summary>
        public string ExpandedInformation { get; set; }
        public string ExpandedControlText { get; set; }
        public string CollapsedControlText { get; set; }
        public bool IsExpandedInFootArea { get; set; }
        public bool IsExpandedByDefault { get; set; }

        public string FooterText { get; set; }
        public ECommonIcon FooterIcon_Common { get; set; }
        public BitmapSource FooterIcon_Custom { get; set; }
    }


}
