/*
 * Finds windows for playback by enumerating top-level windows with EnumWindows and testing each
 * handle against a predicate. Public finders build the predicate from class name, caption or
 * style, then wrap it in layers: an optional caption-bar test, an optional enabled test, and a
 * process filter chosen from the ApplicationType. The first match wins, and IntPtr.Zero means none
 * matched. Separate helpers collect child controls by dialog id and search the UI Automation
 * children of this process's windows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UIAutomationClient;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer;

static class NativeHelper
{
    public static IntPtr FindDialog(ApplicationType app = ApplicationType.Inventor)
    {
        return FindEnabledDialogHWndWithACaptionBarByPred(
            h => string.Equals(WIN32API.GetClassName(h), "#32770"),
            app);  
    }

    /// <summary>
    /// Unlike the parameterless overload, this goes through FindAnyDialogHWndWithACaptionBarByPred,
    /// so a disabled dialog can still match.
    /// </summary>
    public static IntPtr FindDialog(string caption, ApplicationType app = ApplicationType.Inventor)
    {
        return FindAnyDialogHWndWithACaptionBarByPred(
            h =>
            {
                if (!string.Equals(WIN32API.GetClassName(h), "#32770"))
                    return false;

                string curCaption = WIN32API.GetWindowCaption(h);

                // Exactly matched.
                if (string.Equals(curCaption, caption))
                    return true;

                // To avoid the custom release has different name pattern with casepak for the dialog caption.
                if (caption.Contains("Autodesk Inventor Professional"))
                {
                    // A recorded caption with the longer product name is compared only in its
                    // shortened form, so the release-year rule below is never reached for it.
                    var normalizedCFcaption = caption.Replace("Autodesk Inventor Professional", "Autodesk Inventor");
                    return string.Equals(curCaption, normalizedCFcaption);
                }

                // To avoile the miss the automationid after year update.
                if (curCaption.Length == caption.Length && curCaption.EndsWith(UiaPlayer.SoftWareReleaseYear))
                {
                    // With a four-character year and two twelve-character captions, pos is 8 and
                    // only the first eight characters of each caption are compared. The
                    // equal-length check keeps Remove(pos) inside the recorded caption.
                    int pos = curCaption.Length - UiaPlayer.SoftWareReleaseYear.Length;
                    var curCaptionWithoutReleaseYear = curCaption.Remove(pos);
                    var recordedCaptionWithoutReleaseYear = caption.Remove(pos);
                    return string.Equals(curCaptionWithoutReleaseYear, recordedCaptionWithoutReleaseYear);
                }

                return false;
            }, 
            app);
    }

    public static IntPtr FindQtDialog()
    {
        return FindEnabledDialogHWndWithACaptionBarByPred(
            h => WIN32API.GetClassName(h).EndsWith("QWindowIcon"),
            ApplicationType.Inventor);
    }

    public static IntPtr FindHUDDialog()
    {
        // Goes straight to the enabled layer, so unlike the other dialog finders no caption bar is
        // required here.
        return FindTopLevelDialogHWndByPred(
            h => string.Equals(WIN32API.GetClassName(h), "#32770") && WIN32API.GetWindowCaption(h) == "HUDFieldDialog",
            ApplicationType.Inventor);
    }

    public static IntPtr FindDialogByCaption(string caption)
    {
        // An empty caption matches the first enabled, captioned window of the process.
        return FindEnabledDialogHWndWithACaptionBarByPred(
            h => WIN32API.GetWindowCaption(h).StartsWith(caption),
            ApplicationType.Inventor);
    }

    public static IntPtr FindAnyDialogHWndWithACaptionBarByPred(Predicate<IntPtr> match, ApplicationType app)
    {
        return FindHWndInProcessByPred(
                h => HasCaptionBar(h) && match(h),
                app);
    }

    public static IntPtr FindEnabledDialogHWndWithACaptionBarByPred(Predicate<IntPtr> match, ApplicationType app)
    {
        return FindTopLevelDialogHWndByPred(
                h => HasCaptionBar(h) && match(h),
                app);
    }

    static bool HasCaptionBar(IntPtr h)
    {
        // The mask holds two style bits and both must be set; a window with only one of them
        // counts as having no caption bar.
        var captionStyle = WIN32API.GetWindowStyle(h) & 0x00C00000u;
        return captionStyle == 0x00C00000u;
    }

    public static IntPtr FindCCEDialog()
    {
        // There is no process filter here: any top-level window on the desktop with this exact
        // caption qualifies, as in FindProteinDialog.
        return FindTopLevelHWndByPred(h =>
                                      WIN32API.GetWindowCaption(h) == "Content Center Editor...");
    }

    public static IntPtr FindProteinDialog(string caption)
    {
        return FindTopLevelHWndByPred(h => WIN32API.GetWindowCaption(h) == caption);
    }

    public static IntPtr FindActiveWPFWindow()
    {
        // Needs a caption bar, enabled and visible state, and a class name starting with WPF's
        // HwndWrapper prefix, and skips class names that contain "UIA IDE thread".
        return FindHWndInProcessByPred(
            h => 
                (WIN32API.GetWindowStyle(h) & 0x00C00000u) == 0x00C00000u
                && WIN32API.IsWindowEnabled(h)
                && WIN32API.IsWindowVisible(h)
                && WIN32API.GetClassName(h).StartsWith("HwndWrapper", StringComparison.OrdinalIgnoreCase) 
                && !WIN32API.GetClassName(h).Contains("UIA IDE thread"),
            ApplicationType.Inventor);
    }

    static IntPtr FindTopLevelDialogHWndByPred(Predicate<IntPtr> match, ApplicationType app)
    {
        return FindHWndInProcessByPred(
                h => WIN32API.IsWindowEnabled(h) && match(h),
                app);
    }

    static IntPtr FindHWndInProcessByPred(Predicate<IntPtr> match, ApplicationType app)
    {
        int processId = 0;
        // Four application types are looked up by process name; every other value, Inventor
        // included, uses the current process.
        switch (app)
        {
            case ApplicationType.Casepak:
                processId = GetProcessIdByName("DtDv");
                break;

            case ApplicationType.TaskScheduler:
                processId = GetProcessIdByName("TaskScheduler");
                break;

            case ApplicationType.StyleLibraryEditor:
                processId = GetProcessIdByName("StyleLibraryManager");
                break;

            case ApplicationType.Protein:
                processId = GetProcessIdByName("DTCPexe");
                break;

            default:
                processId = Process.GetCurrentProcess().Id;
                break;
        }

        // The process test runs first, so the caller's predicate only sees windows of that
        // process.
        return FindTopLevelHWndByPred(
                h =>
                    WIN32API.GetWindowProcessId(h) == processId
                    && match(h));
    }

    static int GetProcessIdByName(string name)
    {
        var procs = Process.GetProcessesByName(name);
        // A missing process throws instead of yielding zero; when several processes share the
        // name, the first in the array is used.
        if (procs == null || procs.Length == 0 || procs[0] == null)
            throw new PlayerException("No such process with name " + name);
        return procs[0].Id;
    }

    static IntPtr FindTopLevelHWndByPred(Predicate<IntPtr> match)
    {
        IntPtr ret = IntPtr.Zero;
        WIN32API.EnumWindows((h, l) =>
        {
            if (match(h))
            {
                ret = h;
                return false;//False means stop enumeration.
            }
            return true;  //Return true means keep going.
        }, IntPtr.Zero);

        return ret;
    }

    public static IUIAutomationElement FindAutomationElementByCondition(IUIAutomationCondition condition)
    {
        IUIAutomationElement ret = null;

        int processId = Process.GetCurrentProcess().Id;

        // Only enabled top-level windows of this process are tried. Each is wrapped as a UI
        // Automation element and only its direct children are searched, so the window itself never
        // matches. The first hit ends the walk, and null means nothing matched.
        WIN32API.EnumWindows(
            (h, l) =>
            {
                if (WIN32API.GetWindowProcessId(h) != processId)
                    return true;

                if (!WIN32API.IsWindowEnabled(h))
                    return true;

                IUIAutomationElement element = UiaContext.Automation.ElementFromHandle(h);
                if (element == null)
                    return true;

                IUIAutomationElement retElement = element.FindFirst(TreeScope.TreeScope_Children, condition);
                if (retElement == null)
                    return true;

                ret = retElement;
                return false;
            },
            IntPtr.Zero);

        return ret;
    }

    public static List<IntPtr> FindControls(IntPtr hDialog, int controlId)
    {
        List<IntPtr> rets = new List<IntPtr>();

        // EnumChildWindows also visits nested descendants and the callback never stops it, so
        // every visible, enabled control with the id is collected; the list is empty when none
        // match.
        WIN32API.EnumChildWindows(
            hDialog,
            (h, l) =>
            {
                if (WIN32API.GetDlgCtrlID(h) == controlId
                    && WIN32API.IsWindowVisible(h)
                    && WIN32API.IsWindowEnabled(h))
                    rets.Add(h);
                return true;
            },
            IntPtr.Zero);

        return rets;
    }
}
