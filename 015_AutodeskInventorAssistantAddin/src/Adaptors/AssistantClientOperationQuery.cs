/*
 * Turns host client operations into Assistant panel conversations and reports the answers back as
 * another client operation. OnClientOperation, attached by Subscribe, checks AA_PushQuery and
 * AA_RequestQuery requests, queues them and starts ProcessQueueAsync when no processor is running,
 * while AA_NewChat is handled at once. The processor takes one item at a time: QueryAssistantAsync
 * registers a PendingQuery, opens a new chat and waits for SignalAssistantReady, sends the prompt,
 * then waits for CompleteFromAiOperation to match the panel's reply by prompt text. For
 * AA_RequestQuery the outcome is fired as AA_RequestQueryComplete. The queue, the pending map and
 * the ready wait are guarded by s_lock.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autodesk.ADPDesktopSDK;
using Inventor;
using Autodesk.Inventor.AssistantAddin.UI;
using Autodesk.Inventor.McpFramework;

namespace Autodesk.Inventor.AssistantAddin.Adaptors
{
	/// <summary>
	/// Handles the AA_PushQuery / AA_RequestQuery ClientOperations by forwarding userPrompt to the Autodesk Assistant panel.
	/// CEF JS calls aiOperationComplete when the response is ready; we then fire AA_RequestQueryComplete.
	/// </summary>
	internal static class AssistantClientOperationQuery
	{
		/// <summary>
		/// Counted from when the prompt is sent; the new-chat wait before it has its own 30-second
		/// bound, so one query can take up to about five and a half minutes.
		/// </summary>
		private static readonly TimeSpan DefaultQueryTimeout = TimeSpan.FromMinutes(5);
		private static readonly TimeSpan NewChatReadyTimeout = TimeSpan.FromSeconds(30);

		private const string PushQueryOperation = "AA_PushQuery";
		private const string RequestQueryOperation = "AA_RequestQuery";
		private const string RequestQueryCompleteOperation = "AA_RequestQueryComplete";
		private const string NewChatOperation = "AA_NewChat";
		private const string PromptContextKey = "Prompt";
		private const string SourceContextKey = "Source";
		private const string RequestIdContextKey = "RequestId";
		private const string ResponseContextKey = "Response";
		private const string ErrorContextKey = "Error";
		private const string AssistantQueryErrorResourceKey = "AssistantQueryErrorMessage";

		private static readonly object s_lock = new object();
		/// <summary>
		/// Work items waiting for the processor task; fireComplete is true only for
		/// AA_RequestQuery.
		/// </summary>
		private static readonly Queue<(string prompt, string requestId, string source, bool fireComplete)> s_queue = new Queue<(string, string, string, bool)>();
		/// <summary>
		/// Queries awaiting their answer, keyed by request id ignoring case; an entry lives until a
		/// matching reply or QueryAssistantAsync's finally removes it.
		/// </summary>
		private static readonly Dictionary<string, PendingQuery> s_pending = new Dictionary<string, PendingQuery>(StringComparer.OrdinalIgnoreCase);
		private static Application? s_inventorApplication;
		private static ClientOperationEvents? s_clientOperationEvents;
		private static DockPanel? s_dockPanel;
		private static Task? s_processorTask;
		/// <summary>
		/// At most one new-chat readiness wait can be registered at a time; a second registration
		/// throws.
		/// </summary>
		private static TaskCompletionSource<bool>? s_pendingChatReady;

		private sealed class PendingQuery
		{
			public string RequestId { get; set; } = "";
			public string UserPrompt { get; set; } = "";
			/// <summary>
			/// Continuations run asynchronously, so completing the source from the panel callback
			/// does not run the waiting processor code inline on that thread.
			/// </summary>
			public TaskCompletionSource<JsonValue> Completion { get; } = new TaskCompletionSource<JsonValue>(TaskCreationOptions.RunContinuationsAsynchronously);
		}

		/// <summary>
		/// Listens to the host's client operations, answered through the given panel.
		/// </summary>
		internal static void Subscribe(Application inventorApplication, DockPanel dockPanel)
		{
			// Detaching from any previous events object first keeps a repeated Subscribe from
			// attaching the handler twice.
			Unsubscribe();
			lock (s_lock)
			{
				s_inventorApplication = inventorApplication;
				s_dockPanel = dockPanel;
				s_clientOperationEvents = inventorApplication.ClientOperationEvents;
			}
			s_clientOperationEvents.OnClientOperation += OnClientOperation;
		}

		/// <summary>
		/// Stops listening; a query still waiting fires no completion afterwards.
		/// </summary>
		internal static void Unsubscribe()
		{
			ClientOperationEvents? events;
			lock (s_lock)
			{
				// Clearing these fields makes FireQueryComplete return early, which is how a query
				// still in flight ends up firing nothing.
				events = s_clientOperationEvents;
				s_clientOperationEvents = null;
				s_inventorApplication = null;
				s_dockPanel = null;
			}
			if (events != null)
			{
				events.OnClientOperation -= OnClientOperation;
			}
		}

		internal static void CompleteFromAiOperation(JsonValue? args)
		{
			if (args == null)
			{
				return;
			}

			// Matching is by prompt text only: the first unfinished pending query whose prompt
			// equals userPrompt ignoring case is completed, so two waiting queries with the same
			// prompt are answered one per message.
			var userPrompt = AssistantUtil.GetStringField(args, "userPrompt");
			if (string.IsNullOrEmpty(userPrompt))
			{
				return;
			}

			PendingQuery? pending = null;
			lock (s_lock)
			{
				if (s_pending.Count == 0)
				{
					return;
				}

				foreach (var entry in s_pending.Values)
				{
					if (!entry.Completion.Task.IsCompleted &&
						string.Equals(entry.UserPrompt, userPrompt, StringComparison.OrdinalIgnoreCase))
					{
						pending = entry;
						break;
					}
				}

				if (pending != null)
				{
					// The entry is removed before it is completed, so a later message with the
					// same prompt moves on to another waiting query.
					s_pending.Remove(pending.RequestId);
				}
			}

			// The result is set outside the lock; TrySetResult does nothing if the task has
			// already completed.
			pending?.Completion.TrySetResult(args);
		}

		internal static void SignalAssistantReady()
		{
			TaskCompletionSource<bool>? readyTcs = null;
			lock (s_lock)
			{
				if (s_pendingChatReady == null)
				{
					return;
				}

				readyTcs = s_pendingChatReady;
				// The wait is cleared before it is completed, so a following new chat can register
				// its own wait.
				s_pendingChatReady = null;
			}

			readyTcs.TrySetResult(true);
		}

		private static void OnClientOperation(
			string clientId,
			string operationName,
			EventTimingEnum beforeOrAfter,
			NameValueMap context,
			out HandlingCodeEnum handlingCode)
		{
			// Starts as handled; only a queued query, or a new chat that added no error to the
			// context, switches it to not handled below.
			handlingCode = HandlingCodeEnum.kEventHandled;

			// Only the before-timing call of an operation is acted on.
			if (beforeOrAfter != EventTimingEnum.kBefore)
			{
				return;
			}

			if (string.Equals(operationName, NewChatOperation, StringComparison.OrdinalIgnoreCase))
			{
				// AA_NewChat is served only for the InvMcpToolAutomation client; other clients
				// return with the code still handled.
				if (!string.Equals(clientId, "InvMcpToolAutomation", StringComparison.OrdinalIgnoreCase))
				{
					return;
				}

				var contextCountBefore = context.Count;
				// Without the ready wait the call contains no await, so blocking on it here
				// returns as soon as newChat has been sent or has failed.
				_HandleNewChat(context, false).GetAwaiter().GetResult();
				// _HandleNewChat reports failure here only by adding an Error entry, so an
				// unchanged entry count means newChat was sent.
				if (context.Count == contextCountBefore)
				{
					handlingCode = HandlingCodeEnum.kEventNotHandled;
				}
				return;
			}

			// AA_RequestQuery later fires a completion event, AA_PushQuery only logs a failure,
			// and any other operation name is ignored.
			var fireComplete = string.Equals(operationName, RequestQueryOperation, StringComparison.OrdinalIgnoreCase);
			if (!fireComplete &&
				!string.Equals(operationName, PushQueryOperation, StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			var prompt = GetContextString(context, PromptContextKey);
			if (string.IsNullOrWhiteSpace(prompt))
			{
				LoggerService.Error(nameof(AssistantClientOperationQuery), "Prompt is missing or empty.");
				// Failed checks add a localized error under Error and leave the code as handled.
				context.Add(ErrorContextKey, Module.Resources[AssistantQueryErrorResourceKey] as string);
				return;
			}

			var requestId = GetContextString(context, RequestIdContextKey);
			if (string.IsNullOrWhiteSpace(requestId))
			{
				// A missing request id is generated and written back into the context so the
				// caller can match it to the later AA_RequestQueryComplete.
				requestId = Guid.NewGuid().ToString();
				context.Add(RequestIdContextKey, requestId);
			}

			// Ensure panel exists before replying to Inventor (HandlingCode must reflect actual outcome).
			s_dockPanel?.EnsureVisible();
			// An empty panel id after trying to show the panel means no prompt can be sent.
			if (string.IsNullOrEmpty(AssistantContext.PanelId))
			{
				LoggerService.Error(nameof(AssistantClientOperationQuery), "Autodesk Assistant panel is not ready.");
				context.Add(ErrorContextKey, Module.Resources[AssistantQueryErrorResourceKey] as string);
				return;
			}

			var source = GetContextString(context, SourceContextKey);
			// Reaching this point means the request is accepted and queued.
			handlingCode = HandlingCodeEnum.kEventNotHandled;

			lock (s_lock)
			{
				s_queue.Enqueue((prompt, requestId, source, fireComplete));
				// A processor starts only when none exists or the previous one has finished, so
				// queued items are handled one at a time in arrival order.
				if (s_processorTask == null || s_processorTask.IsCompleted)
				{
					s_processorTask = ProcessQueueAsync();
				}
			}
		}

		/// <summary>
		/// Sends newChat to CEF. When <paramref name="context"/> is null (direct call), throws on failure.
		/// When context is provided (Client Operation), reports errors via the context instead.
		/// </summary>
		private static async Task _HandleNewChat(NameValueMap? context, bool waitForReady)
		{
			// With a null context every failure throws instead of being recorded, which is how
			// QueryAssistantAsync learns that the new chat failed.
			s_dockPanel?.EnsureVisible();
			if (string.IsNullOrEmpty(AssistantContext.PanelId))
			{
				LoggerService.Error(nameof(AssistantClientOperationQuery), "Autodesk Assistant panel is not ready.");
				if (context != null)
				{
					context.Add(ErrorContextKey, Module.Resources[AssistantQueryErrorResourceKey] as string);
				}
				else
				{
					throw new InvalidOperationException("Autodesk Assistant panel is not ready.");
				}
				return;
			}

			TaskCompletionSource<bool>? readyTcs = null;
			if (waitForReady)
			{
				// The ready wait is registered before newChat is sent, so an assistantReady that
				// arrives quickly still finds it.
				readyTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
				lock (s_lock)
				{
					if (s_pendingChatReady != null)
					{
						throw new InvalidOperationException("A new-chat ready wait is already in progress.");
					}

					s_pendingChatReady = readyTcs;
				}
			}

			try
			{
				var ret = AssistantSDK.SendMessageToUI(AssistantContext.PanelId, "newChat", new JsonValue(), out _);
				if (ret != 0)
				{
					LoggerService.Error(nameof(AssistantClientOperationQuery), $"newChat failed with code {ret}.");
					if (context != null)
					{
						context.Add(ErrorContextKey, Module.Resources[AssistantQueryErrorResourceKey] as string);
					}
					else
					{
						throw new InvalidOperationException($"newChat failed with code {ret}.");
					}
					return;
				}

				if (waitForReady && readyTcs != null)
				{
					var timeoutTask = Task.Delay(NewChatReadyTimeout);
					var completed = await Task.WhenAny(readyTcs.Task, timeoutTask).ConfigureAwait(false);
					// Either the 30-second timer finished first or the ready task ended other than
					// successfully; both count as failure.
					if (completed != readyTcs.Task || readyTcs.Task.Status != TaskStatus.RanToCompletion)
					{
						var message = completed != readyTcs.Task
							? "Timed out waiting for assistantReady after newChat."
							: "Assistant ready wait did not complete successfully before userPrompt.";
						LoggerService.Error(nameof(AssistantClientOperationQuery), message);
						if (context != null)
						{
							context.Add(ErrorContextKey, Module.Resources[AssistantQueryErrorResourceKey] as string);
						}
						else if (completed != readyTcs.Task)
						{
							throw new TimeoutException(message);
						}
						else
						{
							throw new InvalidOperationException(message);
						}
					}
				}
			}
			finally
			{
				// Clears the shared wait only if it is still this call's own registration.
				if (waitForReady && readyTcs != null)
				{
					lock (s_lock)
					{
						if (ReferenceEquals(s_pendingChatReady, readyTcs))
						{
							s_pendingChatReady = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Drains the queue until it is empty and then ends; OnClientOperation starts a new
		/// processor for later items.
		/// </summary>
		private static async Task ProcessQueueAsync()
		{
			while (true)
			{
				(string prompt, string requestId, string source, bool fireComplete) item;
				lock (s_lock)
				{
					if (s_queue.Count == 0)
					{
						break;
					}

					item = s_queue.Dequeue();
				}

				string? response = null;
				string? error = null;
				try
				{
					// The answer text is read from the aaResponse field of the aiOperationComplete
					// payload; a payload without it gives a null response.
					var payload = await QueryAssistantAsync(item.prompt, item.requestId).ConfigureAwait(false);
					if (payload != null && payload.ContainsKey("aaResponse"))
					{
						response = payload["aaResponse"]?.ToString();
					}
				}
				catch (TimeoutException ex)
				{
					// Timeouts keep only their message and other failures their full exception
					// text, for the log and the completion event.
					error = ex.Message;
				}
				catch (Exception ex)
				{
					error = ex.ToString();
				}

				if (item.fireComplete)
				{
					FireQueryComplete(item.requestId, item.source, response, error);
				}
				else if (!string.IsNullOrEmpty(error))
				{
					LoggerService.Error(nameof(AssistantClientOperationQuery), "AA_PushQuery failed: " + error);
				}
				response = null;
				error = null;
			}
		}

		private static async Task<JsonValue?> QueryAssistantAsync(string prompt, string clientRequestId)
		{
			// Registered before the new chat and prompt are sent, so a fast reply can still be
			// matched.
			var pending = new PendingQuery
			{
				RequestId = clientRequestId,
				UserPrompt = prompt
			};

			lock (s_lock)
			{
				// Indexing replaces any earlier entry with the same request id.
				s_pending[clientRequestId] = pending;
			}

			try
			{
				await _HandleNewChat(null, true).ConfigureAwait(false);

				var payload = new JsonValue();
				payload["prompt"] = prompt;

				var ret = AssistantSDK.SendMessageToUI(AssistantContext.PanelId, "userPrompt", payload, out _);
				if (ret != 0)
				{
					throw new InvalidOperationException($"SendMessageToUI failed with code {ret}.");
				}

				var timeoutTask = Task.Delay(DefaultQueryTimeout);
				var completed = await Task.WhenAny(pending.Completion.Task, timeoutTask).ConfigureAwait(false);
				if (completed != pending.Completion.Task)
				{
					// After a timeout the entry is removed in finally, so a late reply for this
					// prompt no longer matches it.
					throw new TimeoutException("Timed out waiting for aiOperationComplete.");
				}

				return await pending.Completion.Task.ConfigureAwait(false);
			}
			finally
			{
				lock (s_lock)
				{
					s_pending.Remove(pending.RequestId);
				}
			}
		}

		private static void FireQueryComplete(string requestId, string source, string? response, string? error)
		{
			// After Unsubscribe these fields are null and nothing is fired.
			if (s_inventorApplication == null || s_clientOperationEvents == null ||
				string.IsNullOrEmpty(requestId))
			{
				return;
			}

			try
			{
				var nameValueMap = s_inventorApplication.TransientObjects.CreateNameValueMap();
				nameValueMap.Add(RequestIdContextKey, requestId);

				if (!string.IsNullOrEmpty(source))
				{
					nameValueMap.Add(SourceContextKey, source);
				}
				if (!string.IsNullOrEmpty(response))
				{
					nameValueMap.Add(ResponseContextKey, response);
				}
				if (!string.IsNullOrEmpty(error))
				{
					// The raw error goes only to the log; the event carries the localized error
					// message instead.
					LoggerService.Error(nameof(AssistantClientOperationQuery), error);
					nameValueMap.Add(ErrorContextKey, Module.Resources[AssistantQueryErrorResourceKey] as string);
				}

				// Fires AA_RequestQueryComplete with a fixed client id at before timing, carrying
				// RequestId plus Source, Response and Error when present.
				s_clientOperationEvents.FireOnClientOperation(
					"F4BF6CE6-4EEC-4452-B66C-523317869690",
					RequestQueryCompleteOperation,
					EventTimingEnum.kBefore,
					nameValueMap,
					out _);
			}
			catch (Exception ex)
			{
				LoggerService.Error(nameof(AssistantClientOperationQuery), "FireQueryComplete: " + ex.Message);
			}
		}

		private static string? GetContextString(NameValueMap context, string key)
		{
			if (context == null || string.IsNullOrEmpty(key))
			{
				return null;
			}

			try
			{
				// Any exception from the lookup yields null instead of reaching the event handler.
				var value = context.get_Value(key);
				return value?.ToString();
			}
			catch
			{
				return null;
			}
		}

	}
}
