/*
 * Gives an AdTextBox a UI Automation identity as an Edit control with the Value pattern, plus one
 * virtual child that records and replays mouse clicks. The text box peer raises Value change
 * events when the text is written back to its binding source. Its SetValue writes the text and,
 * when the DataContext is a UIMEditor, returns focus to the box and commits the editor's delayed
 * event. The child peer turns real clicks into value-change events once the system double-click
 * time has passed, and it parses a text command to synthesize clicks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Automation.Peers;
using System.Windows;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Automation;
using Autodesk.UiaSupport;
using Autodesk.UIModel.Uia;
using System.Timers;

namespace Autodesk.UIModel.Events
{
    internal class InvAdTextBoxAutomationPeer : FrameworkElementAutomationPeer, IValueProvider
    {
        /// <summary>
        /// Created on the first children request and then reused, so the mouse child peer is the
        /// same object on every call.
        /// </summary>
        List<AutomationPeer> m_Children;

        public InvAdTextBoxAutomationPeer(AdTextBox owner) : base(owner)
        {
            // SourceUpdated fires only for bindings that set NotifyOnSourceUpdated, when a value
            // moves from the text box to its source.
            owner.SourceUpdated += Owner_SourceUpdated;
        }

        private void Owner_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            if(e.Property == TextBox.TextProperty)
            {
                TextBox owner = (TextBox)Owner;
                var bindExpr = owner.GetBindingExpression(TextBox.TextProperty);
                if (bindExpr != null)
                {
                    // SourceValue is a non-public member of BindingExpression, read by reflection.
                    // If the lookup fails or the value is not a string, no event is raised.
                    PropertyInfo pInfo = typeof(BindingExpression).GetProperty("SourceValue", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (pInfo != null)
                    {
                        string sourceValue = pInfo.GetValue(bindExpr) as string;
                        if (sourceValue != null)
                        {
                            // The current text is passed as the old value and the source value as
                            // the new one, and the event is dropped when both are equal.
                            RaiseValuePropertyChangedEvent(owner.Text, sourceValue);
                        }
                    }
                }
            }
        }

        protected override string GetClassNameCore()
        {

            // Reported to automation clients as the class name, independent of the CLR type name.
            return "AdTextBox";
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Edit;
        }

        public override object GetPattern(PatternInterface patternInterface)
        {
            // Only the Value pattern is served by this peer itself; every other pattern comes from
            // the base peer.
            if(patternInterface == PatternInterface.Value)
            {
                return this;
            }
            return base.GetPattern(patternInterface);
        }
        bool IValueProvider.IsReadOnly => ((TextBox)Owner).IsReadOnly;

        string IValueProvider.Value => ((TextBox)Owner).Text;

        /// <summary>
        /// Focus is placed on the owner before CommitDelayedEvent runs: first as the logical focus
        /// in its scope, then as keyboard focus. Afterwards the caret sits at the end of the text
        /// with nothing selected.
        /// </summary>
        internal void _ExtraCommitForUIMEditor(TextBox owner)
        {
            UIMEditor editor = owner.DataContext as UIMEditor;
            if(editor != null)
            {
                DependencyObject scope = FocusManager.GetFocusScope(owner);
                if (scope != null)
                {
                    FocusManager.SetFocusedElement(scope, owner);
                    Keyboard.Focus(owner);
                }
                editor.CommitDelayedEvent();
                if(owner.Text != null)
                {
                    owner.SelectionStart = owner.Text.Length;
                    owner.SelectionLength = 0;

                    
                }

            }
        }

        /// <summary>
        /// Checks run in order. A disabled or read-only owner throws ElementNotEnabledException,
        /// and a null value throws ArgumentNullException. Only after these checks is the text
        /// changed.
        /// </summary>
        void IValueProvider.SetValue(string value)
        {
            if(!IsEnabled())
            {
                throw new ElementNotEnabledException();
            }

            TextBox owner = (TextBox)Owner;
            if(owner.IsReadOnly)
            {
                throw new ElementNotEnabledException();
            }

            if(value == null)
            {
                throw new ArgumentNullException("value");
            }
           
            // The shared sync event in UIASupport is reset only for an editor whose text will
            // really change; writing the same text leaves it as it is.
            if ((owner.DataContext is UIMEditor) && (owner.Text != value))
            {
                UIASupport.RvecChangeSyncEvent.Reset();
            }
            owner.Text = value;

            _ExtraCommitForUIMEditor(owner);
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            if (m_Children == null)
            {              
                m_Children = new List<AutomationPeer>();
                AutomationPeer mousePeer = new AdTextBoxMouseAutomationPeer(Owner);
                m_Children.Add(mousePeer);
            }
            return m_Children;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RaiseValuePropertyChangedEvent(string oldValue, string newValue)
        {
            // Equal strings raise nothing, so repeated writes of the same text produce no event.
            if (oldValue != newValue)
            {
                RaisePropertyChangedEvent(ValuePatternIdentifiers.ValueProperty, oldValue, newValue);
            }
        }
    }

    internal class AdTextBoxMouseAutomationPeer : VirtualChildBaseAutomationPeer, IValueProvider, IDisposable
    {
        /// <summary>
        /// Used both as the peer's Name and as the suffix of its AutomationId, so a parent id of
        /// Box1 gives Box1.MouseButtonClick.
        /// </summary>
        public static readonly string MOUSEBUTTONCLICK = "MouseButtonClick";
        private int m_ClickedCout = 0;
        private System.Windows.Point m_PntOnCtrl;
        private System.Windows.Input.MouseButton m_Button;
        /// <summary>
        /// Created on the first recorded click with the system double-click time as its interval.
        /// While it runs, a click is pending and not yet reported.
        /// </summary>
        private Timer m_Timer = null;

        public AdTextBoxMouseAutomationPeer(UIElement owner) : base(owner)
        {

        }

        public string Value
        {
            get
            {
                // Reading the value always gives an empty string; recorded clicks reach clients
                // only through change events.
                return String.Empty;
            }
        }
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        // The value is designed as a string. 
        // You can use [Left|Right|Middle,ClickCount,PointX,PointY] to simulate the actions. 
        // If PointX and PointY is set as 0, 0, the mouse will be at the left-top corner on the control 
        public void SetValue(string info)
        {
            // The command is parsed into a button, a count and a point converted to screen
            // coordinates, and then one synthesized click is sent per count. A count of 0 sends
            // nothing.
            int clickedCount;
            MouseButton button;
            Point pntOnScreen;
            GetMouseClickPosition(info, out button, out clickedCount, out pntOnScreen);
            for (int index = 0; index < clickedCount; index++)
            {
                InputHelper.SynthesizeMouseClick(pntOnScreen.X, pntOnScreen.Y, button);
            }
        }

        public override object GetPattern(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Value)
            {
                return this;
            }
            return base.GetPattern(patternInterface);
        }

        protected override string GetNameCore()
        {
            return MOUSEBUTTONCLICK;
        }

        protected override string GetAutomationIdCore()
        {
            return String.Format("{0}.{1}", GetParent().GetAutomationId(), MOUSEBUTTONCLICK);
        }

        /// <summary>
        /// A click is not reported at once; instead, the timer is restarted and the report waits
        /// until it elapses. An earlier pending click that differs in position or button is
        /// reported now, while a matching one is overwritten. For example, a double click at one
        /// spot is reported once, with ClickCount 2.
        /// </summary>
        internal void RaiseValuePropertyChangedEvent(MouseButtonEventArgs e)
        {
            if (m_Timer == null)
            {
                InitializeTimer();
            }

            bool bLastClickPending = m_Timer.Enabled;
            m_Timer.Stop();
            // Position relative to the owner, which is what GetValue reports and what SetValue
            // expects back.
            Point pntOnCtrl = e.GetPosition(Owner);
            
            if (bLastClickPending)
            {
                // If m_timer is Enabled, it means the last clicking action is not expired, at this time,
                // the current mouse clicking action needs to combine with last clicking.
                if (m_PntOnCtrl != pntOnCtrl || m_Button != e.ChangedButton)
                {
                    // The last clicking and current clicking happend on different buttons or different position, so we take them as different actions
                    RaisePropertyChangedEvent(ValuePatternIdentifiers.ValueProperty, String.Empty, GetValue());
                }
            }

            m_PntOnCtrl = pntOnCtrl;
            m_Button = e.ChangedButton;
            m_ClickedCout = e.ClickCount;
            m_Timer.Start();
        }

        private string GetValue()
        {
            // Produces the shape SetValue parses; for example, a left button, 2 clicks at (10, 5)
            // gives [Left,2],[10,5].
            return String.Format("[{0},{1}],[{2},{3}]", m_Button, m_ClickedCout, m_PntOnCtrl.X, m_PntOnCtrl.Y);
        }

        private void InitializeTimer()
        {
            m_Timer = new Timer();
            m_Timer.Interval = UIASupport.SystemDoubleClickTime;
            m_Timer.Elapsed += OnTimedEvent;
            // AutoReset is true, but OnTimedEvent stops the timer first, so each pending click is
            // reported once.
            m_Timer.AutoReset = true;
        }

        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            m_Timer.Stop();
            RaisePropertyChangedEvent(ValuePatternIdentifiers.ValueProperty, String.Empty, GetValue());
        }

        private void GetMouseClickPosition(string data, out MouseButton button, out int clickCount, out Point pointOnScreen)
        {
            // Because TryParse falls back to these defaults, an unparsable button becomes Left and
            // an unparsable count becomes 0.
            clickCount = 0;
            button = MouseButton.Left;

            // Strip '[' and ']' before splitting the parts
            data = data.Replace('[', '\0');
            data = data.Replace(']', '\0');

            string formattedData = String.Empty;
            foreach (char ch in data)
            {
                if (ch != '\0')
                {
                    formattedData += ch;
                }
            }
            
            string[] dataPart = formattedData.Split(',');                      
            Enum.TryParse(dataPart[0], out button);
            int.TryParse(dataPart[1], out clickCount);
            

            double x, y;
            // X and Y are relative to the owner's top-left corner and are converted to screen
            // coordinates. If either fails to parse, InvalidCastException is thrown and no click
            // is sent.
            if (Double.TryParse(dataPart[2], out x) && Double.TryParse(dataPart[3], out y))
            {
                pointOnScreen = Owner.PointToScreen(new Point(x, y));
            }
            else
            {
				throw new InvalidCastException();                
            }
            
        }

        public void Dispose()
        {
            // Disposing the timer ends pending reports; a later recorded click creates a new
            // timer.
            if (m_Timer != null)
            {
                m_Timer.Dispose();
                m_Timer = null;
            }
        }
    }
}
