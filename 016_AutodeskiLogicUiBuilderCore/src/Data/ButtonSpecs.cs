/*
 * Specs for buttons on a form. A rule button names a rule and a behavior that decides whether
 * values are applied and the form is closed before the rule runs. An external rule button adds a
 * path, and a plain form button adds nothing. Each concrete class implements Copy through its own
 * copy constructor, which chains up the base classes so each level copies its own fields. Renaming
 * a rule updates the button's rule name and its display name together.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.iLogic.UiBuilderCore.Data
{
    [Serializable]
    public class iLogicRuleControlSpec : ButtonControlSpec
    {
        #region Properties

        public string RuleName
        { get; set; }

        public RuleButtonBehavior RuleButtonBehavior
        { get; set; }
        #endregion

        #region Constructors

        public iLogicRuleControlSpec()
        { }

        public iLogicRuleControlSpec(iLogicRuleControlSpec source)
            : base(source)
        {
            RuleName = source.RuleName;
            RuleButtonBehavior = source.RuleButtonBehavior;
        }

        public override UiElementSpec Copy()
        {
            return new iLogicRuleControlSpec(this);
        }
        #endregion

        public override string InventorObjectDisplayName
        {
            get
            {
                return RuleName;
            }
        }

        /// <summary>
        /// Only an exact match on the rule name counts. Name is then changed by substring
        /// replacement, so a Name of "Run Rule1" becomes "Run Rule2" when Rule1 is renamed to
        /// Rule2.
        /// </summary>
        public override bool RenameRule(string oldName, string newName)
        {
            if (oldName == RuleName)
            {
                RuleName = newName;

                if (!string.IsNullOrEmpty(Name))
                    Name = Name.Replace(oldName, newName);

                return true;
            }

            return false;
        }

        [XmlIgnore]
        public bool IsApplyButton
        {
            get
            {
                // ApplyValuesCloseAndRunRule makes a button both an apply button and a close
                // button.
                return (RuleButtonBehavior == RuleButtonBehavior.ApplyValuesAndRunRule) || (RuleButtonBehavior == RuleButtonBehavior.ApplyValuesCloseAndRunRule);
            }
        }

        [XmlIgnore]
        public bool IsCloseButton
        {
            get
            {
                return (RuleButtonBehavior == RuleButtonBehavior.ApplyValuesCloseAndRunRule) || (RuleButtonBehavior == RuleButtonBehavior.CloseAndRunRule);
            }
        }
    }

    [Serializable]
    public class iLogicExternalRuleControlSpec : iLogicRuleControlSpec
    {
        #region Properties

        public string Path
        { get; set; }
        #endregion

        #region Constructors

        public iLogicExternalRuleControlSpec()
        { }

        public iLogicExternalRuleControlSpec(iLogicExternalRuleControlSpec source)
            : base(source)
        {
            Path = source.Path;
        }

        public override UiElementSpec Copy()
        {
            return new iLogicExternalRuleControlSpec(this);
        }
        #endregion

        /// <summary>
        /// External rule buttons always refuse the rename, so their rule name and Name stay as they
        /// are.
        /// </summary>
        public override bool RenameRule(string oldName, string newName)
        {
            return false;
        }
    }

    [Serializable]
    public class FormButtonControlSpec : ButtonControlSpec
    {
        #region Constructors

        public FormButtonControlSpec()
        { }

        public FormButtonControlSpec(FormButtonControlSpec source)
            : base(source)
        { }

        public override UiElementSpec Copy()
        {
            return new FormButtonControlSpec(this);
        }
        #endregion
    }
}
