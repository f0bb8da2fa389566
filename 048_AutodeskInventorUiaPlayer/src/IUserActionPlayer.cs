using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// IUserActionPlayer
    /// </summary>
    public interface IUserActionPlayer
    {
        /// <summary>
        /// Player Name
        /// It's the Autodesk.UiaSupport.FastScript.CommandName in C# script
        /// </summary>
        string Name { get; }

        /// <summary>
        /// RunOnThread
        /// </summary>
        UiaThread RunOnThread { get; }

        /// <summary>
        /// CanPlay
        /// </summary>
        bool CanPlay(UserActionBase action, UserActionContext ctx);

        /// <summary>
        /// Play - UserActionInvoke
        /// </summary>
        void Play(UserActionInvoke action, UserActionContext ctx);

        /// <summary>
        /// Play - UserActionSelection
        /// </summary>
        void Play(UserActionSelection action, UserActionContext ctx);

        /// <summary>
        /// Play - UserActionToggle
        /// </summary>
        void Play(UserActionToggle action, UserActionContext ctx);

        /// <summary>
        /// Play - UserActionValue
        /// </summary>
        void Play(UserActionValue action, UserActionContext ctx);

        /// <summary>
        /// Play - UserActionManipulation
        /// </summary>
        void Play(UserActionManipulation action, UserActionContext ctx);

        /// <summary>
        /// Play - ActionValidation
        /// </summary>
        void Play(ActionValidation action, UserActionContext ctx);

        /// <summary>
        /// Play - ScopedAction
        /// </summary>
        void Play(ScopedAction action, UserActionContext ctx);

        /// <summary>
        /// Play - KeyboardAction
        /// </summary>
        void Play(KeyboardAction action, UserActionContext ctx);


        /// <summary>
        /// Plays a legacy action.
        /// </summary>
        void Play(LegacyAction action, UserActionContext ctx);

        /// <summary>
        /// Plays an extended mouse action.
        /// </summary>
        void Play(MouseActionEx action, UserActionContext ctx);
    }
}
