/*
 * Captures the state of a model browser panel as XML validation records. DumpCollection takes the
 * InvBrowserRoot held in the control's DataContext and adds one BrowserRootAttributes record for
 * it. It then hands the root to DumpChildEntries, which adds one BrowserEntryAttributes record for
 * the root entry and one for each child entry that is not filtered. After the list is filled, the
 * inherited SerializeCollection writes it out. The records therefore appear in a fixed order: root
 * summary, root entry, then children.
 */
using System.Linq;
using UIAutomationClient;
using System.Xml.Serialization;


using Autodesk.Inventor.UiaModel;
using Autodesk.Inventor.UIModel.Browser;
using System.Windows;

namespace Autodesk.Inventor.UiaPlayer
{
    [XmlRoot("browser")]
    public class BrowserElementCollectionEx : ValidationCollectionBase
    {

        #region ctor
        public BrowserElementCollectionEx()
        {
        }
        #endregion

        #region internal class methods

        /// <summary>
        /// Appends the root entry first, then walks indices 0 to Count-1 of the root and skips
        /// filtered entries. For example, five children with two filtered grow the list by 1 + 3
        /// records. The entry type is registered through AddXmlIncludeAttribute before any entry
        /// record is added.
        /// </summary>
        private void DumpChildEntries(InvBrowserRoot browserRoot)
        {
            this.AddXmlIncludeAttribute("BrowserEntryAttributes", typeof(BrowserEntryAttributes));

            BrowserEntryAttributes entryItem = new BrowserEntryAttributes(browserRoot.RootEntry);
            this.AttributesItems.Add(entryItem);
            for (int i = 0; i < browserRoot.Count; i++)
            {
                var pChild = browserRoot[i] as InvBrowserEntry;
                if (pChild.IsFiltered)
                    continue;
                entryItem = new BrowserEntryAttributes(pChild);
                this.AttributesItems.Add(entryItem);
            }
        }

        #endregion

        #region public methods
        public void DumpCollection(InvBrowserControl browser)
        {
            // A null control only appends an empty XmlResult to CaseResult; no records are added
            // and nothing is serialized.
            if (browser == null)
            {
                CaseResult.Append(new XmlResult());
                return;
            }
            var browserRoot = browser.DataContext as InvBrowserRoot;
            BrowserRootAttributes rootAttributes = new BrowserRootAttributes(browserRoot);
            this.AddXmlIncludeAttribute("browserRootAttributes", typeof(BrowserRootAttributes));
            this.AttributesItems.Add(rootAttributes);

            DumpChildEntries(browserRoot);
            
            // Serialization runs only after the root record and every child record have been
            // added.
            this.SerializeCollection(typeof(BrowserElementCollectionEx));

        }

        #endregion
    }
    [XmlInclude(typeof(BrowserEntryAttributes))]
    public class BrowserRootAttributes : ItemAttributes
    {
        public BrowserRootAttributes()
        { }
        
        /// <summary>
        /// Copies the root's text, its search state and two counts. EntryCount comes from
        /// EntryCount, and VisibleEntryCount from Count, the same Count that bounds the child walk
        /// in DumpChildEntries.
        /// </summary>
        public BrowserRootAttributes(InvBrowserRoot browserRoot)
        {
            this.Text = browserRoot.Text;
            this.EntryCount = browserRoot.EntryCount;
            this.VisibleEntryCount = browserRoot.Count;
            this.IsInSearch = browserRoot.IsInSearch;
            
        }


        [XmlAttribute]
        public string Text { get; set; }

        [XmlAttribute]
        public int EntryCount { get; set; }

        [XmlAttribute]
        public int VisibleEntryCount { get; set; }

        [XmlAttribute]
        public bool IsInSearch { get; set; }


    }
    [XmlInclude(typeof(BrowserEntryAttributes))]
    public class BrowserEntryAttributes : ItemAttributes
    {
        public BrowserEntryAttributes()
        { }

        /// <summary>
        /// Each of the three icon indices is cast to int and passed through
        /// UiaTerm.Instance.GetIconResourceId, so the record holds what that method returns for it
        /// rather than the raw index.
        /// </summary>
        public BrowserEntryAttributes(InvBrowserEntry browserEntry)
        {

            this.Text = browserEntry.Text;
            this.NodeDepth = browserEntry.NodeDepth;
            this.IsSelected = browserEntry.IsSelected;
            this.IsSearchResult = browserEntry.IsSearchResult;
            this.IsStrikeThrough = browserEntry.IsStrikeThrough;
            this.ImageStaticIndex = UiaTerm.Instance.GetIconResourceId((int)browserEntry.ImageIndex);
            this.FirstStateIconStaticIndex = UiaTerm.Instance.GetIconResourceId((int)browserEntry.FirstStateIconIndex);
            this.SecondStateIconStaticIndex = UiaTerm.Instance.GetIconResourceId((int)browserEntry.SecondStateIconIndex);
        }
        
        [XmlAttribute]
        public string Text { get; set; }

        [XmlAttribute]
        public ushort NodeDepth { get; set; }

        [XmlAttribute]
        public bool IsSelected { get; set; }

        [XmlAttribute]
        public bool IsSearchResult { get; set; }

        [XmlAttribute]
        public int ImageStaticIndex { get; set; }

        [XmlAttribute]
        public int FirstStateIconStaticIndex { get; set; }

        [XmlAttribute]
        public int SecondStateIconStaticIndex { get; set; }

        [XmlAttribute]
        public bool IsStrikeThrough { get; set; }

    
    }

    


}
