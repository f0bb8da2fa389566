/*
 * Keeps a single registry of named toolbars, creates the kind that matches the command flag, and
 * drives their idle UI updates.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Autodesk.UIModel;

namespace Autodesk.Inventor.InvAIRLookContent
{
    class InvToolbarManager
    {
        #region singleton
        /// <summary>
        /// One shared instance, reached through Instance.
        /// </summary>
        static InvToolbarManager _instance = new InvToolbarManager();
        public static InvToolbarManager Instance { get { return _instance; } }
        #endregion

        #region Variables
        Dictionary<String, InvToolbar> _All = new Dictionary<String, InvToolbar>();

        internal enum FilterToolbarCheckState
        {
            eClear = 1,
            eUnresolved = 2,
            eOutOfDate = 4
        };

        #endregion Variables

        public InvToolbarManager()
        {
        }

        /// <summary>
        /// Names must be unique, because Dictionary.Add throws on a duplicate. Creating or
        /// destroying sets the change flag that OnIdleUpdateUI checks.
        /// </summary>
        public InvToolbar Create(string name, bool bIsInvCmd)
        {
            InvToolbar toolbar;
            if (!bIsInvCmd)
                toolbar = new NonInvCmdToolbar(name);
            else
                toolbar = new InvCmdToolbar(name);

            _All.Add(name, toolbar);
            _CollectionChanged = true;
            return toolbar;
        }

        public void Destroy(string name)
        {
            // Removing an unknown name changes nothing but still sets the change flag.
            _All.Remove(name);
            _CollectionChanged = true;
        }

        public InvToolbar Find(string name)
        {
            InvToolbar toolbar = null;
            _All.TryGetValue(name, out toolbar);
            return toolbar;
        }



        #region callbacks

        /// <summary>
        /// Set by Create and Destroy so that OnIdleUpdateUI notices when a toolbar update has added
        /// or removed toolbars.
        /// </summary>
        bool _CollectionChanged;
        public void OnIdleUpdateUI(UpdateUIHelper helper)
        {
            _CollectionChanged = false;

            // Stops the loop as soon as the collection changes, since continuing a foreach over a
            // modified Dictionary throws; toolbars not yet reached wait for the next idle call.
            foreach (var kv in _All)
            {
                kv.Value.DoUpdateUI(helper);
                if (_CollectionChanged)
                    break;
            }
        }

        #endregion callbacks

        #region miscelaneous stuffs

        /// <summary>
        /// Toolbar images are in a Toolbar subfolder of the current theme's image path.
        /// </summary>
        public static string GetToolbarImagePath()
        {
            return UIMThemeManager.Instance.GetThemeImagePath() + "Toolbar/";
        }

        #endregion
    }

}
