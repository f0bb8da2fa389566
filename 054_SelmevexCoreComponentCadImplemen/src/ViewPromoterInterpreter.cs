/*
 * Decides whether a view should be promoted, either by matching a regular expression against the
 * owning component's name or by evaluating a QueryJs expression wrapped in triple braces that must
 * yield a bool. The constructor picks the mode once. A triple-brace setting is parsed into a
 * statement plus an interpreter bound to a fixed context object, any other non-empty setting
 * becomes a compiled regex, and an empty setting leaves both unset. ShouldViewBePromoted copies
 * its arguments into instance fields that the interpreter reads back through GetAttributeValue, so
 * concurrent calls on one instance would share those values.
 */
using Selmevex.Core.Framework.DynamicObjectModel;
using Selmevex.Core.Framework.Documents;
using System;
using Selmevex.Core.Framework.Utility;
using System.Collections.Generic;

namespace Selmevex.Core.Component.Cad.Implementation.FormatUtility
{
    public class ViewPromoterInterpreter
    {
        /// <summary>
        /// These three fields hold the arguments of the call to ShouldViewBePromoted that is in
        /// progress. They are written only in expression mode and read by GetAttributeValue while
        /// the statement is being interpreted.
        /// </summary>
        private string currentViewName;
        private string currentOwningComponentName;
        private string currentOwningInstanceName;
        /// <summary>
        /// Set together with statement, and only when the setting is wrapped in "{{{" and "}}}".
        /// </summary>
        private readonly QueryJsInterpreter interpreter;
        private readonly QueryJsAstNode statement;
        /// <summary>
        /// Set only for a non-empty setting without triple braces; ShouldViewBePromoted checks it
        /// before the interpreter.
        /// </summary>
        private readonly System.Text.RegularExpressions.Regex regex;
        /// <summary>
        /// GetAttributeId maps expression names to these ids, and GetAttributeValue compares
        /// against them to pick a field. OwnerInstanceNameId is reached through the expression name
        /// "OwnerInstanceName", not through its own text name.
        /// </summary>
        private static readonly DynamicAttributeId NameId =
            new DynamicAttributeId(new Guid("4BE76D9D-EB4E-443D-B747-F79903C5149B"), "Name");

        private static readonly DynamicAttributeId OwnerNameId =
            new DynamicAttributeId(new Guid("4BE76D9D-EB4E-443D-B747-F79903C5149A"), "OwnerName");

        private static readonly DynamicAttributeId OwnerInstanceNameId =
            new DynamicAttributeId(new Guid("4BE76D9D-EB4E-443D-B747-F79903C5149C"), "OwnerOccurrenceName");

        /// <summary>
        /// One static instance shared by all interpreters; GetAttributeValue rejects any object
        /// that is not this exact reference.
        /// </summary>
        private static readonly object DummyObjectContext = new DummyView();

        public ViewPromoterInterpreter(string viewPromotionSetting)
        {
            try
            {
                // The ArgumentException is caught below and rethrown as a plain Exception, with
                // this one as its inner exception.
                if (viewPromotionSetting == null)
                    throw new ArgumentException("View promotion pattern cannot be null.", nameof(viewPromotionSetting));

                // The brace test uses the trimmed text, so surrounding whitespace is allowed, but
                // the untrimmed setting is what gets parsed.
                if (viewPromotionSetting.Trim().StartsWith("{{{") && viewPromotionSetting.Trim().EndsWith("}}}"))
                {
                    // The optimizer gets the same id and value callbacks as the interpreter. Every
                    // other service throws, so an expression can only use the three view
                    // attributes.
                    var parser = new QueryJsParser(new QueryJsOptimizer(GetAttributeId,
                        GetAttributeValue,
                        id => throw new NotImplementedException("Cannot get top level object in this environment."),
                        id => throw new NotImplementedException("Cannot get object collections in this environment."),
                        id => throw new NotImplementedException("Cannot get attribute names in this environment."),
                        _ => throw new NotImplementedException("Cannot generate annotation images in this environment.")
                    ));

                    statement = parser.Parse(viewPromotionSetting);
                    interpreter = new QueryJsInterpreter(GetAttributeId, GetAttributeValue,
                        (arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8) => throw new NotImplementedException("Cannot generate images in this environment."),
                        id => throw new NotImplementedException("Cannot get top level object in this environment."),
                        id => throw new NotImplementedException("Cannot get object collections in this environment."),
                        id => throw new NotImplementedException("Cannot get attribute names in this environment."),
                        _ => throw new NotImplementedException("Cannot generate annotation images in this environment."));
                    // Limits results to bool, which matches the cast in ShouldViewBePromoted.
                    interpreter.SetAllowedReturnTypes(new[] { typeof(bool) });

                    // Attribute reads on this context object are answered by GetAttributeValue
                    // from the current-call fields.
                    interpreter.ObjectContext = DummyObjectContext;
                }
                else if (!string.IsNullOrEmpty(viewPromotionSetting))
                {
                    // A whitespace-only setting also lands here, since it is non-empty, and is
                    // compiled as a pattern like any other.
                    regex = new System.Text.RegularExpressions.Regex(viewPromotionSetting, System.Text.RegularExpressions.RegexOptions.Compiled);
                }
            }
            catch (Exception ex)
            {
                // Wraps parse errors, invalid regex patterns and the null check alike, prefixing
                // their message.
                throw new Exception(@"Unable to initialize View Promotion Expression:  " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns the value stored by the current ShouldViewBePromoted call. If the caller passed
        /// null for that argument, the result is null.
        /// </summary>
        object GetAttributeValue(IDynamicObject dynamicObject, DynamicAttributeId attributeId)
        {
            if (dynamicObject != DummyObjectContext)
                throw new Exception("Unsupported object or object type.");
            if (attributeId == NameId)
                return currentViewName;
            if (attributeId == OwnerNameId)
                return currentOwningComponentName;
            if (attributeId == OwnerInstanceNameId)
                return currentOwningInstanceName;
            throw new Exception("Unsupported attribute.");
        }

        /// <summary>
        /// The object type is ignored; only the attribute name decides the id, and an unknown name
        /// throws.
        /// </summary>
        private static DynamicAttributeId GetAttributeId(DynamicObjectTypeId objectTypeId, string attributeName)
        {
            if (attributeName == "Name")
            {
                return NameId;
            }
            if (attributeName == "OwnerName")
            {
                return OwnerNameId;
            }
            if (attributeName == "OwnerInstanceName")
            {
                return OwnerInstanceNameId;
            }
            throw new Exception($"Attribute '{attributeName}' is not supported. Only view.Name and view.OwnerName are supported in this environment.");
        }

        /// <summary>
        /// Regex mode takes precedence over expression mode. With neither configured, the result is
        /// false for every view.
        /// </summary>
        public bool ShouldViewBePromoted(string viewName, string owningComponentName, string owningInstanceName)
        {
            try
            {
                if (regex != null)
                {
                    // Only the owning component name is tested in regex mode; viewName and
                    // owningInstanceName are ignored. A null name makes IsMatch throw, and that
                    // exception is wrapped below.
                    return regex.IsMatch(owningComponentName);
                }
                if (interpreter != null)
                {
                    // The fields must be set before Interpret, because the interpreter pulls these
                    // values through GetAttributeValue during evaluation rather than receiving
                    // them as arguments.
                    currentViewName = viewName;
                    currentOwningComponentName = owningComponentName;
                    currentOwningInstanceName = owningInstanceName;
                    // The cast relies on SetAllowedReturnTypes having restricted results to bool.
                    return (bool)interpreter.Interpret(statement);
                }
                return false;
            }
            catch (Exception ex)
            {
                // Wraps failures from both modes, for example an unsupported attribute name or a
                // null owning component name in regex mode.
                throw new Exception("Error determining if view should be promoted:  " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Used only as the interpreter's context object and as the reference GetAttributeValue
        /// checks. ObjectType is the one member that returns a value; every other member throws
        /// NotImplementedException.
        /// </summary>
        private class DummyView : IDynamicObject
        {
            public DynamicObjectId UniqueId => throw new System.NotImplementedException();
            /// <summary>
            /// Reports the standard view type for this object.
            /// </summary>
            public IDynamicObjectType ObjectType => StandardDynamicObjectTypes.ViewType;

            public object GetAttributeValue(DynamicAttributeId attributeId)
            {
                throw new System.NotImplementedException();
            }

            public string GetAttributeValueAsText(DynamicAttributeId attributeId)
            {
                throw new System.NotImplementedException();
            }

            public bool HasAttribute(DynamicAttributeId attributeId)
            {
                throw new NotImplementedException();
            }

            public void SetAttributeValue(DynamicAttributeId attributeId, object value, int setterActionId)
            {
                throw new System.NotImplementedException();
            }

            public void RevertAttributeValue(DynamicAttributeId attributeId)
            {
                throw new System.NotImplementedException();
            }

            public DynamicValidationResult ValidateValue(DynamicAttributeId attributeId, object value)
            {
                throw new System.NotImplementedException();
            }

            public object GetOriginalAttributeValue(DynamicAttributeId attributeId)
            {
                throw new System.NotImplementedException();
            }

            public bool HasValueBeenSet(DynamicAttributeId attributeId)
            {
                throw new System.NotImplementedException();
            }

            public bool HasValueBeenSetByAction(DynamicAttributeId attributeId, HashSet<int> actionIds)
            {
                throw new System.NotImplementedException();
            }

            public string GetOriginalAttributeValueAsText(DynamicAttributeId attributeId)
            {
                throw new System.NotImplementedException();
            }

            public void PreserveAttributeValues(DynamicAttributeId[] idsToPreserve)
            {
                throw new NotImplementedException();
            }

            public void SetOriginalValue(DynamicAttributeId attributeId, object value)
            {
                throw new NotImplementedException();
            }

            public void DeleteAttribute(DynamicAttributeId attributeId)
            {
                throw new NotImplementedException();
            }

            public void DeleteAllAttributes()
            {
                throw new NotImplementedException();
            }

            public void UndeleteAttribute(DynamicAttributeId attributeId)
            {
                throw new NotImplementedException();
            }

            public bool UndeleteAllAttributes()
            {
                throw new NotImplementedException();
            }

            public bool IsAttributeDeleted(DynamicAttributeId attributeId)
            {
                throw new NotImplementedException();
            }

            public IEnumerable<DynamicAttributeId> DeletedAttributeIds => throw new NotImplementedException();

            public IEnumerable<IDynamicAttributeType> AttributesNotDeleted => throw new NotImplementedException();

            public HashSet<DynamicObjectId> GetObjectCollectionIds(DynamicObjectTypeId objectTypeId)
            {
                throw new NotImplementedException();
            }
        }
    }
}
