namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>The icons of a node that the host sets by its image-list index: the node's type and two states.</summary>
    public enum NodeIconType
    {
        NIT_TYPE = 0,
        NIT_FIRST_STATE = 1,
        NIT_SECOND_STATE = 2,
    }
}
