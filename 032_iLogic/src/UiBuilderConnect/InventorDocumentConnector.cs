using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.iLogic.Common;
using Autodesk.iLogic.Common.Resources;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.LogWrapper;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Core.UiBuilderStorage;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.UiBuilder;
using Autodesk.iLogic.UiBuilderCore.Data;
using Autodesk.iLogic.UiBuilderCore.Storage;
using iLogic.ExternalRules;
using iLogic.My.Resources;
using iLogic.RuleStorage;
using TextAlignment = Autodesk.iLogic.UiBuilder.TextAlignment;
using iLogicRule = Autodesk.iLogic.UiBuilder.iLogicRule;
using Autodesk.iLogic.Runtime;
using ExceptionMsgs = Autodesk.iLogic.Core.Resources.ExceptionMsgs;

namespace iLogic.UiBuilderConnect
{
    /// <summary>
    /// Implements a document connector for Inventor. It enables UI Builder to
    /// retrieve data from Inventor settings, document parameters, and
    /// properties, and to trigger rule evaluation.
    /// </summary>
    /// <remarks>A document connector is used in to order to run UI Builder in
    /// the context of a single Inventor document. In contrast, no document
    /// connector is used for UI Builder in the iLogic browser.</remarks>
    class InventorDocumentConnector : InventorConnector
    {
        // Global visible forms created by this document connector
        private static readonly Dictionary<Guid, DynamicForm> visibleForms = new Dictionary<Guid, DynamicForm>();

        // Handle form events
        private readonly FormEvents formEvents;

        #region Document connector properties

        internal Inventor.Document Document { get; private set; }
        internal Inventor.Application Application { get; private set; }
        internal Inventor.InventorServerObject InventorServerObject { get; private set; }

        private Inventor.Parameters Parameters;
        private iPropertyConnector properties;

        #endregion

        #region Constructors

        internal InventorDocumentConnector(Inventor.Document doc, Inventor.Application app, FormEvents formEvents)
            : this(doc, app)
        {
            this.formEvents = formEvents;
        }

        internal InventorDocumentConnector(Inventor.Document doc, Inventor.Application app)
        {
            Application = app;
            InventorServerObject = app as Inventor.InventorServerObject;

            SetDocument(doc);

            formEvents = new FormEvents();
            UpdateAfterChange = true;
            EnablePositionAndSizeSaving = true;
        }
        #endregion

        private void SetDocument(Inventor.Document doc)
        {
            Document = doc;
            if (doc == null)
            {
                Parameters = null;
                properties = null;
                return;
            }
            Parameters = CadDocUtil.DocGetParams(doc);
            properties = new iPropertyConnector(doc, UndefinedDateValue);
        }

        #region Methods to support global storage

        // Make sure the storage provided is a valid storage for a document connector.
        // If a global storage is given, create an attribute storage around our document.
        public UiStorage EnsureStorageConnection(UiStorage storage)
        {
            UiAttributeStorage bs = storage as UiAttributeStorage;
            // A global storage, or one bound to a different document, is replaced by one around this
            // document; a storage already on this document passes through unchanged.
            if ((bs == null || !object.ReferenceEquals(bs.Document, Document))
                && Document != null)
                return new UiAttributeStorage(Document);

            return storage;
        }

        #endregion

        #region InventorConnector Members

        /// <summary>
        /// Gets or sets a value indicating whether an Update should automatically follow changes to parameters.
        /// </summary>
        public bool UpdateAfterChange { get; set; }

        /// <summary>
        /// Updates the document controlled by this document connector.
        /// </summary>
        public void Update()
        {
            if (DocumentIsOpen)
                CadDocUtil.UpdateDoc(Document, Application, true);
        }

        /// <summary>
        /// Flags that inventor is closing.
        /// </summary>
        /// <remarks>Ideally, we would register the Inventor.ApplicationEvents.OnQuit() event on
        /// the doc connection object.  However, we cannot know dynamically whether or not
        /// to attach or not attach an event handler to OnQuit (we would need to enumerate
        /// the esoteric 30-something factors or so).  Furthermore, there are cases when
        /// OnQuit() is not even raised but we need to be aware that inventor is closing.
        /// "DocumentIsClosing" flag is set by the rule editor when it gets the OnQuit() event or
        /// is otherwise made aware of the situation</remarks>
        public bool DocumentIsClosing { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether position and size of forms should be saved.
        /// </summary>
        public bool EnablePositionAndSizeSaving { get; set; }

        /// <summary>
        /// Gets the last value returned by an observer as the override return value.
        /// </summary>
        public string ObserverOverrideValue { get { return formEvents.ObserverOverrideValue; } }

        #endregion

        /// <summary>
        /// Gets a value indicating whether the hosting document is available and open.
        /// </summary>
        public bool DocumentIsOpen
        {
            get
            {
                if (Document == null)
                {
                    return false;
                }
                // The Inventor Document COM object may be marked as freed.
                try
                {
                    return Document.Open;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns true whenever the parameter exists, even if the assignment failed and a warning
        /// was shown, so callers treat it as touched.
        /// </summary>
        bool SetOneParameterValue(string paramName, string paramValue, 
            bool doSetParameterContext)
        {
            // If we're trying to set this value because we're shutting down, ignore.
            if (DocumentIsClosing)
                return false;

            Inventor.Parameter param = GetParameter(paramName);
            if (param == null)
                return false;

            var paramUI = new CadParamWithExpression(param);
            try
            {
                if (doSetParameterContext)
                {
                    // Listening and entering the context come before the assignment so the change
                    // is recorded under this parameter.
                    iLogicCentral.Instance.CIP.Listen(param);
                    // If we're in condition, this will add a node anyway.
                    RuleContextLogger.EnterParameterChange(Document, param);
                }
                paramUI.ExpressionForDisplay = paramValue;
            }

            // For some strange lockicon might be on read by some readonly
            // parameters and UnauthorizedAccessException is thrown
            catch (System.UnauthorizedAccessException)
            {
                // Advise user that this parameter is read only
                string msg = string.Format(
                    ExceptionMsgs.CannotChangeReadonlyParameter, paramName);
                MessageUtil.ShowWarningMessage(msg,
                    Titles.iLogicForm);
            }

            // any exception here means this parameter is not user editable, 
            // produce warning to user in this case
            catch
            {
                string msg = string.Format(StringsA1.ParameterValueAssignmentWarning,
                    paramName, paramValue);
                MessageUtil.ShowWarningMessage(msg, Titles.iLogicForm);
            }
            finally
            {
                // Runs whether or not the assignment succeeded, so an error here does not leave
                // error-disabling switched on.
                iLogicCentral.Instance.ClearErrorDisabling();
            }

            return true;
        }

        public void SetParameterValue(string paramName, string paramValue)
        {
            var parameters = new List<KeyValuePair<string, string>>();
            parameters.Add(new KeyValuePair<string, string>(paramName, paramValue));

            SetValues(parameters, new List<KeyValuePair<iPropertyIdentifier, object>>(), true);
        }

        /// <summary>
        /// Sets parameter and iProperty values in Inventor.
        /// </summary>
        public void SetValues(IEnumerable<KeyValuePair<string, string>> parameters,
            IEnumerable<KeyValuePair<iPropertyIdentifier, object>> iProperties)
        {
            SetValues(parameters, iProperties, false);
        }

        /// <summary>
        /// Sets parameter and iProperty values in Inventor.
        /// </summary>
        private void SetValues(IEnumerable<KeyValuePair<string, string>> parameters,
            IEnumerable<KeyValuePair<iPropertyIdentifier, object>> iProperties, bool delayRules)
        {
            // Shutdown wins over everything: nothing is written, no observer is told, no rule runs
            // and no update follows.
            if (DocumentIsClosing)
                return;

            // A connector built without a document has neither parameters nor properties, so every
            // requested change is silently dropped.
            if (Parameters == null || properties == null)
                return;

            // Observers see the change before anything is written; if one handles it, none of the
            // values are set here, no rules run and no update follows.
            var e = new ValuesChangeEventArgs(parameters, iProperties, Document);
            formEvents.OnValuesChange(e);
            if (e.HandledByObserver)
            {
                // Update the local document variable in case the observer has changed
                if (!ReferenceEquals(e.Document, Document))
                    SetDocument(e.Document);
                return;
            }

            TriggeredRuleEval ruleEval = null;
            // Only the single-parameter path passes delayRules as true; the public overload passes
            // false and leaves rule triggering to the host.
            if (delayRules)
            {
                // Go into rule evaluation mode where events are processed, rules are
                // evaluated...
                ruleEval = new TriggeredRuleEval(Document);
                // While this is set, rules triggered by the writes below are collected instead of
                // run, and RunAllTriggered then runs them once all values are in.
                iLogicCentral.Instance.CurrentRuleAndTriggered = ruleEval;
            }

            bool paramChanged = false;
            // A parameter-change context is only opened when delayed rule running mode is off,
            // since that mode defers rules to a later point anyway.
            bool doSetParameterContext = delayRules
                && !StandardAddInServer.Instance.DelayedRuleRunner.InDelayedRuleRunningMode;
            try
            {
                foreach (var param in parameters)
                {
                    // Any parameter that was found counts as changed, even if writing it failed
                    // with a warning; only a missing parameter or a closing document returns
                    // false.
                    if (SetOneParameterValue(param.Key, param.Value, doSetParameterContext))
                        paramChanged = true;
                }
                foreach (var prop in iProperties)
                {
                    properties.SetPropertyValue(prop.Key.PropertySetName, prop.Key.PropertyName, prop.Value);
                }
                // Triggered rules run after all parameters and properties are written, so each
                // rule sees the complete set of new values.
                if (delayRules)
                {
                    ruleEval.RunAllTriggered();
                }
            }
            finally
            {
                // no matter what, get out of this mode
                if (delayRules)
                {
                    ruleEval.Dispose();
                    iLogicCentral.Instance.CurrentRuleAndTriggered = null;
                }
                // The context is closed only if SetOneParameterValue entered it at least once,
                // keeping enter and exit paired.
                if (doSetParameterContext && paramChanged)
                {
                    // Close the parameter change context 
                    RuleContextLogger.ExitCurrentContext();
                    iLogicCentral.Instance.CIP.StopListening();
                }
            }

            // The updating should be done after the rule evaluation, otherwise
            // the rule evaluation would trigger an update itself.
            if (this.UpdateAfterChange)
                Update();
        }

        public bool ParameterExists(string paramName)
        {
            return GetParameter(paramName) != null;
        }

        public ValueWithOverride<string> GetParameterValue(string paramName)
        {
            Inventor.Parameter param = GetParameter(paramName);
            if (param == null)
                return new ValueWithOverride<string>(string.Empty);

            var paramUI = new CadParamWithExpression(param);

            // Observers are asked after the parameter lookup, so a missing parameter yields an
            // empty value without ever consulting them.
            GetParameterValueEventArgs e = new GetParameterValueEventArgs(paramName);
            formEvents.OnGetParameterValue(e);
            if (e.OverriddenByObserver)
                return new ValueWithOverride<string>(formEvents.ObserverOverrideValue, true);

            return new ValueWithOverride<string>(paramUI.SafeExternalExpression(Document));
        }

        public ValueWithOverride<double> GetParameterDoubleValue(string paramName)
        {
            Inventor.Parameter param = GetParameter(paramName);
            if (param == null)
                return new ValueWithOverride<double>(0);

            GetParameterValueEventArgs e = new GetParameterValueEventArgs(paramName);
            formEvents.OnGetParameterValue(e);
            if (e.OverriddenByObserver)
                return new ValueWithOverride<double>(0, true);

            return new ValueWithOverride<double>(
                new CadParamWithUnits(param).ValueInItsOwnUnits(Document));
        }

        public ICollection<string> GetMultiValueList(string paramName)
        {
            Inventor.Parameter param = GetParameter(paramName);
            if (param == null)
                return new string[] { };

            ValueWithOverride<string> value = GetParameterValue(paramName);
            string[] values = CadExpressionList.GetExpressionList(param);
            // When overridden, the override value is put first so it shows as the first choice in
            // the list.
            if (!value.IsOverridden)
                return values;
            var list = new List<string>(values.Length + 1);
            list.Add(value.Value);
            list.AddRange(values);
            return list;
        }

        public object FindValueInList(string paramName, ICollection list, bool isOverridden)
        {
            // An overridden value was placed first by GetMultiValueList, so the first list item is
            // returned.
            if (isOverridden)
                return list.OfType<object>().FirstOrDefault();

            Inventor.Parameter param = GetParameter(paramName);
            if (param == null)
                return null;

            string strValue = new CadParamWithExpression(param).SafeExternalExpression(Document);

            // An exact text match on the expression is tried first; numeric comparison is the
            // fallback.
            foreach (object item in list)
            {
                if (item.ToString() == strValue)
                    return item;
            }

            // Only numeric parameters can be matched by value, so text and boolean parameters end
            // here with no match.
            if (ParamUtil.GetDataType(param) != ParameterDataType.kNumberDataType)
            {
                return null;
            }
            string units = param.Units;
            double value = param._Value;

            foreach (object item in list)
            {
                try
                {
                    // Each item is evaluated in the parameter's own units so that, for example, an
                    // item written as "1 in" can match a value shown as "25.4 mm".
                    if (DoubleUtil.DoublesAreEqual(
                        (double)(Parameters.GetValueFromExpression(item.ToString(), units)),
                        value))
                        return item;
                }
                catch { } //no conversion possible for this item
            }

            return null;
        }

        public bool GetEnablingParameterValue(string paramName)
        {
            // A control with no enabling parameter, or with one whose value is empty, is enabled.
            if (string.IsNullOrEmpty(paramName))
                return true;

            var value = this.GetParameterValue(paramName).Value;
            if (string.IsNullOrEmpty(value))
                return true;

            // Convert.ToBoolean accepts only "True" or "False" in any case and throws on other
            // text.
            return Convert.ToBoolean(value);
        }

        public bool ParameterExpressionIsValid(string paramName, string paramValue)
        {
            // Override values bypass validation because they are not real expressions.
            if (IsOverrideValue(paramValue))
                return true;

            Inventor.Parameter param = GetParameter(paramName);
            // An unknown parameter, and text and boolean parameters, are reported valid; only
            // numeric expressions are checked by the equation parser.
            if (param == null)
                return true;

            var dataType = ParamUtil.GetDataType(param);
            if (dataType == ParameterDataType.kTextDataType)
                return true;

            if (dataType == ParameterDataType.kBooleanDataType)
                return true;

            return ParamUtil.ParamEquationIsValid(Parameters, param, string.Empty, paramValue);
        }

        public bool IsOverrideValue(string value)
        {
            // Observers can use the overridden value as a flag to indicate
            // which items can be set as needed, default values.
            if (string.IsNullOrEmpty(formEvents.ObserverOverrideValue))
                return false;
            return value == formEvents.ObserverOverrideValue;
        }

        public bool RuleExists(string ruleName)
        {
            return GetRule(ruleName, true) != null;
        }

        /// <summary>
        /// Run a rule by its name
        /// </summary>
        /// <param name="ruleName">The name of the rule</param>
        /// <returns>0 if OK, -1 if no rule</returns>
        public int RunRule(string ruleName)
        {
            // User could be trying to run a rule while we're shutting down, ignore if so.
            if (DocumentIsClosing)
                return 0;

            if (Document == null)
                return 0;

            RuleInDocument rule = GetRule(ruleName, false);

            if (rule == null)
                return -1;

            var lowLevelRuleRunner = new LowLevelInRule(Document, iLogicCentral.Instance);
            lowLevelRuleRunner.RunRule(ruleName, null);

            return 0;
        }

        public bool ExternalRuleExists(string relativePath)
        {
            return GetExternalRule(relativePath, true) != null;
        }

        public int RunExternalRule(string relativePath)
        {
            // User could be trying to run a rule while we're shutting down, ignore if so.
            if (DocumentIsClosing)
                return 0;

            var rule = GetExternalRule(relativePath, false);
            if (rule == null)
                return -1;

            var lowLevelRuleRunner = new LowLevelInRule(Document, iLogicCentral.Instance);
            lowLevelRuleRunner.RunExternalRule(relativePath, null);

            return 0;
        }

        /// <summary>
        /// Show the specified form.
        /// </summary>
        /// <param name="formName">name of form UI to show</param>
        public void ShowForm(string formName, bool isGlobal)
        {
            if (!isGlobal && Document == null)
                return;

            UiStorage storage = UiLauncherTabPage.CreateStorage(isGlobal, Document, this.Application);
            FormSpecification formSpec = storage.LoadFormSpecification(formName);
            ShowForm(formSpec, storage);
        }

        internal FormReturnValue ShowForm(FormSpecification formSpec, UiStorage storage)
        {
            // Only one instance per form specification may be floating; a second request is
            // cancelled.
            if (visibleForms.ContainsKey(formSpec.Guid))
                return new FormReturn(FormResult.Cancel);

            FormImplementation impl = new FormImplementation(formSpec);
            if (formSpec.Modal)
            {
                // A modal form is owned by the top modal form when one is open, otherwise by the
                // Inventor main window, so it stacks above its parent.
                using (DynamicForm dynForm = new DynamicForm(impl, storage, this, false))
                {
                    if (DynamicForm.ModalFormStack.Count == 0)
                        dynForm.ShowDialog(new HwndWrapper((IntPtr)this.Application.MainFrameHWND));
                    else
                    {
                        Form topForm = DynamicForm.ModalFormStack.Peek();
                        dynForm.ShowDialog(topForm);
                    }
                    return dynForm.ReturnValue;
                }
            }

            // A floating form is registered by its specification GUID and removed again in
            // form_FormClosing.
            DynamicForm form = new DynamicForm(impl, storage, this, false);
            visibleForms[formSpec.Guid] = form;
            form.FormClosing += new FormClosingEventHandler(form_FormClosing);

            // Set up event subscribers for the form.
            new NonModalEventsManager(this, form, formSpec.HasPropertyControls);

            HwndWrapper wrapper = new HwndWrapper((IntPtr)this.Application.MainFrameHWND);

            // Centre-screen is turned into an explicit position centred on the Inventor window.
            // For example, Left 0, Width 1920 and form Width 400 give X = 0 + 960 - 200 = 760.
            EnsureDefaultPositionForModalForm(form);

            form.Show(wrapper);
            // A floating form returns at once, so Cancel is the only result available to the
            // caller.
            return new FormReturn(FormResult.Cancel);
        }

        void EnsureDefaultPositionForModalForm(DynamicForm form)
        {
            if (form.StartPosition == FormStartPosition.CenterScreen)
            {
                int locX = Application.Left + Application.Width / 2 - form.Width / 2;
                int locY = Application.Top + Application.Height / 2 - form.Height / 2;

                // Move the location of the form to the center of Inventor's window
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new Point(locX, locY);
            }
        }

        void form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Observers are notified for every closing form, before the sender's type is checked.
            formEvents.OnFormClosing(new EventArgs());

            if (sender is not DynamicForm form)
            {
                return;
            }
            visibleForms.Remove(form.FormSpecGuid);
        }

        public void CloseForm(FormSpecification formSpec)
        {
            DynamicForm form = null;
            if (visibleForms.TryGetValue(formSpec.Guid, out form))
                form.SafeClose();
        }

        public void CloseAllForms()
        {
            // The values are copied first because closing a form removes it from visibleForms
            // during the loop.
            foreach (var kvp in new List<DynamicForm>(visibleForms.Values))
                kvp.SafeClose();
        }

        public List<string> GetEnablingParameterNames(string excludeName)
        {
            List<string> strings = new List<string>();
            // The "(None)" entry is always first, even when there is no document.
            strings.Add(Strings.NoneInParentheses);
            if (Parameters == null)
                return strings;

            foreach (Inventor.Parameter item in Parameters)
            {
                // The excluded name is usually the parameter being edited, so it cannot enable
                // itself.
                if (item.Name != excludeName
                    && ParamUtil.GetDataType(item) == ParameterDataType.kBooleanDataType)
                    strings.Add(item.Name);
            }

            return strings;
        }

        #region Other protected Methods

        // Return names of all text parameters in the document
        public List<string> TextParameterNames
        {
            get
            {
                List<string> strings = new List<string>();
                strings.Add(Strings.NoneInParentheses);
                if (Parameters == null)
                    return strings;

                foreach (Inventor.Parameter item in Parameters)
                {
                    if (ParamUtil.GetDataType(item) == ParameterDataType.kTextDataType)
                        strings.Add(item.Name);
                }

                return strings;
            }
        }

        ICollection<Inventor.Parameter> sheetMetalParams;

        private List<Autodesk.iLogic.UiBuilder.Parameter> GetRegularParameters(
            ParameterGroupEnum group)
        {
            List<Autodesk.iLogic.UiBuilder.Parameter> list = 
                new List<Autodesk.iLogic.UiBuilder.Parameter>();
            if (this.Parameters == null)
                return list;

            IEnumerable paramColl = null;

            switch (group)
            {
                case ParameterGroupEnum.ModelParameters:
                    paramColl = Parameters.ModelParameters;
                    break;
                case ParameterGroupEnum.FinishParameters:
                    paramColl = Parameters.FinishParameters;
                    break;
                case ParameterGroupEnum.SheetMetalParameters:
                    paramColl = SheetMetalParameters;
                    break;
                case ParameterGroupEnum.Reference:
                    paramColl = SheetMetalUtil.GetReferenceParameters(
                        Parameters, SheetMetalParameters);
                    // Clear the cache so that the next time
                    // the user clicks sheet metal, we'll refetch
                    // the parameters (and fail to show sheet metal if
                    // someone has opened a different document in the meantime).
                    sheetMetalParams = null;
                    break;
                case ParameterGroupEnum.UserParameters:
                    paramColl = Parameters.UserParameters;
                    break;
                case ParameterGroupEnum.DerivedParameters:
                    if (Parameters.DerivedParameterTables != null)
                        paramColl = ParamListUtil.GetDerivedParameters(Parameters.DerivedParameterTables);
                    break;
                case ParameterGroupEnum.ExcelParameters:
                    if (Parameters.ParameterTables != null)
                        paramColl = ParamListUtil.GetExcelParameters(Parameters.ParameterTables);
                    break;
                default:
                    // unknown group
                    return list;
            }

            if (paramColl == null)
                return list;

            foreach (Inventor.Parameter param in paramColl)
            {
                // Only model, user and finish parameters can be edited; all other groups are shown
                // read-only.
                bool alwaysReadOnly = group != ParameterGroupEnum.ModelParameters
                    && group != ParameterGroupEnum.UserParameters
                    && group != ParameterGroupEnum.FinishParameters;
                Autodesk.iLogic.UiBuilder.Parameter item = CreateUiBuilderParameter(param, alwaysReadOnly);
                if (item != null)
                    list.Add(item);
            }

            return list;
        }

        ICollection<Inventor.Parameter> SheetMetalParameters
        {
            get
            {
                // Ensure document
                if (this.Document == null)
                    return Array.Empty<Inventor.Parameter>();
                // Cache this
                if (sheetMetalParams == null)
                {
                    sheetMetalParams = SheetMetalUtil.GetSheetMetalParameters(this.Document);
                }
                return sheetMetalParams;
            }
        }

        private static Autodesk.iLogic.UiBuilder.Parameter CreateUiBuilderParameter(Inventor.Parameter param, bool alwaysReadOnly)
        {
            // Filter parameters...parameters in a model tracking a read only link to another parameter
            if (!alwaysReadOnly)
            {
                bool isEditable = param.ExpressionList != null && param.ExpressionList.Count > 0;
                // A parameter driven by others with no value list is a link and is made read-only;
                // one with a value list stays editable.
                if (param.DrivenBy != null && param.DrivenBy.Count > 0 && !isEditable)
                {
                    // A linked parameter...make it read only
                    alwaysReadOnly = true;
                }
            }
            Autodesk.iLogic.UiBuilder.Parameter uiParam = CreateUiBuilderParameterSubclass(param);
            if (uiParam != null)
            {
                uiParam.Name = param.Name;
                uiParam.AlwaysReadOnly = alwaysReadOnly;
                uiParam.IsKey = param.IsKey;
                uiParam.Comment = param.Comment;
            }
            return uiParam;
        }

        private static Autodesk.iLogic.UiBuilder.Parameter CreateUiBuilderParameterSubclass(Inventor.Parameter param)
        {
            // A non-empty expression list turns numeric and text parameters into multi-value
            // kinds; booleans are never multi-value.
            bool isMultiValued = param.ExpressionList != null && param.ExpressionList.Count > 0;
            switch (ParamUtil.GetDataType(param))
            {
                case ParameterDataType.kNumberDataType:
                    if (isMultiValued)
                        return new Autodesk.iLogic.UiBuilder.MultiValueNumericParameter();
                    return new Autodesk.iLogic.UiBuilder.NumericParameter();
                case ParameterDataType.kTextDataType:
                    if (isMultiValued)
                        return new Autodesk.iLogic.UiBuilder.MultiValueTextParameter();
                    return new Autodesk.iLogic.UiBuilder.TextParameter();
                case ParameterDataType.kBooleanDataType:
                    return new Autodesk.iLogic.UiBuilder.BooleanParameter();
                default:
                    // unknown parameter type
                    return null;
            }
        }

        private Inventor.Parameter GetParameter(string parameterName)
        {
            if (Parameters == null)
                return null;

            try
            {
                // Indexing by an unknown name throws through COM, so any exception means the
                // parameter does not exist.
                return Parameters[parameterName];
            }
            catch
            {
                // Other COM proxy exceptions perhaps...
                return null;
            }
        }

        private RuleInDocument GetRule(string ruleName, bool silent)
        {
            if (Document == null)
                return null;
            var connection = new RuleDocumentConnector(Document, InventorServerObject, true);

            RuleInDocument ruleDescr = connection.GetRule(ruleName, silent);
            return ruleDescr;
        }

        private LmiRuleInFile GetExternalRule(string relativePath, bool silent)
        {
            RuleDocumentConnector connection = new RuleDocumentConnector(Document, InventorServerObject, true);

            LmiRuleInFile rule = connection.GetExternalRule(relativePath, silent);
            return rule;
        }

        #region Private method of iProperties

        public IList<Autodesk.iLogic.UiBuilder.iProperty> GetProperties(
                     Autodesk.iLogic.UiBuilder.iPropertySetEnum set)
        {
            if (properties == null)
                return new List<Autodesk.iLogic.UiBuilder.iProperty>();
            return properties.GetProperties(set);
        }

        /// <summary>
        /// Returns the internal identifier (property set and property name) of a property.
        /// </summary>
        public iPropertyIdentifier GetInternalPropertyName(string setName, string propertyName)
        {
            return iPropertyAccess.GetInternalPropertyName(setName, propertyName);
        }

        public bool PropertyExists(string setName, string propertyName)
        {
            if (properties == null)
                return false;

            iPropertyIdentifier name = iPropertyAccess.GetInternalPropertyName(setName, propertyName);
            return properties.PropertyExists(name.PropertySetName, name.PropertyName);
        }

        public ValueWithOverride<object> GetPropertyValue(string setName, string propertyName)
        {
            var name = iPropertyAccess.GetInternalPropertyName(setName, propertyName);

            GetiPropertyValueEventArgs e = new GetiPropertyValueEventArgs(name);
            formEvents.OnGetiPropertyValue(e);
            if (e.OverriddenByObserver)
                return new ValueWithOverride<object>(formEvents.ObserverOverrideValue, true);

            if (properties == null)
                return new ValueWithOverride<object>(null);

            return new ValueWithOverride<object>(
                properties.GetPropertyValue(name.PropertySetName, name.PropertyName));
        }

        public void SetPropertyValue(iPropertyIdentifier id, object value)
        {
            var list = new List<KeyValuePair<iPropertyIdentifier, object>>();
            list.Add(new KeyValuePair<iPropertyIdentifier, object>(id, value));
            this.SetValues(new List<KeyValuePair<string, string>>(), list);
        }

        public DateTime UndefinedDateValue
        {
            get
            {
                // The start of the Windows file time epoch is used to mark an unset date property.
                return new DateTime(1601, 1, 1);
            }
        }

        #endregion

        #endregion

        #region Delayed rule execution support

        public bool EnterDelayedRuleRunningMode()
        {
            var ea = new DelayedRuleModeEventArgs();
            formEvents.OnDelayedRuleMode(ea);
            if (!ea.HandledByObserver)
                StandardAddInServer.Instance.DelayedRuleRunner.EnterDelayedRuleRunningMode();

            return ea.HandledByObserver;
        }

        public void ExitDelayedRuleRunningMode(bool runRules)
        {
            StandardAddInServer.Instance.DelayedRuleRunner.ExitDelayedRuleRunningMode(runRules);
        }

        #endregion

        public bool IsActiveDarkTheme()
        {
            // The frame colour enum is compared as an integer with the value that identifies the
            // dark scheme.
            return (int)Application.ColorSchemes.ApplicationFrameColor == 87042;
        }

        public IList<iLogicRule> Rules
        {
            get
            {
                // The rule list is built once and cached for the life of this connector; rules
                // added later do not appear.
                if (_rulesForForm is null)
                {
                    _rulesForForm = [];
                    _ruleIsCodeblocks = [];
                    if (Document is not null)
                    {
                        var docRuleList = new iLogic.RuleStorage.DocumentRuleList(Document);
                        if (docRuleList.HasRules)
                        {
                            foreach (RuleInDocument docRule in docRuleList)
                            {
                                var rule = new iLogicRule { Name = docRule.Name, IsCodeblocks = docRule.IsCodeblocks };
                                _rulesForForm.Add(rule);
                                _ruleIsCodeblocks[docRule.Name] = docRule.IsCodeblocks;
                            }
                        }
                    }
                }
                return _rulesForForm;
            }
        }

        private List<iLogicRule> _rulesForForm;
        private Dictionary<string, bool> _ruleIsCodeblocks;

        public bool RuleIsCodeblocks(string ruleName)
        {
            // Reading Rules fills both caches, so lookups work even if Rules was never read.
            if (_ruleIsCodeblocks == null) _ = Rules;
            // Unknown rule names give false.
            _ruleIsCodeblocks.TryGetValue(ruleName, out bool isCB);
            return isCB;
        }

        public IList<iLogicExternalRule> ExternalRules
        {
            get
            {
                // External rules are read again on every call and are not cached.
                var roots = ExternalRulesList.GetParsedRuleNames(Document, InventorServerObject);
                List<iLogicExternalRule> externalRules = new List<iLogicExternalRule>();
                foreach (ExternalParsedRuleName extRule in roots)
                {
                    externalRules.Add(new iLogicExternalRule { Name = extRule.RuleName, Path = extRule.RelativePath });
                }
                return externalRules;
            }
        }

        public IList<Autodesk.iLogic.UiBuilder.Parameter> GetParameters(Autodesk.iLogic.UiBuilder.ParameterGroupEnum group)
        {
            return GetRegularParameters(group);
        }

    }
}
