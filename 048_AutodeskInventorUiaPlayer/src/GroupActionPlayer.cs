using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// This player handles the objects of source origin "Group". The player is subscribed
    /// to "Group" as the SourceOrigin object and will only play if the current top level entry
    /// found in the xml has that Id
    /// </summary>
    [UISource( AutomationObjectSource.Group )]
    class GroupActionPlayer : ScopedActionPlayer
    {
        public GroupActionPlayer()
            : base( "Group" )
        {
            RunOnThread = UiaThread.UIA;
        }
        /// <summary>
        /// The group's child actions are played through the scoped mechanism; the group itself has
        /// no target or pattern.
        /// </summary>
        protected override void _Play( ScopedAction action )
        {
            // Group node has no functionality. No element to work on and not pattern to execute as it is a group
            // of actions.
            return;
        }

        protected override void _BeginPlayScopedAction( ScopedAction action, UserActionBase nextAction )
        {
            UserActionGroup group = action as UserActionGroup;
            if (group != null)
            {
                // The group is flattened before the base begins the scope, so the base sees the
                // flattened action list. The next action is passed through to FlatAll.
                group.FlatAll(nextAction);
            }
            base._BeginPlayScopedAction( action, nextAction );
        }
    }
}
