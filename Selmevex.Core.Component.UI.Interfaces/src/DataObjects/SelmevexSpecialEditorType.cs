namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// The editor an attribute field is edited with in the attribute grid.
    /// </summary>
    public enum SelmevexSpecialEditorType
    {
        StandardTextEdit,
        ComboBoxEdit,
        ComboBox,
        CheckEdit,
        CheckEditTriState,
        ButtonEdit,
        PopupColorEdit,
        DateEdit,
        IntegerEdit,
        FloatingEdit,
        WrapTextEdit,
    }
}
