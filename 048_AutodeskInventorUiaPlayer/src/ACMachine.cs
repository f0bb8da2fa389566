/*
 * Plays a tree of recorded user actions by keeping a stack of open scopes and a cursor,
 * NextAction, that points at the action to play next. Push opens a root scope and moves the cursor
 * to its first child. Run and StepForward play the cursor through ManagedActionPlayer. A scoped
 * action with children is entered by pushing a frame; any other action advances the cursor to its
 * next sibling, and finished scopes are popped until a sibling turns up or the stack is empty. A
 * failed play is recorded in PlayContext.Instance.FailedAction, which stops Run, and a null cursor
 * means the test is done. A scope's player gets BeginPlayScopedAction when the scope is entered
 * and EndPlayScopedAction when it is popped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Inventor.UiaModel;
using Autodesk.Inventor.UiaIDE;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// Action Callstack Machine
    /// </summary>
    internal class ACMachine
    {
        /// <summary>
        /// Each frame pairs an open scope with the player that began it. Siblings of NextAction are
        /// always looked up in the top frame's Actions list.
        /// </summary>
        private Stack<Callstack> _CallStacks = new Stack<Callstack>();

        /// <summary>
        /// Null means nothing is left to play, which is the test CanRun and IsTestDone use.
        /// </summary>
        public UserActionBase NextAction { get; private set; }

        public void SetNextAction(UserActionBase action)
        {
            // it's normally used by running action that changes the play path.
            this.NextAction = action;
        }

        /// <summary>
        /// Opens the scope as a frame with no player, so no Begin or End callbacks fire for it.
        /// NextAction becomes its first child, or null if it has none, because the lookup catches
        /// the out-of-range error.
        /// </summary>
        public void Push(ScopedAction scope)
        {
            _Push(scope, null);
        }

        /// <summary>
        /// Advance down the callstacks until done or some breakpoint tripped.
        /// </summary>
        public void Run()
        {
            if (!CanRun()) return;

            // The loop always plays at least once, so an action stopped on by a breakpoint is
            // played when Run is called again. It then stops before any later action whose IDE
            // code line has a breakpoint.
            do
            {
                _PlayCurrentAction();
            } while (!IsTestDone() && !IsFailed() && !NextActionHasBreakpoint()); 
        }

        /// <summary>
        /// Advance to next step. 
        /// </summary>
        public void StepForward()
        {
            // IsFailed is not checked here, and a failed play leaves the cursor in place, so
            // stepping after a failure replays the same action.
            if (!CanRun()) return;

            _PlayCurrentAction();
        }

        /// <summary>
        /// Play the current action.
        /// </summary>
        private bool _PlayCurrentAction()
        {
            // play the action.
            ManagedActionPlayer.Play(NextAction);
            // The cursor is not advanced on failure, and the recorded FailedAction ends Run's
            // loop.
            if (ManagedActionPlayer.Failed)
            {
                PlayContext.Instance.FailedAction = NextAction;
                return false;        // Failed
            }

            // Is it a scope action?
            ScopedAction scope = NextAction as ScopedAction;
            // Only a scope with children is entered; an empty scope is finished like a plain
            // action. The player handed on is the one ManagedActionPlayer used, and it is null if
            // that player is not a ScopedActionPlayer.
            if (scope != null && scope.Actions.Count > 0)
            {
                _Push(scope, ManagedActionPlayer.Player as ScopedActionPlayer);
            }
            else
            {
                _OnCurrentFinished();
            }

            return true;
        }

        /// <summary>
        /// Test whether the machine is able to advance forward.
        /// </summary>
        public bool CanRun()
        {
            return !IsTestDone();
        }


        /// <summary>
        /// Check whether the current test is done.
        /// </summary>
        public bool IsTestDone()
        {
            return this.NextAction == null;
        }

        
        /// <summary>
        /// Check whether the machine is in a failed state.
        /// </summary>
        public bool IsFailed()
        {
            return PlayContext.Instance.FailedAction != null;
        }

        /// <summary>
        /// Test whether the next action has breakpoint setting
        /// </summary>
        public bool NextActionHasBreakpoint()
        {
            if (NextAction != null)
                return UiaIDE.ModuleInterface.GetCodeLineSetting(NextAction)?.HasBreakPoint == true;
            return false;
        }

        #region private
        /// <summary>
        /// Begin is called before the new frame is pushed, so _RetrieveRealNextSibling still sees
        /// the parent on top and can work out where play resumes after this scope.
        /// </summary>
        private void _Push(ScopedAction scope, ScopedActionPlayer player)
        {
            if (player != null)
            {
                UserActionBase realNext = _RetrieveRealNextSibling(scope);
                player.BeginPlayScopedAction(scope, realNext);
            }

            _CallStacks.Push(new Callstack(scope, player));
            // A null "last" selects the first child of the frame just pushed.
            this.NextAction = _RetrieveNextSibling(null);
        }

        private ScopedAction _Pop()
        {
            Callstack callstack = _CallStacks.Pop();
            if (callstack.Player != null)
            {
                // The recorded failure, or null, is passed so the player knows whether the scope
                // ended in a failure.
                callstack.Player.EndPlayScopedAction(callstack.Action, PlayContext.Instance.FailedAction);
            }
            return callstack.Action;
        }

        private void _OnTestCaseDone()
        {
            // test is done.
        }
        
        private void _OnCurrentFinished()
        {
            // Example: with scope S = [a, b] on top and the cursor at b, no sibling is found, so S
            // is popped, the cursor becomes S, and the recursion looks for S's sibling in the
            // parent frame. This repeats up the stack until a sibling is found, or until the root
            // is popped and NextAction stays null.
            this.NextAction = _RetrieveNextSibling(this.NextAction);
            if (this.NextAction == null)
            {
                if (_CallStacks.Count == 0)
                {
                    // this is the last action. 
                    _OnTestCaseDone();
                }
                else
                {
                    // back to parent callstack, find next action.
                    this.NextAction = _Pop();
                    _OnCurrentFinished();
                }
            }
        }

        /// <summary>
        /// Searches only the top frame. Any exception, such as an empty stack or an empty Actions
        /// list when last is null, gives null instead of propagating. If last is not in the list,
        /// IndexOf returns -1, so the first child is returned.
        /// </summary>
        private UserActionBase _RetrieveNextSibling(UserActionBase last)
        {
            UserActionBase next = null;
            try
            {
                Callstack callstack = _CallStacks.Peek();
                if (last == null)
                {
                    next = callstack.Action.Actions[0];
                }
                else
                {
                    int index = callstack.Action.Actions.IndexOf(last) + 1;
                    if (index < callstack.Action.Actions.Count)
                    {
                        next = callstack.Action.Actions[index];
                    }
                    else
                    {
                        next = null;
                    }
                }
            }
            catch
            {
                next = null;
            }

            return next;
        }

        /// <summary>
        /// The scope passed in has not been pushed yet, so callstacks[0] is the current top;
        /// Stack.ToList lists the top first. With no direct sibling, each outer frame is searched
        /// for the sibling of the scope one level inside it. The first sibling found is returned,
        /// or null if the scope is the last child all the way up to the root.
        /// </summary>
        private UserActionBase _RetrieveRealNextSibling(UserActionBase last)
        {
            UserActionBase next = _RetrieveNextSibling(last);
            if (next == null)
            {
                List<Callstack> callstacks = _CallStacks.ToList();
                ScopedAction lastScope = callstacks[0].Action;
                for (int i = 1; i < callstacks.Count; ++i)
                {
                    Callstack cs = callstacks[i];
                    int index = cs.Action.Actions.IndexOf(lastScope) + 1;
                    if (index < cs.Action.Actions.Count)
                    {
                        return cs.Action.Actions[index];
                    }

                    lastScope = cs.Action;
                }

            }

            return next;
        }
        #endregion private

        #region
        /// <summary>
        /// A stack frame; Player is null for frames pushed through the public Push.
        /// </summary>
        private class Callstack 
        {
            public Callstack(ScopedAction action, ScopedActionPlayer player)
            {
                this.Action = action;
                this.Player = player;
            }

            public ScopedAction Action { get; private set; }
            public ScopedActionPlayer Player { get; private set; }
        }
#endregion

    }


}
