/*
 * Exposes the content-library operations of Content.Interface by forwarding each call to a
 * server-side content service. Factory prepares the process-wide SystemPrincipal, points it at the
 * database named by the caller's ticket and hands out one shared instance, so it must run before
 * any other member, since they all read SystemPrincipal.CurrentPrincipal.Token. Each operation
 * opens a principal scope for the named library, converts client objects to server objects through
 * Conversion, calls a freshly built decorated service, and converts the result back before the
 * scope is disposed. The provider holds no instance state; the shared state is the static
 * singleton and the current principal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;
using Connectivity.Content.Objects;
using Connectivity.Content.Services;
using Connectivity.Core.DataAccess;
using Connectivity.Core.Objects;
using Connectivity.Core.Security;
using CCServerProxies.Content;
using CCServerProxies.Security;

namespace CCServerProxies.Desktop
{
  /// <summary>
  /// Has no instance fields, so the one shared instance returned by Factory can serve every caller;
  /// per-call context comes only from the library name arguments and the current principal.
  /// </summary>
  public class ContentProvider : Content.Interface
  {
    /// <summary>
    /// Sets up the current principal and returns m_Singleton, the same object on every call; within
    /// this method the security context is read only for its Ticket.
    /// </summary>
    public static Content.Interface Factory(SecurityContext secCtxt)
    {
      // Creates a principal only when none exists yet, so repeated Factory calls reuse the
      // existing one; without this check the next line would dereference null.
      if (SystemPrincipal.CurrentPrincipal == null)
        SystemPrincipal.Assign();

      // Runs on every call, even when the principal already existed, so the database location
      // follows the ticket of the most recent Factory caller; a null secCtxt throws a
      // NullReferenceException here.
      SystemPrincipal.CurrentPrincipal.SetDBLocation(secCtxt.Ticket);

      return m_Singleton;
    }

    /// <summary>
    /// Builds a new ContentService and wraps it with ServiceDecorator on every read, so each
    /// operation below works on its own service object and nothing carries over between calls;
    /// reading Service twice in one method would yield two different instances.
    /// </summary>
    private static IContentService Service
    {
      get
      {
        return ServiceDecorator<IContentService>.Decorate(new ContentService());
      }
    }
    #region ContentProvider Member

    public void AddCategories (CCServerProxies.Security.SecurityContext secCtxt, string libName, string domainName, Content.Category[] cats)
    {
      // Pattern shared by the operations: Assign takes the current principal's token plus the
      // library name and returns a scope that the using block disposes on exit, including when the
      // service call throws. The conversion and service call both run inside that scope. Reading
      // CurrentPrincipal here requires Factory to have run first.
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // The whole category array is converted to server form in one call before the service sees
        // it.
        Service.AddCategories(domainName, Conversion.ClientToServer(cats));
      }
    }

    public void AddCategory (CCServerProxies.Security.SecurityContext secCtxt, string libName, string domainName, Content.Category cat, Guid parentCatName)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // parentCatName is a Guid despite its name and is passed straight through as the parent
        // identifier.
        Service.AddCategory(domainName, Conversion.ClientToServer(cat), parentCatName);
      }
    }

    public Int64 AddCategoryDomain (CCServerProxies.Security.SecurityContext secCtxt, string libName, string domainName, bool hidden)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        return Service.AddCategoryDomain(domainName, hidden);
      }
    }

    public void AddCategoryParameter (CCServerProxies.Security.SecurityContext secCtxt, string libName, string strDomain, Guid internalName, Content.CategoryParameter param)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        Service.AddCategoryParameter(strDomain, internalName, Conversion.ClientToServer(param));
      }
    }

    public Content.Family AddDerivedFamily (CCServerProxies.Security.SecurityContext secCtxt, string libName, Int64 libraryId, Guid familyId)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // The server family returned by the service is converted to a client Family while the
        // scope is still open, then returned.
        return Conversion.ServerToClient(Service.AddDerivedFamily(libraryId, familyId));
      }
    }

    public Content.Family AddFamilyFromLibrary (CCServerProxies.Security.SecurityContext secCtxt, string libName, string lang, Guid moniker, Guid srcLibraryMoniker, Guid srcMoniker, Guid srcRevisionId, bool srcActive, Content.FamilyAspect[] aspects, Byte[][] aspectBlobs )
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // aspects and aspectBlobs are handed to Conversion together, which combines the client
        // metadata and the byte payloads into one server FamilyAspect array. This overload names
        // the source library by a moniker Guid, whereas AddFamily below uses an Int64 id.
        return Conversion.ServerToClient(Service.AddFamilyFromLibrary(lang, moniker, srcLibraryMoniker, srcMoniker, srcRevisionId, srcActive, Conversion.ClientToServer (aspects, aspectBlobs)));
      }
    }

    public Content.Family AddFamily (CCServerProxies.Security.SecurityContext secCtxt, string libName, string lang, Guid moniker, Int64 srcLibraryId, Guid srcMoniker, Guid srcRevisionId, bool srcActive, Content.FamilyAspect[] aspects, Byte[][] aspectBlobs )
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // Same flow as AddFamilyFromLibrary except the source library is identified by
        // srcLibraryId.
        return Conversion.ServerToClient(Service.AddFamily(lang, moniker, srcLibraryId, srcMoniker, srcRevisionId, srcActive, Conversion.ClientToServer (aspects, aspectBlobs)));
      }
    }

    public void AddFamilyAspect (CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid internalName, Guid revisionId, string aspect, string index, string format, Byte[] data)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // The aspect payload is sent as raw bytes with no conversion, and nothing is returned to
        // the caller.
        Service.AddFamilyAspect(internalName, revisionId, aspect, index, format, data);
      }
    }

    public Content.Family DeleteFamilyAspect (CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid familyID, Guid revisionID, string aspectID, string index)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // Returns the family as the service reports it after the deletion, converted to client
        // form.
        return Conversion.ServerToClient(Service.DeleteFamilyAspect(familyID, revisionID, aspectID, index));
      }
    }

    public void CompleteUpdate (CCServerProxies.Security.SecurityContext secCtxt, string libName)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // Takes no arguments besides the scope, so the library it applies to is determined only by
        // libName passed to Assign.
        Service.CompleteUpdate();
      }
    }

    public void DeleteCategory (CCServerProxies.Security.SecurityContext secCtxt, string libName, string strDomain, string categoryName)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        Service.DeleteCategory(strDomain, categoryName);
      }
    }

    public void DeleteCategoryParameter (CCServerProxies.Security.SecurityContext secCtxt, string libName, string strDomain, Guid internalName, Guid paramInternalName)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        Service.DeleteCategoryParameter(strDomain, internalName, paramInternalName);
      }
    }

    public void DeleteDerivedFamilyLink (CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid moniker)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // The client operation maps to the service's DeleteDerivedFamilyLink_BumpRevision, so the
        // names differ across this boundary.
        Service.DeleteDerivedFamilyLink_BumpRevision(moniker);
      }
    }

    public void DeleteFamily (CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid moniker)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        Service.DeleteFamily(moniker);
      }
    }

    public Content.CategoryIcon [] FindCategoryIcons (CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid[] categoryIds)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // Array results go through type-specific helpers such as ServerToClient_CategoryIcon
        // rather than the overloaded ServerToClient.
        return Conversion.ServerToClient_CategoryIcon(Service.FindCategoryIcons(categoryIds));
      }
    }

    public Content.Family [] GetAllDirtyFamilies (CCServerProxies.Security.SecurityContext secCtxt, string libName)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        return Conversion.ServerToClient_Family(Service.GetAllDirtyFamilies());
      }
    }

    public Content.FamilyAspect [] GetAllFamilyAspects (CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid familyId, out Byte[][] aspectBlobs)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // aspectBlobs is assigned by the conversion, which splits the server aspects into client
        // metadata and separate byte arrays.
        return Conversion.ServerToClient_FamilyAspect(Service.GetAllFamilyAspects(familyId), out aspectBlobs);
      }
    }

    public Content.Category [] GetCategories (CCServerProxies.Security.SecurityContext secCtxt, string libName, string strDomain, string strLanguage)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        return Conversion.ServerToClient(Service.GetCategories(strDomain, strLanguage));
      }
    }

    public Content.Category GetCategory (CCServerProxies.Security.SecurityContext secCtxt, string libName, string domainName, string categoryName, string strLanguage, bool getParams, bool getSubcats, bool getAttributes)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        return Conversion.ServerToClient(Service.GetCategory(domainName, categoryName, strLanguage, getParams, getSubcats, getAttributes));
      }
    }

    public Content.Domain [] GetCategoryDomains (CCServerProxies.Security.SecurityContext secCtxt, string libName)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        return Conversion.ServerToClient(Service.GetCategoryDomains());
      }
    }

    public Content.DerivedFamilyLink [] GetDerivedFamilyLinksByFamilyMonikers (CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid [] monikerArray)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
      // we don't want to break here. we want to silent report during importing.
        try {
            // Any exception from the service call or the conversion is caught inside the scope and
            // becomes a null return, so callers see null rather than an exception; the principal
            // scope is still disposed on the way out.
            return Conversion.ServerToClient_DerivedFamilyLink(Service.GetDerivedFamilyLinksByFamilyMonikers(monikerArray));
        }
        catch (Exception) {
            return null;
        }
      }
    }

   public Content.Family [] GetFamiliesByMonikers (CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid [] monikers)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        return Conversion.ServerToClient_Family(Service.GetFamiliesByMonikers(monikers));
      }
    }

    public Content.FamilyAspect GetFamilyAspect (CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid familyId, string aspectName, string index, out byte[] data)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // data is filled by Conversion from the single server aspect the service returns.
        return Conversion.ServerToClient(Service.GetFamilyAspect(familyId, aspectName, index), out data);
      }
    }

    public Content.FamilyAspect [] GetFamilyAspects(CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid familyId, string[] aspectNames, out byte[][] datas)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
	    // The service method is GetFamilyAspectsByAspectNames; its result is held as a non-generic
	    // ICollection and passed to the same conversion GetAllFamilyAspects uses, which also
	    // produces datas.
	    ICollection aspects = Service.GetFamilyAspectsByAspectNames(familyId, aspectNames);
        return Conversion.ServerToClient_FamilyAspect(aspects, out datas);
      }
    }

    public string[ ] GetFamilyAspectIndexNamesByMoniker (CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid idObject, string strTypeNamespace, string strTypeName, string strDataNamespace, string strDataAspect)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // Index names are read through the generic object-data API: idObject and the type and data
        // namespaces pass straight to GetObjectDataIndexes, and the string array is returned
        // unconverted.
        return Service.GetObjectDataIndexes(idObject, strTypeNamespace, strTypeName, strDataNamespace, strDataAspect);
      }
    }

    public string[ ] GetFamilyAspectNamesByMoniker (CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid idObject, string strTypeNamespace, string strTypeName, string strDataNamespace)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // Same object-data API one level up, returning the aspect names of the object instead of
        // the indexes of one aspect.
        return Service.GetObjectDataAspects(idObject, strTypeNamespace, strTypeName, strDataNamespace);
      }
    }

    public Content.FamilyAspect [ ] GetFamilyAspectsByMonikers (CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid [ ] monikers, string aspectName, out Byte[][] aspectBlobs)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // One aspectName is applied across all the given monikers, and the blobs come back through
        // aspectBlobs.
        return Conversion.ServerToClient_FamilyAspect(Service.GetFamilyAspectsByMonikers(monikers, aspectName), out aspectBlobs);
      }
    }

    public Content.Family GetFamilyByMoniker (CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid moniker)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        return Conversion.ServerToClient(Service.GetFamilyByMoniker(moniker));
      }
    }

    public Guid GetLibraryId (CCServerProxies.Security.SecurityContext secCtxt, string libraryName)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libraryName))
      {
        // The scope uses the parameter libraryName; the service's Guid is returned unchanged.
        return Service.GetLibraryId();
      }
    }

    public Content.LibraryInfo GetLibraryInfo (CCServerProxies.Security.SecurityContext secCtxt, string libName)
    {
      // Tested before Assign, so for an empty name no principal scope is opened and no service
      // object is built.
      if (libName.Length == 0)
      {
        // This is nasty! We've got an unloaded or unknown library here (e.g. Revit is still putting up its splash screen at 
        // startup, but we're being asked - incorrectly - for attribute path information).  Only known case as of this writing 
        // is that the Revit add-in through the .salerecord.cs does this in a bunch of places, and not necessarily wrongly - the 
        // code in question supports returning null for no info.  Here we get defensive and return an empty library info if the
        // library name is empty, because bumping the protocol a rev for this one nasty thing that we'll eventually fix, which 
        // would then become incompatible with *all* Desktop code, is too much nasty for one thing to do!
        return new Content.LibraryInfo();
      }

      // Reached only for non-empty library names.
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        return Conversion.ServerToClient(Service.GetLibraryInfo());
      }
    }

    public Content.TableOfContents GetMergedTableOfContents (CCServerProxies.Security.SecurityContext secCtxt, string lang, long [] libraryIds)
    {
      // Assign gets only the token and no library name, because the libraries to merge are given
      // to the service as libraryIds.
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token))
      {
        return Conversion.ServerToClient(Service.GetMergedTableOfContents(lang, libraryIds));
      }
    }

    public Guid GetObjectVersion (CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid idObject, string strTypeNamespace, string strTypeName)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        return Service.GetObjectVersion(idObject, strTypeNamespace, strTypeName);
      }
    }

    public Content.TableOfContents GetTableOfContents2 (CCServerProxies.Security.SecurityContext secCtxt, string libName, string lang)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // The language string is passed through and the server table of contents is converted to
        // client form.
        return Conversion.ServerToClient(Service.GetTableOfContents2(lang));
      }
    }

    public Guid GetTableOfContentsVersion (CCServerProxies.Security.SecurityContext secCtxt, string libName)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        return Service.GetTableOfContentsVersion();
      }
    }

    public int NeedsUpdate (CCServerProxies.Security.SecurityContext secCtxt, string libName)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // The int is returned exactly as the service produces it.
        return Service.NeedsUpdate();
      }
    }

    public System.Xml.XmlNode SearchFullText (CCServerProxies.Security.SecurityContext secCtxt, string libName, ContentQuery query)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // Only the query is converted; the XmlNode result goes back to the caller as the service
        // built it.
        return Service.SearchFullText(Conversion.ClientToServer(query));
      }
    }

    public System.Xml.XmlNode Search (CCServerProxies.Security.SecurityContext secCtxt, string libName, ContentQuery query, bool recurse)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // Same flow as SearchFullText with the recurse flag passed through.
        return Service.Search(Conversion.ClientToServer(query), recurse);
      }
    }

    public void UpdateCategory (CCServerProxies.Security.SecurityContext secCtxt, string libName, string strDomain, Guid internalName, Content.Value[] displayNames, string icon, Content.CategoryAttribute[] attributes)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // displayNames and attributes are converted separately, while icon goes through as a plain
        // string.
        Service.UpdateCategory(strDomain, internalName, Conversion.ClientToServer(displayNames), icon, Conversion.ClientToServer(attributes));
      }
    }

    public Content.DerivedFamilyLink UpdateDerivedFamilyLink (CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid moniker, Int64 srcLibraryId, Guid srcRevisionId, bool active)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // Maps to the service's UpdateDerivedFamilyLink_BumpRevision and converts the returned
        // server link to client form.
        return Conversion.ServerToClient(Service.UpdateDerivedFamilyLink_BumpRevision(moniker, srcLibraryId, srcRevisionId, active));
      }
    }

    public Content.Family UpdateFamily (CCServerProxies.Security.SecurityContext secCtxt, string libName, string lang, Guid id, Guid revisionId, Content.FamilyAspect[] aspects, Byte[][] aspectBlobs)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // The client aspects and blobs are combined into server aspects in the same way AddFamily
        // does before the service call.
        Connectivity.Content.Objects.FamilyAspect[] serverAspects = Conversion.ClientToServer(aspects, aspectBlobs);
        return Conversion.ServerToClient(Service.UpdateFamily(lang, id, revisionId, serverAspects));
      }
    }

    public Content.LibraryInfo UpdateLibraryInfo (CCServerProxies.Security.SecurityContext secCtxt, string libName, Content.LibraryInfo libraryInfo)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // Round trip: the client info is converted to server form, the service returns the updated
        // info, and that is converted back.
        return Conversion.ServerToClient(Service.UpdateLibraryInfo(Conversion.ClientToServer(libraryInfo)));
      }
    }
    #endregion

    /// <summary>
    /// Does nothing; the provider holds no per-instance data for this to reset.
    /// </summary>
    public void InvalidateCache(SecurityContext secCtx)
    {
    }

    /// <summary>
    /// Takes no security context, only the library name, yet still needs CurrentPrincipal to exist,
    /// so Factory must have run.
    /// </summary>
    public bool GetReadOnly (string libName)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        return Service.GetLibraryReadOnly();
      }
    }

    public Guid[] GetCategoryRoots( CCServerProxies.Security.SecurityContext secCtxt, string libName, CCServerProxies.Content.DBFilter filter )
    {
      using ( SystemPrincipal.Assign( SystemPrincipal.CurrentPrincipal.Token, libName ) )
      {
        // The client DBFilter is converted to the server filter; the Guid array comes back
        // unconverted.
        return Service.GetCategoryRoots( Conversion.ClientToServer( filter ) );
      }
    }

    public Guid[] GetCategoriesByParent( CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid ParentCat, bool recursive, CCServerProxies.Content.DBFilter filter )
    {
      using ( SystemPrincipal.Assign( SystemPrincipal.CurrentPrincipal.Token, libName ) )
      {
        // recursive and the converted filter are forwarded together with the parent category id.
        return Service.GetCategoriesByParent( ParentCat, recursive, Conversion.ClientToServer( filter ) );
      }
    }

    public string[] GetCategoryPropertyValues( CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid[] catIds, Guid[] propIds, string lang )
    {
      using ( SystemPrincipal.Assign( SystemPrincipal.CurrentPrincipal.Token, libName ) )
      {
        // catIds and propIds are forwarded with lang; the resulting strings are returned without
        // conversion.
        return Service.GetCategoryPropertyValues(catIds, propIds, lang );
      }
    }

    public string[] GetFamilyPropertyValues( CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid[] famIds, Guid[] propIds, string lang )
    {
      using ( SystemPrincipal.Assign( SystemPrincipal.CurrentPrincipal.Token, libName ) )
      {
        return Service.GetFamilyPropertyValues( famIds, propIds, lang );
      }
    }

    public Guid[] GetFamiliesByCategory( CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid parentCat, CCServerProxies.Content.DBFilter filter )
    {
      using ( SystemPrincipal.Assign( SystemPrincipal.CurrentPrincipal.Token, libName ) )
      {
        return Service.GetFamiliesByCategory( parentCat, Conversion.ClientToServer( filter ) );
      }
    }

    public Guid GetParentCategory( CCServerProxies.Security.SecurityContext secCtx, string libName, Guid categoryId )
    {
      using ( SystemPrincipal.Assign( SystemPrincipal.CurrentPrincipal.Token, libName ) )
      {
        return Service.GetParentCategory( categoryId );
      }
    }

    public Guid[] GetAllFamilies( CCServerProxies.Security.SecurityContext secCtx, string libName )
    {
      using ( SystemPrincipal.Assign( SystemPrincipal.CurrentPrincipal.Token, libName ) )
      {
        // Unlike the other operations, libName goes both to Assign and to the service method
        // GetAllFamilyGuids.
        return Service.GetAllFamilyGuids( libName );
      }
    }

    public Guid[] GetCategoryParametersByCategory( CCServerProxies.Security.SecurityContext secCtx, string libName, Guid categoryId, bool allCategoryParameters )
    {
      using ( SystemPrincipal.Assign( SystemPrincipal.CurrentPrincipal.Token, libName ) )
      {
        // allCategoryParameters is forwarded unchanged with the category id.
        return Service.GetCategoryParametersByCategory( categoryId, allCategoryParameters );
      }
    }

    public Guid[] GetCategoryParametersByParameter( CCServerProxies.Security.SecurityContext secCtx, string libName, Guid parameterId)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // The client name GetCategoryParametersByParameter maps to the service's
        // GetCategoryParametersByCategoryParameter.
        return Service.GetCategoryParametersByCategoryParameter(parameterId);
      }
    }

    public string[] GetCategoryParameterPropertyValues( CCServerProxies.Security.SecurityContext secCtx, string libName, Guid[] catParamIds, Guid[] props, string lang )
    {
      using ( SystemPrincipal.Assign( SystemPrincipal.CurrentPrincipal.Token, libName ) )
      {
        return Service.GetCategoryParameterPropertyValues( catParamIds, props, lang );
      }
    }

    public Guid[] GetCategoriesByFamily( CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid famId )
    {
      using ( SystemPrincipal.Assign( SystemPrincipal.CurrentPrincipal.Token, libName ) )
      {
        return Service.GetCategoriesByFamily( famId );
      }
    }

    public string GetCategoryTreeByFamily(CCServerProxies.Security.SecurityContext secCtxt, string libName, Guid familyGuid, int treeType, string lang)
    {
      using (SystemPrincipal.Assign(SystemPrincipal.CurrentPrincipal.Token, libName))
      {
        // treeType is forwarded as an int and the tree comes back as a single string.
        return Service.GetCategoryTreeByFamily(familyGuid, treeType, lang);
      }
    }
    public Content.CategoryParameterValue [ ] GetFamilyRowCatParams (CCServerProxies.Security.SecurityContext secCtx, string libraryName, Guid [ ] familyMonikers, string [ ] rowIds, Guid [ ] paramMonikers, string language )
    {
      using ( SystemPrincipal.Assign( SystemPrincipal.CurrentPrincipal.Token, libraryName ) )
      {
        // Forwards to the service's GetFamilyRowCatParamVals and converts the result through the
        // overloaded ServerToClient.
        return Conversion.ServerToClient(Service.GetFamilyRowCatParamVals( familyMonikers, rowIds, paramMonikers, language ));
      }
    }

    /// <summary>
    /// Accepts a window handle and library names but performs no work and sends nothing to that
    /// window.
    /// </summary>
    public void TryToUpdateRemoteLibs(SecurityContext secCtx, IntPtr hWndForAsyncMsg, string[] libNames)
    {
      // Nothing to do here
    }

    #region Singleton
    /// <summary>
    /// Created once when the class's static fields are initialized, before Factory first reads it;
    /// being readonly, it stays the same instance that Factory returns for the life of the
    /// application domain.
    /// </summary>
    private static readonly Content.Interface m_Singleton = new ContentProvider();
    #endregion
  }
}
