using Inventor;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>
/// Tells the tool caches when a document changes, closes, opens or is created, from the host's application events;
/// the add-in (015) subscribes it at start and unsubscribes it at the end.
/// </summary>
public static class CacheEventManager
{
    private static ApplicationEvents? _events;

    /// <summary>A document changed or closed: its full file name.</summary>
    public static event Action<string>? OnDocumentChanged;

    /// <summary>A document was opened or created: its full file name.</summary>
    public static event Action<string>? OnDocumentOpenedOrCreated;

    public static void Subscribe(ApplicationEvents events)
    {
        Unsubscribe();
        _events = events;
        _events.OnCloseDocument += _OnCloseDocument;
        _events.OnDocumentChange += _OnDocumentChange;
        _events.OnOpenDocument += _OnOpenDocument;
        _events.OnNewDocument += _OnNewDocument;
    }

    public static void Unsubscribe()
    {
        if (_events != null)
        {
            _events.OnCloseDocument -= _OnCloseDocument;
            _events.OnDocumentChange -= _OnDocumentChange;
            _events.OnOpenDocument -= _OnOpenDocument;
            _events.OnNewDocument -= _OnNewDocument;
            _events = null;
        }
    }

    private static void _OnCloseDocument(_Document documentObject, string fullDocumentName, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
    {
        handlingCode = HandlingCodeEnum.kEventNotHandled;
        if (beforeOrAfter == EventTimingEnum.kAfter)
        {
            OnDocumentChanged?.Invoke(fullDocumentName);
        }
    }

    private static void _OnDocumentChange(_Document documentObject, EventTimingEnum beforeOrAfter, CommandTypesEnum reasonsForChange, NameValueMap context, ref HandlingCodeEnum handlingCode)
    {
        if (beforeOrAfter == EventTimingEnum.kAfter)
        {
            OnDocumentChanged?.Invoke(((Document)documentObject).FullFileName);
        }
    }

    private static void _OnOpenDocument(_Document documentObject, string fullDocumentName, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
    {
        handlingCode = HandlingCodeEnum.kEventNotHandled;
        if (beforeOrAfter == EventTimingEnum.kAfter)
        {
            OnDocumentOpenedOrCreated?.Invoke(fullDocumentName);
        }
    }

    private static void _OnNewDocument(_Document documentObject, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
    {
        handlingCode = HandlingCodeEnum.kEventNotHandled;
        if (beforeOrAfter == EventTimingEnum.kAfter)
        {
            OnDocumentOpenedOrCreated?.Invoke(((Document)documentObject).FullFileName);
        }
    }
}
