/*
 * Exports a document's parameters to an XML file and imports parameters from one. Export needs a
 * saved document, lets the user pick a save option, and stores that option as the default for next
 * time. Import loads through an Inventor file dialog, then updates the document and lists the
 * parameters that failed.
 */
using Autodesk.iLogic.CommonUI.UI;
using iLogic.XML;
using Inventor;
using System.Text;
using System.Windows.Forms;
using static Autodesk.iLogic.Interfaces.XmlSaveOption;
using iLogic.My.Resources;

namespace iLogic;

static class XmlImportExport
{
    /// <summary>Export as XML.</summary>
    internal static void XmlExport(Document doc)
	{
		string? fullFileName = doc.FullFileName;
		// A file name shorter than two characters counts as unsaved, and then a message is shown
		// instead of a dialog.
		if (doc.FullFileName.Length < 2)
		{
			_ = OurMessageBox.Show(StringsA1.YouMustSaveTheModelBeforeSavingToXML, Titles.iLogic,
				MessageBoxButtons.OK, MessageBoxIcon.Information);
			return;
		}
		// The default file name goes next to the model, for example Bracket.ipt becomes
		// Bracket-params.xml in the same folder.
		string defaultFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fullFileName), System.IO.Path.GetFileNameWithoutExtension(fullFileName) + "-params.xml");
		using XmlSaveFileDialog saveFileDialog = new();
        saveFileDialog.XmlSaveOption = iLogic.Properties.Settings.Default.XmlSaveOption;
        saveFileDialog.FileName = defaultFileName;
        if (saveFileDialog.ShowDialog() != DialogResult.OK)
			return;
		string fileName = saveFileDialog.FileName;
		var previousXmlSaveOption = iLogic.Properties.Settings.Default.XmlSaveOption;
		// The chained assignment gives both locals the option chosen in the dialog. That option is
		// then written back to the settings as the next default.
		var xmlSaveOption = previousXmlSaveOption = saveFileDialog.XmlSaveOption;
        iLogic.Properties.Settings.Default.XmlSaveOption = previousXmlSaveOption;

		// A result of -1 leads to a no-parameters message. Its wording depends on whether only
		// parameters with values in rules were requested.
		if (XmlParametersAuto.XmlSave(doc, fileName, xmlSaveOption) != -1)
			return;
		string message;
		if (xmlSaveOption != ParametersWithValueInRules)
			message = StringsA1.NoParametersToExport;
		else
			message = StringsA1.NoParametersToExport_Key;
		_ = OurMessageBox.Show(message, Titles.iLogic,
			MessageBoxButtons.OK, MessageBoxIcon.Information);
	}

	internal static void XmlImport(Document doc)
	{
		string? fileName = null;
        List<string>? errs;
        //get the name of the XML-file
        Inventor.Application app = StandardAddInServer.Instance.Application;
		app.CreateFileDialog(out Inventor.FileDialog fileDialog);
		fileDialog.DialogTitle = CommandResources.XmlImport_DisplayName;
		fileDialog.Filter = StringsA1.LoadParametersFileFilter;
		fileDialog.FilterIndex = 1;
		fileDialog.FileName = string.Empty;
		fileDialog.InsertMode = true;
		// With CancelError set, pressing Cancel makes ShowOpen throw a COMException, which ends
		// the import.
		fileDialog.CancelError = true;
		try
		{
            fileDialog.ShowOpen();
        }
		catch (System.Runtime.InteropServices.COMException)
		{
			//Cancel is pressed
			return;
		}
        fileName = fileDialog.FileName;

        errs = null;
		using (new Autodesk.iLogic.Common.Utility.WaitCursor())
		{
			// XmlLoad fills errs through the ref argument with the parameters it could not create
			// or assign.
			XmlParametersAuto.XmlLoad(doc, fileName, ref errs);
		}
		// Assemblies are rebuilt before the update that every document type gets.
		if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
			doc.Rebuild();
		doc.Update();
		// Failed parameters are listed one per line under a heading and a blank line.
		if (errs != null && errs.Count > 0)
		{
			StringBuilder stb = new();
			_ = stb.AppendLine(ExceptionMsgs.TheFollowingParametersCouldNotBeCreatedOrAssigned);

            _ = stb.AppendLine();
            foreach (string s in errs)
            {
                _ = stb.AppendLine(s);
            }

            _ = OurMessageBox.Show(stb.ToString(), CommandResources.XmlImport_DisplayName);
		}
	}

	/// <summary>
	/// A save dialog that carries an XML save option. The option defaults to ParametersWithValue
	/// and can be changed through the dialog's Options button.
	/// </summary>
	private class XmlSaveFileDialog : Autodesk.iLogic.CommonUI.UI.SaveFileDialog
	{
		public XmlSaveFileDialog() : base(StandardAddInServer.Instance.Application, true)
		{
			Title = CommandResources.XmlExport_DisplayName;
			Filter = StringsA1.LoadParametersFileFilter;
			FilterIndex = 1;
            XmlSaveOption = ParametersWithValue;
        }
		/// <summary>
		/// Declared with new, so it hides any base member of the same name. The export code reads
		/// the option through this type.
		/// </summary>
		public new Autodesk.iLogic.Interfaces.XmlSaveOption XmlSaveOption
		{
			get;
			set;
		}

		protected override void OnOptionsClicked(EventArgs e)
		{
			base.OnOptionsClicked(e);
            using (ExportXmlOptionsForm optsForm = new())
            {
                optsForm.XmlSaveOption = XmlSaveOption;
                // The chosen option is kept only when the options form closes with OK, and
                // cancelling leaves the previous one.
                if (optsForm.ShowDialog() == DialogResult.OK)
                    XmlSaveOption = optsForm.XmlSaveOption;
            }
        }
    }
}
