/*
 * Sets up and tears down the process-wide SyntaxEditor services. OnStartup installs a threaded
 * parse dispatcher and a file-based assembly repository under the local application data folder.
 * It also loads parameter names, hooks the colour scheme name tests, and makes the VB auto case
 * corrector ignore Inventor parameter names. OnExit disposes the dispatcher and prunes the
 * repository cache.
 */
using ActiproSoftware.Text.Languages.DotNet.Reflection.Implementation;
using ActiproSoftware.Text.Parsing;
using ActiproSoftware.Text.Parsing.Implementation;
using ActiproSoftware.Text.Languages.VB.Implementation;
using ActiproSoftware.Text.Scanners;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting.Implementation;
using System;
using System.IO;
using System.Windows;
using ActiproSoftware.Text.Languages.VB.Scanners;
using ActiproSoftware.Text.Languages.DotNet.Reflection;

namespace Autodesk.iLogic.RuleEditor
{
    class SyntaxEditorLanguageFramework
    {
        // Methods
        internal static void OnStartup()
        {
            AmbientParseRequestDispatcherProvider.Dispatcher = new ThreadedParseRequestDispatcher();
            string asmRepoFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                @"Autodesk\Inventor\Assembly Repository");

            AmbientAssemblyRepositoryProvider.Repository = new FileBasedAssemblyRepository(asmRepoFolder);

            ParameterNameList.Initialize();
            try
            {
                InitializeColorScheme();
            }
            catch (TypeLoadException)
            {
                // Where WPF is missing (mono) the colour scheme cannot load, nor can the code editor
                // open: the rest of the add-in starts without them.
            }
            // Names matching an Inventor parameter, ignoring case, are left as typed by the auto
            // case corrector.
            VBAutoCaseCorrector.IsIgnoredName = ParameterNameList.IsInventorParameterName_IgnoreCase;
        }

        /// <summary>
        /// Keeping the SyntaxEditorColorScheme reference in its own non-inlined method means a
        /// TypeLoadException arises when this method is compiled at the call inside the try.
        /// Otherwise it could arise when OnStartup itself is compiled, outside the handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void InitializeColorScheme() => SyntaxEditorColorScheme.Initialize();

        internal static void OnExit()
        {
            IParseRequestDispatcher dispatcher = AmbientParseRequestDispatcherProvider.Dispatcher;
            if (dispatcher != null)
            {
                // The ambient slot is cleared before disposal so nothing fetches a dispatcher that
                // is being disposed.
                AmbientParseRequestDispatcherProvider.Dispatcher = null;
                dispatcher.Dispose();
            }

            // The null-conditional call skips pruning when no repository was ever set.
            AmbientAssemblyRepositoryProvider.Repository?.PruneCache();
        }
    }
}
