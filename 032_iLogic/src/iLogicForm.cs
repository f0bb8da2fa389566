/*
 * Lets rules show and close named UI forms. Form specifications are looked up either in the
 * current document's attribute storage or in file-based global storage tied to the application.
 * They are then shown or closed through an InventorDocumentConnector. The document and application
 * given to the constructor are used for every call, and one FormEvents object is handed to each
 * connector that shows a form.
 */
namespace iLogic
{
	public class iLogicForm : Autodesk.iLogic.Interfaces.IiLogicForm
	{

		private Inventor.Document document;
		private Inventor.Application application;

		/// <summary>
		/// Created once per instance, so every ShowForm call passes the same event object to its
		/// connector.
		/// </summary>
		public UiBuilderConnect.FormEvents FormEvents { get; private set; }

		public iLogicForm(Inventor.Document doc, Inventor.Application app)
		{
			document = doc;
			application = app;

			this.FormEvents = new UiBuilderConnect.FormEvents();

			// Saving starts enabled; ShowForm copies the current value onto each connector it
			// creates, so a change affects only forms shown afterwards.
			EnablePositionAndSizeSaving = true;
		}

		public iLogicForm(Inventor.Document doc, Inventor.Application app, string observerOverrideValue)
			: this(doc, app)
		{
			// Runs after the two-argument constructor, so FormEvents already exists when the
			// override value is set.
			FormEvents.ObserverOverrideValue = observerOverrideValue;
		}


		public global::System.Collections.Generic.IEnumerable<string> FormNames
		{
			get
			{
				// A new storage object is created on every read of this property, over the stored
				// document.
				Autodesk.iLogic.UiBuilderCore.Storage.UiStorage storage = new Autodesk.iLogic.Core.UiBuilderStorage.UiAttributeStorage(document);
				return storage.FormNames;
			}
		}

		public global::System.Collections.Generic.IEnumerable<string> GlobalFormNames
		{
			get
			{
				Autodesk.iLogic.UiBuilderCore.Storage.UiStorage storage = new Autodesk.iLogic.Core.UiBuilderStorage.UiFileStorage(application);
				return storage.FormNames;
			}
		}

		public bool EnablePositionAndSizeSaving { get; set; }

		public Autodesk.iLogic.Interfaces.FormReturnValue Show(string formName, Autodesk.iLogic.Interfaces.FormMode Mode = Autodesk.iLogic.Interfaces.FormMode.kDefault)
		{
			var storage = new Autodesk.iLogic.Core.UiBuilderStorage.UiAttributeStorage(document);
			return ShowForm(formName, Mode, storage, "iLogicForm.Show");
		}

		public Autodesk.iLogic.Interfaces.FormReturnValue ShowGlobal(string formName, Autodesk.iLogic.Interfaces.FormMode Mode = Autodesk.iLogic.Interfaces.FormMode.kDefault)
		{
			var storage = new Autodesk.iLogic.Core.UiBuilderStorage.UiFileStorage(application);
			return ShowForm(formName, Mode, storage, "iLogicForm.ShowGlobal");
		}

		public void Close(string formName)
		{
			var storage = new Autodesk.iLogic.Core.UiBuilderStorage.UiAttributeStorage(document);
			CloseForm(formName, storage, "iLogicForm.Close");
		}

		public void CloseGlobal(string formName)
		{
			var storage = new Autodesk.iLogic.Core.UiBuilderStorage.UiFileStorage(application);
			CloseForm(formName, storage, "iLogicForm.CloseGlobal");
		}

		public void CloseAllForms()
		{
			// Built without FormEvents, unlike the connector in ShowForm.
			var connector = new UiBuilderConnect.InventorDocumentConnector(document, application);
			connector.CloseAllForms();
		}

		private Autodesk.iLogic.Interfaces.FormReturnValue ShowForm(string formName, Autodesk.iLogic.Interfaces.FormMode Mode, Autodesk.iLogic.UiBuilderCore.Storage.UiStorage storage, string callerName)
		{
			// A missing name throws ArgumentException whose message carries the calling public
			// method's name, such as iLogicForm.ShowGlobal, so the error names the call the rule
			// made.
			if (!storage.FormSpecificationExists(formName))
			{
				throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, My.Resources.ExceptionMsgs.CouldNotFindForm, callerName, formName));
			}

			var formSpec = storage.LoadFormSpecification(formName);
			// kDefault leaves the Modal value stored in the specification unchanged; only the two
			// explicit dialog modes override it, and only for this loaded copy.
			if (Mode == Autodesk.iLogic.Interfaces.FormMode.kModalDialog)
			{
				formSpec.Modal = true;
			}
			else if (Mode == Autodesk.iLogic.Interfaces.FormMode.kModelessDialog)
			{
				formSpec.Modal = false;
			}

			var connector = new UiBuilderConnect.InventorDocumentConnector(document, application, FormEvents);
			connector.EnablePositionAndSizeSaving = this.EnablePositionAndSizeSaving;
			return connector.ShowForm(formSpec, storage);
		}

		private void CloseForm(string formName, Autodesk.iLogic.UiBuilderCore.Storage.UiStorage storage, string callerName)
		{
			// The same existence check as ShowForm, so closing an unknown form throws rather than
			// doing nothing.
			if (!storage.FormSpecificationExists(formName))
			{
				throw new System.ArgumentException(System.String.Format(System.Globalization.CultureInfo.CurrentCulture, My.Resources.ExceptionMsgs.CouldNotFindForm, callerName, formName));
			}
			var formSpec = storage.LoadFormSpecification(formName);

			// This connector gets no FormEvents, so closing uses only the document and
			// application.
			var connector = new UiBuilderConnect.InventorDocumentConnector(document, application);
			connector.CloseForm(formSpec);
		}
	}


}
