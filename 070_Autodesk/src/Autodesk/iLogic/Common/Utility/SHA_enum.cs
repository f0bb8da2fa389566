namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// shaSuccess is zero, so a default value reads as success.
    /// </summary>
    internal enum SHA_enum
    {
        shaSuccess = 0,
        shaNull = 1,            // Null pointer parameter
        shaInputTooLong = 2,    // input data too long
        shaStateError = 3       // called Input after FinalBlock
    };
}
