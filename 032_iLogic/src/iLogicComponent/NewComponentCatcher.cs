/*
 * Watches for a new occurrence of a pending component file in a given assembly. When it appears,
 * it adds a rule to that assembly which sets the component's parameters from assembly parameters.
 * The pending action consists of the assembly, the component file name and the parameter
 * assignments. It is cleared as soon as an occurrence arrives for another assembly or another
 * file. When the place-component command ends without any matching occurrence, the copied
 * component is closed and its files deleted. After that command ends, the pending action is
 * dropped and the placer is disposed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Inventor;
using Autodesk.iLogic.Common.InventorUtils;
using iLogic.RuleStorage;
using Autodesk.iLogic.Common.Utility;

namespace iLogic.iLogicComponent
{
    partial class NewComponentCatcher
    {
        /// <summary>
        /// Pairs an assembly parameter name with the component parameter it drives. The constructor
        /// takes the assembly name first, while AddParamAssignment takes the component name first.
        /// </summary>
        class ParamCorrespondence
        {
            public string nameInAssem;
            public string nameInCompo;

            public ParamCorrespondence(string assemParamName, string compoParamName)
            {
                nameInAssem = assemParamName;
                nameInCompo = compoParamName;
            }
        }

        AssemblyEvents m_assemEvents;
        UserInputEvents m_userInputEvents;
        StandardAddInServer m_ourAddin;
        AssemblyDocument m_assemDoc;
        /// <summary>
        /// Each entry becomes one line of the generated rule, in the order it was added.
        /// </summary>
        List<ParamCorrespondence> m_assignments = new List<ParamCorrespondence>();
        string m_pendingCompoFilename;
        /// <summary>
        /// Incremented for each matching occurrence; a positive value tells the command-terminate
        /// handler that placement succeeded.
        /// </summary>
        int m_verifiedComponentCount;

        internal iLogicComponentPlacer ComponentPlacer { get; set; }

        internal NewComponentCatcher()
        {
            m_ourAddin = StandardAddInServer.Instance;
            m_assemEvents = m_ourAddin.Application.AssemblyEvents;
            m_userInputEvents = m_ourAddin.Application.CommandManager.UserInputEvents;
        }

        /// <summary>
        /// The argument order here is the reverse of the ParamCorrespondence constructor, which the
        /// call swaps back.
        /// </summary>
        public void AddParamAssignment(string compoParamName, string assemParamName)
        {
            m_assignments.Add(new ParamCorrespondence(assemParamName, compoParamName));
        }

        private void AssemblyEvents_OnNewOccurrence(_AssemblyDocument DocumentObject, ComponentOccurrence Occurrence, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventNotHandled;
            // Only the after-timing notification is handled, once the occurrence fully exists.
            if (BeforeOrAfter != EventTimingEnum.kAfter) return;

            // Checking if we set up a pending action to add a rule.
            //
            if (m_assemDoc == null || string.IsNullOrEmpty(m_pendingCompoFilename)) return;

            // Same assembly?
            //
            if (! (m_assemDoc == DocumentObject))
            {
                // An occurrence in a different assembly cancels the whole pending action, so no
                // rule is added for this placement.
                RemovePendingAction();
                return;
            }

            // Same component?
            //
            Document occurrenceDocument = (Document)Occurrence.Definition.Document;
            if (!System.String.Equals(occurrenceDocument.FullFileName, m_pendingCompoFilename,
                        StringComparison.OrdinalIgnoreCase))
            {
                RemovePendingAction();
                return;
            }

            // The count is raised even when no assignments exist and no rule will be added.
            ++m_verifiedComponentCount;

            // Handle special case of "empty name" bug on new component names by first giving it
            // a temporary new name, then resetting the original name.
            //
            StabilizeComponentName(Occurrence);
                
            // Fake out a rule.
            //
            AddComponentDrivingRuleForParams(Occurrence, m_assignments);
        }

        private void RemovePendingAction()
        {
            m_assemDoc = null;
            m_pendingCompoFilename = null;
            m_assignments.Clear();
            RemoveHandlers();
        }

        private void UserInputEvents_OnTerminateCommand(string CommandName, NameValueMap Context)
        {
            // Handle failure to place a component after it was selected in an iPart context.  
            //
            if (CommandName != "AssemblyPlaceComponentCmd" || string.IsNullOrEmpty(m_pendingCompoFilename))
                return;

            // Success was already seen, so only the pending state and the placer are cleaned up,
            // and the copy is kept.
            if (m_verifiedComponentCount > 0)
            {
                FinalRemovePendingAction();
                return;
            }

            // Find our copy among the open documents.
            //
            Application app = m_ourAddin.Application;
            Document ourCopy = null;
            // The copy is matched by path equality against every open document, and the first
            // match wins.
            foreach (Document existingDoc in app.Documents)
            {
                if (PathUtilities.PathsAreEqual(existingDoc.FullFileName, m_pendingCompoFilename))
                {
                    ourCopy = existingDoc;
                    break;
                }
            }
            if (ourCopy != null)
            {
                // Delete any ourCopy.
                //
                DocFileUtil.CloseAndDeleteDocFiles(ourCopy, inSameDirectory: true);
            }
            FinalRemovePendingAction();
        }

        private void FinalRemovePendingAction()
        {
            RemovePendingAction();
            if (ComponentPlacer != null)
            {
                ComponentPlacer.Dispose();
                ComponentPlacer = null;
            }
        }

        private void AddComponentDrivingRuleForParams(ComponentOccurrence compo, List<ParamCorrespondence> corrs)
        {
            // With no assignments, no rule is created.
            if (corrs.Count == 0)
                return;

            // First determine a prudent new rule name.
            string ruleName = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                My.Resources.RuleCodeText.PlaceiLogicComponentRuleName,
                CadComponentName.RemoveInstanceNumber(compo.Name));

            // Bail out if this rule already exists.
            //
            var docRuleList = new iLogic.RuleStorage.DocumentRuleList((Document)m_assemDoc);

            // The name is built from the occurrence name after RemoveInstanceNumber. If a rule
            // with that name already exists, nothing is added.
            if (docRuleList.NameIsUsed(ruleName))
                return;

            StringBuilder sb = new StringBuilder();
            foreach (ParamCorrespondence corr in corrs)
            {
                // For occurrence "Box:1", component parameter Length and assembly parameter d0,
                // the line reads Parameter("Box:1", "Length") = d0. Only the occurrence name has
                // its quotes escaped.
                string ParamNote = string.Format("Parameter(\"{0}\", \"{1}\") = {2}",
                    StringUtil.EscapeQuotes(compo.Name), corr.nameInCompo, corr.nameInAssem);
                sb.AppendLine(ParamNote);
            }

            RuleOptions opts = new RuleOptions();
            var ruleErrs = new RuleEvalErrorList();
            DocumentRuleListUtil.AddRule((Document)m_assemDoc, ruleName, false, sb.ToString(), opts, true, ruleErrs);

            // The rule browser is refreshed so the new rule shows up.
            iLogicRuleBrowserNotify.Refresh();
        }

        // This method replaces the Name (which originally had an assigned number) after it
        // has been set to an empty string (which causes the number to be reassigned)
        public static void StabilizeComponentName(ComponentOccurrence occur)
        {
            string origName = occur.Name;
            // The suffix only has to make the temporary name differ from the original, and the
            // final assignment restores origName exactly.
            string newName = origName + "94867261855";
            occur.Name = newName;
            occur.Name = origName;
        }

        public void Detach()
        {
            // Drops references to the assembly events, the assignment list, the assembly and the
            // add-in.
            m_assemEvents = null;
            m_assignments = null;
            m_assemDoc = null;
            m_ourAddin = null;
        }

    }
}
