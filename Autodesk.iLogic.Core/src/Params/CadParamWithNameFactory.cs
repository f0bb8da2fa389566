namespace iLogic
{
    using Inventor;

    public static class CadParamWithNameFactory
    {
        /// <summary>The parameter under the name that a rule gives it (its own name when the name is empty).</summary>
        public static CadParamWithName CreateCadParamWithName(Parameter parameter, string name) =>
            new CadParamWithName(parameter, name, string.Empty);
    }
}
