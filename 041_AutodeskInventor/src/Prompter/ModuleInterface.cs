/*
 * Static entry point that callers use to show prompts, query and edit prompter definitions held by
 * Module, and host the embedded customization page. Query methods share one pattern: they fill the
 * out value with a fallback, look the definition up with Module.FindPrompter, and return false
 * when the id is unknown. The two ShowPrompt overloads build a PrompterModel, either from a raw
 * button type or from a stored definition, attach it to a PromptDialog, and block in ShowDialog.
 * After the dialog closes they read the chosen button and option back from the model. A lazily
 * built dictionary of CustomizeablePrompterDefinition wrappers feeds the customization page and is
 * kept in step by CreatePrompter and DeleteCustomPrompter, but only once it exists. The
 * customization calls expect CreateCustomizeUI first and DestroyCustomizeUI last; calls made while
 * no page exists return empty or false results.
 */
using Autodesk.Inventor.TaskDialog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Inventor.Prompter
{
    /// <summary>ModuleInterface in InvPrompter</summary>
    public static class ModuleInterface
    {
        #region Data
            /// <summary>
            /// Cached window caption; it is refilled from OutputMessages whenever it is null or
            /// empty.
            /// </summary>
            private static string                               _DefaultTitle;
            /// <summary>
            /// Single customization page, shared across CreateCustomizeUI calls until
            /// DestroyCustomizeUI clears it.
            /// </summary>
            private static CustomizePage                        _CustomizePage;
            /// <summary>
            /// Host window whose RootVisual is the customization page.
            /// </summary>
            private static HwndSource                           _Host;
            /// <summary>
            /// Lazily built cache of wrapped definitions keyed by prompter id; it stays null until
            /// the Prompters property is first read.
            /// </summary>
            private static Dictionary<string,
                                      CustomizeablePrompterDefinition>   _Prompters;
        #endregion

        #region Properties
        /// <summary>
        /// The name of the class that provides output messages.
        /// </summary>
        public static IPrompterOutputMessages OutputMessages { get; set; }

        #endregion

        #region Accessors
        /// <summary>
        /// Get the name or title that used in the window caption.
        /// </summary>
        public static string DefaultTitle
        {
            get 
            {
                // OutputMessages must be assigned before the first read, otherwise this call
                // dereferences null; an empty title returned from it is requested again on the
                // next read.
                if (String.IsNullOrEmpty(_DefaultTitle))
                {
                    _DefaultTitle = OutputMessages.GetDefaultTitle();
                }
                return _DefaultTitle;
            }
        }
        #endregion

        #region Module interface
        public static void LoadPrompters( string fileName )
        {
            Module.LoadPrompterSet( fileName );
        }

        public static uint ShowPrompt(
            UInt64 parentWindow, 
            string title,
            uint iconId,
            string prompt,
            string helpTopic,
            uint messageBoxType,
            uint defaultButtonIndex,
            uint promptRadioIndex,
            uint promptRestrictions,
            out int optionIndex )
        {
            // The raw messageBoxType selects which buttons the model builds, and it must exist
            // before SetDefaultButtonIndex, which indexes the built Responses list.
            PrompterModel model = new PrompterModel( (PrompterType)messageBoxType );
            model.Title = title;
            model.IconId = iconId;
            // The model masks this value with Consts.NO_RESTRICTIONS and recomputes enabled
            // options and buttons from it.
            model.Restrictions = promptRestrictions;
            model.HelpTopic = helpTopic;
            model.OptionIndex = (int)promptRadioIndex;
            // The index is a position in model.Responses, for example 1 on a two-button type
            // selects the second button; an index past the end makes the list indexer throw.
            model.SetDefaultButtonIndex( defaultButtonIndex );

            PromptDialog f = new PromptDialog((IntPtr)parentWindow);
            f.Title = title;
            f.Prompt = prompt;
            f.Model = model;
            // Blocks until the dialog closes; the out values are read from the model afterwards,
            // so they reflect what the dialog left there.
            f.ShowDialog();

            optionIndex = f.Model.OptionIndex;

            // Starts as the default button's value set above and is returned as its numeric
            // response id.
            return (uint)f.Model.ButtonResponse;
        }

        public static uint ShowPrompt(
            UInt64 parentWindow,
            string prompterId, 
            uint nDefaultResponse, 
            ref int optionIndex, 
            string arg1, 
            string arg2, 
            string arg3 )
        {
            // Looks up a stored definition by id; the lookups below read its members directly.
            InvPrompterDefinition prompter = Module.FindPrompter(prompterId);

            System.String title = null;

            // Title choice: an empty definition title falls back to DefaultTitle; built-in titles
            // are format strings, so "Delete {0}?" with arg1 "Part1" becomes "Delete Part1?";
            // other titles are shown as stored.
            if (String.IsNullOrEmpty(prompter.Title))
            {
                title = DefaultTitle;
            }
            else if (prompter.IsBuiltIn)
            {
                title = String.Format(prompter.Title, arg1, arg2, arg3);
            }
            else
            {
                title = prompter.Title;
            }

            PromptDialog vForm = new PromptDialog((IntPtr)parentWindow, prompter, arg1, arg2, arg3 );
            vForm.Title = title;

            vForm.Model = new PrompterModel( prompter );
            vForm.Model.Title = title;
            vForm.Model.HelpTopic = prompter.HelpTopic;
            vForm.Model.Restrictions = prompter.Restrictions;
            // Setting ButtonResponse also marks the matching button as default and focused in the
            // model.
            vForm.Model.ButtonResponse = (PrompterResponseValue)nDefaultResponse;
            // optionIndex is both input and output: it seeds the selected option and receives the
            // one chosen when the dialog closes.
            vForm.Model.OptionIndex = optionIndex;

            vForm.ShowDialog();

            optionIndex = vForm.Model.OptionIndex;

            return (uint)vForm.Model.ButtonResponse;
        }

        /// <summary>
        /// Get the title and the used placeholder text of the prompter
        /// </summary>
        public static bool GetPrompterString(
            string prompterId,
            string arg1,
            string arg2,
            string arg3,
            out string prompterString)
        {
            // Stays empty when the definition has no TextItem inline; the method still returns
            // true in that case.
            prompterString = "";

            var prompter = Module.FindPrompter(prompterId);
            if (null == prompter)
            {
                return false;
            }

            // Only the first TextItem is formatted with the three arguments; later inlines are
            // ignored.
            foreach (var inline in prompter.Inlines)
            {
                var txt = inline as TextItem;
                if (null != txt)
                {
                    prompterString = String.Format(txt.Text, arg1, arg2, arg3);
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// Check if a prompter exists.
        /// </summary>
        public static bool PrompterExists(string prompterId)
        {
            return Module.FindPrompter(prompterId) != null;
        }

        /// <summary>
        /// Get a definition with a given position.
        /// </summary>
        public static bool GetPrompterID(uint pos, out string prompterId)
        {
            prompterId = String.Empty;

            long prompterCount = Module.GetPrompterCount();

            // pos must be below the prompter count; for example with 3 prompters, pos 3 returns
            // false and leaves prompterId empty.
            if (prompterCount <= pos)
            {
                return false;
            }

            string[] prompters = Module.GetPrompterKeys();

            prompterId = prompters[pos];

            return true;
        }

        /// <summary>
        /// Get the Ids of all prompter definitions created.
        /// </summary>
        public static void GetAllPrompterIDs(out List<string> prompterIds)
        {
            prompterIds = Module.GetPrompterKeys().ToList();
        }

        /// <summary>
        /// Get the title with the specified prompter.
        /// </summary>
        public static bool GetPrompterTitle(string prompterId, out string title)
        {
            title = string.Empty;

            var prompter = Module.FindPrompter(prompterId);
            if (null == prompter)
            {
                return false;
            }
            title = prompter.Title;

            return true;
        }

        /// <summary>
        /// Get the text displayed in the prompter.
        /// </summary>
        public static bool GetPrompterDisplayedPromptText(string prompterId, out string text)
        {
            text = string.Empty;

            var prompter = Module.FindPrompter(prompterId);
            if (null == prompter)
            {
                return false;
            }
            text = prompter.OptionBoxText;

            return true;
        }

        /// <summary>
        /// Get the prompter text located at the bottom of the prompter.
        /// </summary>
        public static bool GetPrompterPromptText(string prompterId, out string text)
        {
            text = string.Empty;
            var prompter = Module.FindPrompter(prompterId);
            if (null == prompter)
            {
                return false;
            }

            // Built-in definitions supply this text from OptionBoxText; other definitions are read
            // as InvPrompterDefinitionAPI and use PromptText.
            if (prompter.IsBuiltIn)
            {
                text = prompter.OptionBoxText;
            }
            else
            {
                InvPrompterDefinitionAPI codeDefinition = prompter as InvPrompterDefinitionAPI;
                text = codeDefinition.PromptText;
            }

            return true;
        }

        /// <summary>
        /// Get the buttons of the prompter.
        /// </summary>
        public static bool GetPrompterButtons(string prompterId, out PrompterType buttons)
        {
            buttons = PrompterType.MB_OK;

            var prompter = Module.FindPrompter(prompterId);
            if (null == prompter)
            {
                return false;
            }
            buttons = prompter.Buttons;

            return true;
        }

        /// <summary>
        /// Get the image of the prompter
        /// </summary>
        public static bool GetPrompterIcon(string prompterId, out MessageBoxImage icon)
        {
            icon = MessageBoxImage.None;

            var prompter = Module.FindPrompter(prompterId);
            if (null == prompter)
            {
                return false;
            }
            icon = prompter.Icon;

            return true;
        }

        /// <summary>
        /// Get the default response button
        /// </summary>
        public static bool GetPrompterDefaultResponse(string prompterId, out PrompterResponseValue response)
        {
            response = PrompterResponseValue.IDNONE;

            var prompter = Module.FindPrompter(prompterId);
            if (null == prompter)
            {
                return false;
            }
            response = prompter.DefaultButton;

            return true;
        }
        
        /// <summary>
        /// Get the default button.
        /// </summary>
        public static bool GetPrompterDefaultButton(string prompterId, out PrompterDefaultButton response)
        {
            response = PrompterDefaultButton.MB_DEFBUTTON1;

            var prompter = Module.FindPrompter(prompterId);
            if (null == prompter)
            {
                return false;
            }
            response = prompter.MessageBoxDefaultButton;

            return true;
        }

        /// <summary>
        /// Set a new default button for a prompter.
        /// </summary>
        public static bool PutPrompterDefaultButton(string promptId, PrompterDefaultButton uType)
        {
            // Enum.IsDefined accepts only exact named values, so an undefined value is rejected
            // before Module is called.
            if (!Enum.IsDefined(typeof(PrompterDefaultButton), (int)uType))
            {
                return false;
            }

            return Module.PutPrompterDefaultButton(promptId, uType);
        }

        /// <summary>
        /// Get information about the prompter if it's built in or not.
        /// </summary>
        public static bool GetPrompterIsBuiltIn(string prompterId, out bool builtIn)
        {
            builtIn = false;

            var prompter = Module.FindPrompter(prompterId);
            if (null == prompter)
            {
                return false;
            }

            builtIn = prompter.IsBuiltIn;

            return true;
        }

        /// <summary>
        /// Delete user and code generated prompters.
        /// </summary>
        /// <param name="prompterId">ID of the prompter to remove.</param>
        /// <returns>if the prompter was deleted.</returns>
        public static bool DeleteCustomPrompter(string prompterId)
        {
            // The cache is only touched after Module reports a successful delete, and only if it
            // has already been built.
            if (Module.DeleteCustomPrompter(prompterId))
            {
                if (_Prompters != null)
                {
                    _Prompters.Remove(prompterId);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get the number of prompters.
        /// </summary>
        public static void GetPrompterCount(out uint response)
        {
            // Narrows Module's count to uint for callers.
            response = (uint)Module.GetPrompterCount();
        }

        /// <summary>
        /// Get the restrictions of the prompter.
        /// </summary>
        public static bool GetPrompterRestrictions(string promptId, out uint promptRestrictions)
        {
            promptRestrictions = 0;

            var prompter = Module.FindPrompter(promptId);
            if (prompter == null)
            {
                return false;
            }

            promptRestrictions = prompter.Restrictions;

            return true;
        }

        /// <summary>
        /// Set the restrictions of the prompter.
        /// </summary>
        public static bool SetPrompterRestrictions(string promptId, uint promptRestrictions)
        {
            // Passes straight through to Module; this does not update the cached wrappers in
            // _Prompters.
            return Module.SetPrompterRestrictions(promptId, promptRestrictions);
        }

        public static bool CreatePrompter(
            string promptId,
            string title,
            MessageBoxImage iconId,
            string promptText,
            string displayedPromptText,
            string helpTopic,
            PrompterType buttonsMessageBoxType,
            PrompterDefaultButton defaultAnswer,
            uint promptRestrictions)
        {
            InvPrompterDefinition prompter = Module.CreatePrompter(promptId,
                                                                   title,
                                                                   iconId,
                                                                   promptText,
                                                                   displayedPromptText,
                                                                   helpTopic,
                                                                   buttonsMessageBoxType,
                                                                   defaultAnswer,
                                                                   promptRestrictions);

            // A null result from Module means nothing was created, and the cache is left
            // untouched.
            if (prompter == null)
            {
                return false;
            }

            if (_Prompters != null)
            {
                // Dictionary.Add throws if promptId is already a key in the cache.
                _Prompters.Add(promptId, new CustomizeablePrompterDefinition(prompter));
            }

            return true;
        }

        /// <summary>
        /// Get response button text.
        /// </summary>
        public static string GetResponseText(uint nResponseId)
        {
            // Looks the id up among Module's shared response templates, not a dialog's copies; an
            // unknown id yields an empty string.
            var response = Module.PrompterResponses.FirstOrDefault(x => (uint)x.Id == nResponseId);
            if (null == response) { return ""; }

            // Removes every underscore, the WPF access-key marker, so "_Yes" becomes "Yes".
            return response.Text.Replace("_", "");
        }

        /// <summary>
        /// Provides a meaningful text for an option.
        /// </summary>
        public static string GetOptionShortText(PrompterOptionEnum option)
        {
            var optionModel = Module.PrompterOptions.FirstOrDefault(x => x.Id == option);
            if (null == optionModel) { return ""; }
            return optionModel.ShortText;
        }
        #endregion

        #region Built-in prompter definitions
        /// <summary>
        /// Building on first read lets the query calls work without the cache; only the
        /// customization code needs it.
        /// </summary>
        private static Dictionary<string, CustomizeablePrompterDefinition> Prompters
        {
            get 
            {
                if (_Prompters == null)
                {
                    _BuildPrompters();
                }
                return _Prompters;
            }
        }

        private static void _BuildPrompters()
        {
            if (_Prompters == null)
            {
                // The static IsInitializing flag stays set while the wrappers are constructed and
                // is cleared once all have been added.
                CustomizeablePrompterDefinition.IsInitializing = true;
                var prompters = Module.GetAllPrompters();

                _Prompters = new Dictionary<string, CustomizeablePrompterDefinition>();

                foreach ( KeyValuePair<string, InvPrompterDefinition> kvp in prompters )
                {
                    _Prompters.Add( kvp.Key, new CustomizeablePrompterDefinition(kvp.Value) );
                }

                CustomizeablePrompterDefinition.IsInitializing = false;
            }
        }
        #endregion

        #region Prompter customization
        #region Embeded UI
        public static void CreateCustomizeUI( HwndSource host )
        {
            if (_CustomizePage == null)
            {
                // The page is built once from the cached wrappers; later calls reuse it and only
                // re-parent it into the new host.
                _CustomizePage = new CustomizePage(Prompters);
            }

            _Host = host;
            _Host.RootVisual = _CustomizePage;
            // Manual sizing leaves the page size to CustomizeUIResize instead of the host fitting
            // itself to content.
            _Host.SizeToContent = SizeToContent.Manual;
        }

        public static void CustomizeUISet( bool bInitializing, IList<IntopPrompterSetting> inputSettings, bool bDesignDoctorSetting )
        {
            if ( _CustomizePage != null )
            {
                // Ignored when no page exists, so settings sent before CreateCustomizeUI are lost.
                _CustomizePage.Set( bInitializing, inputSettings, bDesignDoctorSetting );
            }
        }

        public static string MigrateLegacySettingId(string legacyId)
        {
            // FirstOrDefault on a dictionary yields a default KeyValuePair when nothing matches,
            // so the result is null for an unknown legacy id.
            return Prompters.FirstOrDefault(x => LegacySettingsMigrator.Matches(x.Value.Definition, legacyId)).Key;
        }

        public static void CustomizeUIResize( double dWidth, double dHeight )
        {
            if ( _CustomizePage != null )
            {
                _CustomizePage.Width = dWidth;
                _CustomizePage.Height = dHeight;
            }
        }

        public static IList<IntopPrompterSetting> GetDirtyPrompterSettings()
        {
            if ( _CustomizePage == null )
            {
                return new List<IntopPrompterSetting>();
            }
            // Without a page an empty list is returned, never null.
            return _CustomizePage.GetDirtySettings();
        }

        public static bool GetCustomizeUIDesignDoctorSetting()
        {
            if ( _CustomizePage == null )
            {
                return false;
            }
            return _CustomizePage.GetDesignDoctorSetting();
        }
        public static IList<IntopPrompterSetting> GetPrompterCustomizationUISettings()
        {
            List<IntopPrompterSetting> results = new List<IntopPrompterSetting>();

            if (_CustomizePage != null)
            {
                // Reads the page's own wrappers, so the values reflect edits made in the page;
                // with no page the list is empty.
                foreach (KeyValuePair<string, CustomizeablePrompterDefinition> kvp in _CustomizePage.Prompters)
                {
                    IntopPrompterSetting setting = new IntopPrompterSetting(
                        kvp.Key,
                        kvp.Value.ResponseValue,
                        Helper.PrompterOptionValueToIndex(kvp.Value.OptionValue));

                    results.Add(setting);
                }
            }

            return results;
        }

        public static void CustomizeUIApply()
        {
            if (_CustomizePage == null) { return; }
            _CustomizePage.Apply();
        }

        public static bool CustomizeUIOnESC()
        {
            if (_CustomizePage == null) { return false; }
            // Returns false when no page exists; otherwise it returns the page's answer.
            return _CustomizePage.OnESC();
        }

        public static HwndSource DestroyCustomizeUI()
        {
            if ( _CustomizePage != null )
            {
                // The page is destroyed and released, so a later CreateCustomizeUI builds a fresh
                // one from Prompters.
                _CustomizePage.Destroy();
                _CustomizePage = null;
            }

            var result = _Host;

            if (_Host != null)
            {
                // The visual is detached before the host is disposed.
                _Host.RootVisual = null;
                _Host.Dispose();
            }

            // Hands back the same host object, now disposed, or null if none was ever set.
            return result;
        }
        #endregion
        #endregion

        #region Task dialogs
        public static TaskDialogDefinition FindTaskDialog( string name )
        {
            // Passes straight through to Module.FindTaskDialog.
            return Module.FindTaskDialog(name);
        }        
        #endregion
    }
}
