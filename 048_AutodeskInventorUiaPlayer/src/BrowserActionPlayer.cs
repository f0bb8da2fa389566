using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Windows.Interop;
using System.Windows.Threading;
using Autodesk.Windows;
using Autodesk.UiaSupport;
using Autodesk.Inventor.UiaModel;
using Autodesk.Inventor.UIModel.Browser;
using UIAutomationClient;
using win32;
using static Autodesk.Inventor.UiaPlayer.UiaPlayer;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// Player for model browser entries, breadcrumb boxes and drawing views; it also dumps browser
    /// state as XML for validation.
    /// </summary>
    [UISource(AutomationObjectSource.Browser)]
    class BrowserActionPlayer : UiaActionPlayer
    {
      /// <summary>
      /// For validation, it cannot be stopped by any reason.
      /// </summary>
      /// <param name="action"></param>
      /// <param name="ctx"></param>
      /// <returns></returns>
      protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
      {
         // Both XML validations skip the base checks, so they run whatever state the UI is in.
         if (action is XmlValidation)
            return true;

         if (action is BrowserExXmlValidation)
            return true;

         return base._CanPlay(action, ctx);
      }

      protected override IUIAutomationElement _FindTarget(UserActionBase action)
      {
         // A manipulation targets a view in the active child frame, not a browser entry, so it
         // skips the ID parsing below.
         if (action is UserActionManipulation)
         {
            return _FindBrowserView(action as UserActionManipulation);
         }

         // the ID shall be something like CCRF_Toolbar.ccBROWSER_{browser_id}.CCRF_Main.*
         string[] items = action.AutomationId.Split('.');
         // With no '.' there is no browser segment to look up, so nothing can be found.
         if (items.Length <= 1)
            return null;

         // according to the first part, find the corresponding main window
         InvTabbedBrowserControl tabbedBrowser = InvTabbedBrowserControl.Find(items[1]);
         if (tabbedBrowser != null)
         {
            // Both values are filled on the UI thread and read here after Invoke returns, so they
            // must start as empty sentinels.
            IntPtr hwndTab = IntPtr.Zero;
            string browserId = string.Empty;
            InventorDispatcher.Invoke(() =>
            {
               // This is null when the tabbed browser is not attached to an HWND-backed
               // presentation source, and hwndTab then stays zero.
               HwndSource source = System.Windows.PresentationSource.FromVisual(tabbedBrowser) as HwndSource;
               if (source != null)
               {
                  hwndTab = source.Handle;
               }

               var browser = tabbedBrowser.ActiveBrowserControl;
               if (browser != null)
               {
                  browserId = System.Windows.Automation.AutomationProperties.GetAutomationId(browser);
               }
            });

            // The lookup needs both the native tab window and the ID of the active browser. If
            // either is missing, the method returns null.
            if ((IntPtr.Zero != hwndTab) && !string.IsNullOrEmpty(browserId))
            {
               var tab = UiaContext.Automation.ElementFromHandle(hwndTab);
               if(tab != null)
               {
                  // the active browser is visible
                  // All of following finding actions are based on the active browser
                  if (action.AutomationId.Contains("BreadCrumb"))// From Case 15854, we can ignore checking the visibility of Active Browser and control.
                  {
                     // Breadcrumb boxes sit directly under the tab, and their visibility is not
                     // checked. If none is found, the search falls through to the browser entries.
                     var bcbox = UiaContext.FindByAutomationId(tab, action.AutomationId, TreeScope.TreeScope_Children);
                     if (bcbox != null)
                     {
                        return bcbox;
                     }
                  }
                  // the active browser is visible
                  var browser = UiaContext.FindVisibleByAutomationId(tab, browserId, TreeScope.TreeScope_Children);
                  if (browser != null)
                  {
                     // According to the target name, find the corresponding entry first
                     var entry = FindBrowserEntry(browser, action);
                     // An ID that ends with the target name addresses the entry itself. Any other
                     // ID addresses one of its children.
                     if (entry != null)
                     {
                        // might find its subelement directly according to AutomationId
                        if (!action.AutomationId.EndsWith(action.Name))
                        {
                           // First try an exact AutomationId match among the entry's direct
                           // children.
                           var element = UiaContext.FindByAutomationId(entry, action.AutomationId, TreeScope.TreeScope_Children);
                           if (element != null)
                           {
                              return element;
                           }
                           // if fail to find its target qualified with AutomationId
                           // move on to go thorough the childern element
                           // to find a element which its ID ends with the last item in action.AutomationId
                           return FindEntrySubelement(entry, items.Last<string>());
                        }

                        return entry;
                     }
                  }
               } // tab
            } // have active browserId
         } // tabbedBrowser

         return null;
      }

      /// <summary>
      /// get the root of drawing view, based on name and type.
      /// there's only one item for a name, so return the first item if names are matched.
      /// return null if the matched name is not drawing
      /// </summary>
      /// <param name="manipulation"></param>
      /// <returns></returns>
      private IUIAutomationElement _FindBrowserView(UserActionManipulation manipulation)
      {
         // GetActiveChildFrame runs on the application's UI thread through the dispatcher.
         IntPtr childFrame = InventorDispatcher.Invoke(() =>
         {
            return UiaTerm.Instance.GetActiveChildFrame();
         });

         if (childFrame != IntPtr.Zero)
         {
            var root = UiaContext.Automation.ElementFromHandle(childFrame);
            if (root != null)
            {
               // Only direct children of the child frame are searched, so a view nested deeper is
               // not found.
               return UiaContext.FindByAutomationId(root, manipulation.AutomationId, TreeScope.TreeScope_Children);
            }
         }

         return null;
      }

      protected override void _Play(ScopedAction action)
      {
         // A mouse click goes to the entry's text block instead of the whole row. If there is no
         // text block or no clickable point, it goes on to the base below.
         if (action is MouseClick)
         {
            // try click on the text
            IUIAutomationElement textElement = this.Target?.FindByAutomationId("PART_TextBlock", TreeScope.TreeScope_Children);
            if (textElement != null)
            {
               tagPOINT pt;
               // A nonzero result means UIA returned a usable point.
               if (textElement.GetClickablePoint(out pt) != 0)
               {
                  InputHelper.SynthesizeMouseClick(pt.x, pt.y, ((MouseClick)action).Button.ToWindowsInputMouseButton());
                  return;
               }
            }
         }

         // The base plays no scoped action: it fails it, so a click that was not played is reported.
         base._Play(action);
      }
      
      protected override void _Play(ActionValidation action)
      {
         // nothing specified for validation, then dump the browser xml.
         if (action is XmlValidation)
         {
            // Dump the XML
            var xml = Helpers.GetBrowserXml();
            // LoadXml throws on malformed text, and the result holds only the first "document"
            // descendant, or null if there is none.
            if (!string.IsNullOrEmpty(xml))
            {
               var xmlDoc = new XmlDocument();
               xmlDoc.LoadXml(xml);

               CaseResult.Append(new XmlResult { Node = xmlDoc.SelectSingleNode("descendant::document") });
            }
            else
            {
               throw new PlayerException("Browser XML is empty!");
            }
            return;
         }
         if (action is BrowserExXmlValidation)
         {
            // Run the following function on the UI thread, the content presenter object might be recreated after each menu.
            // This would cause exceptions as follows:
            // System.AccessViolationException : Attempted to read or write protected memory. This is often an indication that other memory is corrupt.
            // at MS.Win32.HwndSubclass.DispatcherHook(HwndSubclass hookState, MSG<md> msg)
            // at DispatcherHooks.InvokeHooks(HwndSubclass hooks, MSG<md> msg)
            // at Dispatcher.HandleDispatchedMessage(MSG<md> msg)
            // at Dispatcher.HandleMessage[Dispatcher pointer] dispatcher, Int32 message, IntPtr wParam, IntPtr lParam)
            // So a JustWait for dispatcher operations is added before the function.
            // Add a wait before it, to avoid the creation/removal happen when compositing on UI tree.
            InventorDispatcher.Invoke(() =>
            {
            }, DispatcherPriority.ApplicationIdle);
            // Extract
            InventorDispatcher.Invoke(() =>
            {
               // Get all the registered browsers in system.
               InvTabbedBrowserControl.EnumTabbedBrowserControl((x) =>
               {
                  if (x != null)
                  {
                     // Only tabs whose Id contains "-model" are dumped, each from its currently
                     // active browser control.
                     if (x.Id.Contains("-model"))
                     {
                        //Start dump xml for every tab with "-model" in its id.
                        BrowserElementCollectionEx aBrowserElemColExt = new BrowserElementCollectionEx();
                        aBrowserElemColExt.DumpCollection(x.ActiveBrowserControl);
                     }
                  }
               });
            }, DispatcherPriority.ApplicationIdle);

            return;
         }

         // For left Button, just raise the default Click event
         base._Play(action);
      }

      /// <summary>
      /// Browser entry could NOT search by its name, because
      /// 1. the target name is "RefCount", but its AutomationName is "RefCount(1)".
      /// 2. the target node might be replaced by new element, so its AutomationName is updated.
      /// </summary>
      /// <param name="browserRoot"></param>
      /// <param name="targetName"></param>
      /// <returns></returns>
      private IUIAutomationElement FindBrowserEntry(IUIAutomationElement browserRoot, UserActionBase action)
      {
         // Without ItemContainer support the entries cannot be enumerated, so no entry is
         // returned.
         var container = browserRoot.GetCurrentPattern(UIA_PatternIds.UIA_ItemContainerPatternId) as IUIAutomationItemContainerPattern;
         if (container == null)
         {
            return null;
         }

         // Collect all the elements with the wanted name
         var items = new List<IUIAutomationElement>();
         // The FindItemByProperty chain starts at null and continues from the last match. It stops
         // when the call returns null, and collects every same-named entry in order.
         var item = container.FindItemByProperty(null, UIA_PropertyIds.UIA_NamePropertyId, action.Name);
         while (item != null)
         {
            items.Add(item);
            item = container.FindItemByProperty(item, UIA_PropertyIds.UIA_NamePropertyId, action.Name);
         }
         if (items.Count == 0)
            return null;

         // Always assign the first match
         item = items[0];
         // Try best to match the AutomationId
         if (items.Count > 1)
         {
            item = items.Find((x) =>
            {
               // An entry is preferred when the action's ID begins with that entry's ID, which
               // means the target is this entry or one of its children.
               return action.AutomationId.StartsWith(x.CurrentAutomationId);
            });
            // No qualified node, then use the first found.
            item = item ?? items[0];
         }

         // A virtualized entry must be realized before its children or clickable point can be
         // used.
         var virtualized = item.GetCurrentPattern(UIA_PatternIds.UIA_VirtualizedItemPatternId) as IUIAutomationVirtualizedItemPattern;
         if (virtualized != null)
         {
            virtualized.Realize();
         }

         return item;
      }

      /// <summary>
      /// Traverse all the elements in the entry.
      /// </summary>
      /// <param name="entry"></param>
      /// <param name="suffix"></param>
      /// <returns></returns>
      private IUIAutomationElement FindEntrySubelement(IUIAutomationElement entry, string suffix)
      {
         // Only children that carry the entry's own name are considered. The first one whose ID
         // ends with the suffix wins.
         var condition = UiaContext.Automation.CreatePropertyCondition(UIA_PropertyIds.UIA_NamePropertyId, entry.CurrentName);

         var elements = entry.FindAll(TreeScope.TreeScope_Children, condition);
         if (elements == null)
         {
            return null;
         }

         for (int i = 0; i < elements.Length; ++i)
         {
            var element = elements.GetElement(i);
            if (element.CurrentAutomationId.EndsWith(suffix))
            {
               return element;
            }
         }

         return null;
      }

   }
}
