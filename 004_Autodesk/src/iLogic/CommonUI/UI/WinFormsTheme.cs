/*
 * Applies or removes a DevExpress skin and theme colors across WinForms control trees, picking the
 * dark or light skin from ThemeState.IsDarkTheme. ApplyOrResetTheme is the form-level entry point:
 * in dark mode it skins the form, and otherwise it restores the default look and feel. Both paths
 * walk the Controls collection recursively. EnsureInitialization registers the custom skins once
 * per process before any form is skinned. The SetDefaultValues overloads give individual buttons,
 * tabs and tree lists DPI-scaled sizes and theme colors.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Versioning;
using System.Windows.Forms;
using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.ThemeSkins;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;

namespace Autodesk.iLogic.CommonUI.UI;

public static class WinFormsTheme
{
    public static string DarkThemeName = CustomThemeSkins.DarkThemeName;

    public static string LightThemeName = CustomThemeSkins.LightThemeName;

    private static bool _initialized;

    [SupportedOSPlatform("windows")]
    public static void EnsureInitialization()
    {
        if (_initialized)
        {
            return;
        }
        CustomThemeSkins.Register();

        // The flag is set only after Register returns, so if registration throws, the next call
        // tries again.
        _initialized = true;
    }

    [SupportedOSPlatform("windows")]
    public static void ApplyOrResetTheme(XtraForm form)
    {
        EnsureInitialization();

        // Light mode does not apply the light skin here. The form falls back to the default look
        // and feel instead, so the light skin is reached only through direct ApplyTheme or
        // ApplyThemeToLookAndFeel calls.
        if (ThemeState.IsDarkTheme)
        {
            ApplyTheme(form);
        }
        else
        {
            ResetTheme(form);
        }
    }

    [SupportedOSPlatform("windows")]
    public static void ApplyTheme(XtraForm form, bool force = false)
    {
        // In the designer, return before skins are registered or any control is changed.
        if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
        {
            return;
        }

        // For performance reasons, don't apply our themes/skins to all XtraForms
        if (!force &&
            form.Tag is not ("iLogicBrowser" or
                                         "AddForm" or
                                         "FormEditor" or
                                         "FormSizeConstraints" or
                                         "DynamicForm" or
                                         "CodeClipBoardDialog" or
                                         "EntityNameDialog" or
                                         "CompileErrorDialog" or
                                         "ExceptionDialog" or
                                         "EditRuleDialog" or
                                         "RuleNameDialog" or
                                         "MessageBoxWizard" or
                                         "MessageDialog" or
                                         "ReadOnlyExternalRule"))
        {
            // Unless force is true, only forms whose Tag is exactly one of these strings are
            // themed. A form with a null or non-string Tag is left as it is.
            return;
        }

        EnsureInitialization();

        // The cast is needed. Without it the call binds back to this XtraForm overload and
        // recurses without end, instead of reaching the control-tree overload.
        ApplyTheme((Control)form);
    }

    [SupportedOSPlatform("windows")]
    private static void ResetTheme(XtraForm XtraForm)
    {
        XtraForm.LookAndFeel.UseDefaultLookAndFeel = true;
        // The form itself gets both the default look and feel and the default colors, while child
        // controls get only one of the two in ResetTheme(Control).
        SetDefaultColors(XtraForm);

        foreach (Control control in XtraForm.Controls)
        {
            ResetTheme(control);
        }
    }

    [SupportedOSPlatform("windows")]
    public static void ApplyTheme(this Control control)
    {
        // Apply our custom skin
        ISupportLookAndFeel? ilf = control as ISupportLookAndFeel;
        if (ilf is not null)
        {
            SetSkin(ilf);
        }

        // Skinnable controls get only the skin, and plain controls get only the browser colors. An
        // XtraTabControl is the exception and gets both.
        if (ilf is null || control is XtraTabControl)
        {
            SetThemeColors(control);
        }

        foreach (Control c in control.Controls)
        {
            ApplyTheme(c);
        }
    }

    [SupportedOSPlatform("windows")]
    public static void ApplyThemeToLookAndFeel(ISupportLookAndFeel? lf)
    {
        if (lf is not null)
        {
            SetSkin(lf);
        }
    }

    [SupportedOSPlatform("windows")]
    private static void SetSkin(ISupportLookAndFeel ilf)
    {
        ilf.LookAndFeel.UseDefaultLookAndFeel = false;
        ilf.LookAndFeel.Style = LookAndFeelStyle.Skin;
        // The skin name is read from ThemeState on every call, so calling again after a theme
        // switch updates controls that are already skinned.
        ilf.LookAndFeel.SkinName = ThemeState.IsDarkTheme ? DarkThemeName : LightThemeName;
    }

    [SupportedOSPlatform("windows")]
    public static void ApplyThemeToLookAndFeel(BarAndDockingController bdc)
    {
        // BeginUpdate and EndUpdate batch the four look-and-feel changes into a single update of
        // the controller.
        bdc.BeginUpdate();
        bdc.LookAndFeel.UseDefaultLookAndFeel = false;
        bdc.LookAndFeel.Style = LookAndFeelStyle.Skin;
        bdc.LookAndFeel.SkinName = ThemeState.IsDarkTheme ? DarkThemeName : LightThemeName;
        bdc.PaintStyleName = "Skin";
        bdc.EndUpdate();
    }

    [SupportedOSPlatform("windows")]
    private static void ResetTheme(Control control)
    {
        // Reset ISupportLookAndFeel controls to the default look and feel
        if (control is ISupportLookAndFeel ilf)
        {
            // Only UseDefaultLookAndFeel is restored here. Colors set earlier on a skinnable
            // control, such as an XtraTabControl, are not reset.
            ilf.LookAndFeel.UseDefaultLookAndFeel = true;
        }
        // Other controls get the default colors
        else
        {
            SetDefaultColors(control);
        }

        foreach (Control c in control.Controls)
        {
            ResetTheme(c);
        }
    }

    [SupportedOSPlatform("windows")]
    private static void SetThemeColors(Control control)
    {
        control.BackColor = ThemeState.BrowserBackgroundColor;
        control.ForeColor = ThemeState.BrowserTextColor;
    }

    [SupportedOSPlatform("windows")]
    private static void SetDefaultColors(Control control)
    {
        control.BackColor = Control.DefaultBackColor;
        control.ForeColor = Control.DefaultForeColor;
    }

    [SupportedOSPlatform("windows")]
    public static void SetDefaultValues(SimpleButton button)
    {
        DpiConverter dpi = new(button);
        // The minimum size is 88 by 32 DIP, converted to pixels for this button's DPI.
        Size minSize = new(dpi.DipToPixelsInX(88), dpi.DipToPixelsInY(32));
        button.MinimumSize = minSize;

        // Scale the button's default padding
        Padding padding = button.Padding;
        int minPadding = dpi.DipToPixelsInX(4);
        // Math.Max only raises the left and right padding to at least 4 DIP and keeps any larger
        // padding already set. Top and bottom padding are untouched.
        padding.Left = Math.Max(padding.Left, minPadding);
        padding.Right = Math.Max(padding.Right, minPadding);
        button.Padding = padding;
    }

    [SupportedOSPlatform("windows")]
    public static void SetDefaultValues(XtraTabControl tab, Color? backColor = default)
    {
        // With no color passed, the tab's background stays as it is, but the border color is
        // always set.
        if (backColor is not null)
        {
            // Set the color of the tab's contents (i.e., the tab's background color)
            tab.BackColor = (Color)backColor;
            tab.AppearancePage.PageClient.BackColor = (Color)backColor;
        }

        // Style the tab's border to match the browser's colors.
        tab.Appearance.BorderColor = ThemeState.BorderColor;
    }

    [SupportedOSPlatform("windows")]
    public static void SetDefaultValues(TreeList treeList, bool hideTreeLines = false)
    {
        treeList.BackColor = ThemeState.ControlBackgroundColor;
        treeList.Appearance.Empty.BackColor = ThemeState.ControlBackgroundColor;
        treeList.Appearance.Row.BackColor = ThemeState.ControlBackgroundColor;
        treeList.Appearance.VertLine.BackColor = ThemeState.TreeLineColor;
        treeList.Appearance.HorzLine.BackColor = ThemeState.TreeLineColor;
        // Hide the indicator, which shows the focused row
        treeList.OptionsView.ShowIndicator = false;

        // Passing false leaves the current line settings alone; it does not switch hidden lines
        // back on.
        if (hideTreeLines)
        {
            treeList.OptionsView.ShowVertLines = false;
            treeList.OptionsView.ShowHorzLines = false;
        }
    }
}
