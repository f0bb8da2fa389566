using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Specialized;
using SvcObjCntTOC = Connectivity.Content.Objects.TOC;
using SvcObjCnt = Connectivity.Content.Objects;
using ClientObj = CCServerProxies;
using ClientObjCnt = CCServerProxies.Content;

namespace CCServerProxies.Desktop
{
    /// <summary>
    /// Helper methods for converting between Proxies objects and Server objects
    /// </summary>
    internal class Conversion
    {
        #region KnowledgeLibrary
        /// <summary>
        /// Static helper function that Converts the specified object from Connectivity.Core.Objects.KnowledgeLibrary to CCServerProxies.KnowledgeLibrary.KnowledgeLibrary
        /// </summary>
        /// <param name="lib"></param>
        /// <returns></returns>
        public static ClientObj.KnowledgeLibrary.KnowledgeLibrary ServerToClient(Connectivity.Core.Objects.KnowledgeLibrary lib)
        {
            if (lib == null) { return null; }

            return new ClientObj.KnowledgeLibrary.KnowledgeLibrary()
            {
                Id = lib.Id,
                Name = lib.DatabaseName,
                LibraryGuid = lib.LibraryGuid,
                CreateDate = lib.CreateDate,
                CreateUserId = lib.CreateUser,
                PartitionId = KnowledgeLibraryProvider.DCPartition.Id,
                FullPath = lib.FullPath,
                DbSize = lib.DbSize,
                DbVersion = lib.DbVersion,
                SupportsFullText = lib.SupportsFullText
            };
        }

        /// <summary>
        /// Static helper function that Converts the specified object from Connectivity.Core.Objects.LibraryPartition to CCServerProxies.KnowledgeLibrary.LibraryPartition
        /// </summary>
        /// <param name="libPart"></param>
        /// <returns></returns>
        public static ClientObj.KnowledgeLibrary.LibraryPartition ServerToClient(Connectivity.Core.Objects.LibraryPartition libPart)
        {
            if (libPart == null) { return null; }

            ClientObj.KnowledgeLibrary.LibraryPartition convertedLib = new CCServerProxies.KnowledgeLibrary.LibraryPartition();
            convertedLib.DispName = libPart.DispName;
            convertedLib.Id = libPart.Id;

            // Both a null list and an empty list give a null array, never an empty one.
            // ToArray(typeof(string)) throws InvalidCastException if the list holds anything other
            // than strings.
            if (libPart.UpdateAssociations != null && libPart.UpdateAssociations.Count > 0)
                convertedLib.UpdateAssocArray = (string[])libPart.UpdateAssociations.ToArray(typeof(string));
            else
                convertedLib.UpdateAssocArray = null;

            return convertedLib;
        }

        /// <summary>
        /// Static helper function that Converts the specified ArrayList from Connectivity.Core.Objects.KnowledgeLibrary to CCServerProxies.KnowledgeLibrary.KnowledgeLibraryInfo[]
        /// </summary>
        /// <param name="libs"></param>
        /// <returns></returns>
        public static ClientObj.KnowledgeLibrary.KnowledgeLibrary[] ServerToClient_KnowledgeLibrary(System.Collections.ArrayList libs)
        {
            // Both a null list and an empty list give null. Every element must be a server
            // KnowledgeLibrary, or the foreach cast throws InvalidCastException. A null element
            // becomes a null entry.
            if (libs == null || libs.Count == 0) { return null; }

            ClientObj.KnowledgeLibrary.KnowledgeLibrary[] convertedLibs = new CCServerProxies.KnowledgeLibrary.KnowledgeLibrary[libs.Count];

            int i = 0;
            // The array is filled in list order, so index i in the result matches index i in the
            // input.
            foreach (Connectivity.Core.Objects.KnowledgeLibrary lib in libs)
            {
                convertedLibs[i++] = ServerToClient(lib);
            }
            return convertedLibs;

        }

        /// <summary>
        /// Static helper function that Converts the specified ArrayList from Connectivity.Core.Objects.LibraryPartition to CCServerProxies.KnowledgeLibrary.LibraryPartition[]
        /// </summary>
        /// <param name="libParts"></param>
        /// <returns></returns>
        public static ClientObj.KnowledgeLibrary.LibraryPartition[] ServerToClient_LibraryPartition(System.Collections.ArrayList libParts)
        {
            // Both null and empty input give null. Elements must be server LibraryPartition
            // objects, or the foreach cast throws.
            if (libParts == null || libParts.Count == 0) { return null; }

            ClientObj.KnowledgeLibrary.LibraryPartition[] convertedLibParts = new ClientObj.KnowledgeLibrary.LibraryPartition[libParts.Count];

            int i = 0;
            foreach (Connectivity.Core.Objects.LibraryPartition libPart in libParts)
            {
                convertedLibParts[i++] = ServerToClient(libPart);
            }
            return convertedLibParts;

        }
        #endregion

        #region Category/Domain/Icons

        /// <summary>
        /// Convert bound server objects defines the inverse relationship between the Server object and the generated
        /// SOAP object. In some cases multiple Server objects are used to create 1 SOAP object.
        /// </summary>
        /// <param name="categoryParameterValues">The list of server objects to convert</param>
        /// <returns>A populated array</returns>
        public static ClientObjCnt.CategoryParameterValue[] ServerToClient(System.Collections.ArrayList categoryParameterValues)
        {
            // Both null and empty input give null. Each element must be a server
            // CategoryParameterValue, or the foreach cast throws.
            if (categoryParameterValues == null || categoryParameterValues.Count == 0) { return null; }

            ClientObjCnt.CategoryParameterValue[] soapObjs = new CCServerProxies.Content.CategoryParameterValue[categoryParameterValues.Count];

            int i = 0;
            foreach (Connectivity.Content.Objects.CategoryParameterValue svrObj in categoryParameterValues)
            {
                ClientObjCnt.CategoryParameterValue soapObj = new CCServerProxies.Content.CategoryParameterValue();
                soapObj.familyId = svrObj.FamilyId;
                soapObj.rowId = svrObj.RowId;
                soapObj.value = svrObj.Val;
                soapObj.valueType = svrObj.ValType;
                soapObj.categoryParameterId = svrObj.CategoryParameterId;
                soapObj.index = svrObj.Idx;
                soapObjs[i++] = soapObj;
            }

            return soapObjs;
        }
        /// <summary>
        /// Static helper function that Converts the specified LibraryInfo from Connectivity.Content.Objects.LibraryInfo to CCServerProxies.Content.LibraryInfo
        /// </summary>
        /// <param name="li"></param>
        /// <returns></returns>
        public static ClientObjCnt.LibraryInfo ServerToClient(Connectivity.Content.Objects.LibraryInfo li)
        {
            if (li == null) { return null; }

            return new ClientObjCnt.LibraryInfo()
            {
                Icon = Conversion.GetBitmapAsString(li.Icon),
                ReadOnly = li.IsReadOnly,
                LibraryName = li.LibraryName,
                LibraryId = li.LibraryId,
                RevisionId = li.RevisionId,
                DefaultLanguage = li.DefaultLanguage,
                DisplayVersion = li.DisplayVersion,
                DisplayName = li.DisplayName,
                Attributes = Conversion.ServerToClient(li.Attributes),
                SupportsFullText = li.SupportsFullText
            };
        }

        /// <summary>
        /// Static helper function that Converts the specified StringDictionary from System.Collections.Specialized.StringDictionary to CCServerProxies.Content.CategoryAttribute[]
        /// </summary>
        /// <param name="atrs"></param>
        /// <returns></returns>
        public static ClientObjCnt.CategoryAttribute[] ServerToClient(System.Collections.Specialized.StringDictionary atrs)
        {
            // An empty dictionary gives null, not an empty array. ClientToServer, by contrast,
            // never returns null, so an empty attribute set comes back as null after a round trip.
            if (atrs == null || atrs.Count == 0) { return null; }

            ClientObjCnt.CategoryAttribute[] convertedAttrs = new CCServerProxies.Content.CategoryAttribute[atrs.Keys.Count];

            int i = 0;
            foreach (System.Collections.DictionaryEntry de in atrs)
            {
                // Each entry is wrapped in a server CategoryAttribute only so the single-attribute
                // overload can do the mapping.
                Connectivity.Content.Objects.Category.CategoryAttribute s = new Connectivity.Content.Objects.Category.CategoryAttribute((string)de.Key, (string)de.Value);
                convertedAttrs[i++] = Conversion.ServerToClient(s);
            }
            return convertedAttrs;

        }

        /// <summary>
        /// Static helper function that Converts the specified CategoryAttribute from Connectivity.Content.Objects.CategoryAttribute to CCServerProxies.Content.CategoryAttribute
        /// </summary>
        /// <param name="atr"></param>
        /// <returns></returns>
        public static ClientObjCnt.CategoryAttribute ServerToClient(Connectivity.Content.Objects.Category.CategoryAttribute atr)
        {
            if (atr == null) { return null; }

            return new ClientObjCnt.CategoryAttribute()
            {
                Name = atr.Name,
                Value = atr.Value
            };

        }

        /// <summary>
        /// Converts the specified DerivedFamily from Connectivity.Content.Objects.DerivedFamily to CCServerProxies.Content.DerivedFamilyLink
        /// </summary>
        /// <param name="link"></param>
        /// <returns></returns>
        public static ClientObjCnt.DerivedFamilyLink ServerToClient(Connectivity.Content.Objects.DerivedFamily link)
        {
            if (link == null) { return null; }

            return new ClientObjCnt.DerivedFamilyLink()
            {
                Active = link.Active,
                SrcLibrarySpecified = link.SrcLibraryId != System.Guid.Empty,
                SrcMonikerSpecified = link.SrcFamilyId != System.Guid.Empty,
                SrcRevisionIdSpecified = link.SrcRevisionId != System.Guid.Empty,
                Id = link.Id,
                SrcLibrary = link.SrcLibraryId,
                SrcMoniker = link.SrcFamilyId,
                SrcRevisionId = link.SrcRevisionId
            };

        }
        /// <summary>
        /// Static helper function that Converts the specified CategoryAttribute[] to System.Collections.Specialized.StringDictionary
        /// </summary>
        /// <param name="atrs"></param>
        /// <returns></returns>
        public static StringDictionary ClientToServer(ClientObjCnt.CategoryAttribute[] atrs)
        {
            // A dictionary is always returned, never null, even when atrs is null or empty.
            StringDictionary nameValuePairs = new StringDictionary();

            if (atrs != null)
            {
                for (int i = 0; i < atrs.Length; i++)
                {
                    // StringDictionary keys are case-insensitive and stored in lower case. Two
                    // names that differ only in case make Add throw ArgumentException, and a null
                    // Name throws ArgumentNullException. A null element of atrs throws
                    // NullReferenceException.
                    nameValuePairs.Add(atrs[i].Name, atrs[i].Value);
                }
            }

            return nameValuePairs;
        }

        /// <summary>
        /// Static helper function that Converts the specified LibraryInfo from CCServerProxies.Content.LibraryInfo to Connectivity.Content.Objects.LibraryInfo
        /// </summary>
        /// <param name="li"></param>
        /// <returns></returns>
        public static Connectivity.Content.Objects.LibraryInfo ClientToServer(ClientObjCnt.LibraryInfo li)
        {
            if (li == null) { return null; }

            return new Connectivity.Content.Objects.LibraryInfo()
            {
                Icon = Conversion.GetBitmapFromString(li.Icon),
                IsReadOnly = li.ReadOnly,
                LibraryName = li.LibraryName,
                LibraryId = li.LibraryId,
                RevisionId = li.RevisionId,
                DefaultLanguage = li.DefaultLanguage,
                DisplayVersion = li.DisplayVersion,
                DisplayName = li.DisplayName,
                Attributes = Conversion.ClientToServer(li.Attributes)
            };
        }

        /// <summary>
        /// Static helper function to convert the server array of domains to a client object array.
        /// </summary>
        /// <param name="objs">The array of server domains to convert</param>
        /// <returns>A populated array</returns>
        public static ClientObjCnt.Domain[] ServerToClient(Connectivity.Content.Objects.Domain[] objs)
        {
            // Both null and empty input give null. Null elements become null entries through the
            // single-domain overload.
            if (objs == null || objs.Length == 0) { return null; }

            int length = objs.Length;
            ClientObjCnt.Domain[] clientObjs = new ClientObjCnt.Domain[length];
            for (int i = 0; i < length; i++)
            {
                clientObjs[i] = ServerToClient(objs[i]);
            }

            return clientObjs;
        }

        /// <summary>
        /// Static helper function to convert the server domain object to a client domain object
        /// </summary>
        /// <param name="obj">The server domain object to convert</param>
        /// <returns>A populated client domain object</returns>
        public static ClientObjCnt.Domain ServerToClient(Connectivity.Content.Objects.Domain obj)
        {
            if (obj == null) { return null; }

            return new ClientObjCnt.Domain()
            {
                Id = obj.Id,
                IsVisible = obj.IsVisible,
                Name = obj.Name,
                Version = obj.Version
            };
        }


        /// <summary>
        /// Static helper function to convert the server categoryIcon object to a client category object
        /// </summary>
        /// <param name="obj">The server category icon object to convert</param>
        /// <returns>A populated client category icon object</returns>
        public static ClientObjCnt.CategoryIcon ServerToClient(Connectivity.Content.Objects.CategoryIcon obj)
        {
            if (obj == null) { return null; }

            return new ClientObjCnt.CategoryIcon
            {
                Icon = obj.Icon,
                Id = obj.Id,
                InternalName = obj.CategoryId
            };
        }

        /// <summary>
        /// Convert a client category array to a server category list
        /// </summary>
        /// <param name="objs">The array of client categories to convert</param>
        /// <returns>A populated server category list</returns>
        public static Connectivity.Content.Objects.CategoryList ClientToServer(ClientObjCnt.Category[] objs)
        {
            // A list is always returned, never null. A null element of objs is added as a null
            // entry.
            Connectivity.Content.Objects.CategoryList list = new Connectivity.Content.Objects.CategoryList();
            if (objs != null)
            {
                for (int i = 0; i < objs.Length; i++) { list.Add(Conversion.ClientToServer(objs[i])); }
            }
            return list;
        }

        /// <summary>
        /// Convert a client category object to a server category object
        /// </summary>
        /// <param name="obj">The client category object to convert</param>
        /// <returns>A populated server category object</returns>
        public static Connectivity.Content.Objects.Category ClientToServer(ClientObjCnt.Category obj)
        {
            if (obj == null) { return null; }

            return new Connectivity.Content.Objects.Category()
            {
                Attributes = Conversion.ClientToServer(obj.Attributes),
                ParametersArray = Conversion.ClientToServer(obj.CategoryParameter),
                DisplayNames = Conversion.ClientToServer(obj.DisplayName),
                DisplayName = obj.DisplayName1,
                DisplayNameId = string.IsNullOrEmpty(obj.DisplayNameId) ? System.Guid.Empty : new System.Guid(obj.DisplayNameId),
                DomainName = obj.DomainName,
                Icon = Conversion.GetIconFromString(obj.Icon),
                Id = (short)obj.Id,
                InternalName = obj.InternalName,
                IsDomainCategory = obj.IsDomain,
                LastModified = obj.LastModDateSpecified == true ? obj.LastModDate : System.DateTime.MinValue,
                Revision = obj.Revision,
                Subcategories = Conversion.ClientToServer(obj.Subcategories)
            };
        }
        #endregion

        #region Content
        /// <summary>
        /// Convert a client ContentQuery to a server ContentQuery
        /// </summary>
        /// <param name="obj">The client content query to convert</param>
        /// <returns>A populated server content query</returns>
        public static Connectivity.Content.Objects.ContentQuery ClientToServer(ContentQuery obj)
        {
            // obj must not be null, and neither may its constraintFields or returnFields arrays.
            // The array overloads read Length without checking for null. maxResults is sent as
            // text, for example 50 becomes "50".
            return new Connectivity.Content.Objects.ContentQuery
            {
                constraintFields = Conversion.ClientToServer(obj.constraintFields),
                returnFields = Conversion.ClientToServer(obj.returnFields),
                maxResults = obj.maxResults.ToString(),
                lang = obj.lang
            };
        }

        /// <summary>
		/// Static helper function to convert from client side query constraints to server side query constraints
		/// </summary>
        /// <param name="objs">Array of objects to convert</param>
		/// <returns>Server objects with the data populated from the client objects</returns>
        public static Connectivity.Content.Objects.QueryConstraint[] ClientToServer(QueryConstraint[] objs)
        {
            // objs must not be null, because Length is read directly. An empty array gives an
            // empty result.
            Connectivity.Content.Objects.QueryConstraint[] convertedObjs = new Connectivity.Content.Objects.QueryConstraint[objs.Length];
            for (int i = 0; i < objs.Length; i++)
            {
                convertedObjs[i] = Conversion.ClientToServer(objs[i]);
            }

            return convertedObjs;
        }

        /// <summary>
		/// Static helper function to convert from client side query returns to server side query returns
		/// </summary>
        /// <param name="objs">Array of objects to convert</param>
		/// <returns>Server object with the data populated from the client object</returns>
        public static Connectivity.Content.Objects.QueryReturn[] ClientToServer(QueryReturn[] objs)
        {
            // objs must not be null, because Length is read directly. An empty array gives an
            // empty result.
            Connectivity.Content.Objects.QueryReturn[] convertedObjs = new Connectivity.Content.Objects.QueryReturn[objs.Length];
            for (int i = 0; i < objs.Length; i++)
            {
                convertedObjs[i] = Conversion.ClientToServer(objs[i]);
            }

            return convertedObjs;
        }

        /// <summary>
		/// Static helper function to convert from client side query return on to a server side object
		/// </summary>
        /// <param name="obj">The client side query return object to use in creating a server side query return</param>
		/// <returns>Server object with the data populated from the client object</returns>
        public static Connectivity.Content.Objects.QueryReturn ClientToServer(QueryReturn obj)
        {
            Connectivity.Content.Objects.QueryReturn returnObject = new Connectivity.Content.Objects.QueryReturn();
            // The shared field members are filled first, then the members specific to a return
            // field.
            Conversion.ToSvcObjectHelper(returnObject, obj);

            returnObject.referencedAs = obj.referencedAs;
            returnObject.ReturnedAs = obj.returnAs;

            return returnObject;
        }

        /// <summary>
		/// Static helper function to convert from client side query constraint on to a server side object
		/// </summary>
        /// <param name="obj">The client side query constraint object to use in creating a server side QueryConstraint</param>
		/// <returns>Server object with the data populated from the client object</returns>
        public static Connectivity.Content.Objects.QueryConstraint ClientToServer(QueryConstraint obj)
        {
            Connectivity.Content.Objects.QueryConstraint constraintObject = new Connectivity.Content.Objects.QueryConstraint();
            // The shared field members are filled first, then the members specific to a
            // constraint.
            Conversion.ToSvcObjectHelper(constraintObject, obj);

            constraintObject.Value_Deprecated = obj.value;
            constraintObject.valueReference = obj.valueReference;
            switch (obj.@operator)
            {
                case QueryOperator.eq:
                    constraintObject.@operator = Connectivity.Content.Objects.QueryOperator.eq;
                    constraintObject.operatorSpecified = true;
                    break;
                case QueryOperator.lt:
                    constraintObject.@operator = Connectivity.Content.Objects.QueryOperator.lt;
                    constraintObject.operatorSpecified = true;
                    break;
                case QueryOperator.lte:
                    constraintObject.@operator = Connectivity.Content.Objects.QueryOperator.lte;
                    constraintObject.operatorSpecified = true;
                    break;
                case QueryOperator.gt:
                    constraintObject.@operator = Connectivity.Content.Objects.QueryOperator.gt;
                    constraintObject.operatorSpecified = true;
                    break;
                case QueryOperator.gte:
                    constraintObject.@operator = Connectivity.Content.Objects.QueryOperator.gte;
                    constraintObject.operatorSpecified = true;
                    break;
                case QueryOperator.@in:
                    constraintObject.@operator = Connectivity.Content.Objects.QueryOperator.@in;
                    constraintObject.operatorSpecified = true;
                    break;
                case QueryOperator.like:
                    constraintObject.@operator = Connectivity.Content.Objects.QueryOperator.like;
                    constraintObject.operatorSpecified = true;
                    break;
                case QueryOperator.vlike:
                    constraintObject.@operator = Connectivity.Content.Objects.QueryOperator.vlike;
                    constraintObject.operatorSpecified = true;
                    break;
                // An operator not listed above leaves the server operator at its default and
                // clears operatorSpecified, so no operator is sent for it.
                default:
                    constraintObject.operatorSpecified = false;
                    break;
            }
            constraintObject.Tag = obj.tag;
            constraintObject.Values = obj.values;
            constraintObject.tolerance = obj.tolerance;
            return constraintObject;
        }

        /// <summary>
		/// There is one field element in the XSD with many types. Specify a getter and setter to set these properly
		/// Set properties of a server side object from information contained in a client side object
		/// </summary>
        /// <param name="svcObj">The server object to set all of the properties on</param>
        /// <param name="obj">The client object whose data will be used to set the properties</param>
        protected static void ToSvcObjectHelper(Connectivity.Content.Objects.QueryField svcObj, Field obj)
        {
            // This switch has no default branch. Any other FieldType value leaves the server type
            // and typeSpecified exactly as the new object created them.
            switch (obj.type)
            {
                case FieldType.custom:
                    svcObj.type = Connectivity.Content.Objects.QueryFieldType.custom;
                    svcObj.typeSpecified = true;
                    break;
                case FieldType.normal:
                    svcObj.type = Connectivity.Content.Objects.QueryFieldType.normal;
                    svcObj.typeSpecified = true;
                    break;
                case FieldType.unspecified:
                    svcObj.type = default(Connectivity.Content.Objects.QueryFieldType);
                    svcObj.typeSpecified = false;
                    break;
            }
            svcObj.property = obj.property;
            svcObj.propertyAlias = obj.propertyAlias;
            svcObj.propertyIndex = obj.propertyIndex;
        }

        /// <summary>
        /// Static helper function to convert the soap array of category pararmeters to a server equivalent object array.
        /// </summary>
        /// <param name="objs">The array of client category parameters to convert</param>
        /// <returns>A populated array</returns>
        public static Connectivity.Content.Objects.CategoryParameter[] ClientToServer(ClientObjCnt.CategoryParameter[] objs)
        {
            // Null gives null, but an empty array gives an empty array. The server-to-client
            // direction instead turns an empty array into null.
            if (objs == null) { return null; }

            int length = objs.Length;
            Connectivity.Content.Objects.CategoryParameter[] svrObjs = new Connectivity.Content.Objects.CategoryParameter[length];
            for (int i = 0; i < length; i++)
            {
                svrObjs[i] = ClientToServer(objs[i]);
            }

            return svrObjs;
        }

        /// <summary>
        /// Static helper function to convert the soap localized name array to a server localized name dictionary.
        /// </summary>
        /// <param name="objs">The client value objects to convert</param>
        /// <returns>A populated localized name dictionary</returns>
        public static Connectivity.Content.Objects.LocalizedNameDictionary ClientToServer(ClientObjCnt.Value[] objs)
        {
            // A null array gives a null dictionary rather than an empty one. Each element must be
            // non-null, because lang and Value1 are read without a check.
            Connectivity.Content.Objects.LocalizedNameDictionary localizedNames = null;
            if (objs != null)
            {
                localizedNames = new Connectivity.Content.Objects.LocalizedNameDictionary();
                for (int i = 0; i < objs.Length; i++) { localizedNames.Add(objs[i].lang, objs[i].Value1); }
            }

            return localizedNames;
        }

        /// <summary>
        /// Static helper function to convert the soap value object to a server localized name object.
        /// </summary>
        /// <param name="obj">The client value object to convert</param>
        /// <returns>A populated server localized name object</returns>
        public static Connectivity.Content.Objects.LocalizedName ClientToServer(ClientObjCnt.Value obj)
        {
            if (obj == null) { return null; }

            return new Connectivity.Content.Objects.LocalizedName()
            {
                LanguageId = obj.lang,
                Name = obj.Value1
            };
        }

        /// <summary>
        /// Static helper function to convert the soap category parameter to a server equivalent object.
        /// </summary>
        /// <param name="obj">The category parameter to convert</param>
        /// <returns>A populated server category object</returns>
        public static Connectivity.Content.Objects.CategoryParameter ClientToServer(ClientObjCnt.CategoryParameter obj)
        {
            if (obj == null) { return null; }

            return new Connectivity.Content.Objects.CategoryParameter()
            {
                Attributes = Conversion.ClientToServer(obj.Attributes),
                BaseParamName = obj.BaseParamName,
                SubParametersArray = Conversion.ClientToServer(obj.CategoryParameter1),
                DisplayNames = Conversion.ClientToServer(obj.DisplayName),
                DisplayName = obj.DisplayName1,
                DisplayNameId = string.IsNullOrEmpty(obj.DisplayNameId) ? System.Guid.Empty : new System.Guid(obj.DisplayNameId),
                InternalName = obj.InternalName,
                IsDefinitionOnly = obj.isDefOnly,
                IsLocalizable = obj.isLocalizable,
                IsModifier = obj.isModifier,
                IsOptional = obj.isOptional,
                NoIndex = obj.NoIndex,
                Type = obj.UnitType
            };
        }

        /// <summary>
        /// Static helper function to convert the server array of categories to a client object array.
        /// </summary>
        /// <param name="objs">The server category list to convert</param>
        /// <returns>A populated array</returns>
        public static ClientObjCnt.Category[] ServerToClient(Connectivity.Content.Objects.CategoryList objs)
        {
            // Only null is mapped to null, so an empty list gives an empty array. Elements must be
            // server Category objects, or the foreach cast throws.
            if (objs == null) { return null; }

            int i = 0;
            ClientObjCnt.Category[] clientObjs = new ClientObjCnt.Category[objs.Count];
            foreach (Connectivity.Content.Objects.Category obj in objs)
            {
                clientObjs[i++] = ServerToClient(obj);
            }

            return clientObjs;
        }

        /// <summary>
        /// Static helper function to convert the server category object to a client category object.
        /// </summary>
        /// <param name="obj">The server category object to convert</param>
        /// <returns>A populated client category object</returns>
        public static ClientObjCnt.Category ServerToClient(Connectivity.Content.Objects.Category obj)
        {
            if (obj == null) { return null; }

            return new ClientObjCnt.Category()
            {
                Attributes = Conversion.ServerToClient(obj.Attributes),
                CategoryParameter = Conversion.ServerToClient(obj.ParametersArray),
                DisplayName = Conversion.ServerToClient(obj.DisplayNames),
                DisplayName1 = obj.DisplayName,
                DisplayNameId = obj.DisplayNameId == System.Guid.Empty ? null : obj.DisplayNameId.ToString(),
                DomainName = obj.DomainName,
                Icon = obj.Icon != null ? Conversion.GetIconAsString(obj.Icon) : null,
                Id = obj.Id,
                InternalName = obj.InternalName,
                IsDomain = obj.IsDomainCategory,
                LastModDate = obj.LastModified,
                LastModDateSpecified = obj.LastModified == System.DateTime.MinValue ? false : true,
                Revision = obj.Revision,
                Subcategories = Conversion.ServerToClient(obj.Subcategories)
            };
        }

        /// <summary>
        /// Static helper function to convert the server array of category pararmeters to a client object array.
        /// </summary>
        /// <param name="objs">The array of server category parameters to convert</param>
        /// <returns>A populated array</returns>
        public static ClientObjCnt.CategoryParameter[] ServerToClient(Connectivity.Content.Objects.CategoryParameter[] objs)
        {
            // Both null and empty input give null. ClientToServer returns null only for null
            // input.
            if (objs == null || objs.Length == 0) { return null; }

            int length = objs.Length;
            ClientObjCnt.CategoryParameter[] clientObjs = new ClientObjCnt.CategoryParameter[length];
            for (int i = 0; i < length; i++)
            {
                clientObjs[i] = ServerToClient(objs[i]);
            }

            return clientObjs;
        }

        /// <summary>
        /// Static helper function to convert the server localized name dictionary to a soap localized name array.
        /// </summary>
        /// <param name="objs">The server localized name dictionary to convert</param>
        /// <returns>A populated value array</returns>
        public static ClientObjCnt.Value[] ServerToClient(Connectivity.Content.Objects.LocalizedNameDictionary objs)
        {
            // Both null and empty input give null. Entries are copied in the dictionary's
            // enumeration order, with the key as the language and the value as the name.
            if (objs == null || objs.Count == 0) { return null; }

            ClientObjCnt.Value[] clientObjs = new ClientObjCnt.Value[objs.Count];
            int i = 0;
            foreach (System.Collections.DictionaryEntry de in objs)
            {
                clientObjs[i] = new ClientObjCnt.Value();
                clientObjs[i].lang = (string)de.Key;
                clientObjs[i].Value1 = (string)de.Value;
                i++;
            }

            return clientObjs;
        }

        /// <summary>
        /// Static helper function to convert the server category parameter to a client equivelant object.
        /// </summary>
        /// <param name="obj">The category parameter to convert</param>
        /// <returns>A populated client category object</returns>
        public static ClientObjCnt.CategoryParameter ServerToClient(Connectivity.Content.Objects.CategoryParameter obj)
        {
            if (obj == null) { return null; }

            return new ClientObjCnt.CategoryParameter()
            {
                Attributes = Conversion.ServerToClient(obj.Attributes),
                BaseParamName = obj.BaseParamName,
                CategoryParameter1 = Conversion.ServerToClient(obj.SubParametersArray),
                DisplayName = Conversion.ServerToClient(obj.DisplayNames),
                DisplayName1 = obj.DisplayName,
                DisplayNameId = obj.DisplayNameId == System.Guid.Empty ? null : obj.DisplayNameId.ToString(),
                InternalName = obj.InternalName,
                isDefOnly = obj.IsDefinitionOnly,
                isLocalizable = obj.IsLocalizable,
                isModifier = obj.IsModifier,
                isOptional = obj.IsOptional,
                NoIndex = obj.NoIndex,
                UnitType = obj.Type
            };
        }
        #endregion

        #region Families

        /// <summary>
        /// Static helper function to convert the client side array of FamilyAspect objects to a server side
        /// array of family aspects, taking care of all the conversion required
        /// </summary>
        /// <param name="objs">The client side family aspects</param>
        /// <param name="aspectBlobs">The corresponding data for every family aspect object</param>
        /// <returns>Server object with the data populated from the client object</returns>
        public static Connectivity.Content.Objects.FamilyAspect[] ClientToServer(
            CCServerProxies.Content.FamilyAspect[] objs, byte[][] aspectBlobs)
        {
            // aspectBlobs must not be null and must have at least as many entries as objs. The
            // blob at index i belongs to the aspect at index i, and a shorter array throws
            // IndexOutOfRangeException.
            if (objs == null) { return null; }

            int length = objs.Length;
            Connectivity.Content.Objects.FamilyAspect[] svrObjs = new Connectivity.Content.Objects.FamilyAspect[length];
            for (int i = 0; i < length; i++)
            {
                svrObjs[i] = ClientToServer(objs[i], aspectBlobs[i]);
            }
            return svrObjs;
        }

        /// <summary>
        /// Static helper function to convert the client side family aspect object to a server side object
        /// taking care of all the conversion required
        /// </summary>
        /// <param name="obj">The client side family aspect object</param>
        /// <param name="blob">The corresponding data for the family aspect object</param>
        /// <returns>Server object with the data populated from the client object</returns>
        public static Connectivity.Content.Objects.FamilyAspect ClientToServer(
            CCServerProxies.Content.FamilyAspect obj, byte[] blob)
        {
            if (obj == null) { return null; }

            // The aspect id is always Guid.Empty here, because the client object carries no id.
            return new Connectivity.Content.Objects.FamilyAspect(
                System.Guid.Empty, obj.AspectName, obj.Index, obj.Format, blob);
        }

        /// <summary>
        /// Static helper function to convert the client side DBFilter object to a server side object
        /// </summary>
        /// <param name="filter">The client side DBFilter object</param>
        /// <returns>Server object with the data populated from the client object</returns>
        public static Connectivity.Content.Objects.DBFilter ClientToServer(CCServerProxies.Content.DBFilter filter)
        {
            // A filter object is always returned. A null client filter gives a server filter with
            // default settings.
            var svrFilter = new Connectivity.Content.Objects.DBFilter();
            if (filter != null)
            {
                svrFilter.FilterCategoriesContent = filter.filterCategoriesContent;
                svrFilter.FilterEmptyCategories = filter.filterEmptyCategories;
                svrFilter.FilterFeatures = filter.filterFeatures;
                svrFilter.FilterInvisibleCategories = filter.filterInvisibleCategories;
                svrFilter.FilterManufacturers = filter.filterManufacturers;
                svrFilter.FilterParts = filter.filterParts;
                svrFilter.FilterStandardOrgs = filter.filterStandardOrgs;
            }
            return svrFilter;
        }

        /// <summary>
        /// Static helper function to convert the server list of family aspects to a client side
        /// array of family aspects
        /// </summary>
        /// <param name="objs">The server side family aspects</param>
        /// <param name="datas">The corresponding data for every family aspect object</param>
        /// <returns>Client side array populated with aspect data</returns>
        public static CCServerProxies.Content.FamilyAspect[] ServerToClient_FamilyAspect(
            System.Collections.ArrayList objs, out byte[][] datas)
        {
            // The out array must be assigned before the early return. It stays null whenever the
            // method returns null.
            datas = null;
            if (objs == null || objs.Count == 0) { return null; }

            CCServerProxies.Content.FamilyAspect[] aspects = new CCServerProxies.Content.FamilyAspect[objs.Count];
            // datas runs parallel to aspects, so the blob at index i belongs to the aspect at
            // index i.
            datas = new byte[objs.Count][];
            int i = 0;
            foreach (Connectivity.Content.Objects.FamilyAspect aspect in objs)
            {
                byte[] data;
                aspects[i] = ServerToClient(aspect, out data);
                datas[i] = data;
                i++;
            }
            return aspects;
        }

        /// <summary>
        /// Static helper function to convert the server object of family aspect to a client object with
        /// the corresponding data
        /// </summary>
        /// <param name="obj">The server family aspect instance to convert.</param>
        /// <param name="data">Output parameter with the binary data.</param>
        /// <returns>A populated client object.</returns>
        public static CCServerProxies.Content.FamilyAspect ServerToClient(
            Connectivity.Content.Objects.FamilyAspect obj, out byte[] data)
        {
            // The out value is assigned first so that it is null when obj is null.
            data = null;
            if (obj == null) { return null; }

            CCServerProxies.Content.FamilyAspect aspect = new CCServerProxies.Content.FamilyAspect()
            {
                AspectName = obj.AspectName,
                Format = obj.Format,
                Index = obj.Index,
            };
            // The blob is handed over as the same array reference, not a copy.
            data = obj.Data;
            return aspect;
        }

        /// <summary>
        /// Static helper function to convert the server object of family to a client object
        /// with the corresponding data
        /// </summary>
        /// <param name="obj">The server family instance to convert.</param>
        /// <returns>A populated client object.</returns>
        public static ClientObjCnt.Family ServerToClient(Connectivity.Content.Objects.Family obj)
        {
            if (obj == null) { return null; }

            return new ClientObjCnt.Family()
            {
                FamilyId = obj.Moniker,
                RevisionId = obj.RevisionId,
                m_lastModDate = obj.LastModDate
            };
        }
        #endregion

        #region Table of Contents
        /// <summary>
        /// Static helper function to convert a server table of contents object to a client object
        /// </summary>
        /// <param name="obj">The server object to convert.</param>
        /// <returns>A populated client object.</returns>
        public static ClientObjCnt.TableOfContents ServerToClient(
           SvcObjCntTOC.TableOfContents obj)
        {
            if (obj == null) { return null; }

            return new ClientObjCnt.TableOfContents()
            {
                Categories = ServerToClient_TOCCategory(obj.Categories),
                Families = ServerToClient_TOCFamily(obj.Families),
                Libraries = ServerToClient_TOCLibrary(obj.Libraries),
                lang = obj.Lang
            };
        }

        /// <summary>
        /// Static helper function to convert server table of contents categories to a client side array
        /// </summary>
        /// <param name="objs">The server side category objects</param>
        /// <returns>A client side array of table of contents categories</returns>
        public static ClientObjCnt.TOCCategory[] ServerToClient_TOCCategory(System.Collections.ArrayList objs)
        {
            // Only null is mapped to null, so an empty list gives an empty array. The other TOC
            // list helpers return null for an empty list.
            if (objs == null) { return null; }

            ClientObjCnt.TOCCategory[] clientObjs = new ClientObjCnt.TOCCategory[objs.Count];
            int i = 0;
            foreach (SvcObjCntTOC.Category obj in objs) { clientObjs[i++] = ServerToClient(obj); }

            return clientObjs;
        }

        /// <summary>
        /// Static helper function to convert a server table of contents category to a client
        /// table of contents category object
        /// </summary>
        /// <param name="obj">The server category object to convert.</param>
        /// <returns>A populated client object.</returns>
        public static ClientObjCnt.TOCCategory ServerToClient(
           SvcObjCntTOC.Category obj)
        {
            if (obj == null) { return null; }

            ClientObjCnt.TOCCategory conObj = new ClientObjCnt.TOCCategory();
            conObj.DisplayName = obj.DisplayName;
            // Family references, parameters and subcategories each go through their own list
            // helper. Empty lists give null for the first two and an empty array for
            // subcategories.
            conObj.Families = ServerToClient_TOCFamilyRef(obj.Families);

            // The server's Hidden value is nullable. A null value leaves Hidden at its default and
            // marks it unspecified, so the client can tell "not set" apart from false.
            conObj.HiddenSpecified = obj.Hidden != null;
            if (obj.Hidden != null)
            {
                conObj.Hidden = (bool)obj.Hidden;
            }
            conObj.InternalName = obj.CategoryId;
            conObj.Library = obj.LibraryId;
            conObj.Mnemonic = obj.RefName;
            conObj.Parameters = ServerToClient_TOCCategoryParameter(obj.Parameters);
            conObj.RevisionId = obj.RevisionId;
            conObj.SpecialAuthoring = obj.SpecialAuthoring;
            conObj.SubCategories = ServerToClient_TOCCategory(obj.SubCategories);
            // The "u" format gives "yyyy-MM-dd HH:mm:ssZ", for example "2020-03-01 14:05:00Z". The
            // format appends Z but does not convert the value to UTC, so LastModified is written
            // exactly as stored.
            conObj.VersionTime = obj.LastModified.ToString("u");

            return conObj;
        }

        /// <summary>
        /// Static helper function to convert the server table of contents derived family link array to an array
        /// of client table of contents derived family links
        /// </summary>
        /// <param name="objs">The client derived family object to convert.</param>
        /// <returns>A populated array</returns>
        public static ClientObjCnt.DerivedFamilyLink[] ServerToClient_DerivedFamilyLink(System.Collections.ArrayList objs)
        {
            // Only null is mapped to null, so an empty list gives an empty array. Elements must be
            // server DerivedFamily objects, or the foreach cast throws.
            if (objs == null) { return null; }

            ClientObjCnt.DerivedFamilyLink[] clientObjs = new ClientObjCnt.DerivedFamilyLink[objs.Count];
            int i = 0;
            foreach (Connectivity.Content.Objects.DerivedFamily obj in objs) { clientObjs[i++] = ServerToClient(obj); }

            return clientObjs;
        }

        /// <summary>
        /// Static helper function to convert a server table of contents families to a client
        /// table of contents family array object
        /// </summary>
        /// <param name="objs">The server table of content families to convert.</param>
        /// <returns>A populated client array.</returns>
        public static ClientObjCnt.TOCFamily[] ServerToClient_TOCFamily(System.Collections.ArrayList objs)
        {
            // Both null and empty input give null. Elements must be TOC Family objects, or the
            // foreach cast throws.
            if (objs == null || objs.Count == 0) { return null; }

            ClientObjCnt.TOCFamily[] clientObjs = new ClientObjCnt.TOCFamily[objs.Count];
            int i = 0;
            foreach (SvcObjCntTOC.Family obj in objs) { clientObjs[i++] = ServerToClient(obj); }

            return clientObjs;
        }

        /// <summary>
        /// Static helper function to convert a server table of contents CategoryIcon objects into a
        /// client table of contents CategoryIcon object array.
        /// </summary>
        /// <param name="objs">The server table of content family category icons to convert.</param>
        /// <returns>A populated client array.</returns>
        public static ClientObjCnt.CategoryIcon[] ServerToClient_CategoryIcon(System.Collections.ArrayList objs)
        {
            // Both null and empty input give null. Elements must be server CategoryIcon objects,
            // or the foreach cast throws.
            if (objs == null || objs.Count == 0) { return null; }

            ClientObjCnt.CategoryIcon[] clientObjs = new ClientObjCnt.CategoryIcon[objs.Count];
            int i = 0;
            foreach (SvcObjCnt.CategoryIcon obj in objs) { clientObjs[i++] = ServerToClient(obj); }

            return clientObjs;
        }

        /// <summary>
        /// Static helper function to convert a server table of contents family to a client
        /// table of contents family object
        /// </summary>
        /// <param name="obj">The server table of content family to convert.</param>
        /// <returns>A populated client object.</returns>
        public static ClientObjCnt.TOCFamily ServerToClient(
           SvcObjCntTOC.Family obj)
        {
            if (obj == null) { return null; }

            ClientObjCnt.TOCFamily conObj = new ClientObjCnt.TOCFamily()
            {
                Description = obj.Description,
                DisplayName = obj.DisplayName,
                HealthStatusSpecified = obj.HealthStatus != null
            };

            // When the server has no health status, 0 is written. HealthStatusSpecified is what
            // tells the client the 0 is not a real status.
            conObj.HealthStatus = obj.HealthStatus != null ? (int)obj.HealthStatus : 0;
            conObj.InternalName = obj.FamilyId;
            conObj.LastModifiedTime = obj.LastModified.ToString("u");
            conObj.Library = obj.LibraryId;
            conObj.Manufacturer = obj.Manufacturer;
            conObj.RevisionId = obj.RevisionId;
            conObj.StandardsOrg = obj.StandardsOrg;

            conObj.FromSource = obj.SourceLibId;
            // A family counts as derived only when its source library id is not Guid.Empty. All
            // the Source* Specified flags below copy this single test, so they are either all set
            // or all cleared together.
            conObj.FromSourceSpecified = obj.SourceLibId != System.Guid.Empty;
            conObj.SourceRevisionId = obj.SourceRevId;
            conObj.SourceRevisionIdSpecified = (conObj.FromSourceSpecified);
            conObj.SourceMoniker = obj.SourceFamilyId;
            conObj.SourceMonikerSpecified = (conObj.FromSourceSpecified);
            conObj.SourceActive = obj.SourceActive;
            conObj.SourceActiveSpecified = conObj.FromSourceSpecified;

            return conObj;
        }

        /// <summary>
        /// Static helper function to convert the server table of contents category parameter array to an array
        /// of client table of contents category parameters
        /// </summary>
        /// <param name="objs">The client category parameter object to convert.</param>
        /// <returns>A populated array</returns>
        public static ClientObjCnt.TOCCategoryParameter[] ServerToClient_TOCCategoryParameter(System.Collections.ArrayList objs)
        {
            // Both null and empty input give null. This helper also converts nested SubParameters,
            // so each level of nesting follows the same rule.
            if (objs == null || objs.Count == 0) { return null; }

            ClientObjCnt.TOCCategoryParameter[] clientObjs = new ClientObjCnt.TOCCategoryParameter[objs.Count];
            int i = 0;
            foreach (SvcObjCntTOC.CategoryParameter obj in objs) { clientObjs[i++] = ServerToClient(obj); }

            return clientObjs;
        }

        /// <summary>
        /// Static helper function to convert a server table of contents category parameter to a client
        /// table of contents category parameter object
        /// </summary>
        /// <param name="obj">The server category object to convert.</param>
        /// <returns>A populated client object.</returns>
        public static ClientObjCnt.TOCCategoryParameter ServerToClient(
           SvcObjCntTOC.CategoryParameter obj)
        {
            if (obj == null) { return null; }

            return new ClientObjCnt.TOCCategoryParameter()
            {
                AppliesToMember = obj.AppliesToMember,
                DefinitionOnly = obj.DefOnly,
                DefinitionOnlySpecified = obj.DefOnly,
                DisplayName = obj.DisplayName,
                IndexedSearch = obj.Indexed,
                InternalName = obj.CatParamId,
                Mnemonic = obj.RefName,
                Optional = obj.Optional,
                OptionalSpecified = obj.Optional,
                Repeatable = obj.Repeatable,
                RepeatableSpecified = obj.Repeatable,
                SubParameters = ServerToClient_TOCCategoryParameter(obj.SubParameters),
                UnitType = obj.UnitType,
                UsesDefinition = obj.BaseParamId,
                UsesDefinitionSpecified = obj.BaseParamId != System.Guid.Empty,
                ValueLocalized = obj.Localized,
                ValueLocalizedSpecified = obj.Localized,
                ValueType = obj.DataType
            };
        }

        /// <summary>
        /// Static helper function to convert the server table of contents family reference array to an array
        /// of client table of contents family references
        /// </summary>
        /// <param name="objs">The client category object to convert.</param>
        /// <returns>A populated array</returns>
        public static ClientObjCnt.TOCFamilyRef[] ServerToClient_TOCFamilyRef(System.Collections.ArrayList objs)
        {
            // Both null and empty input give null. Only the family id is carried over for each
            // reference.
            if (objs == null || objs.Count == 0) { return null; }

            ClientObjCnt.TOCFamilyRef[] clientObjs = new ClientObjCnt.TOCFamilyRef[objs.Count];
            int i = 0;
            foreach (SvcObjCntTOC.FamilyRef obj in objs) { clientObjs[i++] = ServerToClient(obj); }

            return clientObjs;
        }

        /// <summary>
        /// Static helper function to convert a server table of contents family reference to a client
        /// table of contents family reference object
        /// </summary>
        /// <param name="obj">The server family object to convert.</param>
        /// <returns>A populated client object.</returns>
        public static ClientObjCnt.TOCFamilyRef ServerToClient(
           SvcObjCntTOC.FamilyRef obj)
        {
            if (obj == null) { return null; }

            return new ClientObjCnt.TOCFamilyRef()
            {
                InternalName = obj.FamilyId
            };
        }

        /// <summary>
        /// Static helper function to convert the server table of contents library array to an array
        /// of client table of contents libraries
        /// </summary>
        /// <param name="objs">The client library object to convert.</param>
        /// <returns>A populated array</returns>
        public static ClientObjCnt.TOCLibrary[] ServerToClient_TOCLibrary(System.Collections.ArrayList objs)
        {
            // Both null and empty input give null. Elements must be TOC Library objects, or the
            // foreach cast throws.
            if (objs == null || objs.Count == 0) { return null; }

            ClientObjCnt.TOCLibrary[] clientObjs = new ClientObjCnt.TOCLibrary[objs.Count];
            int i = 0;
            foreach (SvcObjCntTOC.Library obj in objs) { clientObjs[i++] = ServerToClient(obj); }

            return clientObjs;
        }

        /// <summary>
        /// Static helper function to convert a server table of contents library to a client
        /// table of contents library object
        /// </summary>
        /// <param name="obj">The server library object to convert.</param>
        /// <returns>A populated client object.</returns>
        public static ClientObjCnt.TOCLibrary ServerToClient(
           SvcObjCntTOC.Library obj)
        {
            if (obj == null) { return null; }

            return new ClientObjCnt.TOCLibrary()
            {
                DisplayName = obj.DisplayName,
                InternalName = obj.LibraryId,
                RevisionId = obj.RevisionId
            };
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Helper function to convert a server array of families to a client array
        /// </summary>
        /// <param name="srvFamilies">The server web service objects to convert</param>
        /// <returns>The output converted client objects of families</returns>
        public static ClientObjCnt.Family[] ServerToClient_Family(System.Collections.ArrayList srvFamilies)
        {
            // Only null is mapped to null, so an empty list gives an empty array. Elements must be
            // server Family objects, or the foreach cast throws.
            if (srvFamilies == null) { return null; }

            var soapFamilies = new ClientObjCnt.Family[srvFamilies.Count];
            int i = 0;
            foreach (Connectivity.Content.Objects.Family srvFamily in srvFamilies)
            {
                soapFamilies[i] = ServerToClient(srvFamily);
                i++;
            }
            return soapFamilies;
        }

        /// <summary>
        /// Helper function to create a string from an Image.
        /// </summary>
        /// <param name="icon">The icon to convert to a string.</param>
        /// <returns>A string representing the icon.</returns>
        public static string GetBitmapAsString(System.Drawing.Image icon)
        {
            // A null image becomes an empty string, not null. GetBitmapFromString turns an empty
            // string back into null, so a missing icon survives the round trip as "" on the client
            // side.
            if (icon == null) { return string.Empty; }

            using (MemoryStream ms = new MemoryStream())
            {
                // The image is always re-encoded as JPEG, whatever format it was loaded from. The
                // client therefore always receives JPEG bytes in base64.
                icon.Save(ms, ImageFormat.Jpeg);
                return System.Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Helper function to create an image from a string.
        /// </summary>
        /// <param name="iconData">The icon to convert to an image.</param>
        /// <returns>A image of the icon.</returns>
        public static System.Drawing.Bitmap GetBitmapFromString(string iconData)
        {
            // Null or empty text gives null. This is the counterpart of the empty string that
            // GetBitmapAsString produces for a missing image.
            if (iconData == null || iconData.Length == 0) { return null; }

            // Convert.FromBase64String throws FormatException if the text is not valid base64.
            // Null and empty input return null before this point.
            using (MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(iconData)))
            using (System.Drawing.Bitmap decoded = new System.Drawing.Bitmap(ms))
            {
                return new System.Drawing.Bitmap(decoded);
            }
        }

        /// <summary>
        /// Helper function to create a string from an Icon.
        /// </summary>
        /// <param name="icon">The icon to convert to a string.</param>
        /// <returns>A string representing the icon.</returns>
        public static string GetIconAsString(System.Drawing.Icon icon)
        {
            if (icon == null) { return string.Empty; }

            using (MemoryStream ms = new MemoryStream())
            {
                // Icon.Save writes the icon in its own icon file format, not as JPEG.
                // GetIconFromString must therefore be used to read it back, not
                // GetBitmapFromString.
                icon.Save(ms);
                return System.Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Helper function to create an icon from a string.
        /// </summary>
        /// <param name="iconData">The icon to convert to an Icon.</param>
        /// <returns>A image of the icon.</returns>
        public static System.Drawing.Icon GetIconFromString(string iconData)
        {
            // Null or empty text gives null. Invalid base64 throws FormatException, and bytes that
            // are not an icon make the Icon constructor throw.
            if (iconData == null || iconData.Length == 0) { return null; }

            using (MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(iconData)))
            {
                return new System.Drawing.Icon(ms);
            }
        }

        #endregion
    }
}
