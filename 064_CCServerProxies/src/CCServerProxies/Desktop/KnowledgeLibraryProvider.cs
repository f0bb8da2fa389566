using System;

using CCServerProxies.KnowledgeLibrary;
using CCServerProxies.Security;

using Connectivity.Core.DataAccess;
using Connectivity.Core.Security;
using Connectivity.Core.Services;

namespace CCServerProxies.Desktop
{
    /// <summary>
    /// Provides unified interface to the desktop Knowledge Library functionality.
    /// </summary>
    public class KnowledgeLibraryProvider : KnowledgeLibrary.Interface
    {
        /// <summary>
        /// Factory to retrieve an instance of the implementation.
        /// </summary>
        public static KnowledgeLibrary.Interface Factory(SecurityContext secCtxt)
        {
            // A process-wide principal has to exist before its database location can be set; later
            // calls reuse the one assigned here.
            if (SystemPrincipal.CurrentPrincipal == null)
            {
                SystemPrincipal.Assign();
            }

            // Runs on every call, so the location from the latest ticket replaces any earlier one
            // for all holders of the singleton.
            SystemPrincipal.CurrentPrincipal.SetDBLocation(secCtxt.Ticket);
            
            // Every caller gets the same instance; the provider keeps no per-context state, so
            // sharing it is what lets the principal carry the location.
            return m_Singleton;
        }

        /// <summary>
        /// Provides the dummy partition for supporting accessing the detail properties of Partition.
        /// </summary>
        internal static LibraryPartition DCPartition
        {
            get
            {
                // Lazily built and cached; two threads racing here may each build one, and the
                // last assignment wins.
                if (m_dummyPartition != null) return m_dummyPartition;
                
                m_dummyPartition = new LibraryPartition();
                m_dummyPartition.DispName = "Autodesk Desktop Content";
                m_dummyPartition.Id = "DC";
                // This partition carries no association updates.
                m_dummyPartition.UpdateAssocArray = null;
                
                return m_dummyPartition;
            }
        }

        /// <summary>
        /// Creates a new empty library.
        /// </summary>
        public KnowledgeLibrary.KnowledgeLibrary AddKnowledgeLibrary(SecurityContext secCtxt, string libraryName, Guid libraryGuid, string partitionId)
        {
            return Conversion.ServerToClient(Service.AddKnowledgeLibrary(libraryName, libraryGuid, partitionId));
        }

        /// <summary>
        /// Deletes an existing library file.
        /// </summary>
        public void DeleteLibraryById(SecurityContext secCtxt, long libraryId)
        {
            Service.DeleteKnowledgeLibrary(libraryId);
        }

        /// <summary>
        /// Deletes an existing library by name.
        /// </summary>
        public void DeleteLibraryByName(SecurityContext secCtxt, string libraryName)
        {
            Service.DeleteKnowledgeLibrary(libraryName);
        }

        /// <summary>
        /// Search the knowledge library for libraries with the specified ID (GUID) among those built for Desktop Content.
        /// </summary>
        public KnowledgeLibrary.KnowledgeLibrary[] FindKnowledgeLibraries(SecurityContext secCtxt, Guid[] libraryGuids, string partitionId)
        {
            // The partition ID is not passed on; the search covers all GUIDs regardless of
            // partition.
            return Conversion.ServerToClient_KnowledgeLibrary(Service.FindKnowledgeLibraries(libraryGuids));
        }

        /// <summary>
        /// Search the knowledge library for a library with the specified ID.
        /// </summary>
        public KnowledgeLibrary.KnowledgeLibrary[] FindKnowledgeLibrariesByIds(SecurityContext secCtxt, long[] ids)
        {
            return Conversion.ServerToClient_KnowledgeLibrary(Service.FindKnowledgeLibrariesByIds(ids));
        }

        /// <summary>
        /// Search the knowledge library for a library with the specified name.
        /// </summary>
        public KnowledgeLibrary.KnowledgeLibrary[] FindKnowledgeLibrariesByNames(SecurityContext secCtxt, string[] libnames)
        {
            return Conversion.ServerToClient_KnowledgeLibrary(Service.FindKnowledgeLibrariesByNames(libnames));
        }

        /// <summary>
        /// Search the knowledge library for a library with the specified partition ID.
        /// </summary>
        public KnowledgeLibrary.KnowledgeLibrary[] FindKnowledgeLibrariesByPartitionId(SecurityContext secCtxt, string partitionId)
        {
            // The partition ID is ignored and every library is returned, since the desktop store
            // has only the one fixed partition.
            return Conversion.ServerToClient_KnowledgeLibrary(Service.GetAllKnowledgeLibraries());
        }

        /// <summary>
        /// Retrieve information about all knowledge libraries.
        /// </summary>
        public KnowledgeLibrary.KnowledgeLibrary[] GetAllKnowledgeLibraries(SecurityContext secCtxt)
        {
            return Conversion.ServerToClient_KnowledgeLibrary(Service.GetAllKnowledgeLibraries());
        }

        public LibraryPartition[] GetAllLibraryPartitions(SecurityContext secCtxt)
        {
            // The desktop store exposes exactly one partition, the cached desktop content one.
            return new[] {DCPartition};
        }

        public void AnalyzeDatabase(SecurityContext secCtxt, string libraryName)
        {
            // Temporarily scopes the principal to the named library so the service works on that
            // database; disposal at the end of the block ends the scope even if the service
            // throws.
            using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libraryName))
            {
                Service.AnalyzeDatabase();                
            }
        }

        public void VacuumDatabase(SecurityContext secCtxt, string libraryName)
        {
            // Same scoping as analysis: the vacuum applies only to the named library's database
            // while the block runs.
            using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libraryName))
            {
                Service.VacuumDatabase();
            }
        }

        /// <summary>
        /// Takes no security context, so it acts under whatever principal is current.
        /// </summary>
        public bool SetInternalOption(string key, string value)
        {
            return Service.SetInternalOption(key, value);
        }

        public void MigrateKnowledgeLibrary(SecurityContext secCtxt, string libraryName)
        {
            // Migration runs against the named library only while this scope is held.
            using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libraryName))
            {
                Service.MigrateKnowledgeLibrary();
            }
        }

        /// <summary>
        /// Each access creates and decorates a new service, so no service state survives between
        /// calls.
        /// </summary>
        private static Connectivity.Core.Services.IKnowledgeLibraryService Service => ServiceDecorator<Connectivity.Core.Services.IKnowledgeLibraryService>.Decorate(new KnowledgeLibraryService());
        private static readonly KnowledgeLibrary.Interface m_Singleton = new KnowledgeLibraryProvider();
        private static LibraryPartition m_dummyPartition = null;
    }
}
