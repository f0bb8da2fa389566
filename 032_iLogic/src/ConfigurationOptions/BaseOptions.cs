namespace iLogic.ConfigurationOptions
{
    /// <summary>
    ///     Base for option sets that are synchronized with Inventor.
    /// </summary>
    public abstract class BaseOptions
    {
        /// <summary>
        /// Pulls the current values from Inventor into this object; WriteToInventor pushes them
        /// back.
        /// </summary>
        public abstract void ReadFromInventor();

        public abstract void WriteToInventor();
    }
}
