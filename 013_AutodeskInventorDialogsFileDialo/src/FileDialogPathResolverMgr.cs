/*
 * Holds at most one path resolver per solver type and lets callers replace, fetch or cancel them.
 * A finished resolve reports its results through PathResolverFinishedEventArgs, whose list and
 * string properties start empty rather than null.
 */
using System;
using System.Collections.Generic;
using Autodesk.Inventor.IPC;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    class FileDialogPathResolverMgr
    {
        public enum ESolverType
        {
            AddressHandler = 0,
            FileDialogUI = 1,
            FileChangeDetector = 2,
        }

        private Dictionary<ESolverType, FileDialogPathResolver> _Resolvers;

        public FileDialogPathResolverMgr()
        {
            _Resolvers = new Dictionary<ESolverType, FileDialogPathResolver>();
        }

        /// <summary>
        /// Replacing an existing entry does not cancel the resolver it replaces.
        /// </summary>
        public void SetResolver(ESolverType ownerType, FileDialogPathResolver resolver)
        {
            if (_Resolvers.ContainsKey(ownerType))
            {
                _Resolvers[ownerType] = resolver;
            }
            else
            {
                _Resolvers.Add(ownerType, resolver);
            }
        }

        /// <summary>
        /// Returns null for a type never set, or one cleared by CancelAll.
        /// </summary>
        public FileDialogPathResolver GetResolver(ESolverType ownerType)
        {
            if (_Resolvers.ContainsKey(ownerType))
            {
                return _Resolvers[ownerType];
            }

            return null;
        }

        /// <summary>
        /// Cancels each resolver and nulls its slot but keeps the key, so GetResolver then returns
        /// null for that type.
        /// </summary>
        public void CancelAll()
        {
            foreach (var item in _Resolvers)
            {
                item.Value?.Cancel();
                _Resolvers[item.Key] = null;
            }
        }
    }

    /// <summary>
    /// ResolverOwner identifies which owner started the resolve, so a listener can tell whose
    /// result arrived.
    /// </summary>
    class PathResolverFinishedEventArgs : EventArgs
    {
        public PathResolverFinishedEventArgs(object resolverOwner)
        {
            ResolverOwner = resolverOwner;
        }

        public object ResolverOwner { get; set; }

        public List<string> FullFilePathList { get; set; } = new List<string>();
        public IntPtr ResolvedPIDL { get; set; } = IntPtr.Zero;
        public string ResolvedFullPath { get; set; } = string.Empty;
        public string ResolvedFilterSpec { get; set; } = string.Empty;
        public string ResolvingPath { get; set; } = string.Empty;
        public List<string> PathListForHistory { get; set; } = new List<string>();

        /// <summary>
        /// Has no initializer, so it holds the enum's zero value until a resolver sets it.
        /// </summary>
        public EPathNameResult Result { get; set; }
    }
}
