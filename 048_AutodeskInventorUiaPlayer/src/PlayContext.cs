/*
 * Loads the case from a XAML file, pushes its settings to UiaTerm on the Inventor dispatcher and
 * publishes its build number to UIASupport. It then serves as the shared place for the failed
 * action, instruction-pointer moves and image numbering.
 */
using System.Windows.Markup;
using System.Xml;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer;

/// <summary>
/// Per-run state for the case being played, reached through the static Instance. Initialize replaces any
/// earlier instance.
/// </summary>
class PlayContext
{
    static PlayContext _instance;
    int _ImageIndex;

    PlayContext(string testCaseFileName)
    {
        TestCaseFileName = testCaseFileName;
    }

    public static PlayContext Instance => _instance;

    public static void Initialize(string testCaseFileName)
    {
        _instance = new PlayContext(testCaseFileName);
        // A load failure throws, which leaves _instance set with no case.
        _instance._LoadCase();

        if (_instance.TheCase != null)
        {
            Autodesk.UiaSupport.UIASupport.ReplayingCaseBuildNumber = _instance.TheCase.BuildNumber;
        }
    }

    public static void RestartCur()
    {
    }

    public static void Uninitialize()
    {
        if (_instance != null)
        {
            _instance.TheCase = null;
            _instance = null;
            Autodesk.UiaSupport.UIASupport.ReplayingCaseBuildNumber = string.Empty;
        }
    }

    public string TestCaseFileName { get; private set; }
    public UiaCase TheCase { get; private set; }

    void _LoadCase()
    {
        try
        {
            using var xr = new XmlTextReader(TestCaseFileName);
            object obj = XamlReader.Load(xr);
            TheCase = obj as UiaCase;
            // If the XAML root is not a UiaCase, TheCase is null and reading its Settings throws,
            // so that case also ends as PlayerException.
            UiaPlayer.InventorDispatcher.Invoke(() => UiaTerm.Instance.SetSettings(TheCase.Settings));
        }
        catch (System.Exception ex)
        {
            throw new PlayerException("Failed to load the test case: " + TestCaseFileName, ex);
        }
    }

    public UserActionBase FailedAction { get; set; }

    public object MoveIPTo(object source)
    {
        // Yields the action when the player accepted the move, and null for a non-action source or
        // a refused move.
        if (source is UserActionBase ua && UiaPlayer.MoveIPTo(ua))
        {
            return source;
        }

        return null;
    }

    public int GetNextImageIndex()
    {
        // Pre-increments, so the first index is 1; the counter belongs to the instance and
        // restarts with each Initialize.
        _ImageIndex++;
        return _ImageIndex;
    }
}
