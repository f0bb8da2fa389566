/*
 * Connects the ribbon to the IPC layer. The factory registers itself under "InvRibbon" when it is
 * constructed. On the first request it creates one RibbonCommTerm and stores it in
 * ContentUtil.RibbonTerm. The prompter callback forwards each prompter request to that stored
 * term.
 */
using Autodesk.Inventor.IPC;
using static Autodesk.Inventor.IPC.Utility;

namespace Autodesk.Inventor.InvAIRLookContent
{
    class RibbonCommTermFactory : CommTermFactory
    {
        public RibbonCommTermFactory()
            : base("InvRibbon") 
        {
            Register();
        }

        public override IMessageChannel Create(IMessageChannel outputTransfer)
        {
            // Later calls reuse the stored term, so they return the same input channel and ignore
            // their own outputTransfer.
            if (ContentUtil.RibbonTerm == null)
                ContentUtil.RibbonTerm = new RibbonCommTerm(outputTransfer);

            return ContentUtil.RibbonTerm.InputMessageTransfer;
        }
    }

    class PrompterCallback :
        Autodesk.Inventor.Prompter.IPrompterOutputMessages
    {
        /// <summary>
        /// Every callback here expects the factory to have already created ContentUtil.RibbonTerm.
        /// </summary>
        public void ShowHelpTopic(string helpTopic)
        {
            ContentUtil.RibbonTerm.PrompterShowHelpTopic(helpTopic);
        }

        public void OpenURL(string url)
        {
            ContentUtil.RibbonTerm.PrompterOpenURL(url);
        }

        public string GetDefaultTitle()
        {
            return ContentUtil.RibbonTerm.GetPrompterDefaultTitle(); 
        }

        public void CustomizeUIDirty()
        {
            ContentUtil.RibbonTerm.PrompterCustomizationUIDirty();
        }
    }
}
