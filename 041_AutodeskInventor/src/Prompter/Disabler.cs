namespace Autodesk.Inventor.Prompter
{
    /// <summary>
    /// Disables the response of a built-in prompter while one of Options is the chosen option,
    /// e.g. Cancel cannot be remembered for the session.
    /// </summary>
    public class Disabler
    {
        public PrompterResponseValue Response { get; set; }
        public PrompterOptionEnum Options { get; set; }
    }
}
