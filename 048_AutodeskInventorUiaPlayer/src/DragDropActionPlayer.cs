/*
 * Plays drag-drop value actions on the Inventor frame window. _CanPlay only requires a non-zero
 * active frame window handle. _Play acts only on the "FrameWndDragDropAccessible" id: it passes
 * the action's value to the frame, waits for the Inventor dispatcher to reach idle, and then adds
 * the current frame window layout as an XML result.
 */
using System;
using System.Windows.Threading;
using System.Xml;

using Autodesk.Inventor.UiaModel;
using static Autodesk.Inventor.UiaPlayer.UiaPlayer;

namespace Autodesk.Inventor.UiaPlayer
{
    [UISource( AutomationObjectSource.DragDrop )]
    class DragDropActionPlayer : ActionPlayerBase
    {
        public DragDropActionPlayer()
            : base( "Drag Drop Player" )
        {
            RunOnThread = UiaThread.UIA;
        }

        protected override bool _CanPlay( UserActionBase action, UserActionContext ctx )
        {
            IntPtr hwnd = _FindMainFrameHwnd();
            if (hwnd == IntPtr.Zero)
            {
                return false;
            }

            return true;
        }

        IntPtr _FindMainFrameHwnd()
        {
            return InventorDispatcher.Invoke( () => UiaTerm.Instance.GetActiveFrameHwnd() );
        }

        protected override void _Play( UserActionValue action )
        {
            string elementAppId = action.AutomationId;
            // Value actions with any other AutomationId do nothing.
            if (elementAppId == "FrameWndDragDropAccessible")
            {
                // Values starting with "ActivateDocTabBar" go through the Inventor dispatcher; any
                // other value is sent directly from the calling thread.
                if (action.NewValue.StartsWith( "ActivateDocTabBar" ))
                {
                    InventorDispatcher.Invoke( () => UiaTerm.Instance.PlayFrameDragDropAction( action.NewValue ) );
                }
                else
                {
                    UiaTerm.Instance.PlayFrameDragDropAction( action.NewValue );
                }


                //
                // Now that we have (potentially) changed the document
                // adjust the hierarchy tree so we can "lookup" elements in the new active/visible document window.
                //
                InventorDispatcher.Invoke( () => { }, DispatcherPriority.ApplicationIdle );

                // Any exception while loading or adding the layout is swallowed, so _Play still
                // returns normally, just without a new layout entry.
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml( Helpers.GetFrameWndLayout() );
                    var xmlResult = new XmlResult
                    {
                        Node = doc,
                    };
                    FrameWndLayoutResult.Instance.Layout.Add( xmlResult );

                }
                catch (Exception)
                {
                }
            }
        }
    }
}
