/*
 * Registers under "InvDocTab" and builds the shared DocTabCommTerm on first use. Every later call
 * returns that same terminal's input channel.
 */
using Autodesk.Inventor.IPC;

namespace Autodesk.Inventor.InvAIRLookContent
{
	internal class DocTabCommTermFactory : CommTermFactory
	{
		public DocTabCommTermFactory() : base("InvDocTab") => Register();

		public override IMessageChannel Create(IMessageChannel outputTransfer)
		{
			if (ContentUtil.DocTabTerm is null)
				ContentUtil.DocTabTerm = new DocTabCommTerm(outputTransfer);
			return ContentUtil.DocTabTerm.InputMessageTransfer;
		}
	}
}
