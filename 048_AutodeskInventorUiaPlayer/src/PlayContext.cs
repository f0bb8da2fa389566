using System.Windows.Markup;
using System.Xml;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer;

/// <summary>
/// Per-run state for the case being played, reached through the static x. Initialize replaces any
/// earlier instance.
/// </summary>
class PlayContext
{
    static PlayContext _x;
    int _ImageIndex;

    PlayContext(string testCaseFileName)
    {
        TestCaseFileName = testCaseFileName;
    }

    public static PlayContext x => _x;

    public static PlayContext Instance => _x;

    public static void Initialize(string testCaseFileName)
    {
        _x = new PlayContext(testCaseFileName);
        // A load failure throws, which leaves _x set with no case.
        _x._LoadCase();

        if (_x.TheCase != null)
        {
            // Only set when the file deserialized to a UiaCase.
            Autodesk.UiaSupport.UIASupport.ReplayingCaseBuildNumber = _x.TheCase.BuildNumber;
        }
    }

    public static void RestartCur()
    {
    }

    public static void Uninitialize()
    {
        if (_x != null)
        {
            // Clears the build number too, so later code does not see the previous case's value.
            _x.TheCase = null;
            _x = null;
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
            // If the root object is not a UiaCase, TheCase is null, the next line throws, and the
            // error is wrapped as a load failure.
            TheCase = obj as UiaCase;
            // Case settings are applied on the Inventor dispatcher thread.
            UiaPlayer.InventorDispatcher.Invoke(() => UiaTerm.x.SetSettings(TheCase.Settings));
        }
        catch (System.Exception ex)
        {
            throw new PlayerException("Failed to load the test case: " + TestCaseFileName, ex);
        }
    }

    public UserActionBase FailedAction { get; set; }

    /// <summary>
    /// Returns the source only when it is a user action and UiaPlayer accepted the move. Otherwise
    /// it returns null.
    /// </summary>
    public object MoveIPTo(object source)
    {
        if (source is UserActionBase ua && UiaPlayer.MoveIPTo(ua))
        {
            return source;
        }

        return null;
    }

    /// <summary>
    /// Pre-increment, so the first index handed out is 1.
    /// </summary>
    public int GetNextImageIndex()
    {
        _ImageIndex++;
        return _ImageIndex;
    }
}
