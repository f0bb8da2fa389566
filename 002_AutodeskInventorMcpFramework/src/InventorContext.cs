using Inventor;

namespace Autodesk.Inventor.McpFramework;

/// <summary>
/// Represents a context related to an Inventor application instance.
/// This class provides a managed way to control threading
/// </summary>

public sealed class InventorContext
{
    /// <summary>
    /// The UI dispatcher this class uses to ensure UI is executed on UI thread and updated without deadlock.
    /// Starts out as null but is set to the thread Dispatcher
    /// </summary>
    private static System.Windows.Threading.Dispatcher _InventorDispatcher;


    /// <summary>
    /// Gets or sets the Inventor application instance.
    /// </summary>
    public static Application InventorApplication
    {
        get
        {
            // This throws a NullReferenceException if the setter has never run, because the
            // dispatcher is still null.
            if (!_InventorDispatcher.CheckAccess())
            {
                throw new InvalidOperationException("InventorApplication can only be accessed from the Inventor main thread.");
            }
            return _inventorApplication;
        }
        set
        {
            // The dispatcher is captured only on the first set, so the first assignment has to
            // happen on the Inventor main thread.
            _inventorApplication = value;

            // Initialize the UI dispatcher
            if (_InventorDispatcher == null)
            {
                _InventorDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            }
        }
    }
    private static Application _inventorApplication;

    public static void Invoke(Action<Application> callback)
    {
        // Dispatcher.Invoke blocks the caller until the callback has run on the main thread.
        _Invoke(() => callback(_inventorApplication));
    }

    public static void InvokeTransaction(Func<Application, ETxnStatus> callback, string txnDisplayName)
    {
        _Invoke(() =>
            {
                // Start transaction
                TransactionManager txnMgr = _inventorApplication.TransactionManager;
                _Document doc = _inventorApplication.ActiveDocument;
                Transaction txn = null;

                try
                {
                    // With no active document no transaction is started, so the callback runs
                    // without undo grouping.
                    if (doc != null)
                    {
                        txn = _inventorApplication.TransactionManager.StartTransaction(doc, txnDisplayName);
                    }
                    // The status the callback returns decides whether the transaction is committed
                    // or rolled back.
                    _EndTransaction(callback(_inventorApplication), txn);
                }
                catch
                {
                    // A throwing callback rolls back its changes, and the exception is rethrown to
                    // the caller.
                    txn?.Abort();
                    throw;
                }
            });
    }

    public static TResult Invoke<TResult>(Func<Application, TResult> callback)
    {
        return _Invoke(() =>
        {
            return callback(_inventorApplication);
        });
    }

    public static TResult InvokeTransaction<TResult>(Func<Application, (ETxnStatus status, TResult result)> callback, string txnDisplayName)
    {
        return _Invoke(() =>
        {
            // Start transaction
            TransactionManager txnMgr = _inventorApplication.TransactionManager;
            _Document doc = _inventorApplication.ActiveDocument;
            Transaction txn = null;

            try
            {
                if (doc != null)
                {
                    txn = _inventorApplication.TransactionManager.StartTransaction(doc, txnDisplayName);
                }
                (ETxnStatus status, TResult result) res = callback(_inventorApplication);
                // The transaction is closed before the result is returned, the same as in the
                // overload without a result.
                _EndTransaction(res.status, txn);
                return res.result;
            }
            catch
            {
                txn?.Abort();
                throw;
            }
        });
    }

    /// <summary>
    /// Executes a callback on the UI thread at normal priority.
    /// Use this when you cannot wait — returns immediately.
    /// An optional onComplete action is invoked on the UI thread
    /// after the callback finishes, so you can detect completion without blocking.
    /// </summary>
    public static void InvokeAsync(Action<Application> callback, Action onComplete = null)
    {
        // The callback is queued and not awaited, so any exception it throws goes to the
        // dispatcher and never back to the caller.
        _InventorDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
        {
            try
            {
                callback(_inventorApplication);
            }
            finally
            {
                // Runs even when the callback throws, so completion is always signalled.
                onComplete?.Invoke();
            }
        }));
    }

    // Dispatcher.Invoke is not implemented on mono: the work runs at once on the main thread, and from
    // any other thread it is queued to the main thread while the caller waits, its exception rethrown.
    private static void _Invoke(Action work) => _Invoke<object>(() => { work(); return null; });

    private static TResult _Invoke<TResult>(Func<TResult> work)
    {
        if (_InventorDispatcher.CheckAccess())
        {
            return work();
        }
        TResult result = default;
        System.Runtime.ExceptionServices.ExceptionDispatchInfo error = null;
        using var done = new System.Threading.ManualResetEventSlim();
        _InventorDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new Action(() =>
        {
            try { result = work(); }
            catch (Exception ex) { error = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex); }
            finally { done.Set(); }
        }));
        done.Wait();
        error?.Throw();
        return result;
    }

    private static void _EndTransaction(ETxnStatus status, Transaction txn)
    {
        if (txn != null)
        {
            switch (status)
            {
                // Any status other than the four listed leaves the transaction open.
                default:
                    break;
                case ETxnStatus.SUCCEEDED:
                case ETxnStatus.SUCCEEDED_0:
                    txn.End();
                    break;
                case ETxnStatus.FAILED:
                case ETxnStatus.ABORTED:
                    txn.Abort();
                    break;
            }
        }
    }
}
