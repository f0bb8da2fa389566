/*
 * Keeps a process-wide count of active locks for each (category, id) control pair, so other code
 * can tell whether a control is currently being set. Constructing an instance raises the pair's
 * count and disposing it lowers it, so a using block marks a span of work. IsLocked reports true
 * while any instance for that pair is still undisposed. Locks on the same pair stack: two
 * constructions give a count of 2, and the pair stays locked until both are disposed.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    // Table for all locked controls
    internal class DataSetterLock : IDisposable
    {
        #region constructor
        /// <summary>
        /// Stores the pair so that Dispose lowers the same entry this constructor raised.
        /// </summary>
        public DataSetterLock(int controlCategory, int controlId)
        {
            _controlCategory = controlCategory;
            _controlId = controlId;
            
            // Increment lock count
            if (_controlIdToLockCount.ContainsKey((_controlCategory, _controlId)))
            {
                _controlIdToLockCount[(_controlCategory, _controlId)]++;
            }
            // Create a new lock count
            else
            {
                _controlIdToLockCount[(_controlCategory, _controlId)] = 1;
            }
        }
        #endregion

        #region Interface IDisposable
        /// <summary>
        /// Entries stay in the table at zero and are never removed, so IsLocked depends on its
        /// "&gt; 0" test rather than on the key being present.
        /// </summary>
        public void Dispose()
        {
            // Decrement lock count
            if (_controlIdToLockCount.ContainsKey((_controlCategory, _controlId)))
            {
                _controlIdToLockCount[(_controlCategory, _controlId)]--;
            }
        }
        #endregion

        #region Public static function
        /// <summary>
        /// Returns false both for a pair that was never locked, which has no entry, and for a fully
        /// released pair, whose count is 0.
        /// </summary>
        public static bool IsLocked(int controlCategory, int controlId)
        {
            if (_controlIdToLockCount.ContainsKey((controlCategory, controlId))
                && _controlIdToLockCount[(controlCategory, controlId)] > 0)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region private members

        private int _controlCategory;
        private int _controlId;
        /// <summary>
        /// Static, so every instance and every caller in the process share these counts, keyed by
        /// the (category, id) tuple.
        /// </summary>
        private static Dictionary<(int, int), int> _controlIdToLockCount = new Dictionary<(int, int), int>();
        #endregion
    }
}
