namespace Autodesk.Inventor.UIModel.Browser
{
    public static class BrowserConsts
    {
        /// <summary>
        /// Differences smaller than this are treated as zero when checking scroll offsets, so
        /// rounding noise does not flip the visibility of the notification symbol.
        /// </summary>
        public const double SCROLL_DETECTION = 0.000001;    // Provide enough accuracy to detect visible/invisible notification symbol
    }
}
