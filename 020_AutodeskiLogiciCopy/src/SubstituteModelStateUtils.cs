/*
 * Decides whether a part document is the substitute of an assembly. It silently opens a referenced
 * .iam file and looks through that assembly's substitute model states for one whose substitute
 * document name matches the part's path, ignoring case. The opened assembly reference is released
 * whatever the outcome.
 */
using System;
using Autodesk.iLogic.Common.InventorUtils;
using Autodesk.iLogic.iCopy.Data;
using Autodesk.iLogic.Runtime;
using Inventor;

namespace Autodesk.iLogic.iCopy;

internal class SubstituteModelStateUtils
{
	private readonly Inventor.Application _app;

	internal SubstituteModelStateUtils(Inventor.Application app)
	{
		_app = app;
	}

	internal bool IsSubstituteModelState(DocumentDescriptor docDesc)
	{
		// A referenced object that is not a Document, including null, gives false.
		Document doc = docDesc.ReferencedDocument as Document;
		if (doc == null)
		{
			return false;
		}
		return IsSubstituteModelState(doc);
	}

	internal bool IsSubstituteModelState(Document doc)
	{
		// Only part documents are checked; any other document type returns false.
		if (doc is PartDocument)
		{
			foreach (Inventor.ReferencedFileDescriptor referencedFileDescriptor in doc.ReferencedFileDescriptors)
			{
				string fullFileName = referencedFileDescriptor.FullFileName;
				if (string.Equals(System.IO.Path.GetExtension(fullFileName), ".iam", StringComparison.OrdinalIgnoreCase))
				{
					Document assemblyDoc;
					using (new SetSilentOperation(_app))
					{
						assemblyDoc = iCopyUtil.FullyOpenDocument(_app, fullFileName, false);
					}
					try
					{
						// Returns on the first .iam reference even when the answer is false, so
						// later .iam references are never examined.
						return ContainsSubstituteReferenceTo(assemblyDoc, doc.FullFileName);
					}
					finally
					{
						assemblyDoc.ReleaseReference();
					}
				}
			}
		}
		return false;
	}

	private bool ContainsSubstituteReferenceTo(Document doc, string fullFileNameToFind)
	{
		ModelStates modelStates = ModelStateUtils.GetModelStates(doc);
		if (modelStates != null)
		{
			foreach (ModelState item in modelStates)
			{
				if (item.ModelStateType != ModelStateTypeEnum.kSubstituteModelStateType)
				{
					continue;
				}
				try
				{
					// Any exception from reading Document is swallowed before the descriptor name
					// is compared.
					_ = item.Document;
				}
				catch (Exception)
				{
				}
				if (string.Equals(item.SubstituteDocumentDescriptor.FullDocumentName, fullFileNameToFind, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
		}
		return false;
	}
}
