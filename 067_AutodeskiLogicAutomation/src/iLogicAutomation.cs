using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Autodesk.iLogic.Interfaces;
using Inventor;

namespace Autodesk.iLogic.Automation
{
    // COM interface that can be accessed from script run in iLogic
    // iLogicAutomation is exposed as a global function for script authors
    // to take advantage of common methods required to access and run
    // iLogic rules.
    [ComVisible(true)]
    public class iLogicAutomation : IiLogicAutomation
    {
        /// <summary>
        /// All behaviour lives in this engine object, and every member below passes straight
        /// through to it. Return values, exceptions and side effects are the engine's own and are
        /// not changed here.
        /// </summary>
        IiLogicAutomation          m_auto;

        /// <summary>
        /// The argument is stored without a null check. A null engine fails only at the first
        /// member call, with a NullReferenceException.
        /// </summary>
        public iLogicAutomation(IiLogicAutomation auto)
        {
            m_auto = auto;
        }

        #region IiLogicAutomation Members
        
        /// <summary>
        /// Reports the engine's version numbers unchanged, so a script sees the engine's versions
        /// rather than anything belonging to this wrapper.
        /// </summary>
        public int InternalVersionMajor { get { return m_auto.InternalVersionMajor; } }
        public int InternalVersionMinor { get { return m_auto.InternalVersionMinor; } }

        /// <summary>
        /// Adds an iLogic rule to the collection of rules associated with 
        /// the specified document.
        /// </summary>
        /// <param name="doc">Inventor document including the rule</param>
        /// <param name="ruleName">Name of the rule as it exists in the rule collection</param>
        /// <param name="ruleText">Text of rule, the text of all rules can be accessed
        /// from the Rules editor in Inventor</param>
        /// <returns>iLogicRule interface giving access to rule properties and methods</returns>
        public iLogicRule AddRule(Document doc, string ruleName, string ruleText)
        {
            // Any rule-name clash or compile problem is left to the engine. The returned rule is
            // whatever object the engine hands back.
            return m_auto.AddRule(doc, ruleName, ruleText);
        }

        /// <summary>
        /// Adds an iLogic rule to the collection of rules associated with 
        /// the specified document without running the rule.
        /// </summary>
        /// <param name="doc">Inventor document including the rule</param>
        /// <param name="ruleName">Name of the rule as it exists in the rule collection</param>
        /// <param name="ruleText">Text of rule, the text of all rules can be accessed
        /// from the Rules editor in Inventor</param>
        /// <returns>iLogicRule interface giving access to rule properties and methods</returns>
        public iLogicRule AddRuleWithoutRunning(Document doc, string ruleName, string ruleText)
        {
            // Identical to AddRule except for the engine call. This is how a caller adds a rule
            // without triggering a run.
            return m_auto.AddRuleWithoutRunning(doc, ruleName, ruleText);
        }

        /// <summary>
        /// Deletes the rule of the given name if exists
        /// </summary>
        /// <param name="doc">Inventor document associated with the rule</param>
        /// <param name="ruleName">Name of the rule as it exists in the rule collection</param>
        public int DeleteRule(Document doc, string ruleName)
        {
            // The int status is passed back untouched. Callers must read it themselves, because no
            // exception is raised here for a missing rule.
            return m_auto.DeleteRule(doc, ruleName);
        }

        /// <summary>
        /// Runs the rule of the given name.
        /// </summary>
        /// <param name="doc">Inventor document associated with the rule</param>
        /// <param name="ruleName">Name of the rule as it exists in the rule collection</param>
        public int RunRule(Document doc, string ruleName)
        {
            // The status code is returned as-is. This wrapper neither checks it nor throws on it.
            return m_auto.RunRule(doc, ruleName);
        }

        /// <summary>
        /// Runs the external rule of the given name.
        /// </summary>
        /// <param name="doc">Inventor document associated with the external rule</param>
        /// <param name="ruleName">Name of the external rule</param>
        public int RunExternalRule(Document doc, string ruleName)
        {
            return m_auto.RunExternalRule(doc, ruleName);
        }

        /// <summary>
        /// Runs the rule from its Rule object.
        /// </summary>
        /// <param name="rule">iLogicRule object of the rule to run</param>
        public int RunRuleDirect(iLogicRule rule)
        {
            // The rule object is handed over as given, so its document context decides where the
            // rule runs.
            return m_auto.RunRuleDirect(rule);
        }

        /// <summary>
        /// Runs the rule of the given name passing the arguments in the ruleArguments object.        
        /// </summary>
        /// <param name="doc">Inventor document associated with the rule</param>
        /// <param name="ruleName">Name of the rule as it exists in the rule collection</param>
        /// <param name="ruleArguments">NameValueMap object containing name value pairs for passing arguments; name is the variable name and value and the variable value</param>
        public int RunRuleWithArguments(Document doc, string ruleName, NameValueMap ruleArguments)
        {
            // The argument map goes to the engine as the same object. Nothing is copied or checked
            // on this side.
            return m_auto.RunRuleWithArguments(doc, ruleName, ruleArguments);
        }

        /// <summary>
        /// Runs the external rule of the given name passing the arguments in the ruleArguments object.      
        /// </summary>
        /// <param name="doc">Inventor document associated with the rule</param>
        /// <param name="ruleName">Name of the external rule</param>
        /// <param name="ruleArguments">NameValueMap object containing name value pairs for passing arguments; name is the variable name and value and the variable value</param>
        public int RunExternalRuleWithArguments(Document doc, string ruleName, NameValueMap ruleArguments)
        {
            return m_auto.RunExternalRuleWithArguments(doc, ruleName, ruleArguments);
        }

        /// <summary>
        /// Runs the rule from its Rule object with the passed rule arguments
        /// </summary>
        /// <param name="rule">iLogicRule object of the rule to run</param>
        /// <param name="ruleArguments">NameValueMap object containing name value pairs for passing arguments; name is the variable name and value and the variable value</param>
        public int RunRuleDirectWithArguments(iLogicRule rule, NameValueMap ruleArguments)
        {
            return m_auto.RunRuleDirectWithArguments(rule, ruleArguments);
        }

        /// <summary>
        /// Accesses and set parameter values.
        /// </summary>
        /// <param name="doc">Inventor document associated with parameter</param>
        /// <param name="paramName">Name of the parameter as it exists in the Model parameter collection</param>
        public object get_ParamValue(Document doc, string paramName)
        {
            // Returns an untyped object. Its runtime type depends on the parameter and on the
            // engine.
            return m_auto.get_ParamValue(doc, paramName);
        }
        /// <param name="doc">Inventor document associated with parameter</param>
        /// <param name="paramName">Name of the parameter as it exists in the Model parameter collection</param>
        /// <param name="value">New value for the parameter</param>
        public void set_ParamValue(Document doc, string paramName, object value) 
        {
            // The value goes to the engine unconverted. Any unit or type handling happens there.
            m_auto.set_ParamValue(doc, paramName, value);
        }

        /// <summary>
        /// Accesses and set parameter values in the Model parameter collection of the given
        /// component as it appears in the document assembly.
        /// </summary>
        /// <param name="doc">Inventor Document associated with parameter</param>
        /// <param name="componentOrDocName">Name of the document component to search for the parameter</param>
        /// <param name="paramName">Name of the parameter as it exists in the Model parameter collection of the subcomponent</param>
        public object get_ParamValueInComponent(Document doc, string componentOrDocName, string paramName)
        {
            // The component or document name is passed through unchanged, and the engine resolves
            // it.
            return m_auto.get_ParamValueInComponent(doc, componentOrDocName, paramName);
        }
        /// <param name="doc">Inventor Document associated with parameter</param>
        /// <param name="componentOrDocName">Name of the document component to search for the parameter</param>
        /// <param name="paramName">Name of the parameter as it exists in the Model parameter collection of the subcomponent</param>
        /// <param name="value">New value of the parameter</param>
        public void set_ParamValueInComponent(Document doc, string componentOrDocName, string paramName, object value)
        {
            m_auto.set_ParamValueInComponent(doc, componentOrDocName, paramName, value);
        }

        /// <summary>
        /// Accesses and set parameter values directly from an iLogicParameter object.
        /// </summary>
        /// <param name="param">iLogicParameter object of the parameter to access</param>
        public object get_ParamValueDirect(iLogicParameter param)
        {
            // Reads through an existing parameter wrapper, so no name lookup happens on this path.
            return m_auto.get_ParamValueDirect(param);
        }
        /// <param name="param">iLogicParameter object of the parameter to access</param>
        /// <param name="value">New value of the parameter</param>
        public void set_ParamValueDirect(iLogicParameter param, object value)
        {
            m_auto.set_ParamValueDirect(param, value);
        }

        /// <summary>
        /// Retrieves list of rules associated with the Inventor document.
        /// </summary>
        /// <param name="doc">Inventor document containing rules</param>
        /// <returns>IEnumerable that can be iterated to access all rules in the document</returns>
        public System.Collections.IEnumerable get_Rules(Document doc)
        {
            // The enumerable comes straight from the engine. Any laziness or snapshot behaviour is
            // the engine's.
            return m_auto.get_Rules(doc);
        }
        /// <param name="doc">Inventor document containing the rule</param>
        /// <param name="ruleName">Name of the rule as it exists in the rule collection</param>
        /// <returns>Object that implements an iLogic rule</returns>
        public iLogicRule GetRule(Document doc, string ruleName)
        {
            // Whatever the engine returns for an unknown name is passed back unchanged.
            return m_auto.GetRule(doc, ruleName); 
        }

        /// <summary>
        /// Retrieves list of parameters associated with the Inventor document.
        /// </summary>
        /// <param name="doc">Inventor document containing parameters</param>
        /// <returns>IEnumerable that can be iterated to access all parameters in the document</returns>
		public System.Collections.IEnumerable get_Params(Document doc) 
        {
            return m_auto.get_Params(doc);
        }
        /// <param name="doc">Inventor document containing the parameter</param>
        /// <param name="paramName">Name of the parameter</param>
        /// <returns>Interface to a parameter that wraps the Inventor parameter</returns>
        public iLogicParameter GetParam(Document doc, string paramName)
        {
            // Whatever the engine returns for an unknown name is passed back unchanged.
            return m_auto.GetParam(doc, paramName);
        }

        /// <summary>
        /// Sets the options used when setting values of multi-value parameters.
        /// </summary>
        /// <param name="doSetValue">Whether a passed value is set</param>
        /// <param name="DefaultIndex">Default index for selecting an existing value</param>
        /// <param name="NumericCompare">Type of comparison to be performed when matching a numeric value</param>
        public void MultiValueSetValueOptions(bool doSetValue, int DefaultIndex = 0, string NumericCompare = "Close")
        {
            // These optional defaults are fixed at the call site against this declaration and then
            // forwarded explicitly, so defaults declared elsewhere for the engine do not apply
            // through this wrapper.
            m_auto.MultiValueSetValueOptions(doSetValue, DefaultIndex, NumericCompare);
        }

        /// <summary>
        /// Gets a multivalue parameter property as an array.
        /// </summary>
        /// <param name="doc">Inventor document containing parameters</param>
        /// <param name="paramName">Name of the parameter</param>
        /// <returns>An array of multivalue parameter values</returns>
        public string[] get_ParamMultiValues(Document doc, string paramName)
        {
            // The array is the engine's own result and is returned without a copy.
            return m_auto.get_ParamMultiValues(doc, paramName);
        }
        /// <summary>
        /// Sets a multivalue parameter property as an array.
        /// </summary>
        /// <param name="doc">Inventor document containing parameters</param>
        /// <param name="paramName">Name of the parameter</param>
        /// <param name="value">The range of values to be set</param>
        public void set_ParamMultiValues(Document doc, string paramName, string[] value)
        {
            // The array is forwarded as the same instance, so later changes by the caller are
            // visible to the engine if it keeps it.
            m_auto.set_ParamMultiValues(doc, paramName, value);
        }

        /// <summary>
        /// Gets a multivalue parameter property as an array directly from the Inventor parameter.
        /// </summary>
        /// <param name="param">Inventor parameter object</param>
        /// <returns>An array of multivalue parameter values</returns>
        public string[] get_InventorParamMultiValues(Parameter param)
        {
            // Works on the raw Inventor parameter rather than a name lookup within a document.
            return m_auto.get_InventorParamMultiValues(param);
        }

        /// <summary>
        /// Sets a multivalue parameter property as an array directly on the Inventor parameter.
        /// </summary>
        /// <param name="param">Inventor parameter object</param>
        /// <param name="value">The range of values to be set</param>
        public void set_InventorParamMultiValues(Parameter param, string[] value)
        {
            m_auto.set_InventorParamMultiValues(param, value);
        }

        /// <summary>
        /// Determines if iLogicAutomation is being accessed from inside the rule
        /// or outside the rule.
        /// </summary> 
        public bool CallingFromOutside
        {
            // The flag lives on the engine, so setting it here affects every holder of the same
            // engine.
            get { return m_auto.CallingFromOutside; }
            set { m_auto.CallingFromOutside = value; }
        }

        /// <summary>
        /// Executes interactively and  deletes all rules in this document, along with 
        /// all iLogic parameters, forms.
        /// </summary> 
        /// <param name="doc">Inventor document containing rules</param>
        public void DeleteAllRules(Document doc)
        {
            // The interactive variant. Use DeleteAllRulesInDocument where no user prompt may
            // appear.
            m_auto.DeleteAllRules(doc);
        }

        /// <summary>
        /// Executes non-interactively and deletes all rules in the given document.
        /// </summary> 
        /// <param name="doc">Inventor document containing rules</param>
        public void DeleteAllRulesInDocument(Document doc)
        {
            // The non-interactive counterpart to DeleteAllRules.
            m_auto.DeleteAllRulesInDocument(doc);
        }

        /// <summary>
        /// Deletes all iLogic objects in the given document.
        /// </summary> 
        /// <param name="doc">Inventor document containing rules</param>
        public void DeleteAlliLogicObjects(Document doc)
        {
            // Removes more than rules alone, so it is the broadest of the three delete calls.
            m_auto.DeleteAlliLogicObjects(doc);
        }

        /// <summary>
        /// Loads parameters from an XML file into the given document.
        /// </summary> 
        /// <param name="doc">Inventor document containing rules</param>
        /// <param name="xmlFileName">File path of the XML file containing the external parameters</param>
        public int ParametersXmlLoad(Document doc, string xmlFileName)
        {
            // The int status from the engine is returned unchanged. File errors surface only
            // through it or through the engine's exceptions.
            return m_auto.ParametersXmlLoad(doc, xmlFileName);
        }

        /// <summary>
        /// Saves the parameters of the given document in an XML file.
        /// </summary> 
        /// <param name="doc">Inventor document containing rules</param>
        /// <param name="xmlFileName">File path of the XML file</param>
        /// <param name="saveOption">
        /// Allows the save to take into account user parameter, model parameters or both.
        /// </param>
        public int ParametersXmlSave
            (Document doc, string xmlFileName,
            XmlSaveOption saveOption = XmlSaveOption.kAll)
        {
            // The kAll default is fixed at the caller's compile time against this signature, not
            // taken from the engine.
            return m_auto.ParametersXmlSave(doc, xmlFileName, saveOption);
        }

        /// <summary>
        /// Returns or sets whether to allow rule evaluation for the document.
        /// </summary>
        public Boolean RulesEnabled
        {
            get { return m_auto.RulesEnabled; }
            // The state is held by the engine, so it is shared with any other wrapper around the
            // same engine.
            set { m_auto.RulesEnabled = value; }
        }

        /// <summary>
        /// Returns or sets whether to allow rule evaluation for the document as a result of on events like driving a parameter.
        /// </summary>
        public Boolean RulesOnEventsEnabled
        {
            get { return m_auto.RulesOnEventsEnabled; }
            // This is kept separate from RulesEnabled, so event-driven runs can be switched off on
            // their own.
            set { m_auto.RulesOnEventsEnabled = value; }
        }

        /// <summary>
        /// Suspends rule running. To reenable rule running, call ExitDelayedRuleRunningMode().
        /// </summary>
        public void EnterDelayedRuleRunningMode()
        {
            // Calls must be paired with ExitDelayedRuleRunningMode. This wrapper keeps no count or
            // state of its own.
            m_auto.EnterDelayedRuleRunningMode();
        }

        /// <summary>
        /// Resumes rule running.
        /// </summary>
        /// <param name="RunRules">if true, run the rules that were delayed</param>
        public void ExitDelayedRuleRunningMode(bool RunRules = true)
        {
            // Defaults to true, so the queued rules run on exit unless the caller passes false.
            m_auto.ExitDelayedRuleRunningMode(RunRules);
        }

        /// <summary>
        /// Returns true if inside rule running delay mode.
        /// </summary>
        public bool InDelayedRuleRunningMode
        {
            // Reads the engine's state, which reflects entries made through any wrapper.
            get { return m_auto.InDelayedRuleRunningMode; }
        }

        /// <summary>
        /// Returns the iLogic file options.
        /// </summary>
        public iLogicFileOptions FileOptions
        {
            get { return m_auto.FileOptions; }
        }

        /// <summary>
        /// Returns the default rule exception log. Allows developer access to the exceptionslog
        /// object to check for rule errors.
        /// </summary>
        public ExceptionsLog RuleExceptionsLog
        {
            // Returns the engine's shared log object rather than a copy.
            get { return m_auto.RuleExceptionsLog; }
        }


        /// <summary>
        /// Returns the LogControl for setting logging parameters such as the log
        /// file name and level of logging detail.
        /// </summary>
        public LogControl LogControl
        {
            // Returns the engine's shared log control, so settings made through it apply
            // engine-wide.
            get { return m_auto.LogControl; }
        }



        /// <summary>
        /// Returns or sets whether operations run in silent mode.
        /// </summary>
        public Boolean SilentOperation
        {
            get { return m_auto.SilentOperation; }
            // The setting is stored on the engine and shared.
            set { m_auto.SilentOperation = value; }
        }

        /// <summary>
        /// Returns or sets the excel interface used for this document.
        /// </summary>
        public ExcelEngine ExcelEngine
        {
            get { return m_auto.ExcelEngine; }
            // Replacing the engine's spreadsheet interface here changes it for every user of the
            // engine.
            set { m_auto.ExcelEngine = value; }
        }

        /// <summary>
        /// Returns a EventTriggers interface which is used to provide methods for
        /// creation of Trigger that can be used with Rule evaluation.
        /// </summary>
        public EventTriggers EventTriggers
        {
            get { return m_auto.EventTriggers; }
        }

        /// <summary>
        /// Returns the named entities of the document
        /// </summary>
        public NamedEntities GetNamedEntities(Document document)
        {
            // The document is forwarded unchanged, and the engine decides which entities belong to
            // it.
            return m_auto.GetNamedEntities(document);
        }

        /// <summary>
        /// Returns the rule running order setting of a document
        /// </summary>
        /// <returns>The sorting option of the document</returns>
        public RuleRunningOrder GetRuleRunningOrderOption(Document document)
        {
            return m_auto.GetRuleRunningOrderOption(document);
        }

        /// <summary>
        /// Sets the rule running order for a document
        /// </summary>
        /// <param name="document">
        /// Inventor document containing rules
        /// </param>
        /// <param name="order">
        /// Sorting order
        /// </param>
        public void SetRuleRunningOrderOption(Document document, RuleRunningOrder order)
        {
            // The order is stored per document by the engine.
            m_auto.SetRuleRunningOrderOption(document, order);
        }

        /// <summary>
        /// Compiles the rule without running it.
        /// </summary>
        /// <param name="doc">Inventor document associated with the rule</param>
        /// <param name="ruleName">Name of the rule as it exists in the rule collection</param>
        /// <return>
        /// Result of the compilation.
        /// </return>
        public CompileResult CompileRule(Document doc, string ruleName)
        {
            // Compiles without running, so rule text can be checked without side effects on the
            // model.
            return m_auto.CompileRule(doc, ruleName);
        }

        /// <summary>
        /// Compiles an external rule without running it.
        /// </summary>
        /// <param name="ruleName">Name of the external rule</param>
        /// <return>
        /// Result of the compilation.
        /// </return>
        public CompileResult CompileExternalRule(string ruleName)
        {
            // No document is taken here, so the external rule is resolved by name alone.
            return m_auto.CompileExternalRule(ruleName);
        }

        /// <summary>
        /// Return an interface to settings the security options.
        /// </summary>
        public iLogicSecurityOptions SecurityOptions
        {
            // Returns the engine's options object itself, so changes made through it apply to the
            // engine.
            get { return m_auto.SecurityOptions; }
        }

        #endregion
    }
}
