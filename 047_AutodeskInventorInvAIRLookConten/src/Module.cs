/*
 * Gives the rest of the content lazily loaded, process-wide WPF resource dictionaries: QAT, info
 * center, balloons, toolbars, toolbar image names, themes and tutorials. Each is read from a pack
 * URI in this assembly on first access and kept in a static field. Menu resources are taken from
 * the ribbon UI resources module instead of being loaded here. Loading goes through
 * LoadResourceDirectionary, which returns null on any exception. Because a null field counts as
 * not loaded, a failed load is tried again on the next access. ResetQatResources drops the cached
 * QAT dictionary so the next read loads it again.
 */
using System;
using System.Windows;

// Themes/generic.xaml holds the default styles of the content's controls (AppFrameSearch sets its DefaultStyleKey).
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace Autodesk.Inventor.InvAIRLookContent
{
    #region module definition
    /// <summary>
    ///  Static class holds all resource dictionaries
    /// </summary>
    public static class Module
    {
        #region Public resource property
        /// <summary>
        /// Cached in mResourceDictionary, the only field ResetQatResources clears; the other caches
        /// are kept for the life of the process.
        /// </summary>
        public static ResourceDictionary QatResources
        {
            get
            {
                if (mResourceDictionary == null)
                {
                    mResourceDictionary = LoadResourceDirectionary(@"/InvAIRLookContent;component/Resources/Qat/QatResources.xaml");
                }

                return mResourceDictionary;
            }
        }

        public static ResourceDictionary InfoCenterResources
        {
            get
            {
                if (mInfoResourceDictionary == null)
                {
                    mInfoResourceDictionary = LoadResourceDirectionary(@"/InvAIRLookContent;component/Resources/InfoCenter/InfoCenter.xaml");
                }
                return mInfoResourceDictionary;

            }
        }

        public static ResourceDictionary BalloonResources
        {
            get
            {
                if (mBalloonResourceDictionary == null)
                {
                    mBalloonResourceDictionary = LoadResourceDirectionary(@"/InvAIRLookContent;component/Resources/Balloon/Balloons.xaml");
                }
                return mBalloonResourceDictionary;

            }
        }


        //---------------------------------------------------------------------
        /// <summary>
        /// Accessing the menu resource dictionary shared by the ribbon UI resources module.
        /// </summary>        
        public static ResourceDictionary MenuResources
        {
            get
            {
                if (mMenuResourceDictionary == null)
                {
                    // Stores whatever InvRibbonUIResources returns; if that is null, the next
                    // access asks again.
                    mMenuResourceDictionary = InvRibbonUIResources.ResourceModules.MenuResources;
                }
                return mMenuResourceDictionary;
            }
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Accessing the Toolbar resource dictionary
        /// </summary>
        /// 
        public static ResourceDictionary ToolbarResources
        {
            get
            {
                if (mToolbarDictionary == null)
                {
                    // Entries are looked up by toolbar source key and cast to ToolBarSource by
                    // InvToolbarTraySource and NonInvCmdToolbar.
                    mToolbarDictionary = LoadResourceDirectionary(@"/InvAIRLookContent;component/Resources/Toolbar/Toolbars.xaml");
                }
                return mToolbarDictionary;
            }
        }

        public static ResourceDictionary ToolbarResDict
        {
            get
            {
                if (mToolbarResourceDictionary == null)
                {
                    // Holds strings keyed by button Id, plus "SearchToolBarRemoveFilterItem".
                    // Callers append them to InvToolbarManager.GetToolbarImagePath() to build
                    // image URIs.
                    mToolbarResourceDictionary = LoadResourceDirectionary(@"/InvAIRLookContent;component/Resources/Toolbar/ToolbarRes.xaml");
                }
                return mToolbarResourceDictionary;
            }
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Accessing the Themes resource dictionary
        /// </summary>
        public static ResourceDictionary Themes
        {
            get
            {
                if (mThemes == null)
                {
                    // The same generic.xaml the ThemeInfo attribute points WPF to.
                    mThemes = LoadResourceDirectionary(@"/InvAIRLookContent;component/Themes/generic.xaml");
                }
                return mThemes;
            }
        }
        /// <summary>
        /// Accessing the Tutorial resource dictionary
        /// </summary>
        public static ResourceDictionary Tutorials
        {
            get
            {
                if (mInvTutorialResourceDictionary == null)
                {
                    mInvTutorialResourceDictionary = LoadResourceDirectionary(@"/InvAIRLookContent;component/Themes/InvTutorial.xaml");
                }
                return mInvTutorialResourceDictionary;
            }
        }

        #endregion

        #region Private resource property

        ///////////////////////////////////////////////////////////////////////
        /// Function to load resource dictionaries using WPF's native method
        ///
        public static ResourceDictionary LoadResourceDirectionary(String uri)
        {
            // Starts as null so that every failure path returns null.
            ResourceDictionary resourceDictionary = null;

            try
            {
                // The cast throws when the XAML root is not a ResourceDictionary. That exception,
                // like any other, lands in one of the empty catch blocks below, and the method
                // returns null.
                resourceDictionary = (ResourceDictionary)System.Windows.Application.LoadComponent(new Uri(uri, UriKind.RelativeOrAbsolute));
            }
            catch (ArgumentNullException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (Exception)
            {
            }
            return resourceDictionary;
        }


        #endregion

        #region resource access for ribbon button iterator

        ///////////////////////////////////////////////////////////////////////
        ///\brief Reset the qat resource dictionary
        ///
        public static void ResetQatResources()
        {
            // Only the QAT cache is dropped, and the next QatResources read loads a new
            // dictionary. References that callers already hold still point to the old one.
            mResourceDictionary = null;
        }
        #endregion

        #region Data Member
        /// <summary>
        /// Backs QatResources.
        /// </summary>
        private static ResourceDictionary mResourceDictionary = null;
        private static ResourceDictionary mInfoResourceDictionary = null;
        private static ResourceDictionary mBalloonResourceDictionary = null;
        private static ResourceDictionary mMenuResourceDictionary = null;
        private static ResourceDictionary mThemes = null;
        private static ResourceDictionary mInvTutorialResourceDictionary = null;
        private static ResourceDictionary mToolbarDictionary = null;
        private static ResourceDictionary mToolbarResourceDictionary = null;
        #endregion
    }
    #endregion
}
