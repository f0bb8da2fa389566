/*
 * String constants for bindable property names, so the code raising a change and the code reacting
 * to it use one shared string instead of repeated literals.
 */
namespace Autodesk.UIModel.UIMBinding;

public static class PropertyNames
{
    //general property names
    public const string VALUE = "Value";
    public const string IS_ACTIVE = "IsActive";
    public const string IS_VISIBLE = "IsVisible";
    public const string IS_ENABLED = "IsEnabled";
    public const string HUD_HANDLE = "HudHandle";
    public const string ITEM = "Item";
    public const string ITEMS = "Items";
    public const string IS_SEPARATOR = "IsSeparator";
    public const string DOREORDER = "DoReorder";
    public const string ID = "Id";
    public const string VALUE_STATE = "ValueState";
    public const string IS_TOLERANCED = "IsToleranced";
    public const string TRIAD_ID = "TriadId";
    public const string TRIAD_DIMENSION = "TriadDimension";
    public const string RAW_DRIVEN_VALUE = "RawDrivenValue";
    public const string IS_APPLYINGDRIVENVALUE = "IsApplyingDrivenValue";
    public const string VALUE_SPECIFIED = "ValueSpecified";

    //List View
    public const string ACTIVE_ROW = "ActiveRow";
    public const string HOVERING_ROW = "HoveringRow";
    public const string EDITING_CELL = "EditingCell";
    public const string COLUMN_DEFINITIONS = "ColumnDefinitions";
    /// <summary>
    /// The list view row and cell strings are lower camel case, unlike the general names above.
    /// Code that matches on these names must use the string values, not the constant names.
    /// </summary>
    public const string ROW_ITEMS = "rowItems";
    public const string ROW_ITEM = "rowItem";
    /// <summary>
    /// ROW_ID's string is "rowInterName", which is not derived from the constant's name.
    /// </summary>
    public const string ROW_ID = "rowInterName";
    public const string ROW_READONLY = "rowReadOnly";
    public const string ROW_VALUES = "rowValues";
    public const string CELL_VALUE = "cellValue";

    //Selector
    public const string SELECTED_ITEM_ID = "SelectedItemId";

    //Command
    public const string IS_BUSY = "isBusy";
}
