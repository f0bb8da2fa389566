/*
 * Suppresses recursive notifications. Creating a blocker records an item, command target and
 * notify code in a static list shared by every blocker built on the same info type.
 * ShouldBlockNotification reports whether an incoming notification matches any recorded entry, and
 * disposing the blocker removes its entry. A request is not recorded when the item Id is empty,
 * when the item allows recursive messages for that code, or when an entry for the same target and
 * Id already exists. The list-view variant also requires the same code before treating a request
 * as a duplicate.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.UIModel;

public class UIMRecursiveMessageBlockerInfo : IComparable
{
    public UIMRecursiveMessageBlockerInfo() { }
    public UIMRecursiveMessageBlockerInfo(UIMItem keyItem, UIMCmdTarget panel, EUIMNotifyCode code)
    {
        KeyItem = keyItem;
        CmdTarget = panel;
        Code = code;
    }

    /// <summary>
    /// ShouldBlockNotification uses this as an equality test: 0 means a match and everything else
    /// returns -1. A recorded entry with NoNotifyCode matches any code for the same target and Id.
    /// For example, an entry (panel, "Width", NoNotifyCode) matches (panel, "Width", any code).
    /// </summary>
    public int CompareTo(object obj)
    {
        UIMRecursiveMessageBlockerInfo info = obj as UIMRecursiveMessageBlockerInfo;
        if (info == null)
            return -1;
        if (CmdTarget == info.CmdTarget && string.Equals(KeyItem.Id, info.KeyItem.Id))
        {
            if (EUIMNotifyCode.NoNotifyCode == Code || Code == info.Code)
            {
                return 0;
            }
        }

        return -1;
    }

    public UIMItem KeyItem { get; set; }
    public UIMCmdTarget CmdTarget { get; set; }

    public EUIMNotifyCode Code { get; set; } = EUIMNotifyCode.NoNotifyCode;
}

public class UIMRecursiveMessageBlocker : RecursiveMessageBlockerBase<UIMRecursiveMessageBlockerInfo>
{
    public UIMRecursiveMessageBlocker(UIMItem keyItem, UIMCmdPanel panel, EUIMNotifyCode code)
    {
        AddValidInfo(new UIMRecursiveMessageBlockerInfo(keyItem, panel, code));
    }

    public UIMRecursiveMessageBlocker(string keyItemId, UIMCmdPanel panel, EUIMNotifyCode code)
    {
        // Wraps the bare Id in a new item, so AllowRecursiveMessage runs on that new item rather
        // than on the real one.
        AddValidInfo(new UIMRecursiveMessageBlockerInfo(new UIMItem { Id = keyItemId }, panel, code));
    }

    protected override bool IsValidBlockerInfo(UIMRecursiveMessageBlockerInfo info)
    {
        if (info.KeyItem == null || info.KeyItem.Id == null || info.KeyItem.Id.Length == 0)
            return false;

        if (info.KeyItem.AllowRecursiveMessage(info.Code))
            return false;

        bool exists = false;
        foreach (var blocker in _Blockers)
        {
            if (blocker.CmdTarget == info.CmdTarget && string.Equals(blocker.KeyItem.Id, info.KeyItem.Id))
            {
                exists = true;
                break;
            }
        }

        if (exists)
            return false;

        return true;
    }
}

public class UIMListViewRecursiveMessageBlocker : UIMRecursiveMessageBlocker
{
    public UIMListViewRecursiveMessageBlocker(UIMItem keyItem, UIMCmdPanel panel, EUIMNotifyCode code)
        : base(keyItem, panel, code)
    {
    }

    public UIMListViewRecursiveMessageBlocker(string keyItemId, UIMCmdPanel panel, EUIMNotifyCode code)
        : base(keyItemId, panel, code)
    {
    }

    protected override bool IsValidBlockerInfo(UIMRecursiveMessageBlockerInfo info)
    {
        if (info.KeyItem == null || info.KeyItem.Id == null || info.KeyItem.Id.Length == 0)
            return false;

        if (info.KeyItem.AllowRecursiveMessage(info.Code))
            return false;

        bool exists = false;
        foreach (var blocker in _Blockers)
        {
            // Also compares codes, so one item can hold several blockers that differ only by
            // notify code.
            if (blocker.CmdTarget == info.CmdTarget && string.Equals(blocker.KeyItem.Id, info.KeyItem.Id) && blocker.Code == info.Code)
            {
                exists = true;
                break;
            }
        }

        if (exists)
            return false;

        return true;
    }
}

public class RecursiveMessageBlockerBase<T> : IDisposable where T : IComparable
{
    protected static List<T> _Blockers = new List<T>();
    T _CurrentInfo;

    protected RecursiveMessageBlockerBase() { }

    protected void AddValidInfo(T info)
    {
        if (IsValidBlockerInfo(info))
        {
            // _CurrentInfo stays null when the info is rejected, so Dispose then removes nothing.
            _CurrentInfo = info;
            _Blockers.Add(_CurrentInfo);
        }
    }

    protected virtual bool IsValidBlockerInfo(T info)
    {
        return true;
    }

    static public bool ShouldBlockNotification(T info)
    {
        foreach (var blocker in _Blockers)
        {
            if (blocker.CompareTo(info) == 0)
            {
                return true;
            }
        }

        return false;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (_CurrentInfo == null)
            return;

        // Contains and Remove use Equals rather than CompareTo, so only this blocker's own
        // instance is removed.
        if (_Blockers.Contains(_CurrentInfo))
            _Blockers.Remove(_CurrentInfo);
    }
}
