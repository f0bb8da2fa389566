/*
 * Reads and switches the active model state of Inventor documents and component occurrences, and
 * turns failures into localized exceptions that carry the caller name. For a document, the setter
 * finds the ModelStates of a part or assembly factory and activates the state whose name matches
 * exactly. If no name matches, it falls back to the primary state when ModelStateNameUtils
 * recognizes the name as a primary-state name in any language. For an occurrence, it assigns the
 * name directly, then retries with the localized primary name. If both fail, it works out which
 * cause applies, in this order: suppressed, virtual, not a member, an existing name that still
 * failed, and finally a name that was not found.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Autodesk.iLogic.Runtime.Resources;
using Inventor;
using Microsoft.VisualBasic;

namespace Autodesk.iLogic.Runtime
{
    //keep public class not static one, since l4i media require object (and not able to handle functions without object)
    public class ModelStateOperations
    {
        internal static string GetActiveModelStateName(Document doc, string callerName)
        {
            // Drawings have no model states, so they report an empty string instead of reading
            // ModelStateName.
            return (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject) ? string.Empty : doc.ModelStateName;
        }

        /// <summary>
        /// Any exception while reading ModelStateName yields null, so a failed read differs from
        /// the empty string GetActiveModelStateName returns for drawings.
        /// </summary>
        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        public static string GetActiveModelStateNameWithNoExceptions(Document doc)
        {
            try
            {
                return doc.ModelStateName;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The document must be a part or assembly factory, not a member, or an
        /// InvalidOperationException is thrown. Other document types leave states null and return
        /// without change.
        /// </summary>
        internal static void SetActiveModelStateName(Document doc, string name, InventorServer server, string callerName)
        {
            //check not a part or assembly, then error
            var docType = doc.DocumentType;
            if (docType == DocumentTypeEnum.kDrawingDocumentObject)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.CannotSetModelStateInDrawing, callerName,
                        DocumentUtils.DisplayNameExt(doc)));
            }

            ModelStates states = null;
            switch (docType)
            {
                case DocumentTypeEnum.kPartDocumentObject:
                    // The DocumentType check above guarantees this cast succeeds.
                    var partDefinition = (doc as PartDocument).ComponentDefinition;
                    // The member test comes before the factory test, so a member document gets the
                    // member-specific message.
                    if (partDefinition.IsModelStateMember)
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                            ExceptionMsgs.CannotSetModelStateInMemberDocument, callerName,
                            DocumentUtils.DisplayNameExt(doc)));
                    }
                    if (partDefinition.IsModelStateFactory)
                    {
                        states = partDefinition.ModelStates;
                    }
                    else
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                            ExceptionMsgs.PartHasNoModelStates, callerName, DocumentUtils.DisplayNameExt(doc)));
                    }
                    break;
                case DocumentTypeEnum.kAssemblyDocumentObject:

                    var definition = (doc as AssemblyDocument).ComponentDefinition;
                    if (definition.IsModelStateMember)
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                            ExceptionMsgs.CannotSetModelStateInMemberDocument, callerName,
                            DocumentUtils.DisplayNameExt(doc)));
                    }
                    if (definition.IsModelStateFactory)
                    {
                        states = definition.ModelStates;
                    }
                    else
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                            ExceptionMsgs.AssemblyHasNoModelStates, callerName, DocumentUtils.DisplayNameExt(doc)));
                    }
                    break;
            }

            if (states != null)
            {
                foreach (ModelState state in states)
                {
                    // The comparison is exact and case-sensitive, so a primary-state name in
                    // another language misses here and is handled below.
                    if (state.Name == name)
                    {
                        // Only assemblies reject substitute states, so a matching substitute state
                        // in a part is activated normally.
                        if (docType == DocumentTypeEnum.kAssemblyDocumentObject &&
                            state.ModelStateType == ModelStateTypeEnum.kModelStateTypeSubstitute)
                        {
                            throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                                ExceptionMsgs.DocumentCannotSwitchToSubstitute, callerName, name));
                        }

                        // Activation is skipped when the state is already active.
                        if (states.ActiveModelState != state)
                        {
                            state.Activate();
                        }
                        return;
                    }
                }

                // ... or it's the primary model state with an unknown name 
                var languages = new ModelStateNameUtils(server);
                // For example, the English primary name passed to a document whose primary state
                // carries the localized name reaches this branch.
                if (languages.IsPrimaryModelStateName(name))
                {
                    // If a primary state is already active, nothing is changed.
                    if (states.ActiveModelState.ModelStateType == ModelStateTypeEnum.kPrimaryModelStateType)
                    {
                        return;
                    }
                    // If no state has the primary type, the loop ends and the ArgumentException
                    // below is thrown.
                    foreach (ModelState state in states)
                    {
                        if (state.ModelStateType == ModelStateTypeEnum.kPrimaryModelStateType)
                        {
                            state.Activate();
                            return;
                        }
                    }
                }

                // no?, then error... since we can't do anything more...
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.ModelStateNotFoundInDocument, callerName, name, DocumentUtils.DisplayNameExt(doc)));
            }
        }

        public static void SetActiveModelStateName(ComponentOccurrence occ, string name, InventorServer server, string callerName)
        {
            // Holds the exception from the last failed assignment; it is attached as the inner
            // exception only in the general-failure case.
            Exception toThrow = null;

            // Try to set the desired model state directly
            try
            {
                occ.ActiveModelState = name;
                return;
            }
            catch (Exception ex)
            {
                // We know directly that we can't set the primary model state name, but we can do a better error
                // message than what the Inventor 2019 API gives.  
                var languages = new ModelStateNameUtils(server);
                // GetLocalizedName returns the current-language primary name only for a
                // primary-state name, and otherwise returns name unchanged. Equality therefore
                // means a retry cannot help.
                var localizedName = languages.GetLocalizedName(name);
                if (localizedName == name)
                {
                    toThrow = ex;
                }
                else
                {
                    try
                    {
                        // Retries with the localized primary name; its failure replaces the first
                        // exception in toThrow.
                        occ.ActiveModelState = localizedName;
                        return;
                    }
                    catch (Exception ex2)
                    {
                        toThrow = ex2;
                    }
                }
            }

            // Not set?  Why not, and throw the most appropriate exception
            // Suppressed?, then show that error...
            if (occ.Suppressed)
            {
                // Suppression is reported before any other cause, whichever exception the
                // assignments raised.
                throw new InvalidOperationException(
                    string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.CannotReadModelStatesInSuppressedComponent,
                        callerName, occ.Name));
            }

            // Virtual is never allowed...
            var definition = occ.Definition;
            if (definition is VirtualComponentDefinition)
            {
                // A virtual component definition is rejected outright, before the membership test.
                throw new InvalidOperationException(
                    string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.CannotSetModelStateVirtualComponent,
                        callerName, occ.Name));
            }

            // Not a member? then error...
            if (!ModelStateUtils.IsModelStateMember(occ, true))
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.CannotSetModelStateInComponentNotMember,
                        callerName, occ.Name));
            }

            // This compares the original name, not localizedName. A match means the name was valid
            // but the assignment still failed, so the caught exception is wrapped.
            foreach (ModelState ms in ModelStateUtils.GetModelStates(definition))
            {
                if (ms.Name == name)
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.CannotSetModelStateInComponentGeneralFailure,
                            callerName, name, occ.Name), toThrow);
                }
            }

            //not found in component, then show not found error
            throw new ArgumentException(
                string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.ModelStateNotFoundInComponent, callerName, name,
                    occ.Name));
        }
    }
}
