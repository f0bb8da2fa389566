/*
 * Shows a modal prompt with response buttons as a WPF window whose native owner is set through
 * WindowInteropHelper. The message is built in one of two ways: FlowParser parses a text whose %s
 * placeholders are filled from up to three arguments, or a built-in definition's list of text,
 * hyperlink and newline items is formatted with the same arguments. When the native handle is
 * created, the close box is tied to the model's cancel response. Button presses arrive through
 * IResponser and store a response; the close command stores IDCANCEL. Window_Closing then decides
 * the final response from the _xButtonClicked flag. Model must be assigned before the window is
 * shown, because the cancel-button setup reads it.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Text;
using System.Runtime.InteropServices;
using Autodesk.UiaSupport;
using System.Linq;
#endregion

// +-----------------------------------------------------------------------
// Class:
//      PromptDialog
// Function:
//      This is the implementation class for the dialog box that will be
//      use in the Custom Prompter dialog box
//
// ------------------------------------------------------------------------
namespace Autodesk.Inventor.Prompter
{
    /// <summary>
    /// Receives a pressed button's numeric id; the dialog implements it by turning the id into its
    /// response and closing.
    /// </summary>
    internal interface IResponser
    {
       void OnResponseClick(uint id);
    }

    /// <summary>
    /// Helper to get pointers to certain Microsoft Windows (TM) functions necessary 
    /// to maintain the exact same user interface
    /// </summary>
    static class NativeMethods
    {
        /// <summary>
        /// Only this import sets SetLastError, so Marshal.GetLastWin32Error reports a meaningful
        /// code only after GetWindowLong among these calls.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        public static extern int DeleteMenu(IntPtr hMenu, uint uPosition, uint uFlags);
    }

    /// <summary>
    /// Interaction logic for PromptPage.xaml
    /// </summary>
    public partial class PromptDialog : Window,
        IResponser
    {
        /// <summary>
        /// Gives access to this window's native handle; setting Owner to the parent handle keeps
        /// the dialog above the host window. It is set to null once the window closes.
        /// </summary>
        private WindowInteropHelper _InteropHelper;
        /// <summary>
        /// Left null when the second constructor takes the built-in definition path, so Prompt must
        /// not be set on a dialog built that way.
        /// </summary>
        internal FlowParser Parser {get; private set;}

        #region Construction

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="hWndParent">Parent window handle in case we need one</param>
        public PromptDialog(IntPtr hWndParent)
        {
            InitializeComponent();
            // Subscribed before any handle exists so that the one-time setup runs as soon as WPF
            // creates the native window.
            SourceInitialized += Window_SourceInitialized;
            _InteropHelper = new WindowInteropHelper(this) { Owner = hWndParent };
            
            Parser = new FlowParser(m_textBlock);
            // The parser is bound to the text block first; the clear then drops any inlines
            // declared in XAML so only parsed text appears.
            m_textBlock.Inlines.Clear();
        }
        
        /// <summary>
        /// Each value replaces only the first remaining %s match, so values fill placeholders from
        /// left to right. Example: "Open %s in %s" with {"A", "B", null} becomes "Open A in B", and
        /// the null value finds nothing left to replace. A null value puts an empty string in its
        /// slot, placeholders beyond the values stay as written, and a value that itself contains
        /// %s can be replaced by the next value.
        /// </summary>
        static string _evaluatePlaceHolders(string textToEvaluate, in string[] placeHolderValues)
        {
            // The \b requires a word boundary after the s, so "%s" at the end of the text or
            // before a space or punctuation matches, but "%ss" or "%s1" does not.
            const string regex = @"%s\b";
            if (placeHolderValues != null)
            {
                foreach (var value in placeHolderValues)
                {
                    var regexPattern = new Regex(regex);
                    textToEvaluate = regexPattern.Replace(textToEvaluate, value ?? "", 1);
                }
            }
            return textToEvaluate;
        }

        /// <summary>
        /// Constructor to initialize all the dialog information
        /// </summary>
        /// <param name="hWndParent">Parent window handle in case it needs one</param>
        /// <param name="definition">Definition for the Item message</param>
        /// <param name="arg1">Argument for message parameter 1.</param>
        /// <param name="arg2">Argument for message parameter 2.</param>
        /// <param name="arg3">Argument for message parameter 3.</param>
        /// 
        public PromptDialog(IntPtr hWndParent, InvPrompterDefinition definition, string arg1, string arg2, string arg3)
        {
            InitializeComponent();
            SourceInitialized += Window_SourceInitialized;
            _InteropHelper = new WindowInteropHelper(this) { Owner = hWndParent };

            // A definition that is not built in is expected to be an InvPrompterDefinitionAPI; its
            // text goes through FlowParser, and the early return skips building the inline list.
            if (!definition.IsBuiltIn)
            {
                var definitionApi = definition as InvPrompterDefinitionAPI;
                Parser = new FlowParser(m_textBlock);
                var msg = definitionApi.PromptText;
                // The argument order fixes the mapping: arg1 fills the first %s, arg2 the second,
                // arg3 the third.
                var values = new[] { arg1, arg2, arg3 };
                var restMsg = _evaluatePlaceHolders(msg, in values);
                Parser.Parse(restMsg);
                return;
            }
            // Indent level taken from the most recent NewLine item; it applies to every text and
            // hyperlink after that item until the next NewLine changes it.
            var nDocIndent = 0;
            foreach (var run in definition.Inlines)
            {
                var hyp = run as HyperlinkItem;
                if (hyp != null)
                {
                    // Any FormatException from malformed text or link, or any failure to build the
                    // Uri from the link, drops the whole hyperlink without showing its text. An
                    // empty link is also dropped.
                    try
                    {
                        var t = String.Format(hyp.Text, arg1, arg2, arg3);
                        var l = String.Format(hyp.Link, arg1, arg2, arg3);
                        if (!String.IsNullOrEmpty(l))
                        {
                            var hyper = new Hyperlink(new Run(_SetupIndent(t, nDocIndent)));
                            hyper.NavigateUri = new Uri(l);
                            m_textBlock.Inlines.Add(hyper);
                        }
                    }
                    catch { }
                    continue;
                }
                var txt = run as TextItem;
                if (txt != null)
                {
                    // Plain text uses {0}–{2} composite placeholders rather than %s, and a
                    // formatting error here is not caught, so it leaves the constructor.
                    var text = String.Format(txt.Text, arg1, arg2, arg3);
                    m_textBlock.Inlines.Add(_SetupIndent(text, nDocIndent));
                }
                else
                {
                    var newLine = run as NewLine;
                    if (newLine != null)
                    {
                        // The new indent is stored before the break is added, so it takes effect
                        // from the first item on the next line.
                        nDocIndent = newLine.Indent;
                        m_textBlock.Inlines.Add(new LineBreak());
                    }
                }
            }
        }

        /// <summary>
        /// Adds indentation level to the next string depending upon the given ilevel
        /// </summary>
        /// <param name="text"></param>
        /// <param name="lastIndent"></param>
        /// <returns></returns>
        private string _SetupIndent(string text, int lastIndent)
        {
            // Prefixes four spaces per level: level 2 with "Item" gives eight spaces then "Item".
            // A negative level enters this branch, but the loop never runs, so the text comes back
            // unchanged.
            if (lastIndent != 0)
            {
                var str = "";
                for (; lastIndent > 0; lastIndent--)
                    str += "    ";
                str += text;
                return str;
            }
            return text;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Casts DataContext: a null DataContext yields null, and any other type throws
        /// InvalidCastException.
        /// </summary>
        internal PrompterModel Model
        {
            get { return (PrompterModel)DataContext; }
            set { DataContext = value; }
        }
        /// <summary>
        /// Write-only; depends on Parser, which exists only after the first constructor or the
        /// non-built-in path of the second.
        /// </summary>
        public string Prompt { set { Parser.Parse(value); } }
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Defaults to true, and each change of value, including one pushed by a binding, shows or
        /// hides the native close box through the callback.
        /// </summary>
        public static readonly DependencyProperty IsCancelEnabledProperty =
            DependencyProperty.Register
            (
                    "IsCancelEnabled",
                    typeof(Boolean),
                    typeof(PromptDialog),
                    new PropertyMetadata(true, new PropertyChangedCallback(_IsCancelEnabledChanged))

            );

        public Boolean IsCancelEnabled
        {
            get { return (Boolean)GetValue(IsCancelEnabledProperty); }
            set { SetValue(IsCancelEnabledProperty, value); }
        }

        private static void _IsCancelEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var me = d as PromptDialog;
            if (me != null)
            {
                NativeHelper.EnableCloseBox(me, (bool)e.NewValue);
            }
        }

        /// <summary>
        /// The checks run in order: a definition whose XButton is DISABLED always wins; with no
        /// cancel response the close box stays enabled; otherwise it follows the cancel response's
        /// IsEnabled. Model must already be set, or reading CancelResponse throws.
        /// </summary>
        private void _SetupCancelButtonBinding()
        {
            PrompterResponse cancelResponse = Model.CancelResponse;
            if (Model.PrompterDefinition?.XButton == XButtonValueEnum.DISABLED)
            {
                IsCancelEnabled = false;
                return;
            }
            if (cancelResponse == null)
            {
                IsCancelEnabled = true;
                return;
            }

            var binding = new Binding("IsEnabled") { Source = cancelResponse };
            SetBinding(IsCancelEnabledProperty, binding);
        }

        /// <summary>
        /// Detaches the close box from the cancel response, so later changes to that response's
        /// IsEnabled no longer reach it.
        /// </summary>
        private void _DestroyCancelButtonBinding()
        {
            BindingOperations.ClearBinding(this, IsCancelEnabledProperty);
        }

        #endregion

        /// <summary>
        /// Flattens one inline to plain text: a Run gives its text, a LineBreak gives a newline,
        /// and a Hyperlink gives its inner text followed by " =&gt; " and its address when it has
        /// one. Any other inline, including other Span types such as Bold, gives an empty string
        /// along with its children.
        /// </summary>
        private string ToContent(Inline inline)
        {
            switch (inline)
            {
                case Run run:
                    return run.Text;
                case LineBreak:
                    return "\n";
                case Hyperlink hyperlink:
                    {
                        var inner = ToContent(hyperlink.Inlines);
                        var uri = hyperlink.NavigateUri?.AbsoluteUri;
                        return string.IsNullOrWhiteSpace(uri) ? inner : $"{inner} => {uri}";
                    }

                default:
                    return string.Empty;
            }
        }

        private string ToContent(InlineCollection inlines)
        {
            // A null or empty collection gives an empty string, which lets OnCopyDialog pass
            // m_textBlock?.Inlines directly.
            if (inlines == null || inlines.Count < 1)
                return string.Empty;
            var sb = new StringBuilder();
            foreach (var il in inlines)
                sb.Append(ToContent(il));
            return sb.ToString();
        }

        /// <summary>
        /// Clipboard text is laid out as: title, a blank line, the flattened message, another blank
        /// line, then the captions of the Buttons that are direct children of the button panel,
        /// joined by "|".
        /// </summary>
        private void OnCopyDialog(object sender, RoutedEventArgs e)
        {
            StringBuilder dupDlg = new StringBuilder();
            dupDlg.AppendLine(Title);
            dupDlg.AppendLine();
            dupDlg.AppendLine(ToContent(m_textBlock?.Inlines));
            dupDlg.AppendLine();
            var buttonNames = from button in m_buttonPanel.Children.OfType<Button>() select button.Content.ToString();
            dupDlg.AppendLine(string.Join("|", buttonNames));
            Clipboard.SetText(dupDlg.ToString());
        }

        #region Event handlers
        private void OnHelpClick(object sender, RoutedEventArgs e)
        {
            // Hands the model's help topic to the host instead of opening help from within the
            // window.
            ModuleInterface.OutputMessages.ShowHelpTopic(Model.HelpTopic);
        }

        /// <summary>
        /// Reads e.Source, so this handler catches clicks that bubble up from any Hyperlink inside
        /// the element. Links without an address are ignored, and the address is opened by the host
        /// rather than by WPF navigation.
        /// </summary>
        private void _HyperLink_Click(object sender, RoutedEventArgs e)
        {
            var hyperLink = e.Source as Hyperlink;
            if (hyperLink != null && hyperLink.NavigateUri != null)
            {
                ModuleInterface.OutputMessages.OpenURL(hyperLink.NavigateUri.AbsoluteUri);
            }
        }
        
        /// <summary>
        /// The id is cast directly, so button ids must use the PrompterResponseValue numbering, for
        /// example 6 for IDYES. Clearing _xButtonClicked stops Window_Closing from replacing this
        /// response with IDCANCEL.
        /// </summary>
        public void OnResponseClick(uint id)
        {
            Model.ButtonResponse = (PrompterResponseValue)id;
            _xButtonClicked = false;
            UIASupport.Invoke(() =>
            {
                Close();
            });
            
        }

        /// <summary>
        /// Starts as true, so any close that does not go through OnResponseClick is treated as the
        /// X button.
        /// </summary>
        private bool _xButtonClicked = true;
        private void CloseCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // IDCANCEL is stored here even when the model has no cancel response; Window_Closing
            // forces it again only when one exists.
            Model.ButtonResponse = PrompterResponseValue.IDCANCEL;
            _xButtonClicked = true;
            UIASupport.Invoke(() =>
            {
                Close();
            });
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Explicitly disable cancel button. Otherwise Microsoft replaces the Cancel
            // response inside the windows message thread. So, we end up waiting for a 
            // while on the UI thread before we get the new response value.
            _DestroyCancelButtonBinding();

            // If the XButton was pressed, then set the ButtonResponse to cancel, even if
            // another button was pushed before.
            if (_xButtonClicked && Model.CancelResponse != null)
            {
                Model.ButtonResponse = PrompterResponseValue.IDCANCEL;
            }

            // The helper is dropped once the window closes and is not used after this point.
            _InteropHelper = null;
        }

        /// <summary>
        /// Runs once the native handle exists. The cancel binding is set up before native
        /// initialization, and the handler removes itself so the setup cannot run twice.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            _SetupCancelButtonBinding();
            NativeHelper.InitializePrompterWindow(_InteropHelper);
            SourceInitialized -= Window_SourceInitialized;
        }
        #endregion
    }
}
