namespace iLogic.RuleStorage
{
    using System;

    /// <summary>
    /// A parameter reference as an old-format rule kept it: the parameter's key bytes, its document's path and
    /// whether it is an optional argument.
    /// </summary>
    public class ParameterReferenceKey
    {
        public ParameterReferenceKey(byte[] key, string documentPath, bool isOptionalArgument)
        {
            Key = key ?? new byte[0];
            DocumentPath = documentPath ?? string.Empty;
            IsOptionalArgument = isOptionalArgument;
        }

        public byte[] Key { get; }
        public string DocumentPath { get; }
        public bool IsOptionalArgument { get; }

        public override string ToString() => (IsOptionalArgument ? "O" : "I") + DocumentPath + "|" + Convert.ToBase64String(Key);
    }
}
