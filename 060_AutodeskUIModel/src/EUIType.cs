/*
 * Kinds of UI a model event targets; ModelEventArgs defaults to PropertyPanel.
 */
namespace Autodesk.UIModel
{
    enum EUIType
    {
        PropertyPanel = 1,
        HUD = 2,
        FloatingRVEC = 3
    }
}
