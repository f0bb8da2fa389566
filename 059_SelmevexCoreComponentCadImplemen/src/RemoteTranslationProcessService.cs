/*
 * Runs the calling side of an out-of-process CAD translation. The service object and the document
 * are published over a named IPC remoting channel, along with the cache manager and a progress
 * tracker for export, and then a CoreTranslator.exe child is started and awaited. The channel's
 * port name includes the current process id, which is also passed to the child with -pid. Through
 * this object the remote side can read the import or export options, fill two process-id slots and
 * set a result that the caller receives after the child exits. Each Start method tears down its
 * leases, published objects and channel in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Kernel;
using Selmevex.Core.Framework.Logging;
using Selmevex.Core.Framework.Logging.Documents;
using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Component.Caching.Implementation.Manager;

namespace Selmevex.Core.Component.Cad.Implementation.Formats
{
    public class RemoteTranslationProcessService : MarshalByRefObject
    {
        /// <summary>
        /// Null when the constructor received no import options; the keyed getter then returns null
        /// and the unkeyed one returns the null dictionary.
        /// </summary>
        private readonly Dictionary<EInteropFormats, ImportOptions> importOptions;
        private readonly ExportOptions exportOptions;
        /// <summary>
        /// Starts as a failure, so a translation whose child never reports is returned as failed.
        /// SetTranslationResult overwrites its fields in place.
        /// </summary>
        private readonly IOutputArgs translationResult;
        /// <summary>
        /// Two slots of tracked process ids; -1 marks an empty slot.
        /// </summary>
        private readonly int[] processIds;

        public RemoteTranslationProcessService(
            IEnumerable<KeyValuePair<EInteropFormats, ImportOptions>> inImportOptions,
            ExportOptions inExportOptions)
        {
            if (inImportOptions != null)
            {
                this.importOptions = new Dictionary<EInteropFormats, ImportOptions>();
                // Dictionary.Add throws on a repeated format key, so the input may list each
                // format only once.
                this.AddImportOptions(inImportOptions);
            }

            if (inExportOptions != null)
            {
                this.exportOptions = inExportOptions;
            }

            this.translationResult = CoreOutputArgs.Fail();
            this.processIds = new int[] { -1, -1 };
        }

        private void AddImportOptions(IEnumerable<KeyValuePair<EInteropFormats, ImportOptions>> inImportOptions)
        {
            foreach (KeyValuePair<EInteropFormats, ImportOptions> item in inImportOptions)
            {
                this.importOptions.Add(item.Key, item.Value);
            }
        }

        public ImportOptions GetImportOptions(EInteropFormats inFormatType)
        {
            if (this.importOptions == null || !this.importOptions.TryGetValue(inFormatType, out ImportOptions result))
            {
                return null;
            }

            return result;
        }

        public IDictionary<EInteropFormats, ImportOptions> GetImportOptions()
        {
            return this.importOptions;
        }

        public ExportOptions GetExportOptions()
        {
            return this.exportOptions;
        }

        /// <summary>
        /// Fills slot 0 if it is empty, otherwise overwrites slot 1: Add(10), Add(20), Add(30)
        /// leaves [10, 30].
        /// </summary>
        public void AddProcessId(int inProcessId)
        {
            if (this.processIds[0] == -1)
            {
                this.processIds[0] = inProcessId;
                return;
            }

            this.processIds[1] = inProcessId;
        }

        /// <summary>
        /// Clears slot 0 only on an exact match; any other id clears slot 1 whatever it holds, so
        /// [10, 20] with RemoveProcessId(99) becomes [10, -1].
        /// </summary>
        public void RemoveProcessId(int inProcessId)
        {
            if (this.processIds[0] == inProcessId)
            {
                this.processIds[0] = -1;
                return;
            }

            this.processIds[1] = -1;
        }

        /// <summary>
        /// Returns the field's own array, so callers see later slot changes and can change the
        /// slots directly.
        /// </summary>
        public int[] GetProcessIds()
        {
            return this.processIds;
        }

        /// <summary>
        /// Copies Success and ErrorMessage into the existing result object instead of replacing it.
        /// </summary>
        public void SetTranslationResult(IOutputArgs inResult)
        {
            this.translationResult.Success = inResult.Success;
            this.translationResult.ErrorMessage = inResult.ErrorMessage;
        }

        public IOutputArgs GetTranslationResult()
        {
            return this.translationResult;
        }

        /// <summary>
        /// Blocks until the translator child exits. Returns the remotely reported result, or a
        /// failure carrying the exception message if setup or launch throws.
        /// </summary>
        public IOutputArgs StartNewProcessForImport(string inFileName, EInteropFormats inTranslator,
            ICadDocument inDocument, int importActionId)
        {
            var args = CoreOutputArgs.Succeed();

            //Save leases to unregister them when finished.
            ILease documentLease = null;
            ILease remoteTranslationProcessServiceLease = null;
            ISponsor sponsor = null;

            IpcChannel channel = null;
            try
            {
                BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
                // Full level lets the server-side binary formatter deserialize types outside the
                // restricted Low set; the export method keeps the default level.
                serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
                BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();
                Hashtable ipcProperties = new Hashtable();
                // The port name ties the channel to this process id, and the same id goes to the
                // child in -pid.
                ipcProperties["portName"] = $"RemoteTranslationService_{Process.GetCurrentProcess().Id}";
                ipcProperties["exclusiveAddressUse"] = false;
                // authorizedGroup limits connections to the named Windows account, here the
                // current user.
                ipcProperties["authorizedGroup"] = GetCurrentAccountName();
                channel = new IpcChannel(ipcProperties, clientProvider, serverProvider);
                ChannelServices.RegisterChannel(channel, ensureSecurity:false);

                // Object URIs under which the document and this service are reachable on the
                // channel.
                RemotingServices.Marshal(inDocument, "ImportCadDocument.rem");
                RemotingServices.Marshal(this, "ImportService.rem");

                // One sponsor is registered on each lease so the lifetime service consults it
                // before a published object's lease expires during a long translation; finally
                // unregisters it.
                sponsor = new RemoteObjectSponsor();
                remoteTranslationProcessServiceLease =
                    (ILease)RemotingServices.GetLifetimeService(this);
                remoteTranslationProcessServiceLease.Register(sponsor);
                documentLease =
                    (ILease)RemotingServices.GetLifetimeService(inDocument);
                documentLease.Register(sponsor);
                //Determine the folder containing the translator
                var rootFolder = Path.GetDirectoryName(CoreFileUtility.GetRootPath());
                // For file a.x, pid 1234 and action 7 this gives -i "a.x" -iformat, then the
                // translator enum name, then -pid 1234 -importActionId 7. The quotes keep a path
                // with spaces as one argument.
                var translatorArgs =
                    $"-i \"{inFileName}\" -iformat {inTranslator} -pid {Process.GetCurrentProcess().Id} -importActionId {importActionId}";

                // The cache location is passed only when caching is enabled.
                if (CoreCacheManager.Instance.GetCacheMode() != Core.Component.Caching.Interfaces.Manager.ECacheMode.CacheNone)
                {
                    translatorArgs += $" -cache \"{CoreCacheManager.Instance.GetCacheLocation()}\"";
                }

                // CreateNoWindow applies only with UseShellExecute false, which also runs the exe
                // path directly.
                var proc = new Process
                {
                    StartInfo =
                    {
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        Arguments =translatorArgs,
                        UseShellExecute = false,
                        FileName = $"{rootFolder}\\CoreTranslator.exe"
                    }
                };

                proc.Start();

                // The caller's thread waits here while the channel serves remote calls on the
                // published objects.
                proc.WaitForExit();
            }
            catch (Exception ex)
            {
                LoggingDocument.Instance.Log(LoggingLevel.ERROR, "error",
                    "Exception during file import : " + ex);
                // Marking failure here also keeps the finally block from replacing args with the
                // remote result.
                args.Success = false;
                args.ErrorMessage = ex.Message;
            }
            finally
            {
                //Remote translator commands are no longer being accepted, so unregister
                //the leases.
                if (remoteTranslationProcessServiceLease != null)
                {
                    remoteTranslationProcessServiceLease.Unregister(sponsor);
                }

                if (documentLease != null)
                {
                    documentLease.Unregister(sponsor);
                }

                // Only after a clean launch does the child's reported result, or the initial
                // failure if it never reported, become the return value.
                if (args.Success)
                {
                    args = GetTranslationResult();
                }
                
                // Disconnecting and unregistering the channel lets a later call in this process
                // register a channel with the same port name again.
                RemotingServices.Disconnect(this);
                RemotingServices.Disconnect(inDocument);

                if(channel != null)
                {
                    channel.StopListening(null);
                    ChannelServices.UnregisterChannel(channel);
                }
            }

            return args;
        }

        /// <summary>
        /// Export counterpart of the import method. It also publishes the cache manager singleton
        /// and the progress tracker; a null tracker throws before any channel is set up.
        /// </summary>
        public IOutputArgs StartNewProcessForExport(string inFileName, EInteropFormats inTranslator,
            ICadDocument inDocument, ProgressTracker progressTracker)
        {
            if (progressTracker == null)
            {
                throw new Exception("progressTracker cannot be null.");
            }

            var args = CoreOutputArgs.Succeed();

            //Save leases to unregister them when finished.
            ILease documentLease = null;
            ILease remoteTranslationProcessServiceLease = null;
            ILease cachingManagerLease = null;
            ILease progressTrackerLease = null;
            ISponsor sponsor = null;

            IpcChannel channel = null;
            try
            {
                BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
                BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();
                Hashtable ipcProperties = new Hashtable();
                ipcProperties["portName"] = $"RemoteTranslationService_{Process.GetCurrentProcess().Id}";
                ipcProperties["exclusiveAddressUse"] = false;
                ipcProperties["authorizedGroup"] = GetCurrentAccountName();
                channel = new IpcChannel(ipcProperties, clientProvider, serverProvider);
                ChannelServices.RegisterChannel(channel, ensureSecurity: false);

                RemotingServices.Marshal(inDocument, "ExportCadDocument.rem");
                RemotingServices.Marshal(this, "ExportService.rem");
                // The cache manager and the progress tracker are published under their own URIs
                // alongside the document and service.
                RemotingServices.Marshal(CoreCacheManager.Instance, "ExportCacheManager.rem");
                RemotingServices.Marshal(progressTracker, "ExportProgressTracker.rem");

                sponsor = new RemoteObjectSponsor();
                remoteTranslationProcessServiceLease =
                    (ILease)RemotingServices.GetLifetimeService(this);
                remoteTranslationProcessServiceLease.Register(sponsor);
                documentLease =
                    (ILease)RemotingServices.GetLifetimeService(inDocument);
                documentLease.Register(sponsor);
                cachingManagerLease =
                    (ILease)RemotingServices.GetLifetimeService(CoreCacheManager.Instance);
                cachingManagerLease.Register(sponsor);
                progressTrackerLease =
                    (ILease)RemotingServices.GetLifetimeService(progressTracker);
                progressTrackerLease.Register(sponsor);

                //Determine the folder containing the translator
                var rootFolder = Path.GetDirectoryName(CoreFileUtility.GetRootPath());

                // Export arguments carry output path, format and pid but no action id, e.g. -o
                // "b.x" -oformat, then the enum name, then -pid 1234.
                var translatorArgs =
                    $"-o \"{inFileName}\" -oformat {inTranslator.ToString()} -pid " +
                    Process.GetCurrentProcess().Id;

                if (CoreCacheManager.Instance.GetCacheMode() != Core.Component.Caching.Interfaces.Manager.ECacheMode.CacheNone)
                {
                    translatorArgs +=
                        $" -cache \"{CoreCacheManager.Instance.GetCacheLocation()}\"";
                }

                var proc = new Process
                {
                    StartInfo =
                    {
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        Arguments = translatorArgs,
                        UseShellExecute = false,
                        FileName = $"{rootFolder}{Path.DirectorySeparatorChar}CoreTranslator.exe",
                    }
                };

                proc.Start();

                proc.WaitForExit();
            }
            catch (Exception ex)
            {
                LoggingDocument.Instance.Log(LoggingLevel.ERROR, "error",
                    "Exception during file export : " + ex);
                // A fresh failure replaces args, so the finally block keeps it instead of the
                // remote result.
                args = CoreOutputArgs.Fail(ex.Message);
            }
            finally
            {
                //Remote translator commands are no longer being accepted, so unregister
                //the leases.
                if (remoteTranslationProcessServiceLease != null)
                {
                    remoteTranslationProcessServiceLease.Unregister(sponsor);
                }

                if (documentLease != null)
                {
                    documentLease.Unregister(sponsor);
                }

                if (cachingManagerLease != null)
                {
                    cachingManagerLease.Unregister(sponsor);
                }

                if (progressTrackerLease != null)
                {
                    progressTrackerLease.Unregister(sponsor);
                }

                //Call disconnect on everything we marshaled
                RemotingServices.Disconnect(inDocument);
                // Same rule as import: only a clean run returns the child's reported result.
                if (args.Success)
                {
                    args = GetTranslationResult();
                }

                RemotingServices.Disconnect(this);
                RemotingServices.Disconnect(CoreCacheManager.Instance);
                RemotingServices.Disconnect(progressTracker);
                if(channel != null)
                {
                    channel.StopListening(null);
                    ChannelServices.UnregisterChannel(channel);
                }
            }

            return args;
        }

        private static string GetCurrentAccountName()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return identity.Name;
            }
        }

        /// <summary>
        /// Kills each recorded process and waits for it to end. An id with no running process
        /// leaves success true; only a process still alive after a failed kill makes the result
        /// false. The slots are not cleared.
        /// </summary>
        internal bool AbortTranslationProcess()
        {
            bool success = true;
            var processIds = GetProcessIds();
            foreach (var processId in processIds)
            {
                if (processId != -1)
                {
                    Process process = null;
                    try
                    {
                        process = Process.GetProcessById(processId);
                        process.Kill();
                        process.WaitForExit();
                    }
                    catch
                    {
                        if (process != null && !process.HasExited)
                        {
                            success = false;
                        }
                    }
                }
            }

            return success;
        }
    }
}
