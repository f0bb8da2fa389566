/*
 * Wraps one prompter definition with the response and option a user can edit, tracks edits as
 * dirty, and raises property change events for the list bound to it. Setters mark the object dirty
 * and notify the module through the static FireDirty, unless the static IsInitializing flag is
 * set. Search splits the option box text around a match into three pieces so the match can be
 * shown apart. IntopPrompterSetting carries one stored setting: an id, a response and an option
 * index.
 */
using System.ComponentModel;

namespace Autodesk.Inventor.Prompter
{
    internal class CustomizeablePrompterDefinition : INotifyPropertyChanged
    {
        public const string ResponseValuePropertyName = "ResponseValue";
        public const string ResponseTextPropertyName = "ResponseText";
        public const string OptionValuePropertyName = "OptionValue";
        public const string OptionTextPropertyName = "OptionText";
        public const string LeadingTextName = "LeadingText"; // the string before highlighted substring
        private string _LeadingText;
        public const string SearchTextName = "SearchText";
        public const string TrailingTextName = "TrailingText";

        /// <summary>
        /// Setup initial states
        /// </summary>
        public static bool IsInitializing { get; set; }

        /// <summary>
        /// Factory default
        /// </summary>
        public CustomizeablePrompterDefinition(InvPrompterDefinition def)
        {
            Definition = def;
            // Values are assigned through the setters, which may mark the object dirty and call
            // FireDirty when they differ from the field defaults. _IsDirty is then set back to
            // false, so a fresh object starts clean.
            ResponseValue = def.DefaultButton;
            OptionValue = PrompterOptionEnum.Always;
            _IsDirty = false;
        }

        /// <summary>
        /// Neutral kind of settings
        /// </summary>
        public CustomizeablePrompterDefinition(InvPrompterDefinition def
            , PrompterResponseValue response, PrompterOptionEnum option)
        {
            Definition = def;
            // Neutral, wont fire FireDirty()
            _ResponseValue = response;
            _OptionValue = option;
        }

        public bool IsResponseValueSupported(PrompterResponseValue response)
        {
            // A response is supported only if one of the definition's buttons yields it and no
            // disabler rule forbids it together with the current option.
            if (!Helper.GetAllResponseValues(Definition.Buttons).Contains(response))
                return false;
            if (Definition.FindDisabler(response, this.OptionValue) != null)
                return false;
            return true;
        }

        public bool IsOptionValueSupported(PrompterOptionEnum option)
        {
            // DisabledOptions is used as a flag mask, so an option whose bits are all set there is
            // unsupported. The current response and this option are then checked against the
            // disabler rules.
            if ((Definition.DisabledOptions & option) == option)
                return false;
            if (Definition.FindDisabler(this.ResponseValue, option) != null)
                return false;
            return true;
        }

        public InvPrompterDefinition Definition { get; private set; }

        private bool _IsDirty;
        public bool IsDirty
        {
            get
            {
                return _IsDirty;
            }
            set
            {
                // Only a change to true calls FireDirty; clearing the flag notifies nobody.
                if (_IsDirty != value)
                {
                    _IsDirty = value;
                    if (_IsDirty)
                        FireDirty();
                }
            }
        }

        public static void FireDirty()
        {
            // The method is static, so it names no prompter, and it does nothing during
            // initialization.
            if (!IsInitializing)
            {
                ModuleInterface.OutputMessages.CustomizeUIDirty();
            }
        }

        private PrompterResponseValue _ResponseValue = PrompterResponseValue.IDOK;
        public PrompterResponseValue ResponseValue
        {
            get { return _ResponseValue; }
            set
            {
                if (_ResponseValue != value)
                {
                    _ResponseValue = value;
                    IsDirty = true;
                    // Both names are raised because ResponseText is computed from ResponseValue.
                    _Fire(ResponseValuePropertyName, ResponseTextPropertyName);
                }
            }
        }

        public string ResponseText
        {
            get
            {
                // A definition-specific text takes precedence; otherwise the module's common text
                // for the numeric response value is used.
                string overridetext = Definition.GetOverriddenResponseText(this.ResponseValue);
                if (string.IsNullOrEmpty(overridetext))
                {
                    overridetext = ModuleInterface.GetResponseText((uint)ResponseValue);
                }
                return overridetext;
            }
        }

        private PrompterOptionEnum _OptionValue = PrompterOptionEnum.Always;
        public PrompterOptionEnum OptionValue
        {
            get { return _OptionValue; }
            set
            {
                if (_OptionValue != value)
                {
                    _OptionValue = value;
                    IsDirty = true;
                    _Fire(OptionValuePropertyName, OptionTextPropertyName);
                }
            }
        }

        public string OptionText
        {
            get
            {
                return ModuleInterface.GetOptionShortText(OptionValue);
            }
        }


        private string _SearchText = "";
        private string _TrailingText = "";

        public bool Search(string text)
        {
            // Matches case-insensitively with the invariant culture. For OptionBoxText "Save
            // changes" and text "CHANGE", found is 5, giving "Save ", "change" and "s", and the
            // middle piece keeps the casing of OptionBoxText. A miss returns false and leaves the
            // earlier pieces as they were.
            int found = Definition.OptionBoxText.IndexOf(text, System.StringComparison.InvariantCultureIgnoreCase);
            if (found != -1)
            {
                _LeadingText = Definition.OptionBoxText.Substring(0, found);
                _SearchText = Definition.OptionBoxText.Substring(found, text.Length);
                _TrailingText = Definition.OptionBoxText.Substring(found + text.Length);
                _Fire(LeadingTextName, SearchTextName, TrailingTextName);
                return true;
            }
            return false;
        }

        public void ClearSearch()
        {
            // Set to null, not empty, so LeadingText falls back to the whole text.
            _LeadingText = null;
            _SearchText = "";
            _TrailingText = "";
            _Fire(LeadingTextName, SearchTextName, TrailingTextName);
        }

        public string LeadingText
        {
            // Without an active search, the whole text sits in the leading piece and the other two
            // pieces are empty.
            get { return _LeadingText != null ? _LeadingText : Definition.OptionBoxText; }
        }

        public string SearchText
        {
            get { return _SearchText; }
        }

        public string TrailingText
        {
            get { return _TrailingText; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void _Fire(params string[] props)
        {
            // Raises one event per name, in the given order.
            if (PropertyChanged != null)
            {
                foreach (string prop in props)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(prop));
                }
            }
        }
    }

    /// <summary>
    /// Immutable after construction. OptionIndex is the stored form of an option and is converted
    /// to and from the option value by Helper.
    /// </summary>
    public class IntopPrompterSetting
    {
        public IntopPrompterSetting(string id, PrompterResponseValue response, int option)
        {
            Id = id;
            DefaultResponse = response;
            OptionIndex = option;
        }

        public string Id { get; private set; }
        public PrompterResponseValue DefaultResponse { get; private set; }
        public int OptionIndex { get; private set; }
    }
}
