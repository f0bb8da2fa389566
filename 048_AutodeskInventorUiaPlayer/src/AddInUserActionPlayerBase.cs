/*
 * Defines what every action player shares: a per-action context that times how long an action has
 * waited, and an abstract player base that sends each typed Play overload through one wrapper.
 * Each public Play overload passes _PlayCore a delegate to the matching protected _Play. _PlayCore
 * publishes the context in _UserActionContext, runs _PrePlay, the delegate and _PostPlay in that
 * order, and clears the context in finally. Subclasses override _CanPlay and the _Play overloads
 * they support; the others throw NotImplementedException, except validation, which does nothing by
 * default.
 */
using Autodesk.Inventor.UiaModel;
using System;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// Has no members; ActionPlayerContext is typed as this base so that a derived type can be
    /// stored there.
    /// </summary>
    public class UserActionPlayerContextBase
    {

    }

    public sealed class UserActionContext
    {
        /// <summary>
        /// The start tick is taken when the context is constructed, so timing runs from creation
        /// until RestartTickCount resets it.
        /// </summary>
        public int ActionStartTickCount { get; private set; } = Environment.TickCount;

        public void RestartTickCount()
        {
            ActionStartTickCount = Environment.TickCount;
        }

        public int WaitedTime
        {
            get
            {
                // Because int subtraction wraps in an unchecked context, the result stays right
                // across the TickCount rollover: start int.MaxValue - 500 and now int.MinValue +
                // 1500 gives 2001.
                return Environment.TickCount - ActionStartTickCount;
            }
        }

        public UserActionPlayerContextBase ActionPlayerContext { get; set; }
        public ActionStatus Status { get; set; }
    }
    public abstract class ActionPlayerBase : IUserActionPlayer
    {
        public ActionPlayerBase(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }

        public UiaThread RunOnThread { get; protected set; }

        /// <summary>
        /// Public, non-virtual entry point that defers to the overridable _CanPlay.
        /// </summary>
        public bool CanPlay(UserActionBase action, UserActionContext ctx)
        {
            return _CanPlay(action, ctx);
        }

        /// <summary>
        /// Each overload picks the matching _Play at compile time from the static type of action,
        /// and shares the pre-play, post-play and cleanup sequence in _PlayCore.
        /// </summary>
        public void Play(UserActionInvoke action, UserActionContext ctx)
        {
            _PlayCore(action, ctx, () => _Play(action));
        }

        public void Play(UserActionSelection action, UserActionContext ctx)
        {
            _PlayCore(action, ctx, () => _Play(action));
        }

        public void Play(UserActionToggle action, UserActionContext ctx)
        {
            _PlayCore(action, ctx, () => _Play(action));
        }

        public void Play(UserActionValue action, UserActionContext ctx)
        {
            _PlayCore(action, ctx, () => _Play(action));
        }

        public void Play(UserActionManipulation action, UserActionContext ctx)
        {
            _PlayCore(action, ctx, () => _Play(action));
        }

        public void Play(ActionValidation action, UserActionContext ctx)
        {
            _PlayCore(action, ctx, () => _Play(action));
        }

        public void Play(ScopedAction action, UserActionContext ctx)
        {
            _PlayCore(action, ctx, () => _Play(action));
        }

        public void Play(KeyboardAction action, UserActionContext ctx)
        {
            _PlayCore(action, ctx, () => _Play(action));
        }

        public void Play(LegacyAction action, UserActionContext ctx)
        {
            _PlayCore(action, ctx, () => _Play(action));
        }

        public void Play(MouseActionEx action, UserActionContext ctx)
        {
            _PlayCore(action, ctx, () => _Play(action));
        }

        /// <summary>
        /// Non-null only during a Play call, so overrides should read it only from _PrePlay, _Play
        /// or _PostPlay.
        /// </summary>
        protected UserActionContext _UserActionContext { get; private set; }

        protected virtual bool _CanPlay(UserActionBase action, UserActionContext ctx)
        {
            // The default returns false until 2000 ms have passed since the start tick: WaitedTime
            // 1999 gives false and 2000 gives true.
            return ctx.WaitedTime >= 2000; //if we don't find the action's target within 2 sec, we move on
        }

        private void _PlayCore(UserActionBase action, UserActionContext ctx, Action exec)
        {
            // Set before _PrePlay so that every hook in the sequence can read the current context.
            _UserActionContext = ctx;
            try
            {
                _PrePlay(action);
                // _PostPlay runs only if _PrePlay and exec both finish without throwing.
                exec();
                _PostPlay(action);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Cleared in finally so that a failed action leaves no stale context for the next
                // call.
                _UserActionContext = null;
            }
        }

        protected virtual void _Play(UserActionInvoke action)
        {
            NotImplemented();
        }

        protected virtual void _Play(UserActionSelection action)
        {
            NotImplemented();
        }

        protected virtual void _Play(UserActionToggle action)
        {
            NotImplemented();
        }

        protected virtual void _Play(UserActionValue action)
        {
            NotImplemented();
        }

        protected virtual void _Play(UserActionManipulation action)
        {
            NotImplemented();
        }

        protected virtual void _Play(ActionValidation action)
        {
            //We don't need to support all validation in ActionPlayerBase, you need to write validation into the detailed action player
        }

        protected virtual void _Play(ScopedAction action)
        {
            NotImplemented();
        }

        protected virtual void _Play(KeyboardAction action)
        {
            NotImplemented();
        }

        protected virtual void _Play(LegacyAction action)
        {
            NotImplemented();
        }

        protected virtual void _Play(MouseActionEx action)
        {
            NotImplemented();
        }

        /// <summary>
        /// Called by the default _Play overloads, so an action type the subclass does not override
        /// comes back out of Play as NotImplementedException.
        /// </summary>
        private void NotImplemented()
        {
            throw new NotImplementedException("!!!This function is not implemented!!! Please override it.");
        }

        /// <summary>
        /// Empty hooks; overrides run just before and just after the typed _Play, with the same
        /// context published.
        /// </summary>
        protected virtual void _PrePlay(UserActionBase action)
        {

        }

        protected virtual void _PostPlay(UserActionBase action)
        {

        }
    }
}
