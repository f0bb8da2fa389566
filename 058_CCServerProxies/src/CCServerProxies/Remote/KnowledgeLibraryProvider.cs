/*
 * Implements the knowledge-library interface by passing each call to the server's knowledge
 * library web service and turning the results into client types through Conversion.ServerToClient.
 * The service is reached through the connection that SecurityServiceMethods.GetServerConn picks.
 * Factory hands every caller one shared instance. The lookup by GUIDs and the lookup by partition
 * check RemoteContentCache under a fixed group key before calling the server, and they store
 * whatever they fetch. The database maintenance calls and the migration call do nothing, and
 * SetInternalOption reports false.
 */
using System;
using System.Linq;

using Autodesk.Connectivity.WebServices;
using CCServerProxies.Security;

namespace CCServerProxies.Remote
{
	public class KnowledgeLibraryProvider : CCServerProxies.KnowledgeLibrary.Interface
	{
		#region Private Members

		/// <summary>
		/// Fixed group key under which both cached lookups file their entries; the hash argument
		/// tells the entries apart.
		/// </summary>
		const string ALL_LIBS_KEY = "ALL_LIBS_088E0CC7-A7FF-4311-9645-F77F428D8026";
		/// <summary>
		/// Created once when the type initialises; the class keeps no instance fields, so every
		/// caller shares this one object.
		/// </summary>
		static readonly CCServerProxies.KnowledgeLibrary.Interface m_Singleton = new KnowledgeLibraryProvider();

		/// <summary>
		/// Looks the service up again on every call. GetServerConn picks the connection from global
		/// login state rather than from secCtxt, and a null connection makes this line throw
		/// NullReferenceException.
		/// </summary>
		KnowledgeLibraryService GetKnowledgeLibraryService(SecurityContext secCtxt)
		{
			return SecurityServiceMethods.GetServerConn(secCtxt).WebServiceManager.KnowledgeLibraryService;
		}

		#endregion

		#region Factory Method

		/// <summary>
		/// Returns the same instance on every call.
		/// </summary>
		public static CCServerProxies.KnowledgeLibrary.Interface Factory()
		{
			return m_Singleton;
		}

		#endregion

		#region KnowledgeLibraryProvider Interface

		public CCServerProxies.KnowledgeLibrary.KnowledgeLibrary AddKnowledgeLibrary(CCServerProxies.Security.SecurityContext secCtxt, string libraryName, Guid libraryGuid, string partitionId)
		{
			return CCServerProxies.Remote.Conversion.ServerToClient(GetKnowledgeLibraryService(secCtxt).AddKnowledgeLibrary(libraryName, libraryGuid, partitionId));
		}

		public void DeleteLibraryById(CCServerProxies.Security.SecurityContext secCtxt, long libraryId)
		{
			GetKnowledgeLibraryService(secCtxt).DeleteLibraryById(libraryId);
		}

		public void DeleteLibraryByName(CCServerProxies.Security.SecurityContext secCtxt, string libraryName)
		{
			GetKnowledgeLibraryService(secCtxt).DeleteLibraryByName(libraryName);
		}

		public CCServerProxies.KnowledgeLibrary.KnowledgeLibrary[] FindKnowledgeLibraries(CCServerProxies.Security.SecurityContext secCtxt, Guid[] libraryGuids, string partitionId)
		{
			Autodesk.Connectivity.WebServices.KnowledgeLibrary[] serverResults;
			// Key text is host, user id, the GUIDs joined with no separator, then the method name,
			// hashed with string.GetHashCode; for GUIDs a and b it hashes
			// host+user+a+b+"FindKnowledgeLibraries". A null libraryGuids makes String.Join throw
			// ArgumentNullException.
			int hashCode = (secCtxt.RemoteHost + secCtxt.UserID.ToString() + String.Join("", libraryGuids) + "FindKnowledgeLibraries").GetHashCode();
			// The cache is read even when UseRemoteContentCache is false; the flag only decides
			// whether a hit is used.
			object cachedValue = RemoteContentCache.Instance(secCtxt).Get(ALL_LIBS_KEY, hashCode);
			if (secCtxt.UseRemoteContentCache && cachedValue != null)
			{
				serverResults = (Autodesk.Connectivity.WebServices.KnowledgeLibrary[])cachedValue;
			}
			else
			{
				serverResults = GetKnowledgeLibraryService(secCtxt).FindKnowledgeLibraries(libraryGuids, partitionId);
				// Stores every server fetch, including when caching is off, so later calls made
				// with the flag on can hit it.
				RemoteContentCache.Instance(secCtxt).Add(ALL_LIBS_KEY, hashCode, serverResults);
			}
			// Conversion runs on every return, cached or fresh, so the cache holds server-side
			// arrays rather than client objects.
			return CCServerProxies.Remote.Conversion.ServerToClient(serverResults);
		}

		public CCServerProxies.KnowledgeLibrary.KnowledgeLibrary[] FindKnowledgeLibrariesByIds(CCServerProxies.Security.SecurityContext secCtxt, long[] ids)
		{
			return CCServerProxies.Remote.Conversion.ServerToClient(GetKnowledgeLibraryService(secCtxt).FindKnowledgeLibrariesByIds(ids));
		}

		public CCServerProxies.KnowledgeLibrary.KnowledgeLibrary[] FindKnowledgeLibrariesByNames(CCServerProxies.Security.SecurityContext secCtxt, string[] libnames)
		{
			return CCServerProxies.Remote.Conversion.ServerToClient(GetKnowledgeLibraryService(secCtxt).FindKnowledgeLibrariesByNames(libnames));
		}

		public CCServerProxies.KnowledgeLibrary.KnowledgeLibrary[] FindKnowledgeLibrariesByPartitionId(CCServerProxies.Security.SecurityContext secCtxt, string partitionId)
		{
			Autodesk.Connectivity.WebServices.KnowledgeLibrary[] serverResults;
			// Same pattern as FindKnowledgeLibraries with partitionId in place of the GUIDs; the
			// method-name suffix keeps these hashes apart from that method's entries under the
			// shared group key.
			int hashCode = (secCtxt.RemoteHost + secCtxt.UserID.ToString() + partitionId + "FindKnowledgeLibrariesByPartitionId").GetHashCode();
			object cachedValue = RemoteContentCache.Instance(secCtxt).Get(ALL_LIBS_KEY, hashCode);
			if (secCtxt.UseRemoteContentCache && cachedValue != null)
			{
				serverResults = (Autodesk.Connectivity.WebServices.KnowledgeLibrary[])cachedValue;
			}
			else
			{
				serverResults = GetKnowledgeLibraryService(secCtxt).FindKnowledgeLibrariesByPartitionId(partitionId);
				RemoteContentCache.Instance(secCtxt).Add(ALL_LIBS_KEY, hashCode, serverResults);
			}
			return CCServerProxies.Remote.Conversion.ServerToClient(serverResults);			
		}

		public CCServerProxies.KnowledgeLibrary.KnowledgeLibrary[] GetAllKnowledgeLibraries(CCServerProxies.Security.SecurityContext secCtxt)
		{
			return CCServerProxies.Remote.Conversion.ServerToClient(GetKnowledgeLibraryService(secCtxt).GetAllKnowledgeLibraries());
		}

		public CCServerProxies.KnowledgeLibrary.LibraryPartition[] GetAllLibraryPartitions(CCServerProxies.Security.SecurityContext secCtxt)
		{
			return CCServerProxies.Remote.Conversion.ServerToClient(GetKnowledgeLibraryService(secCtxt).GetAllLibraryPartitions());
		}

		/// <summary>
		/// Both database maintenance calls have empty bodies and have no effect.
		/// </summary>
		public void AnalyzeDatabase(CCServerProxies.Security.SecurityContext secCtxt, string libraryName)
		{
			//Not Supported
		}

		public void VacuumDatabase(CCServerProxies.Security.SecurityContext secCtxt, string libraryName)
		{
			//Not Supported
		}

		/// <summary>
		/// Returns false for every key and stores nothing.
		/// </summary>
		public bool SetInternalOption(string key, string value)
		{
			return false;
		}

		public void MigrateKnowledgeLibrary(CCServerProxies.Security.SecurityContext secCtxt, string libraryName)
		{
		}

		#endregion
	}
}
