/*
 * Backs a single prompt dialog: it holds the visible buttons (PrompterResponse copies), the option
 * list, and the current selections, and raises PropertyChanged for the values the dialog binds to.
 * A model runs in one of two modes. Built from a raw PrompterType, enablement follows the
 * Restrictions bitmask through each option's Mask and Consts.RestrictionsTable. Built from an
 * InvPrompterDefinition, enablement follows the definition's DisabledOptions and per-response
 * disablers, and the definition can override button texts. Both constructors build responses, then
 * options, then enable options and finally responses, because button enablement reads the selected
 * option. Changing Restrictions or OptionIndex reruns the relevant enabling pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Autodesk.Inventor.Prompter
{
    internal class PrompterModel : INotifyPropertyChanged
    {
        #region Data
            /// <summary>
            /// Used only when no definition is set; otherwise Type reads the definition's Buttons.
            /// </summary>
            private PrompterType                _Type;
            public const string                 RestrictionsPropertyName = "Restrictions";
                /// <summary>
                /// Starts with every bit of the mask set.
                /// </summary>
                private uint                    _Restrictions = Consts.NO_RESTRICTIONS;

            public const string                 HelpTopicPropertyName = "HelpTopic";
                private string                  _HelpTopic;

            public const string                 IsHelpPresentedPropertyName = "IsHelpPresented";

            public const string                 OptionIndexPropertyName = "OptionIndex";
                private int                     _OptionIndex;

            public const string                 IsPromptButtonEnabledPropertyName = "IsPromptButtonEnabled";

            private List<PrompterResponse>      _Responses = new List<PrompterResponse>();
            private List<PrompterOption>        _Options   = new List<PrompterOption>();

            public const string                 OptionWarningTextPropertyName = "OptionWarningText";

            public const string                 IsOptionWarningPresentedPropertyName = "IsOptionWarningPresented";

            /// <summary>
            /// Starts as Cancel, but no button is marked default until ButtonResponse is assigned.
            /// </summary>
            PrompterResponseValue               _ButtonResponse = PrompterResponseValue.IDCANCEL;
        #endregion

        #region Creators
        public PrompterModel(PrompterType type)
        {
            // Set before _BuildResponses, which reads Type to choose the buttons.
            Type = type;

            _BuildResponses();

            _BuildOptions();

            _EnableOptions();
            _EnableResponses();
        }

        public PrompterModel(InvPrompterDefinition definition)
        {
            // Set first because Type, which _BuildResponses reads, comes from the definition once
            // it is present.
            PrompterDefinition = definition;

            _BuildResponses();

            _BuildOptions();

             // Runs after _BuildResponses so that the overrides land on this model's own copies.
             _UpdateResponseTexts();

            _EnableOptions();
            _EnableResponses();
        }
        #endregion

        #region Properties
        public PrompterType Type
        {
            get
            {
                if (PrompterDefinition != null)
                {
                    return PrompterDefinition.Buttons;
                }
                else
                {
                    return _Type;
                }
            }
            private set { _Type = value; }
        }

        public String Title { get; set; }

        /// <summary>
        /// The getter is private because the value is read only by Icon, cast to MessageBoxImage.
        /// </summary>
        public uint IconId { private get; set; }

        public ImageSource Icon
        {
            get 
            {
                if (PrompterDefinition != null)
                {
                    return Helper.GetImageSource(PrompterDefinition.Icon);
                }
                else
                {
                    return Helper.GetImageSource((MessageBoxImage)IconId);
                }
            }
        }

        private void _SetButtonAsDefault(PrompterResponseValue btnRes, bool isDefault)
        {
            // When no button has this id nothing changes, so an id missing from the current button
            // set is ignored.
            var response = _Responses.FirstOrDefault(x => x.Id == btnRes);
            if (null != response)
            {
                response.IsDefault = isDefault;
                response.IsFocused = isDefault;
            }
        }

        public PrompterResponseValue ButtonResponse
        {
            get
            {
                return _ButtonResponse;
            }
            set
            {
                if (_ButtonResponse != value)
                {
                    // The old value is cleared first, and the current value is marked even when
                    // unchanged. For example, going from Cancel to OK clears Cancel's IsDefault
                    // and IsFocused and sets OK's.
                    _SetButtonAsDefault(_ButtonResponse, false);

                    _ButtonResponse = value;
                }
                _SetButtonAsDefault(_ButtonResponse, true);
            }
        }

        public void SetDefaultButtonIndex(uint nIndex)
        {
            ButtonResponse = _ButtonIndexToValue(nIndex);
        }

        private PrompterResponseValue _ButtonIndexToValue(uint index)
        {
            // The index follows the order of Responses, which is the order
            // Helper.GetAllResponseValues returns for Type.
            return Responses[(int)index].Id;
        }

        public uint Restrictions
        {
            get
            {
                return _Restrictions;
            }
            set
            {
                // Compares the masked value, so assigning 0xFFFF when 0x7777 is already stored
                // changes nothing and raises no event.
                if (_Restrictions != (value & Consts.NO_RESTRICTIONS))
                {
                    _Restrictions = value & Consts.NO_RESTRICTIONS;
                    _EnableOptions();
                    _EnableResponses();
                    _Fire(RestrictionsPropertyName);
                }
            }
        }


        public String HelpTopic
        {
            get
            {
                return _HelpTopic;
            }
            set
            {
                if (!string.Equals(_HelpTopic, value))
                {
                    _HelpTopic = value;
                    // Also raises IsHelpPresented, which is derived from the topic.
                    _Fire(HelpTopicPropertyName, IsHelpPresentedPropertyName);
                }
            }
        }

        public bool IsHelpPresented
        {
            get { return !string.IsNullOrEmpty(_HelpTopic); }
        }

        public List<PrompterResponse> Responses
        {
            get
            {
                return _Responses;
            }
        }

        private void _UpdateResponseTexts()
        {
            if (PrompterDefinition != null)
            {
                _Responses.ForEach(x =>
                {
                    // A null override keeps the response's existing text.
                    var text = PrompterDefinition.GetOverriddenResponseText(x.Id );
                    if (text != null)
                    {
                        x.Text = text;
                    }
                });
            }
        }

        private void _BuildResponses()
        {
            PrompterResponseValue[] responseValues = Helper.GetAllResponseValues(Type);

            PrompterResponse[] allResponses = Module.PrompterResponses;

            foreach (var value in responseValues)
            {
                // Each model gets new PrompterResponse objects, so edits here to Text, IsEnabled
                // or IsDefault stay local; First throws if Module.PrompterResponses has no
                // template for a value.
                _Responses.Add(new PrompterResponse(allResponses.First(x => x.Id == value)));
            }

        }

        /// <summary>
        /// Enable/Disable the response buttons based on the selected option
        /// </summary>
        private void _EnableResponses()
        {
            // With no valid selected option the current enabled states are left unchanged.
            if (OptionIndex < 0 || OptionIndex >= _Options.Count) return;

            if (PrompterDefinition != null)
            {
                // Built-in prompter definition
                PrompterOption option = _Options[OptionIndex];
                _Responses.ForEach(x =>
                {
                    // Get the prompter response Disabler corresponding 
                    // to the response Id and the selected option Id
                    var disabler = PrompterDefinition.FindDisabler( x.Id, option.Id);
                    // A button stays enabled unless the definition lists a disabler for that
                    // button and option pair.
                    x.IsEnabled = (disabler == null);
                }
                );
            }
            else
            {
                int nOptionIndex = OptionIndex;
                if (nOptionIndex == 0)
                {
                    // 'A response has been provided (by developer side) for interactive prompters' option
                    // All responses are enabled
                    _Responses.ForEach(x => x.IsEnabled = true);
                }
                else
                {
                    int nButtonIndex = 0;
                    _Responses.ForEach(x =>
                    {
                        // nButtonIndex follows list order, so the i-th response uses row i of the
                        // table and the column of the selected option.
                        x.IsEnabled = (Restrictions & Consts.RestrictionsTable[nButtonIndex++, nOptionIndex]) != 0;
                    });
                }
            }
        }

        /// <summary>
        /// Look up a Cancel button to prevent form closing
        /// </summary>
        public PrompterResponse CancelResponse
        {
            get
            {
                // Null when the button set has no Cancel.
                return _Responses.FirstOrDefault(x => x.IsCancel);
            }
        }

        public int OptionIndex
        {
            get
            {
                return _OptionIndex;
            }
            set
            {
                if (_OptionIndex != value)
                {
                    _OptionIndex = value;
                    // The warning values depend on the selected option, so they are raised
                    // together with OptionIndex.
                    _Fire(OptionIndexPropertyName, OptionWarningTextPropertyName, IsOptionWarningPresentedPropertyName);
                    // Only button enablement is recomputed; option enablement depends on
                    // Restrictions, not on the selection.
                    _EnableResponses();
                }
            }
        }

        public List<PrompterOption> Options
        {
            get
            {
                return _Options;
            }
        }

        private void _BuildOptions()
        {
            Array.ForEach(Module.PrompterOptions, x =>
            {
                // Adds through the Options property; the list ends up in the same order as
                // Module.PrompterOptions.
                Options.Add(x);
            });
        }

        /// <summary>
        /// Enable/Disable the options based on the restrictions
        /// </summary>
        private void _EnableOptions()
        {
            if (PrompterDefinition != null)
            {
                _Options.ForEach(x =>
                {
                    // options "restrictions" are not used for built-in prompters
                    x.IsEnabled = ((x.Id & PrompterDefinition.DisabledOptions) != x.Id);
                }
                );
            }
            else
            {
                _Options.ForEach(x =>
                {
                    // Non-zero overlap between Restrictions and the option's Mask enables it.
                    x.IsEnabled = ((Restrictions & x.Mask) != 0);
                });
            }
        }

        public bool IsPromptButtonEnabled
        {
            get
            {
                // Prompt button should be disabled if only 'A response has already been provided' is enabled
                return _CountOfEnabledOptions > 1;
            }
        }

        private int _CountOfEnabledOptions
        {
            get
            {
                // Counts the options whose IsEnabled flag is currently set.
                return Options.Count(x => x.IsEnabled);
            }
        }


        public string OptionWarningText
        {
            get
            {
                if (PrompterDefinition == null)
                    return string.Empty;

                if (_Options == null || _Options.Count == 0 || OptionIndex < 0 || OptionIndex >= _Options.Count )
                    return string.Empty;

                // Text appears only in definition mode with the NeverAgain option selected; a null
                // warning on the definition becomes an empty string.
                if (_Options[OptionIndex].Id == PrompterOptionEnum.NeverAgain && PrompterDefinition != null)
                    return PrompterDefinition.NeverAgainWarningText ?? string.Empty;

                return string.Empty;
            }
        }

        public bool IsOptionWarningPresented
        {
            // Whitespace-only warning text counts as absent.
            get { return !String.IsNullOrWhiteSpace(OptionWarningText); }
        }

        /// <summary>
        /// Null for models built from a raw PrompterType, and this is what selects the mode used
        /// throughout.
        /// </summary>
        public InvPrompterDefinition PrompterDefinition { get; private set; }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises one event per name in argument order, and does nothing when there are no
        /// subscribers.
        /// </summary>
        protected void _Fire(params string[] props)
        {
            if (null != PropertyChanged)
            {
                foreach (string prop in props)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(prop));
                }
            }
        }
        #endregion
    }

}
