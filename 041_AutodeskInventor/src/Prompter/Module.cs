/*
 * Keeps the module's prompters and task dialogs in two static dictionaries that every method here
 * reads or changes. Prompter set files fill both: LoadPrompterSet parses the XML and turns each
 * Prompter element into a built-in definition through _ReadPrompter. Only when the file has
 * TaskDialog elements does it turn those into definitions through _ReadTaskDialog, and both
 * readers use _ReadEnum for enum attributes. Callers then look entries up by id or name, create or
 * delete custom prompters, and change a stored prompter's default button or restrictions in place.
 */
using System.ComponentModel;
using System.Xml.Linq;
using Autodesk.Inventor.TaskDialog;

namespace Autodesk.Inventor.Prompter
{
    /// <summary>
    /// The prompter registry of the module: the prompters by id (built-in ones from prompter set
    /// files, custom ones created through the API), the task dialogs by name, and the common
    /// responses and options that every prompter shows.
    /// </summary>
    internal static class Module
    {
        #region Data
            /// <summary>
            /// Keyed by prompter id with the default comparer, so ids match case-sensitively;
            /// built-in and custom prompters share this one key space, which is why CreatePrompter
            /// refuses an id that a loaded set already uses.
            /// </summary>
            private static readonly Dictionary<string, InvPrompterDefinition> _Prompters = new Dictionary<string, InvPrompterDefinition>();
            /// <summary>
            /// Keyed by the Name attribute of TaskDialog elements, also case-sensitively; only
            /// _LoadTaskDialogs adds to it.
            /// </summary>
            private static readonly Dictionary<string, TaskDialogDefinition>  _TaskDialogs = new Dictionary<string, TaskDialogDefinition>();
        #endregion

        #region Common responses and options
        /// <summary>
        /// One response a button; the underscore marks the access key.
        /// </summary>
        public static PrompterResponse[] PrompterResponses { get; } =
        {
            new PrompterResponse { Id = PrompterResponseValue.IDOK,       Text = "_OK",        AutomationId = "IDOK" },
            new PrompterResponse { Id = PrompterResponseValue.IDCANCEL,   Text = "_Cancel",    AutomationId = "IDCANCEL" },
            new PrompterResponse { Id = PrompterResponseValue.IDABORT,    Text = "_Abort",     AutomationId = "IDABORT" },
            new PrompterResponse { Id = PrompterResponseValue.IDRETRY,    Text = "_Retry",     AutomationId = "IDRETRY" },
            new PrompterResponse { Id = PrompterResponseValue.IDIGNORE,   Text = "_Ignore",    AutomationId = "IDIGNORE" },
            new PrompterResponse { Id = PrompterResponseValue.IDYES,      Text = "_Yes",       AutomationId = "IDYES" },
            new PrompterResponse { Id = PrompterResponseValue.IDNO,       Text = "_No",        AutomationId = "IDNO" },
            new PrompterResponse { Id = PrompterResponseValue.IDTRYAGAIN, Text = "_Try Again", AutomationId = "IDTRYAGAIN" },
            new PrompterResponse { Id = PrompterResponseValue.IDCONTINUE, Text = "_Continue",  AutomationId = "IDCONTINUE" },
        };

        /// <summary>
        /// The options in the order of the host's option index and of the columns of
        /// Consts.RestrictionsTable; Mask holds the restriction bit that allows the option.
        /// </summary>
        public static PrompterOption[] PrompterOptions { get; } =
        {
            new PrompterOption { Id = PrompterOptionEnum.Always,         Text = "Always prompt",                    ShortText = "Always prompt",      Mask = PrompterOptionMasks.ALWAYS },
            new PrompterOption { Id = PrompterOptionEnum.OncePerOper,    Text = "Don't prompt again this operation", ShortText = "Once per operation", Mask = PrompterOptionMasks.ONCE },
            new PrompterOption { Id = PrompterOptionEnum.NotThisSession, Text = "Don't prompt again this session",  ShortText = "Not this session",   Mask = PrompterOptionMasks.SESSION },
            new PrompterOption { Id = PrompterOptionEnum.NeverAgain,     Text = "Never prompt again",               ShortText = "Never again",        Mask = PrompterOptionMasks.NEVER },
        };
        #endregion

        #region Prompters
        /// <summary>
        /// Null for an unknown id, while a null id throws from the dictionary instead.
        /// </summary>
        public static InvPrompterDefinition FindPrompter(string prompterId)
        {
            InvPrompterDefinition prompter;
            return _Prompters.TryGetValue(prompterId, out prompter) ? prompter : null;
        }

        /// <summary>
        /// Hands out the registry's own dictionary rather than a copy, so anything a caller adds or
        /// removes through it changes what every other method here sees.
        /// </summary>
        public static Dictionary<string, InvPrompterDefinition> GetAllPrompters()
        {
            return _Prompters;
        }

        public static int GetPrompterCount()
        {
            return _Prompters.Count;
        }

        /// <summary>
        /// Unlike GetAllPrompters this is a snapshot, so a caller can delete prompters while
        /// walking the array without breaking the enumeration.
        /// </summary>
        public static string[] GetPrompterKeys()
        {
            return _Prompters.Keys.ToArray();
        }

        /// <summary>
        /// A custom prompter; null when the id is taken. iconId is a MessageBoxImage; the parameter
        /// is typed Enum so that the registry runs where WPF's assemblies are absent (mono).
        /// </summary>
        public static InvPrompterDefinition CreatePrompter(
            string promptId,
            string title,
            Enum iconId,
            string promptText,
            string displayedPromptText,
            string helpTopic,
            PrompterType buttonsMessageBoxType,
            PrompterDefaultButton defaultAnswer,
            uint promptRestrictions)
        {
            // Any existing id blocks creation, built-in ones included, so a custom prompter never
            // replaces a loaded one; LoadPrompterSet, by contrast, does overwrite a custom
            // prompter of the same id.
            if (_Prompters.ContainsKey(promptId))
            {
                return null;
            }

            // IsBuiltIn is left unset here, which is what later lets DeleteCustomPrompter remove
            // this prompter.
            var prompter = new InvPrompterDefinitionAPI
            {
                Title = title,
                PromptText = promptText,
                OptionBoxText = displayedPromptText,
                HelpTopic = helpTopic,
                Buttons = buttonsMessageBoxType,
                MessageBoxDefaultButton = defaultAnswer,
                Restrictions = promptRestrictions,
            };
            // Convert.ToUInt32 takes the enum's underlying number, so the icon is stored the same
            // way as the numeric Icon attribute of a set file; a negative underlying value would
            // throw OverflowException.
            prompter.IconId = Convert.ToUInt32(iconId);
            _Prompters.Add(promptId, prompter);
            return prompter;
        }

        /// <summary>
        /// Removes a prompter that is not built in.
        /// </summary>
        public static bool DeleteCustomPrompter(string prompterId)
        {
            var prompter = FindPrompter(prompterId);
            // Prompters registered by LoadPrompterSet are marked built-in and refused here, so
            // deleting only ever removes prompters made by CreatePrompter.
            if (prompter == null || prompter.IsBuiltIn)
            {
                return false;
            }
            return _Prompters.Remove(prompterId);
        }

        public static bool PutPrompterDefaultButton(string prompterId, PrompterDefaultButton defaultButton)
        {
            var prompter = FindPrompter(prompterId);
            if (prompter == null)
            {
                return false;
            }
            // Changes the shared definition itself, so every later lookup of this id sees the new
            // default button.
            prompter.MessageBoxDefaultButton = defaultButton;
            return true;
        }

        public static bool SetPrompterRestrictions(string prompterId, uint restrictions)
        {
            var prompter = FindPrompter(prompterId);
            if (prompter == null)
            {
                return false;
            }
            // The bits are stored exactly as given, without being checked against
            // PrompterOptionMasks.
            prompter.Restrictions = restrictions;
            return true;
        }
        #endregion

        #region Task dialogs
        /// <summary>
        /// Null when no loaded set had a TaskDialog of that name.
        /// </summary>
        public static TaskDialogDefinition FindTaskDialog(string name)
        {
            TaskDialogDefinition taskDialog;
            return _TaskDialogs.TryGetValue(name, out taskDialog) ? taskDialog : null;
        }
        #endregion

        #region Prompter set files
        /// <summary>
        /// Reads a prompter set file (see PrompterSet.xml beside the module): its Prompter elements
        /// become built-in prompters, its TaskDialog elements task dialogs. An id or name that is
        /// already known is replaced.
        /// </summary>
        public static void LoadPrompterSet(string fileName)
        {
            // A file that is missing or is not well-formed XML throws here, before any entry is
            // touched.
            XElement set = XElement.Load(fileName);

            foreach (XElement element in set.Elements("Prompter"))
            {
                // Entries are written one at a time, so an exception in a later element leaves the
                // earlier ones registered; a Prompter without an Id attribute gives a null key,
                // which the indexer rejects with ArgumentNullException.
                _Prompters[(string)element.Attribute("Id")] = _ReadPrompter(element);
            }

            // The check sits here and not inside _LoadTaskDialogs because the point is that the
            // method, whose body uses the task dialog types, is never entered for a set without
            // them.
            if (set.Elements("TaskDialog").Any())
            {
                _LoadTaskDialogs(set);
            }
        }

        /// <summary>
        /// Apart from LoadPrompterSet, since a task dialog holds WPF images: a set without task
        /// dialogs loads where WPF's assemblies are absent (mono).
        /// </summary>
        private static void _LoadTaskDialogs(XElement set)
        {
            foreach (XElement element in set.Elements("TaskDialog"))
            {
                _TaskDialogs[(string)element.Attribute("Name")] = _ReadTaskDialog(element);
            }
        }

        private static InvPrompterDefinition _ReadPrompter(XElement element)
        {
            // Absent attributes fall back to the defaults handed to _ReadEnum, e.g. a Prompter
            // with no Buttons attribute gets MB_OK and one with no DefaultButton gets
            // MB_DEFBUTTON1.
            var prompter = new InvPrompterDefinition
            {
                IsBuiltIn = true,
                Title = (string)element.Attribute("Title"),
                Buttons = _ReadEnum(element, "Buttons", PrompterType.MB_OK),
                MessageBoxDefaultButton = _ReadEnum(element, "DefaultButton", PrompterDefaultButton.MB_DEFBUTTON1),
                HelpTopic = (string)element.Attribute("HelpTopic"),
                OptionBoxText = (string)element.Attribute("OptionBoxText"),
                DisabledOptions = _ReadEnum(element, "DisabledOptions", PrompterOptionEnum.None),
                NeverAgainWarningText = (string)element.Attribute("NeverAgainWarningText"),
                XButton = _ReadEnum(element, "XButton", XButtonValueEnum.IDNONE),
            };
            // The nullable cast yields null for a missing attribute, hence 0, while text that
            // isn't a number throws FormatException.
            prompter.IconId = (uint?)element.Attribute("Icon") ?? 0;
            var restrictions = (string)element.Attribute("Restrictions");
            if (restrictions != null)
            {
                // Going through UInt32Converter rather than a cast also accepts a hexadecimal mask
                // written with a 0x prefix; without the attribute, Restrictions keeps the value
                // the definition starts with.
                prompter.Restrictions = (uint)new UInt32Converter().ConvertFromInvariantString(restrictions);
            }

            // Message runs keep the order of the child elements because they are appended to
            // Inlines as met, and elements of any other name are skipped.
            foreach (XElement child in element.Elements())
            {
                switch (child.Name.LocalName)
                {
                    case "Text":
                        prompter.Inlines.Add(new TextItem { Text = child.Value });
                        break;
                    case "Hyperlink":
                        prompter.Inlines.Add(new HyperlinkItem { Text = child.Value, Link = (string)child.Attribute("Link") });
                        break;
                    case "NewLine":
                        prompter.Inlines.Add(new NewLine { Indent = (int?)child.Attribute("Indent") ?? 0 });
                        break;
                    case "Disabler":
                        prompter.Disablers.Add(new Disabler
                        {
                            Response = _ReadEnum(child, "Response", PrompterResponseValue.IDNONE),
                            Options = _ReadEnum(child, "Options", PrompterOptionEnum.None),
                        });
                        break;
                    case "ResponseText":
                        // A second ResponseText for the same response replaces the first, and one
                        // without a Response attribute is filed under IDNONE.
                        prompter.ResponseTexts[_ReadEnum(child, "Response", PrompterResponseValue.IDNONE)] = child.Value;
                        break;
                    case "LegacyId":
                        prompter.LegacyIds.Add(child.Value);
                        break;
                }
            }
            return prompter;
        }

        /// <summary>
        /// Each attribute sets the property of its name, read by the property type's converter (a
        /// button set such as "OK|CANCEL" by ECommonButtonTypeConverter); Button and RadioButton
        /// elements add to Buttons and RadioButtons.
        /// </summary>
        private static TaskDialogDefinition _ReadTaskDialog(XElement element)
        {
            // Attributes that name no property of TaskDialogDefinition are ignored, but a value
            // the property's converter cannot read throws.
            var taskDialog = new TaskDialogDefinition();
            foreach (XAttribute attribute in element.Attributes())
            {
                var property = TypeDescriptor.GetProperties(taskDialog)[attribute.Name.LocalName];
                if (property != null)
                {
                    property.SetValue(taskDialog, property.Converter.ConvertFromInvariantString(attribute.Value));
                }
            }

            foreach (XElement child in element.Elements())
            {
                // The definition is built for every child but kept only for Button and RadioButton
                // elements; a child without an Id gets EButtonID.NONE.
                var button = new ButtonDefinition
                {
                    Id = _ReadEnum(child, "Id", EButtonID.NONE),
                    Text = (string)child.Attribute("Text"),
                    Note = (string)child.Attribute("Note"),
                };
                if (child.Name.LocalName == "Button")
                {
                    taskDialog.Buttons.Add(button);
                }
                else if (child.Name.LocalName == "RadioButton")
                {
                    taskDialog.RadioButtons.Add(button);
                }
            }
            return taskDialog;
        }

        private static T _ReadEnum<T>(XElement element, string name, T absent) where T : struct
        {
            var value = (string)element.Attribute(name);
            // Enum.Parse ignores case and also reads comma-joined names and plain numbers, so
            // DisabledOptions="OncePerOper, NeverAgain" ORs both values together; an unknown name
            // throws ArgumentException.
            return value == null ? absent : (T)Enum.Parse(typeof(T), value, true);
        }
        #endregion
    }
}
