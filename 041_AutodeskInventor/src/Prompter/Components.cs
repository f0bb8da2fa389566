/*
 * Defines the small building blocks that the prompt dialog binds to: a restriction-bit table, a
 * command that forwards to a delegate, and observable items for response buttons and options.
 * PrompterItem holds the shared bindable state (Text, IsEnabled, MenuText with an override) and
 * raises PropertyChanged only when a value actually changes. PrompterResponse adds a button Id and
 * default/focus flags, plus a lazily created command that reports its Id to an IResponser passed
 * as the command parameter. PrompterOption adds a Mask that PrompterModel ANDs with its
 * Restrictions value to decide whether the option is enabled. Consts supplies that restriction
 * mask and the per-button lookup table.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace Autodesk.Inventor.Prompter
{
    internal static class Consts
    {
        /// <summary>
        /// Also serves as the mask that PrompterModel.Restrictions applies to every value assigned
        /// to it, so bits outside it are dropped.
        /// </summary>
        public const uint NO_RESTRICTIONS = 0x7777;

        /// <summary>
        /// Rows are indexed by a response's position in PrompterModel.Responses and columns by the
        /// selected option index; column 0 repeats NO_RESTRICTIONS. For example, with Restrictions
        /// 0x0120 and option 1, row 0 gives 0x0120 &amp; 0x100 = 0x100 (enabled) and row 1 gives
        /// 0x0120 &amp; 0x10 = 0 (disabled).
        /// </summary>
        public static readonly uint[,] RestrictionsTable = { { 0x7777, 0x100, 0x200, 0x400 },
                                                             { 0x7777, 0x10, 0x20, 0x40 },
                                                             { 0x7777, 0x1, 0x2, 0x4 } };
    }

    /// <summary>
    /// Minimal ICommand that runs one delegate; CanExecute is always true, so a bound button is
    /// never disabled through the command and enablement comes from the item's IsEnabled binding
    /// instead.
    /// </summary>
    internal class PrompterCommand : ICommand
    {
        private readonly Action<object> _execute;

        public PrompterCommand(Action<object> execute)
        {
            // Rejecting null here lets Execute invoke the delegate without a check.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            _execute = execute;
        }

        #region ICommand implementation
        // Summary:
        //     Occurs when changes occur that affect whether or not the command should execute.
        public event EventHandler CanExecuteChanged
        {
            // Handlers are attached to WPF's CommandManager.RequerySuggested rather than stored,
            // so they are raised whenever WPF requeries commands, not by this class.
            add
            {
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        // Summary:
        //     Defines the method that determines whether the command can execute in its current
        //     state.
        //
        // Parameters:
        //   parameters:
        //     Data used by the command. If the command does not require data to be passed,
        //     this object can be set to null.
        public bool CanExecute(object parameters)
        {
            return true;
        }

        // Summary:
        //     Defines the method to be called when the command is invoked.
        //
        // Parameters:
        //   parameters:
        //     Data used by the command. If the command does not require data to be passed,
        //     this object can be set to null.
        void ICommand.Execute(object parameters)
        {
            // Explicit interface implementation, so Execute is reachable only through an ICommand
            // reference, such as a bound button.
            _execute(parameters);
        }
        #endregion
    }

    internal class PrompterItem : INotifyPropertyChanged
    {
        public PrompterItem()
        {
        }

        /// <summary>
        /// Copies the backing fields directly, so no PropertyChanged is raised; MenuText and
        /// MenuTextOverride are not carried over.
        /// </summary>
        public PrompterItem(PrompterItem source)
        {
            _Text = source._Text;
            _IsEnabled = source._IsEnabled;
            AutomationId = source.AutomationId;
        }

        public const string TextPropertyName = "Text";
        private string _Text;
        public String Text
        {
            get { return _Text; }
            set
            {
                // string.Equals treats two nulls as equal, so setting null on a null Text raises
                // nothing.
                if (!string.Equals(_Text, value))
                {
                    _Text = value;
                    _Fire(TextPropertyName);
                }
            }
        }

        public const string IsEnabledPropertyName = "IsEnabled";
        /// <summary>
        /// Items start enabled until PrompterModel's enabling passes turn them off.
        /// </summary>
        private Boolean _IsEnabled = true;
        public Boolean IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                if (_IsEnabled != value)
                {
                    _IsEnabled = value;
                    _Fire(IsEnabledPropertyName);
                }
            }
        }

        public const string MenuTextPropertyName = "MenuText";
        private string _MenuText;
        private string _MenuTextOverride;
        public String MenuText
        {
            get
            {
                // A null or empty override falls back to the stored MenuText, so clearing the
                // override restores the base text.
                if (!string.IsNullOrEmpty(MenuTextOverride))
                {
                    return MenuTextOverride;
                }

                return _MenuText;
            }
            set
            {
                if (_MenuText != value)
                {
                    _MenuText = value;
                    _Fire(MenuTextPropertyName);
                }
            }
        }

        public string MenuTextOverride
        {
            get
            {
                return _MenuTextOverride;
            }

            set
            {
                if (_MenuTextOverride != value)
                {
                    _MenuTextOverride = value;
                    // Raises MenuText rather than MenuTextOverride because bindings read the
                    // combined value through MenuText.
                    _Fire(MenuTextPropertyName);
                }
            }
        }

        public String AutomationId { get; set; }


        #region INotifyPropertyChanged implementation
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

    internal class PrompterResponse : PrompterItem
    {
        public PrompterResponse()
        {
        }

        /// <summary>
        /// IsDefault is not copied, so every copy starts with IsDefault false; the Command is built
        /// again on first access.
        /// </summary>
        public PrompterResponse(PrompterResponse source)
            : base(source)
        {
            Id = source.Id;
            IsFocused = source.IsFocused;
        }

        public PrompterResponseValue Id { get; set; }

        public const string IsDefaultPropertyName = "IsDefault";
        private bool _IsDefault = false;
        public bool IsDefault
        {
            get
            {
                return _IsDefault;
            }
            set
            {
                if (value != _IsDefault)
                {
                    _IsDefault = value;
                    _Fire(IsDefaultPropertyName);
                }
            }
        }

        private ICommand _Command = null;
        public ICommand Command
        {
            get
            {
                if (_Command == null)
                {
                    // Created once and cached; the lambda reads Id when it runs, so a later change
                    // to Id is reported.
                    _Command = new PrompterCommand(
                         (param) =>
                         {
                             // Only a parameter implementing IResponser receives the click; a null
                             // or other parameter makes the command a no-op.
                             var responser = param as IResponser;
                             if (responser != null)
                             {
                                 responser.OnResponseClick((uint)Id);
                             }
                         }
                    );
                }
                return _Command;
            }
        }

        public bool IsCancel
        {
            get { return Id == PrompterResponseValue.IDCANCEL; }
        }

        public bool IsFocused { get; set; }
    }

    internal class PrompterOption : PrompterItem
    {
        public PrompterOption()
        {
        }

        /// <summary>
        /// Copies Mask in addition to the PrompterItem state.
        /// </summary>
        public PrompterOption(PrompterOption source) : base(source)
        {
            Mask = source.Mask;
        }

        public PrompterOptionEnum Id { get; set; }

        public String ShortText { get; set; }
        /// <summary>
        /// Tested against PrompterModel.Restrictions: the option is enabled when Restrictions &amp;
        /// Mask is non-zero.
        /// </summary>
        public UInt32 Mask { get; set; }
    }
}
