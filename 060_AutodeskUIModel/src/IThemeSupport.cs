/*
 * Contract for objects that expose a read-only UIMColorTheme.
 */
namespace Autodesk.UIModel
{
    public interface IThemeSupport
    {
        UIMColorTheme Theme { get;}
    }
}
