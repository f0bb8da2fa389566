namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// What the value of a PathIdentifier matches. AutomationID is the other spelling of
    /// AutomationId that the player uses.
    /// </summary>
    public enum UiaElementPathIdentifierType
    {
        AutomationId = 0,
        AutomationID = AutomationId,
        Name = 1,
        Index = 2,
        SiblingNumberIndex = 3,
        Feature = 4,
    }
}
