using System.Windows;

namespace Autodesk.Inventor.Prompter
{
    /// <summary>
    /// One prompter: what the dialog shows (title, message runs, buttons, icon), which button is
    /// the default, and what the options and restrictions allow. Built-in prompters come from a
    /// prompter set file (Module.LoadPrompterSet); their message is Inlines.
    /// </summary>
    public class InvPrompterDefinition
    {
        #region Data
            /// <summary>
            /// Kept as a number, the form it has in the set file and in the host's messages.
            /// </summary>
            internal uint                       IconId;
            private readonly List<object>       _Inlines = new List<object>();
            internal readonly List<Disabler>    Disablers = new List<Disabler>();
            internal readonly Dictionary<PrompterResponseValue, string> ResponseTexts = new Dictionary<PrompterResponseValue, string>();
            internal readonly List<string>      LegacyIds = new List<string>();
        #endregion

        public string Title { get; set; }

        public bool IsBuiltIn { get; internal set; }

        /// <summary>
        /// TextItem, HyperlinkItem and NewLine runs, in order.
        /// </summary>
        public List<object> Inlines
        {
            get { return _Inlines; }
        }

        public PrompterType Buttons { get; set; }

        public MessageBoxImage Icon
        {
            get { return (MessageBoxImage)IconId; }
        }

        public PrompterDefaultButton MessageBoxDefaultButton { get; set; }

        /// <summary>
        /// The response of the button that MessageBoxDefaultButton names; the first button when
        /// there is no such button.
        /// </summary>
        public PrompterResponseValue DefaultButton
        {
            get
            {
                var values = Helper.GetAllResponseValues(Buttons);
                int index = (int)MessageBoxDefaultButton >> 8;
                return index < values.Length ? values[index] : values[0];
            }
        }

        public string HelpTopic { get; set; }

        public uint Restrictions { get; set; } = Consts.NO_RESTRICTIONS;

        /// <summary>
        /// The short text that names the prompter in the customization page.
        /// </summary>
        public string OptionBoxText { get; set; }

        public PrompterOptionEnum DisabledOptions { get; set; }

        public string NeverAgainWarningText { get; set; }

        public XButtonValueEnum XButton { get; set; }

        /// <summary>
        /// The disabler that turns the response off while the option is chosen, or null.
        /// </summary>
        public Disabler FindDisabler(PrompterResponseValue response, PrompterOptionEnum option)
        {
            return Disablers.FirstOrDefault(x => x.Response == response && (x.Options & option) != 0);
        }

        /// <summary>
        /// The prompter's own caption for a response button, or null for the common one.
        /// </summary>
        public string GetOverriddenResponseText(PrompterResponseValue response)
        {
            string text;
            return ResponseTexts.TryGetValue(response, out text) ? text : null;
        }
    }
}
