/*
 * Gives the add-in's dialogs a shared base that takes on Inventor's text font and remembers where
 * each dialog sat on screen. InitBaseForm applies the font and then calls Reposition. Reposition
 * reads x, y, width and height from the add-in's preference file, under a key built from the form
 * name and the StartUp section. Saveposition writes the same four values back under that key. The
 * name passed to the public constructor keeps each dialog's values apart, and Reposition finds
 * stored values only after Saveposition has run for that name.
 */
using InventorAddInUtils;
using Inventor;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AssemblyBonusTools;

public class ASTBaseForm : Form
    {
        /// <summary>
        /// This is the key prefix for the stored values. Only the private constructor keeps this
        /// default, because the public one replaces it.
        /// </summary>
        string ApplicationFormName = "AssemblyBonusToolsBaseForm";

        const string RegSection = "StartUp";
        const string AppFormXPos = "FormXPos";
        const string AppFormYPos = "FormYPos";
        const string FormWidth = "FormWidth";
        const string FormHeight = "FormHeight";

        const string PerferenceFileName = "Autodesk.AssemblyBonusTools.Inventor.addin";

        public void InitBaseForm(bool bRestoreSize = true)
        {
            ApplyInventorFont();

            Reposition(bRestoreSize);
        }

        /// <summary>
        /// Any failure while reading the options or building the font is swallowed, so the form
        /// keeps its current font.
        /// </summary>
        private void ApplyInventorFont()
        {
            try
            {
                // Get active font setting.
                string FontName = StandardAddInServer.InventorApplication.GeneralOptions.TextAppearance;
                int FontSize = StandardAddInServer.InventorApplication.GeneralOptions.TextSize;

                // Pass font onto form.
                this.Font = new Font(FontName, FontSize);
            }
            catch
            {

            }
        }

        public void Reposition(bool bRestoreSize = true)
        {
            try
            {

                // These are the fallback coordinates when nothing is stored: a form with no saved
                // values opens at (100, 250) with its designed size.
                int xpos = 100;
                int YPos = 250;

                this.Width = this.Size.Width;
                this.Height = this.Size.Height;

                // Get Preferences.
                using (PreferenceFile preferenceFile = new(true, PerferenceFileName, false))
                {
                    nint Key;

                    Preferences.OpenKey(preferenceFile.Id(), $"{ApplicationFormName}\\{RegSection}", out Key);

                    // Retrieve position info.
                    if (Preferences.Read(Key, AppFormXPos, out int value) == (int)PreferencesError.PreferencesSuccess)
                    {
                        xpos = value;
                    }

                    if (Preferences.Read(Key, AppFormYPos, out value) == (int)PreferencesError.PreferencesSuccess)
                    {
                        YPos = value;
                    }

                    // The non-short-circuit & still calls Read when bRestoreSize is false, but the
                    // size is applied only when both sides hold. For example, with bRestoreSize
                    // false and a stored width of 600, the width is left alone.
                    if (bRestoreSize & Preferences.Read(Key, FormWidth, out value) == (int)PreferencesError.PreferencesSuccess)
                    {
                        this.Width = value;
                    }

                    if (bRestoreSize & Preferences.Read(Key, FormHeight, out value) == (int)PreferencesError.PreferencesSuccess)
                    {
                        this.Height = value;
                    }

                    // The key is closed before the location is set. The location is applied only
                    // if every step above succeeded, because an exception jumps straight to the
                    // empty catch.
                    Preferences.CloseKey(Key);

                    // Set form location.
                    this.Location = new System.Drawing.Point(xpos, YPos);
                }
            }
            catch
            {

            }
        }

        public void Saveposition()
        {
            try
            {
                // Get position.
                int x = this.Location.X;
                int y = this.Location.Y;

                // Get Preferences.
                using (PreferenceFile preferenceFile = new(false, PerferenceFileName, false))
                {
                    nint Key = 0;

                    // CreateKey is used here rather than OpenKey, so the first save also creates
                    // the key that Reposition later opens.
                    Preferences.CreateKey(preferenceFile.Id(), $"{ApplicationFormName}\\{RegSection}", ref Key);

                    // Save position info.
                    Preferences.Write(Key, AppFormXPos, x);
                    Preferences.Write(Key, AppFormYPos, y);
                    Preferences.Write(Key, FormWidth, this.Width);
                    Preferences.Write(Key, FormHeight, this.Height);

                    Preferences.CloseKey(Key);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// strFormName becomes the key prefix, so two forms given the same name share one stored
        /// position and size.
        /// </summary>
        public ASTBaseForm(string strFormName)
        {
            this.ApplicationFormName = strFormName;
        }

        private ASTBaseForm()
        {

        }
}
