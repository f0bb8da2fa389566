/*
 * Serves the content library interface against a remote server: most methods get a ContentService
 * for the caller's SecurityContext and library name, pass client objects through
 * Conversion.ClientToServer, and return server results through Conversion.ServerToClient. Many
 * read methods first look in RemoteContentCache, keyed by a hash of remote host, user id,
 * arguments and method name within the library. On a miss they call the server and store the
 * result. GetLibraryInfo compares the cached library revision with the server's, and on a mismatch
 * it calls ClearLibrary for that library before storing the new info. Large aspect requests are
 * split into blocks below the MTOM part limit, and full-text queries have their terms quoted
 * before they are sent.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Concurrent;

using CCServerProxies.Security;
using CCServerProxies.Object;
using CCServerProxies.Content;

using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServicesTools;

namespace CCServerProxies.Remote
{
 /// <summary>
 /// Holds no instance fields, so the one shared instance carries no per-call state; everything a
 /// call needs comes from its SecurityContext and library name arguments.
 /// </summary>
 public class ContentProvider : CCServerProxies.Content.Interface
 {
  /// <summary>
  /// Every caller gets the same static instance created when the type is initialised; no new
  /// provider is built per call.
  /// </summary>
  public static CCServerProxies.Content.Interface Factory()
  {
   return m_Singleton;
  }     

  /// <summary>
  /// Each public method calls this right before its remote call. It takes the connection for the
  /// security context, uses that connection's ContentService, and sets the knowledge library header
  /// to libName, so each request names the library given to that call.
  /// </summary>
  internal ContentService GetContentService(SecurityContext secCtxt, string libName)
  {
   ServerConn conn = SecurityServiceMethods.GetServerConn(secCtxt); 
   ContentService contentService = conn.WebServiceManager.ContentService;
   // A fresh header object is assigned each time rather than editing the previous one, so the
   // service always holds a header naming the library of the current call.
   contentService.KnowledgeLibraryHeaderValue = new KnowledgeLibraryHeader();
   contentService.KnowledgeLibraryHeaderValue.KnowledgeLibrary = libName;
   return contentService;
  }

  #region Interface Implementation

  /// <summary>
  /// Categories are converted to server form as one array and added to the named domain in a single
  /// request; nothing is returned.
  /// </summary>
  public void AddCategories(SecurityContext secCtxt, string libName, string domainName, CCServerProxies.Content.Category[] cats)
  {
   ContentService contentService = GetContentService(secCtxt, libName);      
   contentService.AddCategories(domainName, Conversion.ClientToServer(cats));
  }

  /// <summary>
  /// The parent is identified by a Guid while the new category is sent as a converted object.
  /// </summary>
  public void AddCategory(SecurityContext secCtxt, string libName, string domainName,
   CCServerProxies.Content.Category cat, Guid parentCatName)
  {
   ContentService contentService = GetContentService(secCtxt, libName);      
   contentService.AddCategory(domainName, Conversion.ClientToServer(cat), parentCatName);
  }

  /// <summary>
  /// The Int64 from the server is returned as is, with no conversion.
  /// </summary>
  public Int64 AddCategoryDomain(SecurityContext secCtxt, string libName, string domainName, bool hidden)
  {
   ContentService contentService = GetContentService(secCtxt, libName);      
   return contentService.AddCategoryDomain(domainName, hidden);
  }

  public void AddCategoryParameter(SecurityContext secCtxt, string libName, string strDomain, Guid internalName,
   CCServerProxies.Content.CategoryParameter param)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   contentService.AddCategoryParameter(strDomain, internalName, Conversion.ClientToServer(param));
  }

  /// <summary>
  /// The new derived family comes back as a server Family and is converted to the client type
  /// before it is returned.
  /// </summary>
  public CCServerProxies.Content.Family AddDerivedFamily(SecurityContext secCtxt, string libName, Int64 libraryId, Guid familyId)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return Conversion.ServerToClient(contentService.AddDerivedFamily(libraryId, familyId));
  }

  /// <summary>
  /// The source library is identified by its moniker Guid here, unlike AddFamily, which takes an
  /// Int64 id; aspects are converted, but the blobs are passed through unchanged, matched to the
  /// aspects by their order in the two arrays.
  /// </summary>
  public CCServerProxies.Content.Family AddFamilyFromLibrary(SecurityContext secCtxt, string libName, string lang, Guid moniker,
   Guid srcLibraryMoniker, 
   Guid srcMoniker, 
   Guid srcRevisionId, 
   bool srcActive, 
   CCServerProxies.Content.FamilyAspect[] aspects, 
   byte[][] aspectBlobs)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return Conversion.ServerToClient(contentService.AddFamilyFromLibrary(lang, moniker, srcLibraryMoniker, srcMoniker, srcRevisionId, srcActive,
    Conversion.ClientToServer(aspects), aspectBlobs));
  }

  /// <summary>
  /// Same as AddFamilyFromLibrary, except the source library is given by its Int64 id.
  /// </summary>
  public CCServerProxies.Content.Family AddFamily(SecurityContext secCtxt, string libName, string lang, Guid moniker,
   Int64 srcLibraryId, 
   Guid srcMoniker, 
   Guid srcRevisionId, 
   bool srcActive, 
   CCServerProxies.Content.FamilyAspect[] aspects, 
   byte[][] aspectBlobs)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return Conversion.ServerToClient(contentService.AddFamily(lang, moniker, srcLibraryId, srcMoniker, srcRevisionId, srcActive,
    Conversion.ClientToServer(aspects), aspectBlobs));
  }

  /// <summary>
  /// The aspect data bytes go to the server unchanged; only the header selects the library.
  /// </summary>
  public void AddFamilyAspect(SecurityContext secCtxt, string libName, Guid internalName, Guid revisionId, string aspect, string index,
   string format, Byte[] data)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   contentService.AddFamilyAspect(internalName, revisionId, aspect, index, format, data);
  }

  /// <summary>
  /// Returns the family as the server reports it after the aspect is removed, converted to the
  /// client type.
  /// </summary>
  public CCServerProxies.Content.Family DeleteFamilyAspect(SecurityContext secCtxt, string libName, Guid familyID, Guid revisionID, string aspectID, string index)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return Conversion.ServerToClient(contentService.DeleteFamilyAspect(familyID, revisionID, aspectID, index));
  }

  public void CompleteUpdate(SecurityContext secCtxt, string libName)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   contentService.CompleteUpdate();
  }

  public void DeleteCategory(SecurityContext secCtxt, string libName, string strDomain, String categoryName)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   contentService.DeleteCategory(strDomain, categoryName);
  }

  public void DeleteCategoryParameter(SecurityContext secCtxt, string libName, string strDomain, Guid internalName,
   Guid paramInternalName)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   contentService.DeleteCategoryParameter(strDomain, internalName, paramInternalName);
  }

  /// <summary>
  /// Forwards to the server's DeleteDerivedFamilyLink_BumpRevision call.
  /// </summary>
  public void DeleteDerivedFamilyLink(SecurityContext secCtxt, string libName, Guid moniker)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   contentService.DeleteDerivedFamilyLink_BumpRevision(moniker);
  }

  public void DeleteFamily(SecurityContext secCtxt, string libName, Guid moniker)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   contentService.DeleteFamily(moniker);
  }

  public CCServerProxies.Content.CategoryIcon[] FindCategoryIcons(SecurityContext secCtxt, string libName, Guid[] categoryIds)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return Conversion.ServerToClient(contentService.FindCategoryIcons(categoryIds));
  }

  /// <summary>
  /// Cached by host, user and method name within the library. On a hit the stored array is reused;
  /// on a miss the converted server result is stored. Either way the caller gets a deep copy, so
  /// changing the returned families never alters the cached array.
  /// </summary>
  public CCServerProxies.Content.Family[] GetAllDirtyFamilies(SecurityContext secCtxt, string libName)
  {
   Content.Family[] families = null;
   var key = RemoteContentCache.GetHash(secCtxt.RemoteHost, secCtxt.UserID.ToString(), "GetAllDirtyFamilies");
   object result = RemoteContentCache.Instance(secCtxt).Get(libName, key);
   if (result != null)//get it from cache
   {
    families = (Content.Family[]) result;
   }
   else
   {
    ContentService contentService = GetContentService(secCtxt, libName);
    families = Conversion.ServerToClient(contentService.GetAllDirtyFamilies());
    RemoteContentCache.Instance(secCtxt).Add(libName, key, families);
   }

   return Content.CCDeepCopy.DeepCopy(families);
  }
  
  /// <summary>
  /// The out blobs are filled directly by the service; only the aspect descriptions are converted.
  /// </summary>
  public CCServerProxies.Content.FamilyAspect[] GetAllFamilyAspects(SecurityContext secCtxt, string libName, Guid familyId,
   out byte[][] aspectBlobs)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return Conversion.ServerToClient(contentService.GetAllFamilyAspects(familyId, out aspectBlobs));
  }

  public CCServerProxies.Content.Category[] GetCategories(SecurityContext secCtxt, string libName, string strDomain, string strLanguage)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return Conversion.ServerToClient(contentService.GetCategories(strDomain, strLanguage));
  }

  public Guid GetCategoriesVersion(SecurityContext secCtxt, string libName, string strDomain)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return contentService.GetCategoriesVersion(strDomain);
  }

  /// <summary>
  /// The three flags are forwarded as given and decide what the server fills into the returned
  /// category.
  /// </summary>
  public CCServerProxies.Content.Category GetCategory(SecurityContext secCtxt, string libName, string domainName, string categoryName,
   string strLanguage, bool getParams, bool getSubcats, bool getAttributes)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return Conversion.ServerToClient(contentService.GetCategory(domainName, categoryName, strLanguage, getParams, getSubcats, getAttributes));
  }

  public CCServerProxies.Content.Domain[] GetCategoryDomains(SecurityContext secCtxt, string libName)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return Conversion.ServerToClient(contentService.GetCategoryDomains());
  }

  public CCServerProxies.Content.DerivedFamilyLink[] GetDerivedFamilyLinksByFamilyMonikers(SecurityContext secCtxt, string libName,
   Guid[] monikerArray)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return Conversion.ServerToClient(contentService.GetDerivedFamilyLinksByFamilyMonikers(monikerArray));
  }

  public CCServerProxies.Content.Family[] GetFamiliesByMonikers(SecurityContext secCtxt, string libName, Guid[] monikers)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return Conversion.ServerToClient(contentService.GetFamiliesByMonikers(monikers));
  }

    /// <summary>
    /// The catch only rethrows, so any exception from getting the service or the aspect reaches the
    /// caller unchanged; conversion happens only after a successful call.
    /// </summary>
    public CCServerProxies.Content.FamilyAspect GetFamilyAspect(SecurityContext secCtxt, string libName, Guid familyId, string aspectName, 
        string index, out Byte[] data)
    {
        Autodesk.Connectivity.WebServices.FamilyAspect fa = null;

        try
        {
            ContentService contentService = GetContentService(secCtxt, libName);
            fa = contentService.GetFamilyAspect(familyId, aspectName, index, out data);

        }
        catch (Exception)
        {
            throw;
        }
        return Conversion.ServerToClient(fa);
    }

  /// <summary>
  /// The out datas array is filled by the service call itself, so it is set whenever the call
  /// returns normally.
  /// </summary>
  public CCServerProxies.Content.FamilyAspect[] GetFamilyAspects(SecurityContext secCtxt, string libName, Guid familyId, string[] aspectNames,
   out Byte[][] datas)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return Conversion.ServerToClient(contentService.GetFamilyAspects(familyId, aspectNames, out datas));
  }

  /// <summary>
  /// Only the moniker and the aspect name go to the server; the result is the server's string array
  /// unchanged.
  /// </summary>
  public string[] GetFamilyAspectIndexNamesByMoniker(SecurityContext secCtxt, string libName, Guid idObject, string strTypeNamespace,
   string strTypeName, string strDataNamespace, string strDataAspect)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return contentService.GetFamilyAspectIndexNamesByMoniker(idObject, strDataAspect);
  }

  /// <summary>
  /// Only the moniker is sent; the server's name list is returned without conversion.
  /// </summary>
  public string[] GetFamilyAspectNamesByMoniker(SecurityContext secCtxt, string libName, Guid idObject, string strTypeNamespace,
   string strTypeName, string strDataNamespace)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return contentService.GetFamilyAspectNamesByMoniker(idObject);
  }

  /// <summary>
  /// Splits the moniker list so that no single request exceeds the service's MTOM MIME part limit.
  /// </summary>
  public CCServerProxies.Content.FamilyAspect[] GetFamilyAspectsByMonikers(SecurityContext secCtxt, string libName, Guid[] monikers,
   string aspectName, out Byte[][] aspectBlobs)
  {
   // Check to make sure we don't break the serivce
   int blockSize = WebServiceManager.Internal.GetMtomMaxMimeParts() - 1;

   // A null monikers array throws NullReferenceException here, before any remote call.
   int totalCount = monikers.Length;

   // With the limit at 100 parts, blockSize is 99, so up to 99 monikers are sent in one request.
   if (totalCount <= blockSize)
   {
    ContentService contentService = GetContentService(secCtxt, libName);
    return Conversion.ServerToClient(contentService.GetFamilyAspectsByMonikers(monikers,
     aspectName,
     out aspectBlobs));
   }
   else
   {
    // The full-size arrays are filled block by block so that results keep the order of the input
    // monikers.
    Autodesk.Connectivity.WebServices.FamilyAspect[] result = new Autodesk.Connectivity.WebServices.FamilyAspect[totalCount];
    aspectBlobs = new Byte[totalCount][];

    int processCount = 0;

    while (processCount < totalCount)
    {
     int remainingSize = totalCount - processCount;
     // Example with blockSize 99 and 250 monikers: blocks of 99, 99 and then 52, since the last
     // block takes only what remains.
     int min = remainingSize > blockSize ? blockSize : remainingSize;
     Guid[] monikerForBlock = new Guid[min];
            // Copies this block's monikers, starting at the current offset, into a request array
            // of the block size.
            Array.ConstrainedCopy(monikers, processCount, monikerForBlock, 0, monikerForBlock.Length);
     Byte[][] aspectBlobsForBlock = null;

     // The service is fetched again for each block, so every request sets the library header
     // again.
     ContentService contentService = GetContentService(secCtxt, libName);
     Autodesk.Connectivity.WebServices.FamilyAspect[] subResult = contentService.GetFamilyAspectsByMonikers(
      monikerForBlock,
      aspectName,
      out aspectBlobsForBlock);
            // Each block's aspects and blobs are written at the same offset as their monikers, so
            // entry i of the result belongs to monikers[i].
            Array.ConstrainedCopy(subResult, 0, result, processCount, subResult.Length);
            Array.ConstrainedCopy(aspectBlobsForBlock, 0, aspectBlobs, processCount, aspectBlobsForBlock.Length);

     // The offset grows by blockSize even for a shorter last block; in the example it goes 0, 99,
     // 198, 297, and 297 ends the loop.
     processCount = processCount + blockSize;
    }
    
    // Conversion to client types runs once over the combined array after all blocks are in.
    return Conversion.ServerToClient(result);
   }

  }

  /// <summary>
  /// The cache key includes the moniker, so each family is cached on its own.
  /// </summary>
  public CCServerProxies.Content.Family GetFamilyByMoniker(SecurityContext secCtxt, string libName, Guid moniker)
  {
   Content.Family family = null;
   var key = RemoteContentCache.GetHash(secCtxt.RemoteHost, secCtxt.UserID.ToString(), moniker.ToString(), "GetFamilyByMoniker");
   object result = RemoteContentCache.Instance(secCtxt).Get(libName, key);
   if (result != null)//get it from cache
   {
    family = (Content.Family)result;
   }
   else
   {
    ContentService contentService = GetContentService(secCtxt, libName);
    Autodesk.Connectivity.WebServices.Family serverFamily = null;
    // Any exception from the server makes the method return null and nothing is cached, so a later
    // call asks the server again.
    try
    {
        serverFamily = contentService.GetFamilyByMoniker(moniker);
    }
    catch
    {
        return null;
    }
   family = Conversion.ServerToClient(serverFamily);
   RemoteContentCache.Instance(secCtxt).Add(libName, key, family);
   }

   // Returns a deep copy so callers can change the family without touching the cached object.
   return family.DeepCopy();
  }

  /// <summary>
  /// Not cached; every call asks the server.
  /// </summary>
  public Guid GetLibraryId(SecurityContext secCtxt, string libName)
  {
   ContentService contentService = GetContentService(secCtxt, libName);

   // Query the library
   return contentService.GetLibraryId();
  }

  /// <summary>
  /// Cached info is used only when UseRemoteContentCache is set; otherwise the server is always
  /// asked, and the cache is refreshed only when the revision changed. This is the place where a
  /// new library revision is detected and recorded.
  /// </summary>
  public CCServerProxies.Content.LibraryInfo GetLibraryInfo(SecurityContext secCtxt, string libName)
  {
   Content.LibraryInfo libInfo = null;
   var key = RemoteContentCache.GetHash(secCtxt.RemoteHost, secCtxt.UserID.ToString(), "GetLibraryInfo");
   object result = RemoteContentCache.Instance(secCtxt).Get(libName, key);
   if (secCtxt.UseRemoteContentCache && result != null)//get it from cache
   {
    libInfo = (Content.LibraryInfo)result;
   }
   else
   {
    ContentService contentService = GetContentService(secCtxt, libName);
    Autodesk.Connectivity.WebServices.LibraryInfo localLibInfo = null;
    try
    {
     localLibInfo = contentService.GetLibraryInfo();
    }
    catch (Exception)
    {
     // A failed server call returns null without touching the cache.
     return null;
    }
    Content.LibraryInfo serverLibInfo = Conversion.ServerToClient(localLibInfo);

    // Even when the cached entry was not used directly, it is kept to compare revisions with the
    // server.
    if (result != null)
        libInfo = (Content.LibraryInfo)result;

    // Example: cache switched off, cached revision A, server reports A, so the cached object is
    // returned and the cache is left as it is. If the server reports B, ClearLibrary is called for
    // this library, the new info is stored, and the library revision is set to B.
    if (result == null || (libInfo != null && libInfo.RevisionId != serverLibInfo.RevisionId))
    {
     RemoteContentCache.Instance(secCtxt).ClearLibrary(libName);
     RemoteContentCache.Instance(secCtxt).Add(libName, key, serverLibInfo);
     RemoteContentCache.Instance(secCtxt).SetLibraryRevision(libName, serverLibInfo.RevisionId);
     libInfo = serverLibInfo;
    }
   }

   // Returns a deep copy of either the cached or the new info.
   return libInfo.DeepCopy();
  }

  /// <summary>
  /// Sends an empty library name; the libraries to merge are named by libraryIds instead.
  /// </summary>
  public CCServerProxies.Content.TableOfContents GetMergedTableOfContents(SecurityContext secCtxt, string lang, Int64[] libraryIds)
  {
   ContentService contentService = GetContentService(secCtxt, string.Empty);
   return Conversion.ServerToClient(contentService.GetMergedTableOfContents(lang, libraryIds));
  }

  /// <summary>
  /// Goes through GetFamilyByMoniker, so it uses that method's cache. If that method returns null,
  /// reading RevisionId throws NullReferenceException.
  /// </summary>
  public Guid GetObjectVersion(SecurityContext secCtxt, string libName, System.Guid idObject,
   string strTypeNamespace, string strTypeName)
  {
   CCServerProxies.Content.Family family = GetFamilyByMoniker(secCtxt, libName, idObject);
   return family.RevisionId;
  }

  /// <summary>
  /// Returns the server's XML as is. GetTableOfContents2 returns the same content as converted
  /// objects.
  /// </summary>
  public System.Xml.XmlNode GetTableOfContents(SecurityContext secCtxt, string libName, string lang)
  {
   ContentService contentService = GetContentService(secCtxt, libName);

   // Return XML
   return contentService.GetTableOfContents(lang);
  }

  public CCServerProxies.Content.TableOfContents GetTableOfContents2(SecurityContext secCtxt, string libName, string lang)
  {
   ContentService contentService = GetContentService(secCtxt, libName);

   return Conversion.ServerToClient(contentService.GetTableOfContents2(lang));
  }

  /// <summary>
  /// The version is stored boxed, and a boxed Guid is never null, so once any version is cached
  /// every later call returns it until the cache is cleared.
  /// </summary>
  public Guid GetTableOfContentsVersion(SecurityContext secCtxt, string libName)
  {
   Guid tableOfContentsVersion;
   var key = RemoteContentCache.GetHash(secCtxt.RemoteHost, secCtxt.UserID.ToString(), "GetTableOfContentsVersion");
   object result = RemoteContentCache.Instance(secCtxt).Get(libName, key);
   if (result != null)//get it from cache
   {
    tableOfContentsVersion = (Guid) result;
    return tableOfContentsVersion;
   }

   ContentService contentService = GetContentService(secCtxt, libName);
   tableOfContentsVersion = contentService.GetTableOfContentsVersion();
   RemoteContentCache.Instance(secCtxt).Add(libName, key, tableOfContentsVersion);
   return tableOfContentsVersion;
  }

  /// <summary>
  /// The count is stored boxed, so even a cached 0 counts as a hit and no server call is made until
  /// the cache entry is removed.
  /// </summary>
  public int NeedsUpdate(SecurityContext secCtxt, string libName)
  {
   int revsToNeedToUpdate;
   var key = RemoteContentCache.GetHash(secCtxt.RemoteHost, secCtxt.UserID.ToString(), "NeedsUpdate");
   object result = RemoteContentCache.Instance(secCtxt).Get(libName, key);
   if (result != null)//get it from cache
   {
    revsToNeedToUpdate = (int) result;
    return revsToNeedToUpdate;
   }

   ContentService contentService = GetContentService(secCtxt, libName);
   revsToNeedToUpdate = contentService.NeedsUpdate();
   RemoteContentCache.Instance(secCtxt).Add(libName, key, revsToNeedToUpdate);
   return revsToNeedToUpdate;
  }

  /// <summary>
  /// Rewrites the first non-empty full-text value so that each term between AND NOT, OR and AND is
  /// wrapped in double quotes. The operators and the spacing between terms are kept.
  /// </summary>
  private void transformFTQueryForRemoteServer(ref ContentQuery query)
  {
   String FTstring = String.Empty;

   QueryConstraint constraint = null;
   // Do we have a fulltext constraint?
   foreach (QueryConstraint qc in query.constraintFields)
   {
    // The alias is matched case-insensitively. The outer loop stops at the first full-text
    // constraint that yields a non-null, non-empty value.
    if (qc.propertyAlias.ToLower() == "fulltext")
    {
     constraint = qc;
     foreach (string val in qc.values)
     {
      if (val != null)
      {
       FTstring = val;
       break;
      }
     }
     if (String.IsNullOrEmpty(FTstring) == false)
     {
      break;
     }
    }
   }

   // If no full-text value is found, the query is left untouched.
   if (FTstring.Length == 0)
    return;

   String newFTstring = String.Empty;

   // The separators are matched with case, so lower-case and/or are treated as part of a term.
   // "AND NOT" is listed before "AND" so that it splits as one operator.
   String[] separators = new String[] { "AND NOT",
     "OR",
     "AND" };

   // Example: "pipe AND elbow" splits into "pipe " and " elbow".
   String[] bits = FTstring.Split(separators, StringSplitOptions.RemoveEmptyEntries);
   int leftOffset = 0;
   int leftIndex = 0;
   int rightIndex = 0;
   foreach (String bit in bits)
   {
    String op = String.Empty;

    // Searching from leftOffset finds the current piece after the text already handled, even if
    // the same text appears earlier.
    rightIndex = FTstring.IndexOf(bit, leftOffset);

    // Any text between the end of the last piece and the start of this one is the operator, and it
    // is copied as is. For " elbow" it is "AND", taken from positions 5 to 7.
    if (leftIndex < rightIndex)
    {
     op = FTstring.Substring(leftIndex, rightIndex - leftIndex);
     newFTstring += op;
    }

    String term = bit.Trim();
    // Keeps the piece's leading whitespace, then adds the term, quoted at each end unless a quote
    // is already there, then its trailing whitespace. "pipe " becomes "\"pipe\" ", and the whole
    // example becomes "\"pipe\" AND \"elbow\"".
    newFTstring += bit.Substring(0, bit.Length - bit.TrimStart().Length);

    if (!term.StartsWith(@""""))
     newFTstring += @"""";

    newFTstring += term;

    if (!term.EndsWith(@""""))
     newFTstring += @"""";

    newFTstring += bit.TrimStart().Substring(term.Length);

    // leftIndex moves to just past this piece, and leftOffset grows by the piece and operator
    // lengths (0 then 14 in the example) for the next search.
    leftIndex = FTstring.IndexOf(bit, leftOffset) + bit.Length;
    leftOffset += bit.Length + op.Length;
   }

   // Only a constraint with exactly one value is rewritten; one holding several values keeps its
   // original text.
   if (constraint.values.Length == 1)
    constraint.values[0] = newFTstring;
  }

  /// <summary>
  /// The query is rewritten before conversion, so the server receives the quoted terms.
  /// </summary>
  public XmlNode SearchFullText(SecurityContext secCtxt, string libName, ContentQuery query)
  {
   // Transform query here
   transformFTQueryForRemoteServer(ref query);

   ContentService contentService = GetContentService(secCtxt, libName);
   return contentService.SearchFullText(Conversion.ClientToServer(query));
  }

  /// <summary>
  /// Unlike SearchFullText, the query is sent without rewriting; recurse is forwarded as given.
  /// </summary>
  public XmlNode Search(SecurityContext secCtxt, string libName, ContentQuery query, bool recurse)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return contentService.Search(Conversion.ClientToServer(query), recurse);
  }

  /// <summary>
  /// Display names and attributes are converted, while the icon string is sent as given.
  /// </summary>
  public void UpdateCategory(SecurityContext secCtxt, string libName, string strDomain, Guid internalName,
   CCServerProxies.Content.Value[] displayNames, string icon, CCServerProxies.Content.CategoryAttribute[] attributes)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   contentService.UpdateCategory(strDomain, internalName, Conversion.ClientToServer(displayNames), icon,
    Conversion.ClientToServer(attributes));
  }

  /// <summary>
  /// Forwards to the server's UpdateDerivedFamilyLink_BumpRevision call and returns the converted
  /// link.
  /// </summary>
  public CCServerProxies.Content.DerivedFamilyLink UpdateDerivedFamilyLink(SecurityContext secCtxt, string libName, Guid moniker,
   Int64 srcLibraryId, Guid srcRevisionId, bool active)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return Conversion.ServerToClient(contentService.UpdateDerivedFamilyLink_BumpRevision(moniker, srcLibraryId, srcRevisionId, active));
  }

  /// <summary>
  /// The revision id is forwarded together with the converted aspects and the unconverted blobs.
  /// </summary>
  public CCServerProxies.Content.Family UpdateFamily(SecurityContext secCtxt, string libName, string lang,Guid id,
   Guid revisionId,
   CCServerProxies.Content.FamilyAspect[] aspects,
   Byte[][] aspectBlobs)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return Conversion.ServerToClient(contentService.UpdateFamily(lang, id, revisionId,Conversion.ClientToServer(aspects), aspectBlobs));
  }

  /// <summary>
  /// The info is converted in both directions, and the server's version is returned.
  /// </summary>
  public CCServerProxies.Content.LibraryInfo UpdateLibraryInfo(SecurityContext secCtxt, string libName,
   CCServerProxies.Content.LibraryInfo libraryInfo)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return Conversion.ServerToClient(contentService.UpdateLibraryInfo(Conversion.ClientToServer(libraryInfo)));
  }

  /// <summary>
  /// Forwards to the server's GetFamilyRowCatParamVals call; the four arrays are passed as given.
  /// </summary>
  public CCServerProxies.Content.CategoryParameterValue[] GetFamilyRowCatParams(SecurityContext secCtxt, string libName,
   Guid[] familyMonikers, string[] rowIds, Guid[] paramMonikers, string language)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return Conversion.ServerToClient(contentService.GetFamilyRowCatParamVals(familyMonikers,
    rowIds,
    paramMonikers,
    language));
  }

  /// <summary>
  /// Always throws NotSupportedException; this provider has no read-only flag.
  /// </summary>
  public bool GetReadOnly(string libName)
  {
   throw new NotSupportedException("Not supported in Remote Content");
  }

  /// <summary>
  /// filter.ToString() is part of the key, so different filters are cached separately. A copy goes
  /// into the cache and a copy comes out on a hit, so callers never hold the cached array itself.
  /// </summary>
  public Guid[] GetCategoryRoots(SecurityContext secCtxt, string libName, DBFilter filter)
  {
   Guid[] catRoots;
   var key = RemoteContentCache.GetHash(secCtxt.RemoteHost, secCtxt.UserID.ToString(), filter.ToString(), "GetCategoryRoots");
   object result = RemoteContentCache.Instance(secCtxt).Get(libName, key);
   if (result != null)//get it from cache
   {
    catRoots = Content.CCDeepCopy.DeepCopyStruct((Guid[])result);
    return catRoots;
   }

   ContentService contentService = GetContentService(secCtxt, libName);
   catRoots = contentService.GetCategoryRoots(Conversion.ClientToServer(filter));
   RemoteContentCache.Instance(secCtxt).Add(libName, key, Content.CCDeepCopy.DeepCopyStruct(catRoots));
   return catRoots;
  }

  public Guid[] GetCategoriesByParent(SecurityContext secCtxt, string libName, Guid ParentCat, bool recursive, DBFilter filter)
  {
   Guid[] catIds;
   var key = RemoteContentCache.GetHash(secCtxt.RemoteHost, secCtxt.UserID.ToString(), ParentCat.ToString(), recursive.ToString(), filter.ToString(), "GetCategoriesByParent");
   object result = RemoteContentCache.Instance(secCtxt).Get(libName, key);
   if (result != null)//get it from cache
   {
    catIds = Content.CCDeepCopy.DeepCopyStruct((Guid[])result);
    return catIds;
   }

   ContentService contentService = GetContentService(secCtxt, libName);
   catIds = contentService.GetCategoriesByParent(ParentCat, recursive, Conversion.ClientToServer(filter));
   RemoteContentCache.Instance(secCtxt).Add(libName, key, Content.CCDeepCopy.DeepCopyStruct(catIds));
   return catIds;
  }

  /// <summary>
  /// The key and the server request both use mapper.sortedIds and mapper.sortedProps joined with
  /// "#". The stored array is in that mapped order, and the caller's order is restored through
  /// getOriginalOrderedResult on both the hit and miss paths.
  /// </summary>
  public string[] GetCategoryPropertyValues(SecurityContext secCtxt, string libName, Guid[] catIds, Guid[] propIds, string lang)
  {
   var mapper = new Mapper(catIds, propIds);
   string[] propVals;
   var key = RemoteContentCache.GetHash(secCtxt.RemoteHost, secCtxt.UserID.ToString(), string.Join("#", mapper.sortedIds), string.Join("#", mapper.sortedProps), lang, "GetCategoryPropertyValues");
   object result = RemoteContentCache.Instance(secCtxt).Get(libName, key);
   if (result != null)//get it from cache
   {
    propVals = (string[])result;
    mapper.addResultToSorted(propVals);
   }
   else
   {
    ContentService contentService = GetContentService(secCtxt, libName);
    propVals = contentService.GetCategoryPropertyValues(mapper.sortedIds, mapper.sortedProps, lang);
    mapper.addResultToSorted(propVals);
    RemoteContentCache.Instance(secCtxt).Add(libName, key, propVals);
   }
   return mapper.getOriginalOrderedResult();
  }

  /// <summary>
  /// Same flow as GetCategoryPropertyValues, but for family ids and the server's family property
  /// call.
  /// </summary>
  public string[] GetFamilyPropertyValues(SecurityContext secCtxt, string libName, Guid[] famIds, Guid[] propIds, string lang)
  {
   var mapper = new Mapper(famIds, propIds);
   string[] propVals;
   var key = RemoteContentCache.GetHash(secCtxt.RemoteHost, secCtxt.UserID.ToString(), string.Join("#", mapper.sortedIds), string.Join("#", mapper.sortedProps), lang, "GetFamilyPropertyValues");
   object result = RemoteContentCache.Instance(secCtxt).Get(libName, key);
   if (result != null)//get it from cache
   {
    propVals = (string[])result;
    mapper.addResultToSorted(propVals);
   }
   else
   {
    ContentService contentService = GetContentService(secCtxt, libName);
    propVals = contentService.GetFamilyPropertyValues(mapper.sortedIds, mapper.sortedProps, lang);
    mapper.addResultToSorted(propVals);
    RemoteContentCache.Instance(secCtxt).Add(libName, key, propVals);
   }
   return mapper.getOriginalOrderedResult();
  }

  /// <summary>
  /// The cached array holds the family ids of the parent category, keyed by that category and the
  /// filter; copies protect the cache as in GetCategoryRoots.
  /// </summary>
  public Guid[] GetFamiliesByCategory(SecurityContext secCtxt, string libName, Guid parentCat, DBFilter filter)
  {
   Guid[] catIds;
   var key = RemoteContentCache.GetHash(secCtxt.RemoteHost, secCtxt.UserID.ToString(), parentCat.ToString(), filter.ToString(), "GetFamiliesByCategory");
   object result = RemoteContentCache.Instance(secCtxt).Get(libName, key);
   if (result != null)//get it from cache
   {
    catIds = Content.CCDeepCopy.DeepCopyStruct((Guid[]) result);
    return catIds;
   }

   ContentService contentService = GetContentService(secCtxt, libName);
   catIds = contentService.GetFamiliesByCategory(parentCat, Conversion.ClientToServer(filter));
   RemoteContentCache.Instance(secCtxt).Add(libName, key, Content.CCDeepCopy.DeepCopyStruct(catIds));
   return catIds;
  }

  /// <summary>
  /// Cached per category id. A boxed Guid is never null, so any stored parent counts as a hit.
  /// </summary>
  public Guid GetParentCategory(SecurityContext secCtx, string libName, Guid categoryId)
  {
   Guid catId;
   var key = RemoteContentCache.GetHash(secCtx.RemoteHost, secCtx.UserID.ToString(), categoryId.ToString(), "GetParentCategory");
   object result = RemoteContentCache.Instance(secCtx).Get(libName, key);
   if (result != null)//get it from cache
   {
    catId = (Guid) result;
    return catId;
   }

   ContentService contentService = GetContentService(secCtx, libName);
   catId = contentService.GetParentCategory(categoryId);
   RemoteContentCache.Instance(secCtx).Add(libName, key, catId);
   return catId;
  }

  /// <summary>
  /// libName goes both into the header and as the argument of GetAllFamilyGuids.
  /// </summary>
  public Guid[] GetAllFamilies(SecurityContext secCtx, string libName)
  {
   ContentService contentService = GetContentService(secCtx, libName);
   return contentService.GetAllFamilyGuids(libName);
  }

  public Guid[] GetCategoryParametersByCategory(SecurityContext secCtx, string libName, Guid categoryId, bool allCategoryParameters)
  {
   ContentService contentService = GetContentService(secCtx, libName);
   return contentService.GetCategoryParametersByCategory(categoryId, allCategoryParameters);
  }

  /// <summary>
  /// Forwards to the server's GetCategoryParametersByCategoryParameter call; not cached.
  /// </summary>
  public Guid[] GetCategoryParametersByParameter(SecurityContext secCtx, string libName, Guid parameterId)
  {
   ContentService contentService = GetContentService(secCtx, libName);
   return contentService.GetCategoryParametersByCategoryParameter(parameterId);
  }

  /// <summary>
  /// Not cached; the server's values are returned in the order it sends them.
  /// </summary>
  public string[] GetCategoryParameterPropertyValues(SecurityContext secCtx, string libName, Guid[] catParamIds, Guid[] props, string lang)
  {
   ContentService contentService = GetContentService(secCtx, libName);
   return contentService.GetCategoryParameterPropertyValues(catParamIds, props, lang);
  }

  /// <summary>
  /// Cached per family id, with copies on store and on hit as in GetCategoryRoots.
  /// </summary>
  public Guid[] GetCategoriesByFamily(SecurityContext secCtxt, string libName, Guid famId)
  {
   Guid[] catIds;
   var key = RemoteContentCache.GetHash(secCtxt.RemoteHost, secCtxt.UserID.ToString(), famId.ToString(), "GetCategoriesByFamily");
   object result = RemoteContentCache.Instance(secCtxt).Get(libName, key);
   if (result != null)//get it from cache
   {
    catIds = Content.CCDeepCopy.DeepCopyStruct((Guid[])result);
    return catIds;
   }

   ContentService contentService = GetContentService(secCtxt, libName);
   catIds = contentService.GetCategoriesByFamily(famId);
   RemoteContentCache.Instance(secCtxt).Add(libName, key, Content.CCDeepCopy.DeepCopyStruct(catIds));
   return catIds;
  }

  /// <summary>
  /// Returns the tree as the server's string; treeType and lang are forwarded as given.
  /// </summary>
  public string GetCategoryTreeByFamily(SecurityContext secCtxt, string libName, Guid family, int treeType, string lang)
  {
   ContentService contentService = GetContentService(secCtxt, libName);
   return contentService.GetCategoryTreeByFamily(family, treeType, lang);
  }

  /// <summary>
  /// Clears the whole cache instance for this context, not just one library.
  /// </summary>
  public void InvalidateCache(SecurityContext secCtx)
  {
    RemoteContentCache.Instance(secCtx).Clear();
  }

  /// <summary>
  /// Hands this provider to the cache so the cache can call back into these methods for the listed
  /// libraries.
  /// </summary>
  public void TryToUpdateRemoteLibs(SecurityContext secCtx, IntPtr hWndForAsyncMsg, string[] libNames)
  {
      RemoteContentCache.Instance(secCtx).TryToUpdateRemoteLibs(this, secCtx, hWndForAsyncMsg, libNames);
  }
  
  #endregion

  #region Singleton Instances

  /// <summary>
  /// Created once when the type is initialised and returned by every call to Factory.
  /// </summary>
  private static readonly CCServerProxies.Content.Interface m_Singleton = new ContentProvider();

  #endregion 
 }

}
