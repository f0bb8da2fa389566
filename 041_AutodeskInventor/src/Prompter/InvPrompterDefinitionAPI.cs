namespace Autodesk.Inventor.Prompter
{
    /// <summary>
    /// A prompter created through the API (Module.CreatePrompter). Its message is one markup
    /// string, PromptText, with %s placeholders, shown through FlowParser.
    /// </summary>
    public class InvPrompterDefinitionAPI : InvPrompterDefinition
    {
        public string PromptText { get; set; }
    }
}
