using Inventor;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;

namespace Autodesk.iLogic.CommonUI.InventorUtils;

/// <summary>
/// Provides methods to maintain panel buttons.
/// </summary>
public class CommandUiUtils
{
    /// <summary>
    /// Recreates command panel buttons if necessary.
    /// </summary>
    /// <param name="commandBar">The command bar that contains the buttons.</param>
    /// <param name="buttons">The buttons that should be visible in the command bar.</param>
    [SupportedOSPlatform("windows")]
    [CLSCompliant(false)]
    public static void CommandBarEnsureButtons(CommandBar commandBar, ButtonDefinition[] buttons)
    {
        CommandBarControls commandBarControls = commandBar.Controls;

        bool correctButtons = false;
        // Existing controls count as correct only if they match the leading buttons in order by
        // InternalName; e.g. bar [A,B] with buttons [A,B,C] keeps A and B and appends C.
        if (commandBarControls.Count <= buttons.Length)
        {
            correctButtons = true;
            int x = 0;
            foreach (CommandBarControl commandBarControl in commandBarControls)
            {
                if (commandBarControl.ControlDefinition.InternalName != buttons[x].InternalName)
                {
                    correctButtons = false;
                }
                ++x;
            }
        }

        if (!correctButtons)
        {
            // Remove all buttons
            for (int i = commandBarControls.Count; i > 0; --i)
            {
                // The collection is indexed from 1, and deleting from the end keeps the remaining
                // indexes valid.
                commandBarControls[i].Delete();
            }
        }

        // Add any missing buttons
        if (commandBarControls.Count < buttons.Length)
        {
            // Starts at the current count, so only the missing trailing buttons are appended.
            for (int i = commandBarControls.Count; i < buttons.Length; ++i)
            {
                commandBarControls.AddButton(buttons[i]);
            }
        }
    }
}
