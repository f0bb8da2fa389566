/*
 * Shared public enums for the UI model. They cover command-control buttons and their availability,
 * select-button colour, fill and required states, and selector ordering and view styles. They also
 * hold the numeric template ids that pick how each UI item is presented.
 */
namespace Autodesk.UIModel;

using System;

#region Command and Control Enums

/// <summary>
/// Values start at 1, so default(UIMCommandControlEnum), which is 0, matches no named member.
/// </summary>
public enum UIMCommandControlEnum
{
    OK = 1,
    Cancel = 2,
    Apply = 3,
    Continue = 4,
}

/// <summary>
/// None is 0, so a state that was never assigned reads as None rather than Available.
/// </summary>
public enum UIMCommandControlStateEnum
{
    None = 0,
    Available = 1,
    Disabled = 2,
}

#endregion

#region Select Button Enums

/// <summary>
/// kInvalidColor is -1, below the real colour indices 0 through 6. A zero-initialised value is
/// kPrimaryColor, not invalid.
/// </summary>
public enum UIMSelectButtonColorIndex
{
    kInvalidColor = -1,
    kPrimaryColor = 0,
    kSecondaryColor = 1,
    kTertiaryColor = 2,
    kSupplementalColor = 3,
    kAuxiliaryColor = 4,
    kInclusiveColor = 5,
    kExclusiveColor = 6,
}

public enum UIMSelectButtonFilledState
{
    NotFilled = 0,
    Filled = 1,
}

/// <summary>
/// Required is 0, so the default state of this enum is Required.
/// </summary>
public enum UIMSelectButtonRequiredState
{
    Required = 0,
    Optional = 1,
}

#endregion

#region Selector Enums
public enum UIMSelectorOrderBehavior
{
    HonorXAML = 0,
    HonorCommand = 1,
}

public enum UIMSelectorViewType
{
    Icons = 0,
    TypeIcons = 1,
    DropdownList = 2,
    /// <summary>
    /// Detail is declared below with this same value 4. Enum.ToString on 4 may therefore give
    /// either name, and a switch cannot list both as separate cases.
    /// </summary>
    FileDialogTopDropdownList = 3,
    FileDialogBottomDropdownList = 4,
    FileDropdownList = 5,
    ExpandedList = 6,
    PalletIcons = 7,
    DropdownListIconOnly = 8,
    /// <summary>The file dialog's name for its file type box (the bottom drop-down list).</summary>
    Detail = FileDialogBottomDropdownList
}

#endregion

#region Template Enum

/// <summary>
/// Ids are grouped in blocks of hundreds by control kind, for example labels 1xx, buttons 2xx,
/// check boxes 3xx and list views 12xx. Within the list view block, 120x are views, 121x are items,
/// and 122x are group views and header or row buttons. Some values sit outside their listed group:
/// ButtonIconOnlyHeader is 110 and the toggle buttons use 321 to 323. NoTemplate is UInt16.MaxValue
/// (65535), which marks an item with no template.
/// </summary>
public enum UITemplate
{
    //general items
    ItemGeneral = 1,
    ImageItem = 2,

    //labels
    LabelDefault = 101,
    LabelLink = 102,
    LabelSimpleWrap = 103,
    LabelWithLargeMargin = 104,
    TextInGroup = 105,

    //buttons
    ButtonIconOnly = 201,
    ButtonIconLeft = 202,
    ButtonIconRight = 203,
    ButtonDefault = 204,
    ButtonSimple = 205,
    PalletButtonIconOnly = 206,
    ButtonApply = 207,
    PalletToggleButtonIconOnly = 208,
    ButtonIconOnlyRight = 209,
    /// <summary>
    /// 110 is in the 1xx range, not the 2xx range of the other buttons, so grouping by value/100
    /// would place it with the labels.
    /// </summary>
    ButtonIconOnlyHeader = 110,
    ButtonIconToolTipShowOnDisabled = 210,

    //checkBox
    CheckBoxDefault = 301,
    CheckBoxIconOnly = 302, //icon only checkbox, the checkbox won't show anything
    CheckBoxRightAligned = 303,
    CheckBoxAlignExpanderText = 304,
    CheckBoxIconOnlySmall = 305,//icon only checkbox, with icon size = Row Height
    CheckBoxIconOnlySmallInverse = 306,
    CheckBoxIconOnlySelectorSize = 307,//icon only checkbox, with icon size = Selector Height
    CheckBoxInGroup = 308,

    //ToggleButton
    ToggleImageHeaderButton = 321,
    ToggleImageDefaultButton = 322,
    ToggleImagesButtonNoState = 323,

    //Expanders
    ExpanderToggleRight = 401,
    ExpanderHeaderless = 402,

    //text boxes
    EditorTextBox = 501,
    RvecDefault = 601,
    EditorDefault = 602,
    EditorCapital = 603,

    //Selector
    SelectorDefault = 701,

    //Preset
    PresetDefault = 801,

    //Customizer
    CustomizedDefault = 901,

    //Row Composer
    RowComposerDefault = 1001,

    //Select Button on Row
    SelectButtonDefault = 1101,

    //List View
    ListViewDefault = 1201,
    ListViewNoRowState = 1202,
    ListViewWithDetailState = 1203,
    ListViewItemDefault = 1211,
    ListViewItemNoRowState = 1212,
    ListViewItemDetail = 1213,
    GroupListViewDefault = 1221,
    ListViewHeaderSortButtonDefault = 1222,
    ListViewHeaderAddButtonDefault = 1223,
    ListViewRowClearButtonDefault = 1224,
    ListViewRowAddButtonDefault = 1225,
    ListViewGroupClearButtonDefault = 1226,
    ListViewGroupExpandButtonDefault = 1227,

    //Separator
    SeparatorHorizontal = 1301,
    SeparatorVertical = 1302,
    PalletSeparatorHorizontal = 1303,

    //Command Group
    CommandGroupDefault = 1401,
    CommandGroupCustomize = 1402,

    //Control Bar
    ControlBarDefault = 1501,

    //Image Item
    ImageItemDefault = 1601,

    ComplextItemZeroMargin = 1701,

    //Unspecified
    NoTemplate = UInt16.MaxValue,
};

#endregion
