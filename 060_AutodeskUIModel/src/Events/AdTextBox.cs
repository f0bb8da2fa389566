/*
 * A WPF TextBox that adds file-path pasting, a dropdown autocomplete popup, UI Automation hooks
 * and focus/selection helpers for the model layer. Each text change runs the autocomplete handler.
 * The handler asks the DataContext, as IAutoCompleteProvider, for a full list, keeps the entries
 * that start with the current token, and opens the popup by setting IsAutoCompleteOpen. That
 * property's callback subscribes to window moves, scrolling, layout and popup-open events and
 * captures the mouse on the list, and it undoes all of this when the popup closes.
 * Up/Down/Return/Escape go through HandleKeyboardKeyDown, which moves the list selection and
 * writes it back through AutoCompleteSelection. A static counter lock stops the handler from
 * reacting while Text is being rewritten.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Autodesk.UiaSupport;
using Autodesk.UIModel.Util;

namespace Autodesk.UIModel.Events
{   
    public class AdTextBox : TextBox
    {
        public AdTextBox()
        {
            // Lets SetFocusOnVisible take effect each time the box becomes visible.
            IsVisibleChanged += new DependencyPropertyChangedEventHandler(AdTextBox_IsVisibleChanged);
        }

                protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // Losing logical focus closes the popup but passes false, so the matched list and its
            // ItemsSource stay in place for a later reopen.
            _HideAutoCompleteBox(false);
        }

                protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // When focus moves to this box's own context menu, base keyboard-focus-loss processing
            // is skipped, so opening the menu is not treated as leaving the box.
            if (!(e.NewFocus is ContextMenu ctxtMenu) || ctxtMenu.PlacementTarget != this)
            {
                base.OnLostKeyboardFocus(e);
            }
            // Focus moving into an item of the autocomplete list keeps the popup open; focus
            // moving anywhere else closes it.
            if (!(e.NewFocus is UIMAutoCompleteListBoxItem))
                _HideAutoCompleteBox(false);
        }

                protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            // A UIMItem DataContext is marked as being operated on while focus is inside the box,
            // or while this box's own context menu holds focus; otherwise the flag is cleared.
            if(DataContext is UIMItem item)
            {
                if (IsKeyboardFocusWithin)
                {
                    item.IsOperatingOn = true;
                }
                else if (Keyboard.FocusedElement is ContextMenu ctxtMenu && ctxtMenu.PlacementTarget == this)
                {
                    item.IsOperatingOn = true;
                }
                else
                {
                    item.IsOperatingOn = false;
                }
            }
        }

                protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            // An assigned ContextMenu is opened directly against this box, and the base handler
            // runs only when there is no menu.
            if (this.ContextMenu != null)
            {
                this.ContextMenu.PlacementTarget = this;
                this.ContextMenu.IsOpen = true;
            }
            else
            {
                base.OnContextMenuOpening(e);
            }
        }

        #region Paste
        public EPasteFileMode PasteFileMode
        {
            get => (EPasteFileMode)GetValue(PasteFileModeProperty);
            set => SetValue(PasteFileModeProperty, value);
        }

                /// <summary>
                /// Defaults to None. The change callback adds or removes the custom Paste command
                /// binding, so the stock paste behavior stays in effect until a file mode is
                /// chosen.
                /// </summary>
                public static readonly DependencyProperty PasteFileModeProperty =
            DependencyProperty.Register("PasteFileMode", typeof(EPasteFileMode), typeof(AdTextBox),
                new PropertyMetadata(EPasteFileMode.None, _PasteFileModeChangedCallback));

                private void _RegisterPasteBinding()
        {
            // The null check makes registration idempotent, so switching from Single to Multiple
            // leaves exactly one binding in CommandBindings.
            if (_PasteBinding == null)
            {
                _PasteBinding = new CommandBinding(
                    ApplicationCommands.Paste,
                    _Paste_Executed);

                CommandBindings.Add(_PasteBinding);
            }
        }

                private void _UnregisterPasteBinding()
        {
            if (_PasteBinding != null)
            {
                CommandBindings.Remove(_PasteBinding);
                _PasteBinding = null;
            }
        }

                /// <summary>
                /// Handles Paste only while a file mode is set. Every failure, including clipboard
                /// access errors, is swallowed, and the command is already marked handled by then.
                /// </summary>
                private void _Paste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            try
            {
                if (PasteFileMode == EPasteFileMode.None)
                {
                    Paste();
                    return;
                }

                // Dropped files replace the whole Text rather than inserting at the caret. With no
                // file list on the clipboard, the ordinary text paste runs instead.
                var files = Clipboard.GetFileDropList();
                if (files != null && files.Count > 0)
                {
                    // Single mode, or a single file in either mode, uses only the first path.
                    // Multiple mode joins every quoted path with one space, e.g. two files give
                    // QuoteFilePath(f0) + " " + QuoteFilePath(f1).
                    if (PasteFileMode == EPasteFileMode.Single || files.Count == 1)
                    {
                        Text = WIN32Helper.QuoteFilePath(files[0]!);
                    }
                    else
                    {
                        string result = WIN32Helper.QuoteFilePath(files[0]!);
                        for (int i = 1; i < files.Count; i++)
                        {
                            result += " " + WIN32Helper.QuoteFilePath(files[i]!);
                        }
                        Text = result;
                    }
                }
                else
                {
                    Paste();
                }
            }
            catch
            {
            }
        }

                private static void _PasteFileModeChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tb = (AdTextBox)d;
            var newValue = (EPasteFileMode)e.NewValue;

            // None removes the binding, and Single or Multiple add it. The callback fires only on
            // actual changes, so the default None never reaches the unregister call.
            switch (newValue)
            {
                case EPasteFileMode.None:
                    tb._UnregisterPasteBinding();
                    break;
                case EPasteFileMode.Single:
                case EPasteFileMode.Multiple:
                    tb._RegisterPasteBinding();
                    break;
            }
        }

                private CommandBinding _PasteBinding;
        #endregion

        #region AutoComplete
                /// <summary>
                /// A token is a run of letters, digits and underscores.
                /// </summary>
                private static bool _IsAutoCompleteTokenChar(char c)
            => char.IsLetterOrDigit(c) || c == '_';

                /// <summary>
                /// A token must begin with a letter or underscore, so a run such as "9ab" is not
                /// offered for completion.
                /// </summary>
                private static bool _IsAutoCompleteTokenStartChar(char c)
            => char.IsLetter(c) || c == '_';

                /// <summary>
                /// Walks left from the caret over token characters, then right from that start, so
                /// the token also covers characters after the caret. For "a+foo1 b" with the caret
                /// at 4, start goes back to 2 and length is 4, giving "foo1". It returns null for
                /// empty text, an out-of-range caret, no token chars around the caret, or a token
                /// starting with a digit.
                /// </summary>
                private static AutoCompleteToken? _GetCurrentToken(string text, int caretIndex)
        {
            if (string.IsNullOrEmpty(text) || caretIndex < 0 || caretIndex > text.Length)
                return null;

            int start = caretIndex - 1;
            while (start >= 0 && _IsAutoCompleteTokenChar(text[start]))
                start--;
            start++;

            int length = 0;
            while (start + length < text.Length && _IsAutoCompleteTokenChar(text[start + length]))
                length++;

            if (length == 0 || !_IsAutoCompleteTokenStartChar(text[start]))
                return null;

            return new AutoCompleteToken { StartIndex = start, Length = length };
        }

                public bool IsAutoCompleteEnabled
        {
            get => (bool)GetValue(IsAutoCompleteEnabledProperty);
            set => SetValue(IsAutoCompleteEnabledProperty, value);
        }
                /// <summary>
                /// Defaults to false. While false, text changes never trigger autocomplete, and
                /// keyboard navigation and accept do nothing.
                /// </summary>
                public static readonly DependencyProperty IsAutoCompleteEnabledProperty = DependencyProperty.Register("IsAutoCompleteEnabled", typeof(bool), typeof(AdTextBox), new PropertyMetadata(false));

                public bool IsAutoCompleteOpen
        {
            get => (bool)GetValue(IsAutoCompleteOpenProperty);
            set => SetValue(IsAutoCompleteOpenProperty, value);
        }
                /// <summary>
                /// Setting this is the single switch for the popup's lifetime. True attaches
                /// position tracking and false detaches it and releases mouse capture.
                /// </summary>
                public static readonly DependencyProperty IsAutoCompleteOpenProperty = DependencyProperty.Register("IsAutoCompleteOpen", typeof(bool), typeof(AdTextBox), new PropertyMetadata(false, _IsAutoCompleteOpenCallback));

                private static void _IsAutoCompleteOpenCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is AdTextBox adTextBox)
            {
                bool isOpen = (bool)e.NewValue;
                if (isOpen)
                {
                    adTextBox._AttachAutoCompleteTracking();
                }
                else
                {
                    adTextBox._DetachAutoCompleteTracking();
                }
            }
        }

                /// <summary>
                /// The popup is looked up from the template on every access, so it is null before
                /// the template is applied or when the template has no such part.
                /// </summary>
                private System.Windows.Controls.Primitives.Popup? _AutoCompletePopup =>
            GetTemplateChild("PART_AutoCompletePopup") as System.Windows.Controls.Primitives.Popup;

                private void _AttachAutoCompleteTracking()
        {
            // Detaching first keeps repeated opens from subscribing the same handlers twice.
            _DetachAutoCompleteTracking();
            _trackedWindow = Window.GetWindow(this);
            if (_trackedWindow != null)
            {
                _trackedWindow.LocationChanged += _OnAutoCompleteAnchorMoved;
            }
            // Only the nearest ancestor ScrollViewer is watched, so scrolling in outer viewers is
            // caught only through the LayoutUpdated position check.
            _trackedScrollViewer = _FindAncestorScrollViewer();
            if (_trackedScrollViewer != null)
            {
                _trackedScrollViewer.ScrollChanged += _OnAutoCompleteScrollChanged;
            }
            LayoutUpdated += _OnAutoCompleteLayoutUpdated;
            var popup = _AutoCompletePopup;
            if (popup != null)
            {
                popup.Opened += _OnAutoCompletePopupOpened;
            }
            try
            {
                // Records the box's screen origin as the baseline for the LayoutUpdated movement
                // test. PointToScreen throws when the box is not connected to a presentation
                // source, and that case is ignored.
                _lastTargetScreenPoint = PointToScreen(new Point(0, 0));
            }
            catch
            {
            }
        }

                /// <summary>
                /// Safe to call when nothing is attached, because each unsubscription is guarded or
                /// harmless. It also ends the list's mouse capture.
                /// </summary>
                private void _DetachAutoCompleteTracking()
        {
            LayoutUpdated -= _OnAutoCompleteLayoutUpdated;
            if (_trackedWindow != null)
            {
                _trackedWindow.LocationChanged -= _OnAutoCompleteAnchorMoved;
                _trackedWindow = null;
            }
            if (_trackedScrollViewer != null)
            {
                _trackedScrollViewer.ScrollChanged -= _OnAutoCompleteScrollChanged;
                _trackedScrollViewer = null;
            }
            var popup = _AutoCompletePopup;
            if (popup != null)
            {
                popup.Opened -= _OnAutoCompletePopupOpened;
            }
            _ReleaseDropdownMouseCapture();
        }

                private void _OnAutoCompletePopupOpened(object? sender, EventArgs e)
        {
            _CaptureDropdownMouse();
        }

                /// <summary>
                /// Captures the mouse on the list box's subtree, so a click anywhere outside it
                /// raises the outside-click handler, which closes the popup. Nothing happens if the
                /// list box part is missing.
                /// </summary>
                private void _CaptureDropdownMouse()
        {
            var element = _AutoCompleteListBox;
            if (element == null)
                return;
            Mouse.AddPreviewMouseDownOutsideCapturedElementHandler(element, _OnMouseDownOutsideDropdown);
            element.LostMouseCapture += _OnDropdownLostMouseCapture;
            _capturedDropdownElement = element;
            Mouse.Capture(element, CaptureMode.SubTree);
        }

                private void _ReleaseDropdownMouseCapture()
        {
            if (_capturedDropdownElement == null)
                return;
            Mouse.RemovePreviewMouseDownOutsideCapturedElementHandler(_capturedDropdownElement, _OnMouseDownOutsideDropdown);
            _capturedDropdownElement.LostMouseCapture -= _OnDropdownLostMouseCapture;
            // Capture is released only if this element still holds it, so capture taken by another
            // element meanwhile is left alone.
            if (Mouse.Captured == _capturedDropdownElement)
            {
                _capturedDropdownElement.ReleaseMouseCapture();
            }
            _capturedDropdownElement = null;
        }

                private void _OnMouseDownOutsideDropdown(object? sender, MouseButtonEventArgs e)
        {
            IsAutoCompleteOpen = false;
        }

                private void _OnDropdownLostMouseCapture(object? sender, MouseEventArgs e)
        {
            // Capture is restored while the popup is open only when nobody holds capture. If
            // another element took it, the popup keeps running without capture.
            if (IsAutoCompleteOpen && Mouse.Captured == null && _capturedDropdownElement != null)
            {
                Mouse.Capture(_capturedDropdownElement, CaptureMode.SubTree);
            }
        }

                private void _OnAutoCompleteAnchorMoved(object? sender, System.EventArgs e)
        {
            _RepositionAutoCompletePopup();
        }

                private void _OnAutoCompleteScrollChanged(object? sender, ScrollChangedEventArgs e)
        {
            _RepositionAutoCompletePopup();
        }

                /// <summary>
                /// LayoutUpdated fires very often, so repositioning happens only when the box's
                /// screen origin has moved at least 0.5. A move from (100,200) to (100.3,200.3) has
                /// length about 0.42 and is ignored.
                /// </summary>
                private void _OnAutoCompleteLayoutUpdated(object? sender, System.EventArgs e)
        {
            if (!IsAutoCompleteOpen)
                return;
            try
            {
                var current = PointToScreen(new Point(0, 0));
                if ((current - _lastTargetScreenPoint).Length >= 0.5)
                {
                    _lastTargetScreenPoint = current;
                    _RepositionAutoCompletePopup();
                }
            }
            catch
            {
            }
        }

                private void _RepositionAutoCompletePopup()
        {
            if (!IsAutoCompleteOpen)
                return;

            // A hidden box closes the popup instead of moving it, which detaches tracking through
            // the property callback.
            if (!IsVisible)
            {
                IsAutoCompleteOpen = false;
                return;
            }
            if (_trackedScrollViewer != null)
            {
                try
                {
                    // The box's bounds are mapped into the scroll viewer's space. If they no
                    // longer overlap its viewport, e.g. a box at y=-40 with height 20 in a viewer
                    // starting at 0, the popup closes. Transform failures are ignored and
                    // positioning continues.
                    var targetInScroller = TransformToVisual(_trackedScrollViewer)
                        .TransformBounds(new Rect(0, 0, ActualWidth, ActualHeight));
                    var scrollerBounds = new Rect(0, 0, _trackedScrollViewer.ActualWidth, _trackedScrollViewer.ActualHeight);
                    if (!scrollerBounds.IntersectsWith(targetInScroller))
                    {
                        IsAutoCompleteOpen = false;
                        return;
                    }
                }
                catch
                {
                }
            }

            var popup = _AutoCompletePopup;
            if (popup == null || !popup.IsOpen)
                return;

            // Changing HorizontalOffset and restoring it makes the Popup redo its placement
            // against the box's new position without changing the final offset.
            var offset = popup.HorizontalOffset;
            popup.HorizontalOffset = offset + 1;
            popup.HorizontalOffset = offset;
        }

                private ScrollViewer? _FindAncestorScrollViewer()
        {
            // Walks up the visual tree and returns the first ScrollViewer, or null at the root.
            DependencyObject? node = VisualTreeHelper.GetParent(this);
            while (node != null)
            {
                if (node is ScrollViewer sv)
                    return sv;
                node = VisualTreeHelper.GetParent(node);
            }

            return null;
        }

                private IAutoCompleteProvider? _GetAutoCompleteProvider()
        {
            // The DataContext doubles as the completion source; any other DataContext disables
            // completion.
            return DataContext as IAutoCompleteProvider;
        }

                private bool _IsTokenizedAutoComplete()
        {
            return _GetAutoCompleteProvider()?.UseTokenizedAutoComplete() ?? false;
        }

                /// <summary>
                /// Async void, so callers do not wait for it. The popup is shown only if matches
                /// came back and Text still equals the snapshot taken before the await, which
                /// discards results for text the user has typed past.
                /// </summary>
                private async void _HandleAutoComplete_OnTextChanged()
        {
            if (!IsAutoCompleteEnabled)
                return;

            // Text rewrites made under the lock, such as applying a dropdown selection, must not
            // start a new lookup, or navigating would replace the list being navigated.
            if (AutoCompleteMatchedListLock.IsLocked())
            {
                return;
            }

            var provider = _GetAutoCompleteProvider();
            if (provider == null || !provider.CanActivateAutoComplete())
            {
                return;
            }

            if (_HasFocus())
            {
                if (string.IsNullOrEmpty(Text))
                {
                    _HideAutoCompleteBox(true);
                }
                else
                {
                    // Tokenized mode completes just the identifier around the caret; otherwise the
                    // whole text is the token.
                    if (_IsTokenizedAutoComplete())
                    {
                        var token = _GetCurrentToken(Text, CaretIndex);
                        if (token == null)
                        {
                            _HideAutoCompleteBox(true);
                            return;
                        }
                        _CurrentTokenStart = token.Value.StartIndex;
                        _CurrentTokenLength = token.Value.Length;
                    }
                    else
                    {
                        _CurrentTokenStart = 0;
                        _CurrentTokenLength = Text.Length;
                    }
                    // The original input and caret are kept so AutoCompleteSelection can splice
                    // into, or restore, the text exactly as typed.
                    _OriginalUserInput = Text;
                    _OriginalCaretIndex = CaretIndex;
                    bool hasMatching = await _RefreshAutoCompleteBox() > 0;
                    if (hasMatching && string.Compare(_OriginalUserInput, Text) == 0)
                    {
                        _ShowAutoCompleteBox();
                    }
                    else
                    {
                        _HideAutoCompleteBox(true);
                    }
                }
            }
            else
            {
                _HideAutoCompleteBox(true);
            }
        }

                private void _ShowAutoCompleteBox()
        {
            // Does nothing when already open. If the list box part is missing, the ItemsSource
            // assignment fails and is ignored, but the popup property is still set.
            if (!IsAutoCompleteOpen)
            {
                if (_AutoCompleteMatchedList == null)
                    _AutoCompleteMatchedList = new ObservableCollection<string>();

                try
                {
                    _AutoCompleteListBox!.ItemsSource = _AutoCompleteMatchedList;
                }
                catch
                {
                }

                IsAutoCompleteOpen = true;
            }
        }

                private void _HideAutoCompleteBox(bool bCleanAutoCompleteBox)
        {
            // Only acts when open. True drops the ItemsSource and matched list, so the next show
            // binds a fresh collection; false keeps them.
            if (IsAutoCompleteOpen)
            {
                IsAutoCompleteOpen = false;
                if (bCleanAutoCompleteBox)
                {
                    try
                    {
                        _AutoCompleteListBox!.ItemsSource = null;
                        _AutoCompleteMatchedList = null;
                    }
                    catch
                    {
                    }
                }
            }
        }

                private async Task<int> _RefreshAutoCompleteBox()
        {
            var provider = _GetAutoCompleteProvider();
            if (provider != null)
            {
                try
                {
                    // Fields are copied before awaiting because another text change can run the
                    // handler and overwrite them while GetFullList is pending.
                    var originalInputSnapshot = _OriginalUserInput;
                    var tokenStartSnapshot = _CurrentTokenStart;
                    var tokenLengthSnapshot = _CurrentTokenLength;
                    var fullList = await provider.GetFullList();
                    if (fullList != null)
                    {
                        // The token is cut from the snapshot, not from the current Text. An empty
                        // token, a null list or any exception yields 0 matches.
                        string? tokenValue = (originalInputSnapshot != null && tokenLengthSnapshot > 0)
                            ? originalInputSnapshot.Substring(tokenStartSnapshot, tokenLengthSnapshot)
                            : null;
                        if (string.IsNullOrEmpty(tokenValue))
                        {
                            return 0;
                        }
                        return _AutoCompleteMatchCore(fullList, tokenValue, originalInputSnapshot!);
                    }
                }
                catch
                {
                }
            }
            return 0;
        }

                private int _AutoCompleteMatchCore(string[] fullList, string tokenValue, string originalInputSnapshot)
        {
            // Stale results are dropped when focus has left or Text no longer matches the snapshot
            // the lookup started from.
            if (!_HasFocus() || string.Compare(originalInputSnapshot, Text) != 0)
            {
                return 0;
            }

            // The existing collection is cleared rather than replaced, so a list box already bound
            // to it sees the new items.
            if (_AutoCompleteMatchedList == null)
                _AutoCompleteMatchedList = new ObservableCollection<string>();
            else
                _AutoCompleteMatchedList.Clear();

            foreach (string str in fullList)
            {
                // Case-insensitive ordinal prefix test: token "fo" matches "Foo" and "FOOBAR" but
                // not "afoo". List order and duplicates are kept.
                if(str.StartsWith(tokenValue, StringComparison.OrdinalIgnoreCase))
                {
                    _AutoCompleteMatchedList.Add(str);
                }
            }
            return _AutoCompleteMatchedList.Count;
        }

                private UIMAutoCompleteListBox? _AutoCompleteListBox => GetTemplateChild("PART_PopupListBox") as UIMAutoCompleteListBox;

                /// <summary>
                /// Write-only. Null restores the original input and caret, with the caret clamped
                /// to the text length. A value is spliced into the original input, not the current
                /// Text, so stepping through several entries keeps replacing the same token.
                /// </summary>
                public string? AutoCompleteSelection
        {
            set
            {
                // Held so the Text writes below do not restart autocomplete.
                using (new AutoCompleteMatchedListLock())
                {
                    if (value == null)
                    {
                        if (_OriginalUserInput != null)
                        {
                            Text = _OriginalUserInput;
                            var index = Math.Min(_OriginalCaretIndex, Text.Length);
                            Select(index, 0);
                        }
                    }
                    else
                    {
                        if (_IsTokenizedAutoComplete())
                        {
                            string original = _OriginalUserInput ?? string.Empty;
                            int tokenEnd = _CurrentTokenStart + _CurrentTokenLength;
                            // If the stored token range no longer fits inside the original input,
                            // the whole text is replaced instead of spliced.
                            if (_CurrentTokenStart > original.Length || tokenEnd > original.Length)
                            {
                                Text = value;
                                Select(Text.Length, 0);
                            }
                            else
                            {
                                // Example: original "x + fo y", token start 4, length 2, value
                                // "foo1". The prefix is "x + " and the suffix is " y", giving "x +
                                // foo1 y" with the caret at 8, right after "foo1".
                                var prefix = original.Substring(0, _CurrentTokenStart);
                                var suffix = original.Substring(tokenEnd);
                                Text = prefix + value + suffix;
                                Select(_CurrentTokenStart + value.Length, 0);
                            }
                        }
                        else
                        {
                            Text = value;
                            Select(Text.Length, 0);
                        }
                    }
                }
            }
        }

                public bool AutoCompleteMoveToNext(int next)
        {
            if (!IsAutoCompleteEnabled || !IsAutoCompleteOpen)
                return false;

            var dropDown = _AutoCompleteListBox;
            if (dropDown == null)
                return false;

            // Index -1 means no entry is selected, which restores the typed text. With 3 items,
            // Down cycles -1, 0, 1, 2, -1, and Up from -1 reaches -2 and wraps to 2.
            var newIndex = dropDown.SelectedIndex;
            newIndex += next;
            if (newIndex == dropDown.Items.Count)
                newIndex = -1;
            else if(newIndex <= -2)
                newIndex = dropDown.Items.Count - 1;

            dropDown.SelectedIndex = newIndex;
            // SelectedValue is null at index -1, so this path restores the original input through
            // AutoCompleteSelection.
            AutoCompleteSelection = dropDown.SelectedValue as string;

            return true;
        }

                public bool AutoCompleteAcceptCurrent(bool bFromEnterKey)
        {
            if (!IsAutoCompleteEnabled || !IsAutoCompleteOpen)
                return false;

            // Closing goes through the property, so tracking is detached but the matched list is
            // kept. The text already holds the entry chosen while navigating.
            IsAutoCompleteOpen = false;

            var provider = _GetAutoCompleteProvider();
            // The provider is told whether acceptance came from the Enter key.
            provider?.OnAutoCompleteAccepted(bFromEnterKey);
            
            return true;
        }

                protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            // Runs after base handling, so Text and CaretIndex already reflect the change.
            _HandleAutoComplete_OnTextChanged();
        }
        #endregion

        #region UIA Supports
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new InvAdTextBoxAutomationPeer(this);
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            if (UIASupport.IsUIARecordingEnabled)
            {
                var peer = UIElementAutomationPeer.FromElement(this) as InvAdTextBoxAutomationPeer;
                if(peer != null)
                {
                    // During UIA recording, the mouse press is reported through the child peer
                    // with the MOUSEBUTTONCLICK name before normal handling.
                    var childPeer = peer.GetChildren().FirstOrDefault(child => string.Equals(child.GetName(), AdTextBoxMouseAutomationPeer.MOUSEBUTTONCLICK));
                    if (childPeer != null)
                    {
                        (childPeer as AdTextBoxMouseAutomationPeer)!.RaiseValuePropertyChangedEvent(e);
                    }
                }
            }
            base.OnPreviewMouseDown(e);
        }
        #endregion
               #region UMI props


                /// <summary>
                /// The counter is static, so it is shared by every AdTextBox. It nests, and while
                /// any instance holds it, every box's autocomplete handler returns early. Use it
                /// only in a using block, so each increment is matched by Dispose.
                /// </summary>
                private class AutoCompleteMatchedListLock : IDisposable
        {
            public AutoCompleteMatchedListLock()
            {
                _LockCount++;
            }
            public void Dispose()
            {
                _LockCount--;
            }

            public static bool IsLocked()
            {
                if (_LockCount > 0)
                    return true;
                return false;
            }
            private static int _LockCount;
        }

                /// <summary>
                /// When true, the box takes keyboard focus and selects all its text each time it
                /// becomes visible.
                /// </summary>
                public bool SetFocusOnVisible { get; set; }

                /// <summary>
                /// The element that holds subtree capture, kept so release removes handlers from
                /// the same element that received them.
                /// </summary>
                private UIElement? _capturedDropdownElement;

                /// <summary>
                /// Null until the first match or show. It is then reused and cleared in place, and
                /// set back to null only by a cleaning hide.
                /// </summary>
                private ObservableCollection<string>? _AutoCompleteMatchedList;
        private string? _OriginalUserInput;
        private int _OriginalCaretIndex;
        /// <summary>
        /// Token range within _OriginalUserInput from the latest lookup, used to splice accepted
        /// entries.
        /// </summary>
        private int _CurrentTokenStart;
        private int _CurrentTokenLength;
        private Window? _trackedWindow;
        private ScrollViewer? _trackedScrollViewer;
        /// <summary>
        /// Screen position of the box's origin when it was last positioned, compared on each layout
        /// pass.
        /// </summary>
        private Point _lastTargetScreenPoint;

                private struct AutoCompleteToken
        {
            public int StartIndex;
            public int Length;
        }

                /// <summary>
                /// Public forwarder so a host can pass wheel input to the dropdown list, only while
                /// the popup is open.
                /// </summary>
                public void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (IsAutoCompleteOpen)
            {
                _AutoCompleteListBox?.OnPreviewMouseWheel(sender, e);
            }
        }

                protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Every property change runs under the lock, so handlers reached during it skip
            // autocomplete.
            using (new AutoCompleteMatchedListLock())
            {
                if (e.Property == TextProperty)
                {
                    // Automation value-change events are raised for Text only when Text has no
                    // data binding.
                    if (!(e.Property != TextProperty || BindingOperations.GetBinding(this, TextProperty) != null))
                    {
                        if (UIElementAutomationPeer.FromElement(this) is InvAdTextBoxAutomationPeer peer)
                        {
                            peer.RaiseValuePropertyChangedEvent((string)e.OldValue, (string)e.NewValue);
                        }
                    }
                }
                base.OnPropertyChanged(e);
            }
        }

                private void AdTextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs only when the box becomes visible and SetFocusOnVisible is set.
            if (Convert.ToBoolean(e.NewValue) && SetFocusOnVisible)
            {
                Keyboard.Focus(this);
                SelectAll();
            }
        }

                /// <summary>
                /// Handles keys that affect the dropdown. A key is marked handled only when the
                /// dropdown acted on it, so with the popup closed the keys keep their normal
                /// behavior.
                /// </summary>
                public void HandleKeyboardKeyDown(KeyEventArgs? e)
        {
            if (e == null)
                return;

            if (e.Key == Key.Up)
            {
                if (AutoCompleteMoveToNext(-1))
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (e.Key == Key.Down)
            {
                if (AutoCompleteMoveToNext(1))
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (e.Key == Key.Return)
            {
                if (AutoCompleteAcceptCurrent(true))
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (e.Key == Key.Escape)
            {
                if (IsAutoCompleteEnabled && IsAutoCompleteOpen)
                {
                    IsAutoCompleteOpen = false;
                    e.Handled = true;
                    return;
                }
            }
            else if (e.Key == Key.Left || e.Key == Key.Right)
            {
                // Left/Right are not handled. A re-run of the handler is queued at Input priority
                // so it runs after the key finishes moving the caret, which picks the token under
                // the new caret.
                if (_IsTokenizedAutoComplete() && IsAutoCompleteOpen)
                {
                    Dispatcher.InvokeAsync(_HandleAutoComplete_OnTextChanged, DispatcherPriority.Input);
                }
            }
        }

                protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // In wrapping boxes without AcceptsReturn, unmodified Up/Down move focus to the
            // neighboring control, and this returns before HandleKeyboardKeyDown, so such boxes
            // never navigate the dropdown with arrows.
            if (!AcceptsReturn && TextWrapping == TextWrapping.Wrap
                && e.KeyboardDevice.Modifiers == ModifierKeys.None)
            {
                if (e.Key == Key.Up)
                {
                    e.Handled = true;
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
                    return;
                }
                if (e.Key == Key.Down)
                {
                    e.Handled = true;
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
                    return;
                }
            }

            HandleKeyboardKeyDown(e);

            // Base processing is skipped for keys the dropdown consumed, so Up/Down do not also
            // move the caret.
            if (e.Handled)
                return;

            base.OnPreviewKeyDown(e);
        }
        #endregion

                internal bool _HasFocus()
        {
            // True only when this exact element holds keyboard focus, not a child or its context
            // menu.
            return this == Keyboard.FocusedElement;
        }

                internal void _SetFocus(ModelEventArgs? args)
        {
            // Focus is deferred on the dispatcher, at Input priority while KeyboardFocusBlocker is
            // active and at Loaded priority otherwise. A second Focus call is made if the first
            // did not take.
            var priority = KeyboardFocusBlocker.IsActive ? DispatcherPriority.Input : DispatcherPriority.Loaded;
            Dispatcher.InvokeAsync(() =>
            {

                Keyboard.Focus(this);
                if (Keyboard.FocusedElement != this)
                {
                    Keyboard.Focus(this);
                }
                if (args is HUDFocusSelectionEventArgs hudfocusArgs && hudfocusArgs.IsSelectAll)
                    SelectAll();
            }, priority);
        }

                internal void _GetSelection(EditorSelectionEventArgs? args)
        {
            // The selection is reported as an end-exclusive range: start 2 with length 3 becomes
            // (2, 5).
            args.Selection = new UIMEditorSelection(SelectionStart, SelectionStart + SelectionLength);
        }

                internal void _SetSelection(EditorSelectionEventArgs? args)
        {
            // (0, -1) means select all, and a start of -1 collapses the selection. A valid range
            // is applied, with out-of-range errors ignored. Any other pair, such as an end before
            // the start, changes nothing.
            if (args.Selection.Start == 0 && args.Selection.End == -1)
            {
                SelectAll();
            }
            else if (args.Selection.Start == -1)
            {
                SelectionLength = 0;
            }
            else if (args.Selection.Start >= 0 && args.Selection.End >= args.Selection.Start)
            {
                try
                {
                    SelectionStart = args.Selection.Start;
                    SelectionLength = args.Selection.End - args.Selection.Start;
                }
                catch
                {
                }
            }
        }

                internal void _GetSelectionText(EditorSelectionTextEventArgs? args)
        {
            args.SelectionText = SelectedText;
        }

                internal void _SetSelectionText(EditorSelectionTextEventArgs? args)
        {
            // Replaces the current selection with the supplied text.
            SelectedText = args.SelectionText;
        }

                internal void _GetEditorSize(EditorGetBoxSizeEventArgs? args)
        {
            // Measures Text in the control's font at the current DPI, then adds 2 for the border
            // and 4 for the padding. Text measuring 50×16 gives 56×22. Any failure falls back to
            // the control's current rendered size.
            try
            {
                var dpi = VisualTreeHelper.GetDpi(this);
                var pixels = dpi.PixelsPerDip;

                var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);

                var formattedText = new FormattedText(
                    Text,
                    System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection,
                    typeface,
                    FontSize,
                    Foreground,
                    pixels);

                float border = 1 * 2;
                float padding = 2f * 2;
                args.Size = new Size(formattedText.Width + border + padding, formattedText.Height + border + padding);
            }
            catch
            {
                args.Size = new Size(ActualWidth, ActualHeight);
            }
        }

    }
}
