namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Sign-in step of a case; the player hands it to UiaUtils.AutoSignIn. Password and Token are
    /// kept in Base64.
    /// </summary>
    public class ActionLogin : ActionUtility
    {
        public string Email { get; set; }

        public string Password { get; set; }

        public string Server { get; set; }

        public string Idp { get; set; }

        public string Token { get; set; }
    }
}
