using System;
using System.Windows.Automation;

namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Manipulation types
    /// </summary>
    public enum ManipulationType
    {
        Started,
        Delta,
        Completed,
        // The player's spelling of Delta.
        Updated = Delta,
    }

    /// <summary>
    /// Manipulation events signal finer granularity of movement on objects
    /// </summary>
    public class UserActionManipulation : UserActionBase
    {
        public UserActionManipulation()
        {
            // Delta is the default, the only type that carries a Position.
            ManipulationType = ManipulationType.Delta;
        }

        public UserActionManipulation(ManipulationType type)
        {
            ManipulationType = type;
        }

        public UserActionManipulation(string position)
        {
            ManipulationType = ManipulationType.Delta;
            Position = position;
        }

        public ManipulationType ManipulationType { get; set; }

        public string Position { get; set; }

        /// <summary>
        /// Position is written only for Delta, since Started and Completed have none.
        /// </summary>
        public bool ShouldSerializePosition()
        {
            return ManipulationType == ManipulationType.Delta;
        }

        /// <summary>
        /// For some manipulation callbacks, the result is defined within members of this class. The documents only defined the type of manipulation as defined in ManipulationType enumeration.
        /// For example, when manipulation type is Started, the position is empty. This is slightly different with them. It might happen that when there are several actions have been
        /// combined in the UserActionGroup class, we have to compare the corresponding ManipulationType as a work around.
        /// </summary>
        protected override bool _IsSameValue(UserActionBase obj)
        {
            UserActionManipulation o = obj as UserActionManipulation;
            if (o == null)
            {
                return false;
            }

            // Different phases never match, even on the same element.
            if (ManipulationType != o.ManipulationType)
            {
                return false;
            }

            // Started and Completed match on type alone; Position is ignored for them.
            if (ManipulationType == ManipulationType.Started || ManipulationType == ManipulationType.Completed)
            {
                return true;
            }

            // Delta actions match only with equal Position strings, both null counting as equal.
            return string.Equals(Position, o.Position);
        }

        /// <summary>
        /// Based on given manipulation, construct the new manipulation action object. This function was applied to solve the problem when the manipulation are applied on
        /// controls of more than one Inventor UI, which could not be grouped by MouseAction, but not existed as UserActionValue.
        /// </summary>
        public static UserActionManipulation BuildCompletedAction(UserActionManipulation buildFromAction)
        {
            // Copies the element identity so the completed action targets the same control;
            // Position stays null.
            return new UserActionManipulation(ManipulationType.Completed)
            {
                AutomationId = buildFromAction.AutomationId,
                Name = buildFromAction.Name,
                Parent = buildFromAction.Parent,
                ParentAutomationId = buildFromAction.ParentAutomationId,
                ParentName = buildFromAction.ParentName,
                TriggerSource = buildFromAction.TriggerSource,
                UISource = buildFromAction.UISource,
                WindowAncestor = buildFromAction.WindowAncestor,
                WindowAncestorAutomationId = buildFromAction.WindowAncestorAutomationId,
                WindowAncestorName = buildFromAction.WindowAncestorName,
            };
        }
    }
}
