using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Threading;
using Autodesk.Inventor.UiaModel;
using Autodesk.Inventor.Prompter;
using UIAutomationClient;
using Autodesk.UiaSupport;

namespace Autodesk.Inventor.UiaPlayer
{
    internal static class ManagedActionPlayer
    {
        static d_ExceptionHandler _HandleException ;
        static Dispatcher _InvDispatcher;

        public static void Initialize(d_ExceptionHandler handler, Dispatcher invDispatcher)
        {
            _HandleException = handler;
            _InvDispatcher = invDispatcher;
        }

        /// <summary>
        /// Indicates if current replay has an action player failed with an exception.
        /// </summary>
        public static bool Failed
        {
            get; private set;
        } //end of field

        public static IUserActionPlayer Player
        {
            get; private set;
        } //end of field

        public static void ExecuteOnInventorThread(Action action)
        {
            _ExecuteOnInvThread(action);
        }

        public static TResult ExecuteOnInventorThread<TResult>(Func<TResult> callback)
        {
            return _ExecuteOnInvThread(callback);
        }

        /// <summary>
        /// Failed is reset here and is set only by this replay, so callers read it right after Play
        /// returns. Utility actions skip the lookup, counters and idle wait below.
        /// </summary>
        public static void Play(UserActionBase action)
        {
            //Reset to no failure.
            ManagedActionPlayer.Failed = false;

            if (action.UISource == AutomationObjectSource.Utility)
            {
                ManagedActionPlayer.Failed = !UtilityActionPlayer.Play(action as ActionUtility);
                return;
            }

            ManagedActionPlayer.Player = UserActionPlayerManager.Instance.GetPlayer(action.UISource);
            if (ManagedActionPlayer.Player == null)
            {
                // A missing player is only logged. The null player is still passed on, so the null
                // dereference that follows is caught and counted as a failure.
                CaseResult.Append(new ErrorResult(action, $"Can't find player for: {action.UISource}"));
            } //end of if block

            //Use the RunOnThread property to decide whether let Inventor UI thread to execute it or this thread.
            _ReplayAction(Player, action);

            if (ManagedActionPlayer.Failed)
            {
                SummaryResult.Instance.FailedActionCount++;
            }
            else
            {
                SummaryResult.Instance.CompletedActionCount++;
            } //edn of if block

            // A short pause and then an idle wait let the UI settle before the next action begins.
            Thread.Sleep(100);

            _WaitInventorForReady();
        }

        /// <summary>
        /// Replays one action in two phases: wait until the player reports it can play, then play
        /// it. A failure in either phase sets Failed and goes to the exception handler instead of
        /// escaping. A Skip status ends the replay without playing and without marking a failure.
        /// </summary>
        static void _ReplayAction(IUserActionPlayer player, UserActionBase action)
        {
            UserActionContext ctx = new UserActionContext();

            try
            {
                // Waits up to 5 seconds for the Rvec sync event. The result of WaitOne is ignored,
                // so a timeout does not stop the replay.
                _WaitForRvecValueChange();
                _WaitInventorForReady();
                //Wait Inventor to be ready
                _WaitPlayerTillReady(player, action, ctx); //Switch between the main thread and the Inventor UI thread when needed
            }
            catch (Exception ex)
            {
                // The context is cleared on every exit path so the player context is not carried
                // over to the next action.
                ctx.ActionPlayerContext = null;
                Failed = true;
                _HandleException(ex, action);
                return;
            } //end of try block

            if (ctx.Status == ActionStatus.Skip)
            {
                ctx.ActionPlayerContext = null;
                ctx = null;
                return;
            } //end of if block

            try
            {
                _PlayAction(player, action, ctx); //Switch between the main thread and the Inventor UI thread when needed
            }
            catch (Exception ex)
            {
                ctx.ActionPlayerContext = null;
                Failed = true;
                _HandleException(ex, action);
            } //end of try block
            finally
            {
                ctx.ActionPlayerContext = null;
                ctx = null;
            } //end of try-finally block
        } //end of method

        /// <summary>
        /// Polls CanPlay about every 100 ms until it returns true or the context's WaitedTime
        /// reaches 5000 ms. The time spent waiting for prompter dialogs also counts, since the tick
        /// count is only restarted when a new prompter appears.
        /// </summary>
        static void _WaitPlayerTillReady(IUserActionPlayer player, UserActionBase action, UserActionContext ctx)
        {
            bool canPlay = false;
            Exception lastException = null;
            for (; ; )
            {
                // Prompter waiting runs on every pass, so a dialog that pops up during polling is
                // noticed before CanPlay is tried again.
                _WaitForPrompterDialog(action, ctx);

                Thread.Sleep(100);

                if (player.RunOnThread == UiaThread.Inventor) //CanPlay() should access UIs
                {
                    // The lambda catches the exception itself so it is kept in lastException
                    // rather than thrown out of Dispatcher.Invoke. That keeps the retry loop
                    // going.
                    _ExecuteOnInvThread(() =>
                    {
                        try
                        {
                            canPlay = player.CanPlay(action, ctx);
                        }
                        catch (Exception ex)
                        {
                            lastException = ex;
                        } //end of try block
                    } //end of lambda
                        );
                }
                else if (player.RunOnThread == UiaThread.UIA)
                {
                    try
                    {
                        canPlay = player.CanPlay(action, ctx);
                    }
                    catch (Exception ex)
                    {
                        lastException = ex;
                    }
                }//end of if block

                // A true result breaks the loop at once, so the timeout check and the debugger
                // prompt below are skipped.
                if (canPlay) //If CanPlay is set to true explicitly in the implementation of CanPlay(), the time out and unhandled prompter detection will be skipped.
                {
                    break;
                } //end of if block

                //Special handling to make debugging easier:
                //if debugger is attached, ask whether to skip the action.
                if (UiaPlayer.IsDebuggerAttached())
                {
                    string msg = string.Empty;
                    if (ctx.Status == ActionStatus.Skip)
                    {
                        msg = "The action returns skip status.";
                    } //edn of if block
                    else if (ctx.WaitedTime < 5000)
                    {
                        // With a debugger attached and no Skip status, polling continues until 5
                        // seconds have passed before the prompt is shown.
                        continue; //keep waiting.
                    } //edn of if block
                    else
                    {
                        msg = "The action is time out.";
                    } //end of if-else

                    msg = msg + System.Environment.NewLine + System.Environment.NewLine;
                    msg = msg + Helpers.ToXmlString(action) + System.Environment.NewLine + System.Environment.NewLine;
                    msg = msg + "Click Yes to skip the action, or click No to retry, or click Cancel to stop play." + System.Environment.NewLine;
                    System.Windows.MessageBoxResult result = System.Windows.MessageBoxResult.Yes;

                    //cannot call system.windows.messagebox directly since system windows message box is ThreadAffinityObject and thus only the main thread can call it.
                    //Should Call thread affinityObject's thread only. For all other threads,  call it in a control's event handler using InvokeRequired Idiom.
                    //This is a limitation of .net dialog library functions and windows functions.
                    _ExecuteOnInvThread(() =>
                    {
                        result = System.Windows.MessageBox.Show(msg, "Skip Action", System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question);
                    } //end of lambda
                        );

                    // Yes breaks the loop with canPlay still false. The check after the loop then
                    // throws a timeout unless the status is Skip, so the action counts as failed
                    // rather than being skipped quietly.
                    if (result == System.Windows.MessageBoxResult.Yes)
                    {
                        break;
                    } //end of if blcok

                    // Any result other than Yes or No, such as Cancel, stops the replay by
                    // throwing. No loops back and retries.
                    if (result != System.Windows.MessageBoxResult.No)
                    {
                        Failed = true;
                        throw new Exception("Action canceled");
                    } //end of if block
                }
                else if (ctx.WaitedTime >= 5000)
                {
                    break;
                } //end of if-else block
            } //end of for loop

            //Still can not play the action after 5 seconds of wait?
            if (canPlay == false && ctx.Status != ActionStatus.Skip)
            {
                Failed = true;
                throw lastException ?? new Exception("Action Wait Timeout");
            } //end of if block
        } //end of method

        /// <summary>
        /// Invoking an empty delegate at ApplicationIdle priority blocks until the Inventor
        /// dispatcher has worked through all higher-priority work. Calling it from the Inventor
        /// thread itself would run the delegate inline and not wait.
        /// </summary>
        static void _WaitInventorForReady()
        {
            //DispatcherPriority has 10 priority levels
            //https://docs.microsoft.com/en-us/dotnet/api/system.windows.threading.dispatcherpriority?view=net-7.0#fields

            //DispatcherPriority.ApplicationIdle
            //Operations are processed when the application is idle.
            _InvDispatcher.Invoke(() => { }, DispatcherPriority.ApplicationIdle);
        } //end of method

        static void _WaitForRvecValueChange()
        {
            UIASupport.RvecChangeSyncEvent.WaitOne(5000);
        } //end of method

        /// <summary>
        /// Blocks while a prompter dialog is open. If the same dialog stays open for 5 seconds this
        /// throws, except for validation actions, which just return.
        /// </summary>
        static void _WaitForPrompterDialog(UserActionBase action, UserActionContext ctx)
        {
            //Actions played on the prompter dialogs themselves do not wait for them.
            if (action.UISource == AutomationObjectSource.Prompter || action.UISource == AutomationObjectSource.AdUIWindows)
            {
                return;
            } //edn of if block

            UserActionGroup actionGroup = action as UserActionGroup;
            // A group whose items target the prompter is also allowed to play while a prompter is
            // open.
            if (actionGroup != null && actionGroup.ItemUISource == AutomationObjectSource.Prompter)
            {
                return;
            } //end of if block

            PromptDialog lastPrompter = null;
            for (; ; )
            {
                PromptDialog prompter = PrompterActionPlayer.FindPrompter();
                if (prompter == null)
                {
                    if (lastPrompter == null)
                    {
                        break;
                    } //end of if block

                    // After a dialog closes, the code waits for idle and checks once more, because
                    // closing one prompter can open another.
                    _WaitInventorForReady();
                    lastPrompter = null; //Check again whether another dialog is popped.
                    continue;
                } //end of if block

                // Dialogs are compared by reference, so a new prompter restarts the 5-second
                // window while the same one keeps using it up.
                if (prompter != lastPrompter)
                {
                    ctx.RestartTickCount(); //Restart waiting when another dialog is popped again.
                    lastPrompter = prompter;
                }

                Thread.Sleep(100);

                if (ctx.WaitedTime >= 5000)
                {
                    if (action is ActionValidation)
                    {
                        return;
                    }
                    else
                    {
                        //Make the player exit after a timeout.
                        throw new Exception("Unhandled prompter dialog detected.");
                    } //end of if-else
                } //end of if block
            } //end of for loop
        } //end of method

        /// <summary>
        /// Runs on the thread the player asks for. If RunOnThread is neither Inventor nor UIA,
        /// nothing is played and no failure is recorded.
        /// </summary>
        static void _PlayAction(IUserActionPlayer player, UserActionBase action, UserActionContext ctx)
        {
            if (player.RunOnThread == UiaThread.Inventor)
            {
                _ExecuteOnInvThread(() =>
                {
                    try
                    {
                        _ReplayCore(player,action,ctx);
                    }
                    catch (Exception ex)
                    {
                        Failed = true;
                        _HandleException(ex, action);
                    } //end of try block
                });
            }
            else if (player.RunOnThread == UiaThread.UIA)
            {
                try
                {
                    _ReplayCore(player, action, ctx);
                }
                catch (Exception ex)
                {
                    Failed = true;
                    _HandleException(ex, action);
                } //edn of try-catch block
            } //end of if block
        } //end of method

        /// <summary>
        /// The order of the type checks matters if an action derives from more than one listed
        /// type, because the first match wins.
        /// </summary>
        private static void _ReplayCore(IUserActionPlayer player, UserActionBase action, UserActionContext ctx)
        {
            if (action is UserActionInvoke)
            {
                player.Play(action as UserActionInvoke, ctx);
            }
            else if (action is UserActionSelection)
            {
                player.Play(action as UserActionSelection, ctx);
            }
            else if (action is UserActionToggle)
            {
                player.Play(action as UserActionToggle, ctx);
            }
            else if (action is UserActionValue)
            {
                player.Play(action as UserActionValue, ctx);
            }
            else if (action is UserActionManipulation)
            {
                player.Play(action as UserActionManipulation, ctx);
            }
            else if (action is ActionValidation)
            {
                player.Play(action as ActionValidation, ctx);
            }
            else if (action is ScopedAction)
            {
                player.Play(action as ScopedAction, ctx);
            }
            else if (action is KeyboardAction)
            {
                player.Play(action as KeyboardAction, ctx);
            }
            else if (action is LegacyAction)
            {
                player.Play(action as LegacyAction, ctx);
            }
            else if (action is MouseActionEx)
            {
                player.Play(action as MouseActionEx, ctx);
            }
            else
            {
                Failed = true;
                throw new NotSupportedException($"The action type is not supported yet: {action.GetType().ToString()}");
            }            
        }

        static void _ExecuteOnInvThread(Action action)
        {
            _InvDispatcher.InvokeAndWait(action);
        }

        static TResult _ExecuteOnInvThread<TResult>(Func<TResult> callback)
        {
            TResult result = default(TResult);
            _InvDispatcher.InvokeAndWait(() => result = callback());
            return result;
        }
    } //end of class
} //end of namespace
