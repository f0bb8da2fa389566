/*
 * Keeps a set of dictionaries, called pools, keyed by a preset file name, and reads, adds and
 * removes entries in them. A pool must be registered before entries can be added to it. Entry
 * calls on an unregistered name do nothing or return the default value. Register calls never
 * replace an existing pool or entry, so the first registration stays.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.UIModel;

// A Pool per preset or asset
// Recommend to call UnregisterPool when preset or asset exit.

// This class is a pool pool design, unlike pattern seen in other place, lifetime of pool element is managed in this class, not in each pool.
internal class UIMManagedPool<T, TKey, TValue> where T : IDictionary<TKey, TValue>
{
    private readonly Dictionary<string, T> _Pools = new Dictionary<string, T>();

    #region In VLV Presets dictionary of Dictionary, multi pool design
    public T FindPool(string pressetFileName)
    {
        T result = default(T);
        // TryGetValue leaves result at default (null for reference types) when the name is absent.
        _Pools.TryGetValue(pressetFileName, out result);
        return result;
    }

    public void RegisterPool(string pressetFileName, T pool)
    {
        if (_Pools.Keys.Contains(pressetFileName) == false)
            _Pools[pressetFileName] = pool;
    }

    public void UnRegisterPool(string pressetFileName)
    {
        // Removing an absent name does nothing; a removed pool takes all its entries with it.
        if (_Pools.Keys.Contains(pressetFileName))
            _Pools.Remove(pressetFileName);
    }
    #endregion


    #region The magic happens in Pool, single pool design
    public TValue FindPoolEntry(string pressetFileName, TKey entryKey)
    {
        TValue result = default(TValue);
        T pool = FindPool(pressetFileName);
        if (pool == null)
            return result;

        pool.TryGetValue(entryKey, out result);
        return result;
    }

    public void RegisterPoolEntry(string pressetFileName, TKey entryKey, TValue entryValue)
    {
        T pool = FindPool(pressetFileName);
        if (pool == null)
            return;

        if (!pool.Keys.Contains(entryKey))
            pool[entryKey] = entryValue;
    }

    public void UnRegisterPoolEntry(string pressetFileName, TKey entryKey)
    {
        T pool = FindPool(pressetFileName);
        if (pool == null)
            return;
        if (pool.Keys.Contains(entryKey))
            pool.Remove(entryKey);
    }

    /// <summary>
    /// Removes the key from every registered pool. Only the inner dictionaries change, so iterating
    /// _Pools.Keys stays valid.
    /// </summary>
    public void UnRegisterPoolEntry(TKey entryKey)
    {
        foreach (string pressetFileName in _Pools.Keys)
        {
            UnRegisterPoolEntry(pressetFileName, entryKey);
        }
    }
    #endregion


    public void DumpPools()
    {
        foreach (var pool in _Pools)
        {
            foreach (var pair in pool.Value)
            {
            }
        }
    }
}
