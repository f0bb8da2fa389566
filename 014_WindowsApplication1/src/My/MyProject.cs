namespace WindowsApplication1.My
{
    /// <summary>
    /// The root of the VB "My" objects that the settings use: My.Application.
    /// </summary>
    internal static class MyProject
    {
        internal static MyApplication Application { get; } = new MyApplication();
    }
}
