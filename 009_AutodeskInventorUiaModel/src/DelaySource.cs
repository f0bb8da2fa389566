namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Where the delay of an ActionDelay came from.
    /// </summary>
    public enum DelaySource
    {
    }
}
