using Autodesk.UiaSupport;

namespace Autodesk.UIModel
{
    /// <summary>
    /// The UIMItemIDProvider Class.
    /// Provides ID generator for UIMItem instance.
    /// </summary>
    public static class UIMItemIDProvider
    {
        private static IElementIDGenerator mUIMItemIDGenerator;

        /// <summary>
        /// Reset UIMItemIDGenerator provider.
        /// </summary>
        public static void Reset()
        {
            // Clearing the cached generator makes the next Provider get choose again between the
            // UIA and default generators.
            mUIMItemIDGenerator = null;
        }

        /// <summary>
        /// Get UIMItem Id Generator for UIMItem and IUIElement instance.
        /// </summary>
        public static IElementIDGenerator Provider
        {
            get
            {
                // Create a new instance in first time
                if (mUIMItemIDGenerator == null)
                {
                    // The UIA check runs only on the first get after a reset, so a later change to
                    // the recording or replay flags has no effect until Reset is called.
                    if (true == UIASupport.IsUIARecordingEnabled || true == UIASupport.IsUIAReplayingEnabled)
                    {
                        mUIMItemIDGenerator = new UIAUIMItemIDGenerator();
                        return mUIMItemIDGenerator;
                    }
                    mUIMItemIDGenerator = new InvDefaultUIMItemIDGenerator();
                }

                // Return the static instance in order to control version easier.
                return mUIMItemIDGenerator;
            }
        }
    }

    /// <summary>
    /// Provide the generator for inventor which integrates UIA information into UIMItems.
    /// </summary>
    public static class InvUiaIDProvider
    {
        private static IElementIDGenerator mInvUiaIDGenerator;

        /// <summary>
        /// Reset UIMItemIDGenerator provider.
        /// </summary>
        public static void Reset()
        {
            mInvUiaIDGenerator = null;
        }

        /// <summary>
        /// Get UIMItem Id Generator for UIMItem and IUIElement instance.
        /// </summary>
        public static IElementIDGenerator Provider
        {
            get
            {
                // Create a new instance in first time
                if (mInvUiaIDGenerator == null)
                {
                    // Unlike UIMItemIDProvider, this always hands out the UIA generator, whatever
                    // the recording or replay flags say.
                    mInvUiaIDGenerator = new UIAUIMItemIDGenerator();
                }

                // Return the static instance in order to control version easier.
                return mInvUiaIDGenerator;
            }
        }
    }
}
