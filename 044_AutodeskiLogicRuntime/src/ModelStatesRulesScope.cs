using System;
using System.Collections.Generic;
using Inventor;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// Class to save and restore model state if previously set that needs update
    /// after expression update.The previous values are saved in a Dictionary
    /// that is cleared once all are restored.
    /// </summary>
    public class ModelStatesRulesScope
    {
        private iLogicMemberEditScopeEnum _iLogicVBMemberEditScope;
        private iLogicMemberEditScopeEnum _parameterMemberEditScope;
        private iLogicMemberEditScopeEnum _featureMemberEditScope;
        private iLogicMemberEditScopeEnum _componentMemberEditScope;
        private iLogicMemberEditScopeEnum _iPropertiesMemberEditScope;
        private iLogicMemberEditScopeEnum _constraintMemberEditScope;
        private iLogicMemberEditScopeEnum _jointMemberEditScope;
        private readonly Dictionary<Document, MemberEditScopeDescription> _originalEditScope;
        private bool _inRestoreMemberEditScopes;

        public ModelStatesRulesScope()
        {
            //create the dictionary to save previous values
            _originalEditScope = new Dictionary<Document, MemberEditScopeDescription>();
        }

        public MemberEditScopeEnum ILogicVBMemberEditScope
        {
            set
            {
                _iLogicVBMemberEditScope = GetiLogicMemberEditScopeEnum(value);
            }
        }

        public MemberEditScopeEnum ParameterMemberEditScope
        {
            set
            {
                _parameterMemberEditScope = GetiLogicMemberEditScopeEnum(value);
            }
        }

        public MemberEditScopeEnum FeatureMemberEditScope
        {
            set
            {
                _featureMemberEditScope = GetiLogicMemberEditScopeEnum(value);
            }
        }

        public MemberEditScopeEnum ComponentMemberEditScope
        {
            set
            {
                _componentMemberEditScope = GetiLogicMemberEditScopeEnum(value);
            }
        }

        public MemberEditScopeEnum IPropertiesMemberEditScope
        {
            set
            {
                _iPropertiesMemberEditScope = GetiLogicMemberEditScopeEnum(value);
            }
        }

        public MemberEditScopeEnum ConstraintMemberEditScope
        {
            set
            {
                _constraintMemberEditScope = GetiLogicMemberEditScopeEnum(value);
            }
        }

        public MemberEditScopeEnum JointMemberEditScope
        {
            set
            {
                _jointMemberEditScope = GetiLogicMemberEditScopeEnum(value);
            }
        }

        private iLogicMemberEditScopeEnum GetiLogicMemberEditScopeEnum(MemberEditScopeEnum value)
        {
            switch(value)
            {
                case(MemberEditScopeEnum.kModelStateEdit):
                    return iLogicMemberEditScopeEnum.EditActiveMember;
                case(MemberEditScopeEnum.kAllModelStates):
                    return iLogicMemberEditScopeEnum.EditAllMembers;
                default:
                    // Only single-member and all-member scopes are accepted; kModelStatesInEdit
                    // and other values throw.
                    throw new ArgumentException(Resources.ExceptionMsgs.AllowedMemberEditScopeValues);
            }
        }

        private enum iLogicMemberEditScopeEnum
        {
            Undefined = 0,
            /// <summary>
            /// These values equal the matching MemberEditScopeEnum values, so the int casts in
            /// EnsureEditScope compare and convert them directly.
            /// </summary>
            EditActiveMember = 57601, //MemberEditScopeEnum value of kModelStateEdit, but can't use enum in Excel
            EditAllMembers = 57602 //MemberEditScopeEnum value of kAllModelStates, but can't use enum in Excel
        }

        /// <summary>
        /// Restore the MemberEditScope to all the factory Documents
        /// </summary>
        public void RestoreMemberEditScopes()
        {
            // Re-entry guard: Update below can trigger rule code that calls back here.
            if (_inRestoreMemberEditScopes)
            {
                return;
            }

            //set the flag
            _inRestoreMemberEditScopes = true;

            //used finally to reset the flag, even if restore fails.
            try
            {
                //restore the MemberEditScope and ModelStatesInEdit saved but only if
                //the state changed that requires a document update.
                foreach (var keyValue in _originalEditScope)
                {
                    //ReSharper disable once PossibleNullReferenceException
                    var doc = keyValue.Key;

                    //a change was made that requires an update, so force update
                    if (doc.Dirty && doc.RequiresUpdate)
                    {
                        doc.Update();
                    }

                    //ReSharper disable once PossibleNullReferenceException
                    keyValue.Value.Restore();
                }
            }
            finally
            {
                // Cleared in finally so a failed restore is not retried, and all per-type scopes
                // go back to Undefined for the next rule run.
                _originalEditScope.Clear();

                _iLogicVBMemberEditScope = iLogicMemberEditScopeEnum.Undefined;
                _parameterMemberEditScope = iLogicMemberEditScopeEnum.Undefined;
                _featureMemberEditScope = iLogicMemberEditScopeEnum.Undefined;
                _componentMemberEditScope = iLogicMemberEditScopeEnum.Undefined;
                _iPropertiesMemberEditScope = iLogicMemberEditScopeEnum.Undefined;
                _constraintMemberEditScope = iLogicMemberEditScopeEnum.Undefined;
                _jointMemberEditScope = iLogicMemberEditScopeEnum.Undefined;

                //clear the flag
                _inRestoreMemberEditScopes = false;
            }
        }

        /// <summary>
        /// Applies the per-type edit scope, or the generic one when the per-type scope is
        /// Undefined, to the factory of doc; it records the original only on the first change per
        /// factory.
        /// </summary>
        public void EnsureEditScope(Inventor.Document doc, ObjectTypeEditScopeEnum objectTypeEditScope)
        {
            // Check if the document is a model state member.  If not, we're done.
            Document factoryDoc = ModelStateUtils.GetFactoryDocument(doc);
            if (factoryDoc == null)
            {
                return;
            }

            // The All type maps to the generic scope itself.
            var newEditScope = GetSpecificEditScope(objectTypeEditScope);

            // If either we should change something, do so
            if ((newEditScope != iLogicMemberEditScopeEnum.Undefined) || (_iLogicVBMemberEditScope != iLogicMemberEditScopeEnum.Undefined))
            {
                // Make sure this particular document is in edit mode
                ModelStates modelStates = ModelStateUtils.GetModelStates(factoryDoc);
                if (modelStates == null)
                {
                    return;
                }

                // Handle any specific change first
                MemberEditScopeEnum mySpecificEditScope = modelStates.MemberEditScope;
                if (newEditScope != iLogicMemberEditScopeEnum.Undefined)
                {
                    if ((int)newEditScope != (int)mySpecificEditScope)
                    {
                        // The first change is the only one saved, so a later call cannot overwrite
                        // the true original with an already changed scope.
                        if (!_originalEditScope.ContainsKey(factoryDoc))
                        {
                            _originalEditScope.Add(factoryDoc, new MemberEditScopeDescription(modelStates));
                        }
                        modelStates.MemberEditScope = (MemberEditScopeEnum)newEditScope;
                    } // if my edit scope == document edit scope

                    // Else leave the edit scope alone
                    return;
                } // if SpecificEditScope is not undefined

                // Handle the generic case (new edit scope is undefined)
                // if _iLogicVBMemberScope == undefined, then no change is needed
                if (_iLogicVBMemberEditScope != iLogicMemberEditScopeEnum.Undefined)
                {
                    if ((int)_iLogicVBMemberEditScope != (int) mySpecificEditScope)
                    {
                        if (!_originalEditScope.ContainsKey(factoryDoc))
                        {
                            _originalEditScope.Add(factoryDoc, new MemberEditScopeDescription(modelStates));
                        }
                       modelStates.MemberEditScope = (MemberEditScopeEnum)_iLogicVBMemberEditScope;
                    } // if _iLogicVBMemberEditScope != document edit scope
               } // if _iLogicVBMemberEditScope != undefined
            } // if new edit scope or generic edit scope != undefined

            // Otherwise, if we are at the end of the rule, restore state that we changed.
            else
            {
                MemberEditScopeDescription originalMESD;
                // With no scope requested, any scope saved for this factory is restored early, but
                // it stays in the dictionary, so RestoreMemberEditScopes restores it again.
                if (_originalEditScope.TryGetValue(factoryDoc, out originalMESD))
                {
                    if (ModelStateUtils.GetModelStates(factoryDoc) == null)
                    {
                        return; // Don't restore a document we aren't aware of
                    }

                    originalMESD.Restore();
                }
            }
        }

        /// <summary>
        /// True when either the generic scope or the scope for this object type is set, meaning the
        /// factory document will be edited.
        /// </summary>
        public bool IsNeededFactoryDocument(ObjectTypeEditScopeEnum objectTypeEditScope)
        {
            if (_iLogicVBMemberEditScope == iLogicMemberEditScopeEnum.Undefined &&
               GetSpecificEditScope(objectTypeEditScope) == iLogicMemberEditScopeEnum.Undefined)
            {
                return false;
            }

            return true;
        }

        private iLogicMemberEditScopeEnum GetSpecificEditScope(ObjectTypeEditScopeEnum specificObjectEditScope)
        {
            iLogicMemberEditScopeEnum specificEditScope = iLogicMemberEditScopeEnum.Undefined;
            switch (specificObjectEditScope)
            {
                case ObjectTypeEditScopeEnum.All:
                    specificEditScope = _iLogicVBMemberEditScope;
                    break;
                case ObjectTypeEditScopeEnum.Component:
                    specificEditScope = _componentMemberEditScope;
                    break;
                case ObjectTypeEditScopeEnum.Constraint:
                    specificEditScope = _constraintMemberEditScope;
                    break;
                case ObjectTypeEditScopeEnum.Joint:
                    specificEditScope = _jointMemberEditScope;
                    break;
                case ObjectTypeEditScopeEnum.Feature:
                    specificEditScope = _featureMemberEditScope;
                    break;
                case ObjectTypeEditScopeEnum.Parameter:
                    specificEditScope = _parameterMemberEditScope;
                    break;
                case ObjectTypeEditScopeEnum.iProperties:
                    specificEditScope = _iPropertiesMemberEditScope;
                    break;
            }

            return specificEditScope;
        }
    }

    //generic class to save the state of MemberEditScope and automatically
    //restore the option with a simple call to a public function.
    public class MemberEditScopeDescription
    {
        private Inventor.ModelStates _modelStates;

        public MemberEditScopeEnum MemberEditScope { get; private set; }

        public ObjectCollection ModelStatesInEdit { get; private set; }
        public MemberEditScopeDescription(ModelStates states)
        {
            _modelStates = states;
            MemberEditScope = states.MemberEditScope;
            if (MemberEditScope == MemberEditScopeEnum.kModelStatesInEdit)
            {
                ModelStatesInEdit = states.ModelStatesInEdit;
            }
        }

        public void Restore()
        {
            // Setting ModelStatesInEdit restores both the set and the kModelStatesInEdit scope.
            if(MemberEditScope == MemberEditScopeEnum.kModelStatesInEdit)
            {
                _modelStates.ModelStatesInEdit = ModelStatesInEdit;
            }
            else
            {
                _modelStates.MemberEditScope = MemberEditScope;
            }
        }
    }
}
