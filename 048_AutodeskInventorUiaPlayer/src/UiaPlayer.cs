using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;

using Autodesk.UIModel;
using Autodesk.Inventor.UiaModel;
using Autodesk.Inventor.UiaModel.Custom;
using Autodesk.UiaSupport;
using Autodesk.Inventor.IPC;
using Autodesk.Inventor.UiaIDE;
using Autodesk.Inventor.UiaIDE.SCRIPT;
using Autodesk.Inventor.UiaRecorder;

namespace Autodesk.Inventor.UiaPlayer
{
	/// <summary>
	/// Coordinates one replay at a time. Play runs the script on a background thread, and the
	/// command methods (Run, StepInto, Abort, Restart) hand one instruction at a time to that
	/// thread through _WaitInstruction.
	/// </summary>
	static class UiaPlayer
	{
		private enum InstructionEnum
		{
			Run,
			StepInto,
			Restart,
			Abort
		};

		private static Thread _Thread = null;
		private static DispatcherFrame _FrameWaitForThread = null;
		
		private static ACMachine _ACMachine = null;
		private static System.Windows.Threading.Dispatcher _InventorDispatcher = null;
		/// <summary>
		/// AutoReset means each Set releases exactly one WaitOne. One command therefore moves the
		/// player one loop iteration, and a Set issued while no thread waits is kept until the next
		/// wait.
		/// </summary>
		static private EventWaitHandle _WaitInstruction = new EventWaitHandle(false, EventResetMode.AutoReset);
		static private InstructionEnum _NextInstruction = InstructionEnum.Run;
		static readonly object _SyncLock = new object();
		static bool _NotifiedPlayEnd = false;

		public static string SoftWareReleaseYear = null;
		public static System.Windows.Threading.Dispatcher InventorDispatcher
		{
			get
			{
				return _InventorDispatcher;
			}
		}


		public static VersionResult InventorVersion
		{
			get
			{
				return CaseResult.Current.VersionResult;
			}
		}

		/// <summary>
		/// If the player has stopped at a breakpoint, this value is true; Otherwise, false.
		/// </summary>
		public static bool IsWaitingInstructions { get; private set; }

		public static void Play(string fileName, bool withDebugger, bool withinAPI)
		{
			// Captured from the calling thread, so Play must be called on the application's UI
			// thread. Every later Invoke to the application goes through this dispatcher.
			_InventorDispatcher = System.Windows.Threading.Dispatcher.FromThread(Thread.CurrentThread);

			// Drops any instruction signalled before this session, so a stale Run or Abort cannot
			// release the new thread.
			_WaitInstruction.Reset();
			
			// NOTE: if the script file is played within API, then the player needs to be done before exiting the API
			// wait for the thread to be finished.
			if (withinAPI)
			{
				CaseResult.Current.IsEnabled = false; // disable report output
			}

			if (withDebugger)
			{
				// the debugger is an external application
				UiaIDE.ModuleInterface.DebuggerEvent = new DebuggerEvent();
				_Debugger = UiaIDE.ModuleInterface.Debugger;
				_Debugger.Initialize();
				
				// Load a UIA xml file and source code into IDE
				_Debugger.LoadFile(fileName);
			}
			else
			{
				UiaIDE.ModuleInterface.DebuggerEvent = null;
				_Debugger = null;
			}

			// Sent before the thread starts, so the host learns of the start before any action is
			// replayed.
			_NotifyPlayStart();

			// start playing
			_StartPlay(fileName);

			// With a debugger attached, the thread waits at its first WaitOne until the IDE sends
			// a command.
			if (!withDebugger)
			{
				// with the debugger attached, the player will wait for the command issued from the IDE
				// otherwise, the player simply starts running
				Run();
			}

			if (withinAPI)
			{
				// A nested dispatcher frame keeps the UI thread pumping messages while it blocks
				// until the replay thread ends. The replay thread marshals work onto this thread,
				// so a plain Join here could deadlock.
				_FrameWaitForThread = new DispatcherFrame();
				_InventorDispatcher.InvokeAsync(CheckThreadAlive, DispatcherPriority.ApplicationIdle);
				Dispatcher.PushFrame(_FrameWaitForThread);
				_FrameWaitForThread = null;
				// Output is turned back on only after the thread has finished. A run inside the
				// API therefore never saves a report.
				CaseResult.Current.IsEnabled = true;
			}
		}

		/// <summary>
		/// Polls at ApplicationIdle priority and re-queues itself until the replay thread is gone,
		/// then ends the frame pushed in Play.
		/// </summary>
		private static void CheckThreadAlive()
		{
			if ((_Thread?.IsAlive) ?? false)
				_InventorDispatcher.InvokeAsync(CheckThreadAlive, DispatcherPriority.ApplicationIdle);
			else if (_FrameWaitForThread is not null)
				_FrameWaitForThread.Continue = false;
		}

		/// <summary>
		/// Each command clears the stored failure first, so a stop caused by a failed action does
		/// not repeat on the next check. Exceptions from PlayContext are ignored, because it may
		/// not be initialized yet.
		/// </summary>
		public static void Run()
		{
			// if player has stopped because of a failed action, clear the tracking of the failed action
			try
			{
				if (PlayContext.Instance != null && PlayContext.Instance.FailedAction != null)
					PlayContext.Instance.FailedAction = null;
			}
			catch { }

			_NextInstruction = InstructionEnum.Run;
			_WaitInstruction.Set();
		}

		public static void StepInto()
		{
			// if player has stopped because of a failed action, clear the tracking of the failed action
			try
			{
				if (PlayContext.Instance != null && PlayContext.Instance.FailedAction != null)
					PlayContext.Instance.FailedAction = null;
			}
			catch { }

			_NextInstruction = InstructionEnum.StepInto;
			_WaitInstruction.Set();
		}

		public static void Abort()
		{
			// if player has stopped because of a failed action, clear the tracking of the failed action
			try
			{
				if (PlayContext.Instance != null && PlayContext.Instance.FailedAction != null)
					PlayContext.Instance.FailedAction = null;
			}
			catch { }

			_NextInstruction = InstructionEnum.Abort;
			_WaitInstruction.Set();
		}

		public static void Terminate()
		{
			_ShutdownThread();
			_NotifyPlayEnd();
		}

		/// <summary>
		/// Joins the old thread before resetting the handle, so the Abort signal that
		/// _ShutdownThread sends cannot leak into the new session.
		/// </summary>
		public static void Restart()
		{
			// restart the player
			_ShutdownThread();
			_WaitInstruction.Reset();
			_NextInstruction = InstructionEnum.Run;
			_RestartPlay();
		}

		/// <summary>
		/// Change the current Instruction Pointer to the action specified because
		/// the orginal IP is not hit yet
		/// </summary>
		/// <param name="action">The action to be played next</param>
		/// <returns>
		/// True if the moving operation is successful; Otherwise, false.
		/// </returns>
		public static bool MoveIPTo(UserActionBase action)
		{
			// The IP can move only while the replay thread is parked in WaitOne, so the state
			// machine is never changed mid-step.
			if (!IsWaitingInstructions)
				return false;

			try
			{
				_ACMachine.SetNextAction(action);
				return true;
			}
			catch { return false;} // the exception could be thrown from failure of casting object 'action' to UserActionBase
		}

		/// <summary>
		/// Abort releases the waiting thread, which then leaves its loop, and Join waits for it. If
		/// the thread is busy inside a long Run, Join blocks until that Run returns.
		/// </summary>
		static void _ShutdownThread()
		{
			Abort();

			if (_Thread != null)
			{
				if (_Thread.IsAlive)
					_Thread.Join();

				_Thread = null;
			}
		}

		static void _StartPlayCore(Action playContextInitialize)
		{
			// Asks any previous thread to stop. It is not joined here; the fixed one-second sleep
			// is the only wait before the handle is reset.
			Abort();

			if (_Thread != null)
				Thread.Sleep(1000); // wait while the player thread quit

			_NextInstruction = InstructionEnum.Run;
			_WaitInstruction.Reset();

			// start a new thread to play
			// the player thread is not GUI thread
			// because it's primarily used as a special message listener
			_Thread = new Thread(() =>
			{
				try
				{
					// clear any MRU from previous session
					_ClearMRUsAndResetCursorPos();

					// load script xml file and build instructions into PlayContext
					// PlayContext includes all the resources required for play
					ManagedActionPlayer.Initialize(_HandleException, _InventorDispatcher);
					UiaContext.Initialize();
					UiaRegistrar.Init();
					CaseResult.Reset();

					// The caller's delegate either loads a new file or rewinds the current case.
					// Either way it must run after CaseResult.Reset, so its results go into the
					// fresh report.
					playContextInitialize();

					UiaTerm.Instance.GetInventorVersions();
					UiaTerm.Instance.GetSoftWareReleaseYear();

					UiaCase tc = PlayContext.Instance.TheCase;
					// With no case, _ACMachine is not replaced. The loop below would then use the
					// previous machine, or null on the first run.
					if (tc != null)
					{
						_ACMachine = new ACMachine();
						_ACMachine.Push(tc);
					}

					// start executing instrcutions after debugger signals to run/stepinto
					// this method will sychronously return when an error occurred or finished all the instructions
					_ResponseToInstructions();

					UiaContext.Uninitialize();
					
					// append frame window layout result to the result after all actions are done 
					if (!FrameWndLayoutResult.IsEmpty)
						CaseResult.Append(FrameWndLayoutResult.Instance);
						
					// output result only if the result output is enabled
					if (CaseResult.Current.IsEnabled)
						Helpers.Save(CaseResult.Current);
				}
				catch (Exception ex)
				{
					_HandleException(ex);
				}
				finally
				{
					// With a debugger attached, the end is reported only when the IDE calls
					// Terminate, because the session stays open after done or fail.
					if (_Debugger == null)
						_NotifyPlayEnd();

					// clear any MRU from this session
					_ClearMRUsAndResetCursorPos();
				}
			});

			// MTA, not STA: the thread pumps no window messages, and UI work is sent to the
			// application dispatcher instead.
			_Thread.SetApartmentState(ApartmentState.MTA);
			_Thread.Name = "Replayer thread";
			_Thread.Start();
		}

		static void _StartPlay(string fileName)
		{
			_StartPlayCore(() =>
				{
					PlayContext.Uninitialize();
					PlayContext.Initialize(fileName);

					// initialize xml file -> control mapping
					// let _debugger know what line the progress is in, so it could wait for "run to line <line_id>"
					if (_Debugger != null)
					{
						UiaCase tc = PlayContext.Instance.TheCase;
						if (tc != null)
						{
							// Line info is kept so each action can be mapped to its source line in
							// the XML file.
							XElement el = XDocument.Load(fileName, LoadOptions.SetLineInfo).Root;
							SortedDictionary<int, object> lineInfo = new SortedDictionary<int, object>();
							_BuildLineInfo(el, tc, lineInfo);
							_Debugger.ConnectSource(lineInfo);
						}
					}
				});
		}

		/// <summary>
		/// Setup the mapping from stop point(line of code) to element/attribute
		/// </summary>
		static void _BuildLineInfo(XElement element, ScopedAction scopedAction, SortedDictionary<int, object> lineInfo)
		{
			// Children are paired with actions by position. If the counts differ, this scope and
			// all scopes below it get no line entries, because the pairing would be wrong.
			UserActions actions = scopedAction.Actions;
			IEnumerable<XElement> children = element.Elements();
			if (children.Count() != actions.Count())
				return;

			int i = 0;
			foreach (XElement el in children)
			{
				UserActionBase action = actions[i];
				IXmlLineInfo lineInfo2 = el;
				if (lineInfo2.HasLineInfo())
				{
					// NOTE: only the element line is added to lineInfo, the attribute line is excluded
					int lineNumber = lineInfo2.LineNumber;
					// Add throws on a duplicate line number, for example two elements on one line.
					// The exception reaches _HandleException through the thread's catch block.
					lineInfo.Add(lineNumber, action);
				}

				ScopedAction subscopedAction = action as ScopedAction;
				if (subscopedAction != null)
					_BuildLineInfo(el, subscopedAction, lineInfo);

				i++;
			}
		}

		static void _RestartPlay()
		{
			_StartPlayCore(() =>
				{
					// restart from first instruction
					PlayContext.RestartCur();
				});
		}

		/// <summary>
		/// This method synchornously returns when an error occurs or all steps are done
		/// </summary>
		static void _ResponseToInstructions()
		{
			bool done = false;
			
			while (!done)
			{
				// notify debugger to highlight the current instruction
				// NOTE: this code must appear before the test of done
				if (_ACMachine.NextAction != null)
					_AccessDebugger(debug => debug.SetIP(_ACMachine.NextAction));

				// wait debugger to send next action
				// wait until debugger signals stepinto/run/restart/abort
				IsWaitingInstructions = true;
				_WaitInstruction.WaitOne();
				IsWaitingInstructions = false;
				switch (_NextInstruction)
				{
					case InstructionEnum.Run: _ACMachine.Run(); break;
					case InstructionEnum.StepInto: _ACMachine.StepForward(); break;
					case InstructionEnum.Restart: _ACMachine = new ACMachine(); _ACMachine.Push(PlayContext.Instance.TheCase);  break;
					case InstructionEnum.Abort: done = true; break;
				}

				if (!done)
				{
					// the done or failed flags need to set after commands(like run) from debugger are executed
					if (_ACMachine.IsTestDone())
					{
						if (_Debugger == null)
							done = true;

						_AccessDebugger(debug => debug.OnDone());
					}
					else if (_ACMachine.IsFailed())
					{
						if (_Debugger == null)
							done = true;

						_AccessDebugger(debug => debug.OnError(PlayContext.Instance.FailedAction));
					}
				}
			}
		}

		private static IIDEInterface _Debugger = null;

		/// <summary>
		/// Access the debugger if debugger is attached
		/// </summary>
		/// <param name="action">The action to access a debugger</param>
		private static void _AccessDebugger(System.Action<IIDEInterface> action)
		{
			if (_Debugger != null)
				action(_Debugger);
		}

		private class DebuggerEvent : IIDEEventInterface
		{
			#region IDEEventInterface Members

			public bool CanActivateApplicationWindow
			{
				get { return true; }
			}

			// move the current Instruction Pointer to the action which user has double clicked
			public object MoveIPTo(object source)
			{
				return PlayContext.Instance.MoveIPTo(source);
			}

			public void Run()
			{
				UiaPlayer.Run();
			}

			public void StepInto()
			{
				UiaPlayer.StepInto();
			}

			public void Restart()
			{
				UiaPlayer.Restart();
			}

			public void Terminate()
			{
				UiaPlayer.Terminate();
			}

			#endregion
		}

		private static void _NotifyPlayStart()
		{
			_InventorDispatcher.InvokeAndWait(new Action(() =>
			{
				UiaTerm.Instance.PlayTranscriptFileStarted();
			}));

			// must come after NotifyPlayStart to turn UIA on and provide support for registered
			// start and stop events of the transcript
			UIASupport.IsUIAReplayingEnabled = true;

			_NotifiedPlayEnd = false;
		}

		private static void _NotifyPlayEnd()
		{
			// ensure at least notify once and only once while terminating
			lock (_SyncLock)
			{
				if (_NotifiedPlayEnd == false)
				{
					_InventorDispatcher.InvokeAndWait(new Action(() =>
					{
						UiaTerm.Instance.PlayTranscriptFileEnded();
					}));
					UIASupport.IsUIAReplayingEnabled = false;
					_NotifiedPlayEnd = true;
				}
			}

		}

		private static void _ClearMRUsAndResetCursorPos()
		{
			// ClearMRUs do reset index of MRU array in AutomationObjectIDProvider
			// It helps mananging memory, because the index will keep growing in a single player session
			UiaTerm.Instance.ClearMRUs();

			// reset position to invalid so that next time the player has to move the mouse("Mouse not over source control" by default)
			// Value is int.minValue which is not a value on any monitor
			WIN32API.SetCursorPosition(new WIN32API.POINT() { X = int.MinValue, Y = int.MinValue });
		}

		/// <summary>
		/// Walks forward in document order from the next action and returns the first
		/// SendMsg-sourced action. It returns null if none remains or the next action is not a leaf
		/// in the flattened list.
		/// </summary>
		public static UserActionBase GetNextProgressAction()
		{
			// flatten hierarchy in the script file
			List<UserActionBase> allActions = new List<UserActionBase>();
			foreach (UserActionBase action in PlayContext.Instance.TheCase.Actions)
				_FlattenActions(action, allActions);

			// less to next action in the flattened action list
			UserActionBase nextAction = _ACMachine.NextAction;
			while (nextAction != null && nextAction.UISource != AutomationObjectSource.SendMsg)
			{
				int act_ind = allActions.IndexOf(nextAction);
				if (act_ind >= 0 && act_ind < allActions.Count - 1)
					nextAction = allActions[act_ind + 1];
				else
					nextAction = null;
			}

			// (if not exist) or (if next action is not "send a progress action"
			return nextAction;
		}

		/// <summary>
		/// Only leaves are collected. Scoped actions contribute their children, not themselves, so
		/// a NextAction that is a scope is never found.
		/// </summary>
		static private void _FlattenActions(UserActionBase action, List<UserActionBase> allActions)
		{
			ScopedAction scoped = action as ScopedAction;
			if (scoped != null)
			{
				foreach (UserActionBase subaction in scoped.Actions)
					_FlattenActions(subaction, allActions);
			}
			else
			{
				allActions.Add(action);	
			}
		}

		/// <summary>
		/// The invoke is synchronous: it returns only after the UI thread has processed all queued
		/// work above the given priority.
		/// </summary>
		public static void DispatcherInvokeEmptyMethod(DispatcherPriority priority = DispatcherPriority.Background)
		{
			InventorDispatcher.Invoke(() =>
			{ /* An empty action for wake up Windows dispatcher from a different thread */ }, priority);
		}


		public static bool IsDebuggerAttached()
		{
			return _Debugger != null;
		}

		private static string _FormatException(Exception ex)
		{
			string s = string.Format("Message:\n{0}\n\nCall Stack:\n{1}", ex.Message, ex.StackTrace);

			// inner
			Exception sub_ex = ex.InnerException;
			while (sub_ex != null)
			{
				string s2 = string.Format("\n------------------------------ Inner Exception ----------------------\nMessage:\n{0}\nCall Stack:{1}", sub_ex.Message, sub_ex.StackTrace);
				s += s2;

				sub_ex = sub_ex.InnerException;
			}

			return s;
		}

		private static void _File(string str)
		{
			CaseResult.Append(new ErrorResult(str));

			if (IsDebuggerAttached())
			{
				InventorDispatcher.InvokeAndWait(new Action(() =>
				{
					System.Windows.MessageBox.Show(str, "Replay Failed", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
				}));
			}
		}


		/// <summary>
		/// Adds the error to the report, and with a debugger also shows a modal box on the UI
		/// thread. The calling thread blocks until the box is closed.
		/// </summary>
		private static void _HandleException(Exception ex)
		{
			_File(_FormatException(ex));
		}

		private static void _HandleException(Exception ex, UserActionBase action)
		{
			_File(String.Format("Failed to play the step: {0}\nAutomationId={1}\nName={2}\n------------------------------\n",
				action.GetType().ToString(), action.AutomationId, action.Name) + _FormatException(ex));
		}

	}


	/// <summary>
	/// Message endpoint between the player and the application. Methods marked with the attribute
	/// handle incoming messages; the public methods send requests and read the typed replies.
	/// </summary>
	class UiaTerm : CommTermEx
	{
		public static UiaTerm Instance
		{
			get;
			internal set;
		}

		public UiaTerm(IMessageChannel outputMessageChannel) : base(outputMessageChannel)
		{
			Register();
		}

		[MessageHandlerExAttribute()]
		void PlayUIAFile(string fileName, bool withinAPI)
		{
			InvUiaIDProvider.Reset();
			UiaPlayer.Play(fileName, false, withinAPI); // play without the debugger
		}

		[MessageHandlerExAttribute()]
		void DebugUIAFile(string fileName)
		{
			InvUiaIDProvider.Reset();
			UiaPlayer.Play(fileName, true, false); // play in the debugger
		}

		[MessageHandlerExAttribute()]
		void DebugTranscriptFile(string fileName)
		{
			ScriptEngine.Instance.Initialize(fileName);
		}

		[MessageHandlerExAttribute()]
		void ReadNextTranscriptLine(BinaryWriter outputs)
		{
			var result = ScriptEngine.Instance.GetNextScript();
			var type = result.Item1;
			var script = result.Item2;
			var line = result.Item3;
			
			// EndOfFile and EndOfHeader send only the type code. Other lines send the line value
			// followed by the script, and the reader must follow the same layout.
			if (type == ECodeLineType.EndOfFile || type == ECodeLineType.EndOfHeader)
				outputs.Write((int)type);
			else
			{
				outputs.Write(line);
				outputs._WriteString(script);
			}
		}

		[MessageHandlerExAttribute()]
		void TranscriptEngineAbort()
		{
			ScriptEngine.Instance.OnScriptEngineAbortOnLast();
		}

		void _StartRecorder()
		{
			UIARecorder.StartFromInventor();
		}

		[MessageHandlerExAttribute()]
		void StartRecorder(BinaryWriter output)
		{
			bool success = false;
			try
			{
				_StartRecorder();
				success = true;
			}
			catch { }
			finally
			{
				// Always answers, even when starting throws, so the requesting side never waits
				// for a reply.
				output.Write(success);
			}
		}

		[MessageHandlerExAttribute()]
		void OnStartRecording()
		{
			UIASupport.IsUIARecordingEnabled = true;
			InvUiaIDProvider.Reset();
			UIASupport.RaiseSyncRecordingEvent += RaiseSyncRecordingEvent;
		}

		[MessageHandlerExAttribute()]
		void OnStopRecording(BinaryWriter replies)
		{
			UIASupport.IsUIARecordingEnabled = false;
			InvUiaIDProvider.Reset();

			UIASupport.RaiseSyncRecordingEvent -= RaiseSyncRecordingEvent;
		}

		[MessageHandlerExAttribute()]
		void IsKeyDownFlagOn(int key, BinaryWriter replies)
		{
			bool b = UIAKeyDown.IsFlagOn((VirtualKeyShort)key);
			replies.Write(b);
		}

		[MessageHandlerExAttribute()]
		void ConfirmSyncRecordingEvent()
		{
			UIASupport.RaiseSyncRecordingEventResetEvent.Set();
		}

		[MessageHandlerExAttribute()]
		void NotifyRvecValueChanged()
		{
			UIASupport.RvecChangeSyncEvent.Set();
			return;
		}

		[MessageHandlerExAttribute()]
		void GetProgressAction(BinaryWriter output)
		{
			string value = "";
			UserActionBase action = UiaPlayer.GetNextProgressAction();
			// Any type other than UserActionValue leaves the value empty.
			if (action is UserActionValue valueAction)
				value = valueAction.NewValue;

			output._WriteString(value);
		}

		[MessageHandlerExAttribute()]
		void InitAppHomeObjects()
		{
			UiaContext.InitializeAppHomeRecording();
		}

		public IntPtr GetActiveFrameHwnd()
		{
			BinaryReader reply = _SendMessage("GetActiveFrameHwnd");
			// Handles travel as 64-bit integers whatever the pointer size.
			long handle = reply.ReadInt64();
			return new IntPtr(handle);
		}

		public IntPtr GetActiveChildFrame()
		{
			BinaryReader reply = _SendMessage("GetActiveChildFrame");
			long handle = reply.ReadInt64();
			return new IntPtr(handle);
		}

		public IntPtr GetActiveSceneViewHwnd()
		{
			BinaryReader reply = _SendMessage("GetActiveSceneViewHwnd");
			long handle = reply.ReadInt64();
			return new IntPtr(handle);
		}

		public IntPtr GetDockPaneHwnd(string paneId)
		{
			BinaryReader write = _SendMessage("GetDockPaneHwnd", paneId);
			long handle = write.ReadInt64();
			return new IntPtr(handle);
		}

		public bool IsDockPaneTabActive(UInt64 handle, string paneId)
		{
			BinaryReader write = _SendMessage("IsDockPaneTabActive", handle, paneId);
			bool isActive = write.ReadBoolean();
			return isActive;
		}

		public IntPtr GetModelDockPaneHwnd()
		{
			BinaryReader write = _SendMessage("GetModelDockPaneHwnd");
			long handle = write.ReadInt64();
			return new IntPtr(handle);
		}

		public IntPtr GetDockPaneByNameHwnd(string paneName)
		{
			BinaryReader write = _SendMessage("GetDockPaneByNameHwnd", paneName);
			long handle = write.ReadInt64();
			return new IntPtr(handle);
		}

		public void GetInventorVersions()
		{
			BinaryReader o = _SendMessage("GetInventorVersions");
			// The reply is three strings in this order: version, build, shape manager version.
			UiaPlayer.InventorVersion.Inventor = o._ReadString() + " (Build " + o._ReadString() + ")";
			UiaPlayer.InventorVersion.ShapeManager = o._ReadString();
		}

		public void GetSoftWareReleaseYear()
		{
			BinaryReader replies = _SendMessage("GetCurrentReleaseYear");
			UiaPlayer.SoftWareReleaseYear = replies._ReadString();
		}

		public string DumpMarkingMenu(bool bComplete)
		{
			BinaryReader replies = _SendMessage("DumpMarkingMenu", bComplete);
			return replies._ReadString();
		}

		public string DumpHUD(ulong hHUD)
		{
			BinaryReader replies = _SendMessage("DumpHUD", hHUD);
			return replies._ReadString();
		}

		public int GetIconResourceId(int nIndex)
		{
			BinaryReader replies = _SendMessage("GetIconResourceId", nIndex);
			return (int)replies._Read(typeof(int));
		}

		public void PlayQtAction(ulong hDialog, string type, string name)
		{
			_SendMessage("PlayQtAction", hDialog, type, name);
		}

		public void PlayQtValueAction(ulong hDialog, string type, string name, string value)
		{
			_SendMessage("PlayQtValueAction", hDialog, type, name, value);
		}

		public void PlayFrameDragDropAction(string op_value)
		{
			_SendMessage("PlayFrameDragDropAction", op_value);
		}

		public void PlayPaneDragDropAction(string op_value)
		{
			_SendMessage("PlayPaneDragDropAction", op_value);
		}

		public void PlayProgressAction(string value)
		{
			_SendMessage("PlayProgressAction", value);
		}

		public void PlayTranscriptFileStarted()
		{
			_SendMessage("PlayTranscriptFileStarted");
		}

		public void PlayTranscriptFileEnded()
		{
			_SendMessage("PlayTranscriptFileEnded");
		}

		public bool PlayInvoke(AutomationObjectSource uiSource, string automationId)
		{
			BinaryReader replies = _SendMessage("PlayInvoke", (int)uiSource, automationId);
			return replies.ReadBoolean();
		}

		public void PlayerRestarted()
		{
			_SendMessage("PlayerRestarted");
		}

		public void ClearMRUs()
		{
			_SendMessage("ClearMRUs");
		}

		public void RaiseSyncRecordingEvent()
		{
			_SendMessage("RaiseSyncRecordingEvent");
		}

		public string GetFrameWndLayout()
		{
			BinaryReader replies = _SendMessage("GetFrameWndLayout");
			return replies._ReadString();
		}

		public void SetSettings(Dictionary<string, int> settings)
		{
			_SendMessage("SetSettings", (output) =>
			{
				// Wire layout: a count, then key/value pairs. The reader relies on this count.
				output.Write(settings.Count);
				foreach (var setting in settings)
				{
					output._WriteString(setting.Key);
					output.Write(setting.Value);
				}
			});
		}

		public void StartPerformanceTimer(string timerName)
		{
			_SendMessage("StartPerformanceTimer", timerName);
		}

		public void StopPerformanceTimer(string timerName)
		{
			_SendMessage("StopPerformanceTimer", timerName);
		}

		public void StartCapacityMeasure(string timerName)
		{
			_SendMessage("StartCapacityMeasure", timerName);
		}

		public void StopCapacityMeasure(string timerName)
		{
			_SendMessage("StopCapacityMeasure", timerName);
		}

		public string DumpPerformanceMetricsResult()
		{
			BinaryReader replies = _SendMessage("DumpPerformanceMetricsResult");
			return replies._ReadString();
		}

	} // class UiaTerm : CommTermEx

	// Tell inventor how to create an instance of UiaTerm
	class UiaTermFactory : CommTermFactory
	{
		public UiaTermFactory() : base ("InvUia")
		{
			Register();
		}

		/// <summary>
		/// Only the first channel builds the terminal. Later calls reuse it and ignore the new
		/// output channel.
		/// </summary>
		public override IMessageChannel Create(IMessageChannel outputTransfer)
		{
			if (UiaTerm.Instance == null)
				UiaTerm.Instance = new UiaTerm(outputTransfer);

			return UiaTerm.Instance.InputMessageTransfer;
		}

	} // class UiaTermFactory : CommTermFactory
}
