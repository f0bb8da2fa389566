/*
 * Translates data in both directions between the server's web-service proxy types in
 * Autodesk.Connectivity.WebServices and the client-side types in CCServerProxies.Content and
 * CCServerProxies.KnowledgeLibrary. The static class Conversion holds overloads named
 * ServerToClient or ClientToServer, and the compiler picks one from the argument's static type;
 * the KnowledgeLibrary alias keeps the client library types apart from the server type of the same
 * name. Array overloads walk their input and call the matching single-object overload for each
 * element. Composite types such as Category, CategoryParameter, LibraryInfo and TableOfContents
 * call further overloads for nested members, recursing down nested category and parameter trees.
 * Nearly every overload turns a null input into a null result; the query-building methods expect
 * non-null input. No state is kept between calls, so the methods can run in any order.
 */
using System;
using CCServerProxies.Content;
using KnowledgeLibrary = CCServerProxies.KnowledgeLibrary;

namespace CCServerProxies.Remote
{
    /// <summary>
    /// Holds only static converters and has no fields, so nothing needs to be constructed before
    /// use.
    /// </summary>
    internal class Conversion
    {
        /// <summary>
        /// Copies the identifying and creation members of a server knowledge library into a client
        /// KnowledgeLibrary; a null library yields null.
        /// </summary>
        public static KnowledgeLibrary.KnowledgeLibrary ServerToClient(Autodesk.Connectivity.WebServices.KnowledgeLibrary lib)
        {
            if (lib == null)
            {
                return null;
            }
            // SupportsFullText is fixed to false here because no server member is read for it; the
            // full-text flag reaches the client through the LibraryInfo conversion, which copies
            // IsFullTextEnabled.
            KnowledgeLibrary.KnowledgeLibrary retLib = new KnowledgeLibrary.KnowledgeLibrary
                                                           {
                                                               Id = lib.Id,
                                                               Name = lib.Name,
                                                               LibraryGuid = lib.LibraryGuid,
                                                               CreateDate = lib.CreateDate,
                                                               CreateUserId = lib.CreateUserId,
                                                               PartitionId = lib.PartitionId,
                                                               SupportsFullText = false
                                                           };
            return retLib;
        }

        /// <summary>
        /// Copies DispName, Id and UpdateAssocArray of a library partition; a null partition yields
        /// null.
        /// </summary>
        public static KnowledgeLibrary.LibraryPartition ServerToClient(Autodesk.Connectivity.WebServices.LibraryPartition libPart)
        {
            if (libPart == null)
            {
                return null;
            }
            KnowledgeLibrary.LibraryPartition retLibPart = new KnowledgeLibrary.LibraryPartition
                                                               {
                                                                   DispName = libPart.DispName,
                                                                   Id = libPart.Id,
                                                                   UpdateAssocArray = libPart.UpdateAssocArray
                                                               };
            return retLibPart;
        }

        /// <summary>
        /// Converts a whole list of libraries element by element through the single-library
        /// overload, keeping their order and count.
        /// </summary>
        public static KnowledgeLibrary.KnowledgeLibrary[] ServerToClient(Autodesk.Connectivity.WebServices.KnowledgeLibrary[] libs)
        {
            // An empty array also returns null here, unlike the other array overloads in this
            // class, so callers must treat null as "no libraries". For example, a zero-length
            // server array gives null, while the partition overload below gives a zero-length
            // array.
            if ((libs == null) || (libs.Length == 0))
            {
                return null;
            }

            // The result has the same length as the input; a null element leaves a null slot,
            // because the single overload returns null for it.
            KnowledgeLibrary.KnowledgeLibrary[] retLibs = new KnowledgeLibrary.KnowledgeLibrary[libs.Length];
            int i = 0;
            // i advances once per element, so input position k always lands at result position k.
            foreach (Autodesk.Connectivity.WebServices.KnowledgeLibrary lib in libs)
            {
                retLibs[i++] = ServerToClient(lib);
            }
            return retLibs;
        }

        /// <summary>
        /// A null array gives null and an empty array gives an empty one; each element goes through
        /// the single-partition overload, so [p0, null] becomes [p0', null].
        /// </summary>
        public static KnowledgeLibrary.LibraryPartition[] ServerToClient(Autodesk.Connectivity.WebServices.LibraryPartition[] libParts)
        {
            if (libParts == null)
            {
                return null;
            }

            int num = libParts.Length;
            KnowledgeLibrary.LibraryPartition[] retLibParts = new KnowledgeLibrary.LibraryPartition[num];
            for (int i = 0; i < num; i++)
            {
                retLibParts[i] = ServerToClient(libParts[i]);
            }
            return retLibParts;
        }

        /// <summary>
        /// Maps library info to the client type. Most members copy straight across, the full-text
        /// flag changes name, and the attribute array is converted through the CategoryAttribute
        /// array overload.
        /// </summary>
        public static LibraryInfo ServerToClient(Autodesk.Connectivity.WebServices.LibraryInfo li)
        {
            if (li == null)
            {
                return null;
            }
            // SupportsFullText takes the server's IsFullTextEnabled, and
            // ClientToServer(LibraryInfo) maps it back the other way; keep both directions in step
            // when a member is added.
            LibraryInfo retLibInfo = new LibraryInfo
                                         {
                                             Icon = li.Icon,
                                             ReadOnly = li.ReadOnly,
                                             LibraryName = li.LibraryName,
                                             LibraryId = li.LibraryId,
                                             RevisionId = li.RevisionId,
                                             DefaultLanguage = li.DefaultLanguage,
                                             DisplayVersion = li.DisplayVersion,
                                             DisplayName = li.DisplayName,
                                             SupportsFullText =
                                                 li.IsFullTextEnabled,
                                             Attributes = ServerToClient(li.Attributes)
                                         };
            return retLibInfo;
        }

        /// <summary>
        /// Converts attribute arrays element by element, keeping length and order; null stays null
        /// and empty stays empty.
        /// </summary>
        public static CategoryAttribute[] ServerToClient(Autodesk.Connectivity.WebServices.CategoryAttribute[] atrs)
        {
            if (atrs == null)
            {
                return null;
            }

            int num = atrs.Length;
            CategoryAttribute[] retAtrs = new CategoryAttribute[num];
            for (int i = 0; i < num; i++)
            {
                retAtrs[i] = ServerToClient(atrs[i]);
            }
            return retAtrs;
        }

        /// <summary>
        /// An attribute carries only a Name and a Value, and both are copied unchanged; a null
        /// attribute yields null.
        /// </summary>
        public static CategoryAttribute ServerToClient(Autodesk.Connectivity.WebServices.CategoryAttribute atr)
        {
            if (atr == null)
            {
                return null;
            }
            CategoryAttribute retAtr = new CategoryAttribute
                                           {
                                               Name = atr.Name,
                                               Value = atr.Value
                                           };
            return retAtr;
        }

        /// <summary>
        /// Derived-family links use the same element-wise pattern: a null array gives null, and
        /// each entry goes through the single-link overload.
        /// </summary>
        public static DerivedFamilyLink[] ServerToClient(Autodesk.Connectivity.WebServices.DerivedFamilyLink[] links)
        {
            if (links == null)
            {
                return null;
            }

            int num = links.Length;
            DerivedFamilyLink[] retLinks = new DerivedFamilyLink[num];
            for (int i = 0; i < num; i++)
            {
                retLinks[i] = ServerToClient(links[i]);
            }
            return retLinks;
        }

        /// <summary>
        /// Copies all eight link members, including the three Specified flags next to SrcLibrary,
        /// SrcMoniker and SrcRevisionId, so each flag travels with its value.
        /// ClientToServer(DerivedFamilyLink) mirrors this member for member.
        /// </summary>
        public static DerivedFamilyLink ServerToClient(Autodesk.Connectivity.WebServices.DerivedFamilyLink link)
        {
            if (link == null)
            {
                return null;
            }
            DerivedFamilyLink retLink = new DerivedFamilyLink
                                            {
                                                Active = link.Active,
                                                SrcLibrarySpecified = link.SrcLibrarySpecified,
                                                SrcMonikerSpecified = link.SrcMonikerSpecified,
                                                SrcRevisionIdSpecified =
                                                    link.SrcRevisionIdSpecified,
                                                Id = link.Id,
                                                SrcLibrary = link.SrcLibrary,
                                                SrcMoniker = link.SrcMoniker,
                                                SrcRevisionId = link.SrcRevisionId
                                            };
            return retLink;
        }

        /// <summary>
        /// Reverses the link overload above, building the server proxy type from the same eight
        /// client members; null yields null.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.DerivedFamilyLink ClientToServer(Content.DerivedFamilyLink link)
        {
            if (link == null)
            {
                return null;
            }
            Autodesk.Connectivity.WebServices.DerivedFamilyLink retLink = new Autodesk.Connectivity.WebServices.DerivedFamilyLink
                                            {
                                                Active = link.Active,
                                                SrcLibrarySpecified = link.SrcLibrarySpecified,
                                                SrcMonikerSpecified = link.SrcMonikerSpecified,
                                                SrcRevisionIdSpecified =
                                                    link.SrcRevisionIdSpecified,
                                                Id = link.Id,
                                                SrcLibrary = link.SrcLibrary,
                                                SrcMoniker = link.SrcMoniker,
                                                SrcRevisionId = link.SrcRevisionId
                                            };
            return retLink;
        }

        /// <summary>
        /// Converts a client attribute array to a server array with one ClientToServer call per
        /// element; null gives null and empty gives empty.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.CategoryAttribute[] ClientToServer(Content.CategoryAttribute[] atrs)
        {
            if (atrs == null)
            {
                return null;
            }

            int num = atrs.Length;
            Autodesk.Connectivity.WebServices.CategoryAttribute[] retAtrs = new Autodesk.Connectivity.WebServices.CategoryAttribute[num];
            for (int i = 0; i < num; i++)
            {
                retAtrs[i] = ClientToServer(atrs[i]);
            }
            return retAtrs;
        }

        /// <summary>
        /// Builds a server attribute from the client Name and Value; null yields null.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.CategoryAttribute ClientToServer(Content.CategoryAttribute atr)
        {
            if (atr == null)
            {
                return null;
            }
            Autodesk.Connectivity.WebServices.CategoryAttribute retAtr = new Autodesk.Connectivity.WebServices.CategoryAttribute
                                           {
                                               Name = atr.Name,
                                               Value = atr.Value
                                           };
            return retAtr;
        }

        /// <summary>
        /// Mirrors ServerToClient(LibraryInfo): the client SupportsFullText becomes the server
        /// IsFullTextEnabled, and the attributes are converted back one element at a time; null
        /// yields null.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.LibraryInfo
            ClientToServer(Content.LibraryInfo li)
        {
            if (li == null)
            {
                return null;
            }
            Autodesk.Connectivity.WebServices.LibraryInfo retLibInfo =
                new Autodesk.Connectivity.WebServices.LibraryInfo
                    {
                        Icon = li.Icon,
                        ReadOnly = li.ReadOnly,
                        LibraryName = li.LibraryName,
                        LibraryId = li.LibraryId,
                        RevisionId = li.RevisionId,
                        DefaultLanguage = li.DefaultLanguage,
                        DisplayVersion = li.DisplayVersion,
                        DisplayName = li.DisplayName,
                        IsFullTextEnabled = li.SupportsFullText,
                        Attributes = ClientToServer(li.Attributes)
                    };
            return retLibInfo;
        }

        /// <summary>
        /// Converts a domain array to a client array element by element; a null array gives null
        /// and null entries stay null.
        /// </summary>
        public static Domain[] ServerToClient(Autodesk.Connectivity.WebServices.Domain[] objs)
        {
            if (objs == null)
            {
                return null;
            }

            int num = objs.Length;
            Domain[] rets = new Domain[num];
            for (int i = 0; i < num; i++)
            {
                rets[i] = ServerToClient(objs[i]);
            }
            return rets;
        }
        /// <summary>
        /// Copies Id, IsVisible, Name and Version; this class has no overload that converts a
        /// domain back toward the server.
        /// </summary>
        public static Domain ServerToClient(Autodesk.Connectivity.WebServices.Domain obj)
        {
            if (obj == null)
            {
                return null;
            }
            Domain ret =
                new Domain
                    {
                        Id = obj.Id,
                        IsVisible = obj.IsVisible,
                        Name = obj.Name,
                        Version = obj.Version
                    };
            return ret;
        }

        /// <summary>
        /// Converts icon arrays one element at a time; a null array gives null and null entries
        /// stay null.
        /// </summary>
        public static Content.CategoryIcon[]
            ServerToClient(Autodesk.Connectivity.WebServices.CategoryIcon[] objs)
        {
            if (objs == null)
            {
                return null;
            }

            int num = objs.Length;
            Content.CategoryIcon[] rets = new Content.CategoryIcon[num];
            for (int i = 0; i < num; i++)
            {
                rets[i] = ServerToClient(objs[i]);
            }
            return rets;
        }

        /// <summary>
        /// Copies Icon, Id and InternalName of a category icon; this class has no reverse
        /// conversion for icons.
        /// </summary>
        public static Content.CategoryIcon
            ServerToClient(Autodesk.Connectivity.WebServices.CategoryIcon obj)
        {
            if (obj == null)
            {
                return null;
            }
            Content.CategoryIcon ret = new Content.CategoryIcon
                                                  {
                                                      Icon = obj.Icon,
                                                      Id = obj.Id,
                                                      InternalName = obj.InternalName
                                                  };
            return ret;
        }

        /// <summary>
        /// Converts a client category array for sending to the server; each element goes through
        /// ClientToServer(Category), which itself recurses into subcategories.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.Category[]
            ClientToServer(Category[] objs)
        {
            if (objs == null)
            {
                return null;
            }

            int num = objs.Length;
            Autodesk.Connectivity.WebServices.Category[] rets =
                new Autodesk.Connectivity.WebServices.Category[num];
            for (int i = 0; i < num; i++)
            {
                rets[i] = ClientToServer(objs[i]);
            }
            return rets;
        }

        /// <summary>
        /// Converts one category, with everything beneath it, to the server type; null yields null.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.Category
            ClientToServer(Category obj)
        {
            if (obj == null)
            {
                return null;
            }
            // Attributes, CategoryParameter, DisplayName and Subcategories go through further
            // ClientToServer overloads chosen by their types, while DisplayName1, DisplayNameId
            // and the scalar members are assigned as they are. Subcategories calls back into the
            // category-array overload, so the whole subtree is converted, recursing as deep as the
            // nesting goes, and a null subcategory list stays null.
            Autodesk.Connectivity.WebServices.Category ret =
                new Autodesk.Connectivity.WebServices.Category
                    {
                        Attributes = ClientToServer(obj.Attributes),
                        CategoryParameter = ClientToServer(obj.CategoryParameter),
                        DisplayName = ClientToServer(obj.DisplayName),
                        DisplayName1 = obj.DisplayName1,
                        DisplayNameId = obj.DisplayNameId,
                        DomainName = obj.DomainName,
                        Icon = obj.Icon,
                        Id = obj.Id,
                        InternalName = obj.InternalName,
                        IsDomain = obj.IsDomain,
                        LastModDate = obj.LastModDate,
                        LastModDateSpecified =
                            obj.LastModDateSpecified,
                        Revision = obj.Revision,
                        Subcategories =
                            ClientToServer(obj.Subcategories)
                    };
            return ret;
        }

        /// <summary>
        /// Converts a parameter array to a server array element by element; null gives null.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.CategoryParameter[]
            ClientToServer(Content.CategoryParameter[] objs)
        {
            if (objs == null)
            {
                return null;
            }

            int num = objs.Length;
            Autodesk.Connectivity.WebServices.CategoryParameter[] rets =
                new Autodesk.Connectivity.WebServices.
                    CategoryParameter[num];
            for (int i = 0; i < num; i++)
            {
                rets[i] = ClientToServer(objs[i]);
            }
            return rets;
        }

        /// <summary>
        /// Converts arrays of Value items, each a lang and Value1 pair, for the server; null stays
        /// null and empty stays empty.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.Value[] ClientToServer(Content.Value[] objs)
        {
            if (objs == null)
            {
                return null;
            }

            int num = objs.Length;
            Autodesk.Connectivity.WebServices.Value[] rets =
                new Autodesk.Connectivity.WebServices.Value[num];
            for (int i = 0; i < num; i++)
            {
                rets[i] = ClientToServer(objs[i]);
            }
            return rets;
        }

        /// <summary>
        /// Builds the server query from a client query. obj is read without a null check, so it
        /// must be non-null; a null would throw NullReferenceException.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.ContentQuery ClientToServer(ContentQuery obj)
        {
            Autodesk.Connectivity.WebServices.ContentQuery result = new Autodesk.Connectivity.WebServices.ContentQuery();
            // constraintFields becomes the server's constraint array and returnFields becomes
            // @return, which is C#'s escaped form of the reserved word return. Both arrays must be
            // non-null, because ToProxyArray reads their Length directly.
            result.constraint = ToProxyArray(obj.constraintFields);
            result.@return = ToProxyArray(obj.returnFields);
            result.maxResults = obj.maxResults;
            result.lang = obj.lang;

            return result;
        }

        /// <summary>
        /// Converts every constraint with ToProxyObject, keeping order. A null array throws on
        /// objs.Length instead of returning null, and a null element throws inside ToProxyObject.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.QueryConstraint[]
            ToProxyArray(CCServerProxies.Content.QueryConstraint[] objs)
        {
            Autodesk.Connectivity.WebServices.QueryConstraint[] proxyObjs =
                new Autodesk.Connectivity.WebServices.QueryConstraint[objs.Length];
            for (int i = 0; i < objs.Length; i++)
            {
                proxyObjs[i] = ToProxyObject(objs[i]);
            }
            return proxyObjs;
        }

        /// <summary>
        /// Works like the constraint overload, but for return fields; for example, three client
        /// returns give a three-element server array in the same order.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.QueryReturn[]
            ToProxyArray(CCServerProxies.Content.QueryReturn[] objs)
        {
            Autodesk.Connectivity.WebServices.QueryReturn[] proxyObjs =
                new Autodesk.Connectivity.WebServices.QueryReturn[objs.Length];
            for (int i = 0; i < objs.Length; i++)
            {
                proxyObjs[i] = ToProxyObject(objs[i]);
            }
            return proxyObjs;
        }

        /// <summary>
        /// Builds one server return field: ToProxyObjectHelper fills the shared field members, then
        /// referencedAs and returnAs are copied.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.QueryReturn
            ToProxyObject(CCServerProxies.Content.QueryReturn obj)
        {
            Autodesk.Connectivity.WebServices.QueryReturn result = new Autodesk.Connectivity.WebServices.QueryReturn();
            // The helper takes the QueryField base type, which both QueryReturn and
            // QueryConstraint extend, so the type, property, propertyAlias and propertyIndex
            // handling lives in one place.
            ToProxyObjectHelper(result, obj);
            result.referencedAs = obj.referencedAs;
            result.returnAs = obj.returnAs;

            return result;
        }

        /// <summary>
        /// Builds one server constraint in four steps: the shared field members via the helper,
        /// then the value members, the operator through a switch, and finally tag, values and
        /// tolerance.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.QueryConstraint
            ToProxyObject(CCServerProxies.Content.QueryConstraint obj)
        {
            Autodesk.Connectivity.WebServices.QueryConstraint result = new Autodesk.Connectivity.WebServices.QueryConstraint();
            ToProxyObjectHelper(result, obj);
            // The names cross here. The client's single value goes into value1, while further down
            // the client's values goes into the server's value member; swapping them would send
            // the wrong data.
            result.value1 = obj.value;
            result.valueReference = obj.valueReference;

            // Each client operator maps to the server operator of the same name and sets
            // operatorSpecified; for example, QueryOperator.Less gives server Less with
            // operatorSpecified true.
            switch (obj.@operator)
            {
                case CCServerProxies.Content.QueryOperator.Equals:
                    result.@operator =
                        Autodesk.Connectivity.WebServices.QueryOperator.
                            Equals;
                    result.operatorSpecified = true;
                    break;
                case CCServerProxies.Content.QueryOperator.Greater:
                    result.@operator =
                        Autodesk.Connectivity.WebServices.QueryOperator.
                            Greater;
                    result.operatorSpecified = true;
                    break;
                case CCServerProxies.Content.QueryOperator.GreaterEquals:
                    result.@operator =
                        Autodesk.Connectivity.WebServices.QueryOperator.
                            GreaterEquals;
                    result.operatorSpecified = true;
                    break;
                case CCServerProxies.Content.QueryOperator.Less:
                    result.@operator =
                        Autodesk.Connectivity.WebServices.QueryOperator.
                            Less;
                    result.operatorSpecified = true;
                    break;
                case CCServerProxies.Content.QueryOperator.LessEquals:
                    result.@operator =
                        Autodesk.Connectivity.WebServices.QueryOperator.
                            LessEquals;
                    result.operatorSpecified = true;
                    break;
                case CCServerProxies.Content.QueryOperator.Not:
                    result.@operator =
                        Autodesk.Connectivity.WebServices.QueryOperator.
                            Not;
                    result.operatorSpecified = true;
                    break;
                case CCServerProxies.Content.QueryOperator.OneOf:
                    result.@operator =
                        Autodesk.Connectivity.WebServices.QueryOperator.
                            OneOf;
                    result.operatorSpecified = true;
                    break;
                case CCServerProxies.Content.QueryOperator.Tolerance:
                    result.@operator =
                        Autodesk.Connectivity.WebServices.QueryOperator.
                            Tolerance;
                    result.operatorSpecified = true;
                    break;
                // Any client operator not among the eight listed leaves @operator as constructed
                // and sets operatorSpecified to false, so the server object carries no operator
                // marked as set.
                default:
                    result.operatorSpecified = false;
                    break;
            }

            // tag, values and tolerance are written after the switch, and the order does not
            // matter because they touch members the switch never assigns.
            result.tag = obj.tag;
            result.value = obj.values;
            result.tolerance = obj.tolerance;

            return result;
        }

        /// <summary>
        /// Fills the members that every query field shares, reading from the client Field base of
        /// QueryReturn and QueryConstraint; both callers pass a freshly created server object.
        /// </summary>
        protected static void ToProxyObjectHelper(
            Autodesk.Connectivity.WebServices.QueryField pxyObj, CCServerProxies.Content.Field obj)
        {
            // Attribute and Parameter map to their server counterparts with typeSpecified true.
            // None maps to Default with typeSpecified false, so the field type is marked unset.
            // Any other FieldType value matches no case and leaves type and typeSpecified as the
            // new object had them.
            switch (obj.type)
            {
                case CCServerProxies.Content.FieldType.Attribute:
                    pxyObj.type = Autodesk.Connectivity.WebServices.QueryFieldType.Attribute;
                    pxyObj.typeSpecified = true;
                    break;
                case CCServerProxies.Content.FieldType.Parameter:
                    pxyObj.type = Autodesk.Connectivity.WebServices.QueryFieldType.Parameter;
                    pxyObj.typeSpecified = true;
                    break;
                case CCServerProxies.Content.FieldType.None:
                    pxyObj.type = Autodesk.Connectivity.WebServices.QueryFieldType.Default;
                    pxyObj.typeSpecified = false;
                    break;
            }
            // property, propertyAlias and propertyIndex are copied whichever branch the switch
            // took.
            pxyObj.property = obj.property;
            pxyObj.propertyAlias = obj.propertyAlias;
            pxyObj.propertyIndex = obj.propertyIndex;
        }

        /// <summary>
        /// Converts a Value to the server type by copying only lang and Value1; null yields null.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.Value
            ClientToServer(Content.Value obj)
        {
            if (obj == null)
            {
                return null;
            }
            Autodesk.Connectivity.WebServices.Value ret =
                new Autodesk.Connectivity.WebServices.Value
                    {
                        lang = obj.lang,
                        Value1 = obj.Value1,
                    };
            return ret;
        }

        /// <summary>
        /// Converts one category parameter to the server type; null yields null.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.CategoryParameter
            ClientToServer(Content.CategoryParameter obj)
        {
            if (obj == null)
            {
                return null;
            }
            // Attributes, DisplayName and the nested CategoryParameter1 go through the matching
            // ClientToServer overloads, so nested parameters are converted recursively. The flags
            // isDefOnly, isLocalizable, isModifier, isOptional and NoIndex, the names and UnitType
            // are copied directly.
            Autodesk.Connectivity.WebServices.CategoryParameter ret =
                new Autodesk.Connectivity.WebServices.
                    CategoryParameter
                    {
                        Attributes = ClientToServer(obj.Attributes),
                        BaseParamName = obj.BaseParamName,
                        CategoryParameter1 =
                            ClientToServer(obj.CategoryParameter1),
                        DisplayName = ClientToServer(obj.DisplayName),
                        DisplayName1 = obj.DisplayName1,
                        DisplayNameId = obj.DisplayNameId,
                        InternalName = obj.InternalName,
                        isDefOnly = obj.isDefOnly,
                        isLocalizable = obj.isLocalizable,
                        isModifier = obj.isModifier,
                        isOptional = obj.isOptional,
                        NoIndex = obj.NoIndex,
                        UnitType = obj.UnitType
                    };
            return ret;
        }

        /// <summary>
        /// Converts a server category array to the client type element by element. It handles the
        /// top level and, through the single overload, every Subcategories list below it.
        /// </summary>
        public static Content.Category[]
            ServerToClient(Autodesk.Connectivity.WebServices.Category[] objs)
        {
            if (objs == null)
            {
                return null;
            }

            int num = objs.Length;
            Content.Category[] rets = new Content.Category[num];
            for (int i = 0; i < num; i++)
            {
                rets[i] = ServerToClient(objs[i]);
            }
            return rets;
        }

        /// <summary>
        /// Mirrors ClientToServer(Category) with the same members: Attributes, CategoryParameter,
        /// DisplayName and Subcategories are converted by ServerToClient overloads, and the rest
        /// are copied.
        /// </summary>
        public static Content.Category
            ServerToClient(Autodesk.Connectivity.WebServices.Category obj)
        {
            if (obj == null)
            {
                return null;
            }
            // The Subcategories recursion converts the whole subtree; a leaf category whose
            // Subcategories is null keeps null on the client.
            Content.Category ret = new Content.Category
                                       {
                                           Attributes = ServerToClient(obj.Attributes),
                                           CategoryParameter =
                                               ServerToClient(obj.CategoryParameter),
                                           DisplayName = ServerToClient(obj.DisplayName),
                                           DisplayName1 = obj.DisplayName1,
                                           DisplayNameId = obj.DisplayNameId,
                                           DomainName = obj.DomainName,
                                           Icon = obj.Icon,
                                           Id = obj.Id,
                                           InternalName = obj.InternalName,
                                           IsDomain = obj.IsDomain,
                                           LastModDate = obj.LastModDate,
                                           LastModDateSpecified =
                                               obj.LastModDateSpecified,
                                           Revision = obj.Revision,
                                           Subcategories = ServerToClient(obj.Subcategories)
                                       };
            return ret;
        }

        /// <summary>
        /// Converts a server parameter array to a client array; null stays null and empty stays
        /// empty.
        /// </summary>
        public static Content.CategoryParameter[]
            ServerToClient(Autodesk.Connectivity.WebServices.CategoryParameter[] objs)
        {
            if (objs == null)
            {
                return null;
            }

            int num = objs.Length;
            Content.CategoryParameter[] rets = new Content.CategoryParameter[num];
            for (int i = 0; i < num; i++)
            {
                rets[i] = ServerToClient(objs[i]);
            }
            return rets;
        }

        /// <summary>
        /// Turns the client filter into the server DBFilter; a null filter yields null.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.DBFilter
            ClientToServer(Content.DBFilter filter)
        {
            if (filter == null)
            {
                return null;
            }
            // The seven filter flags are copied one to one, from lower-camel client members to
            // Pascal-case server members; for example, filterParts becomes FilterParts.
            Autodesk.Connectivity.WebServices.DBFilter ret =
                new Autodesk.Connectivity.WebServices.DBFilter
                    {
                        FilterCategoriesContent = filter.filterCategoriesContent,
                        FilterEmptyCategories = filter.filterEmptyCategories,
                        FilterFeatures = filter.filterFeatures,
                        FilterInvisibleCategories = filter.filterInvisibleCategories,
                        FilterManufacturers = filter.filterManufacturers,
                        FilterParts = filter.filterParts,
                        FilterStandardOrgs = filter.filterStandardOrgs
                    };
            return ret;
        }

        /// <summary>
        /// Converts a server Value array to a client array, with one call to the single overload
        /// per element.
        /// </summary>
        public static Content.Value[]
            ServerToClient(Autodesk.Connectivity.WebServices.Value[] objs)
        {
            if (objs == null)
            {
                return null;
            }

            int num = objs.Length;
            Content.Value[] rets = new Content.Value[num];
            for (int i = 0; i < num; i++)
            {
                rets[i] = ServerToClient(objs[i]);
            }
            return rets;
        }

        /// <summary>
        /// Reverses ClientToServer(Value) by copying lang and Value1; null yields null.
        /// </summary>
        public static Content.Value
            ServerToClient(Autodesk.Connectivity.WebServices.Value obj)
        {
            if (obj == null)
            {
                return null;
            }
            Content.Value ret = new Content.Value
                                    {
                                        lang = obj.lang,
                                        Value1 = obj.Value1,
                                    };
            return ret;
        }

        /// <summary>
        /// Mirrors ClientToServer(CategoryParameter), converting the same members toward the
        /// client; CategoryParameter1 recurses through the array overload.
        /// </summary>
        public static Content.CategoryParameter
            ServerToClient(Autodesk.Connectivity.WebServices.CategoryParameter obj)
        {
            if (obj == null)
            {
                return null;
            }
            Content.CategoryParameter ret = new Content.CategoryParameter
                                                {
                                                    Attributes =
                                                        ServerToClient(obj.Attributes),
                                                    BaseParamName = obj.BaseParamName,
                                                    CategoryParameter1 =
                                                        ServerToClient(obj.CategoryParameter1),
                                                    DisplayName =
                                                        ServerToClient(obj.DisplayName),
                                                    DisplayName1 = obj.DisplayName1,
                                                    DisplayNameId = obj.DisplayNameId,
                                                    InternalName = obj.InternalName,
                                                    isDefOnly = obj.isDefOnly,
                                                    isLocalizable =
                                                        obj.isLocalizable,
                                                    isModifier = obj.isModifier,
                                                    isOptional = obj.isOptional,
                                                    NoIndex = obj.NoIndex,
                                                    UnitType = obj.UnitType
                                                };
            return ret;
        }

        /// <summary>
        /// Converts a client aspect array to a server array element by element; null stays null.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.FamilyAspect[]
            ClientToServer(Content.FamilyAspect[] objs)
        {
            if (objs == null)
            {
                return null;
            }

            int num = objs.Length;
            Autodesk.Connectivity.WebServices.FamilyAspect[] rets =
                new Autodesk.Connectivity.WebServices.
                    FamilyAspect[num];
            for (int i = 0; i < num; i++)
            {
                rets[i] = ClientToServer(objs[i]);
            }
            return rets;
        }

        /// <summary>
        /// Copies AspectName, Format and Index into a server aspect; null yields null.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.FamilyAspect
            ClientToServer(Content.FamilyAspect obj)
        {
            if (obj == null)
            {
                return null;
            }
            Autodesk.Connectivity.WebServices.FamilyAspect ret =
                new Autodesk.Connectivity.WebServices.
                    FamilyAspect
                    {
                        AspectName = obj.AspectName,
                        Format = obj.Format,
                        Index = obj.Index,
                    };
            return ret;
        }

        /// <summary>
        /// Converts a server aspect array to a client array using the same element-wise pattern.
        /// </summary>
        public static Content.FamilyAspect[]
            ServerToClient(Autodesk.Connectivity.WebServices.FamilyAspect[] objs)
        {
            if (objs == null)
            {
                return null;
            }

            int num = objs.Length;
            Content.FamilyAspect[] rets = new Content.FamilyAspect[num];
            for (int i = 0; i < num; i++)
            {
                rets[i] = ServerToClient(objs[i]);
            }
            return rets;
        }

        /// <summary>
        /// Reverses the aspect conversion above, copying the same three members.
        /// </summary>
        public static Content.FamilyAspect
            ServerToClient(Autodesk.Connectivity.WebServices.FamilyAspect obj)
        {
            if (obj == null)
            {
                return null;
            }
            Content.FamilyAspect ret =
                new Content.FamilyAspect
                    {
                        AspectName = obj.AspectName,
                        Format = obj.Format,
                        Index = obj.Index,
                    };
            return ret;
        }

        /// <summary>
        /// Builds a client Family from three server members; no other server Family member is read.
        /// </summary>
        public static Content.Family ServerToClient(Autodesk.Connectivity.WebServices.Family obj)
        {
            if (obj == null)
            {
                return null;
            }
            // The server's Moniker becomes the client FamilyId, and LastModDate goes into the
            // client's m_lastModDate member, so client code reading a family id gets the server
            // moniker.
            Content.Family ret = new Content.Family
                                                {
                                                    FamilyId = obj.Moniker,
                                                    RevisionId = obj.RevisionId,
                                                    m_lastModDate = obj.LastModDate
                                                };
            return ret;
        }

        /// <summary>
        /// Converts a table of contents by passing its Categories, Families and Libraries arrays to
        /// the overloads matching their element types and copying lang; null yields null.
        /// </summary>
        public static Content.TableOfContents
            ServerToClient(Autodesk.Connectivity.WebServices.TableOfContents obj)
        {
            if (obj == null)
            {
                return null;
            }
            Content.TableOfContents ret =
                new Content.TableOfContents
                    {
                        Categories = ServerToClient(obj.Categories),
                        Families = ServerToClient(obj.Families),
                        Libraries = ServerToClient(obj.Libraries),
                        lang = obj.lang
                    };
            return ret;
        }

        /// <summary>
        /// Converts a server TOC category array to a client array. It is called for the top-level
        /// list and again for each category's SubCategories.
        /// </summary>
        public static Content.TOCCategory[]
            ServerToClient(Autodesk.Connectivity.WebServices.TOCCategory[] objs)
        {
            if (objs == null)
            {
                return null;
            }

            int num = objs.Length;
            Content.TOCCategory[] rets =
                new Content.TOCCategory[num];
            for (int i = 0; i < num; i++)
            {
                rets[i] = ServerToClient(objs[i]);
            }
            return rets;
        }

        /// <summary>
        /// Converts one TOC category with its children; null yields null.
        /// </summary>
        public static Content.TOCCategory
            ServerToClient(Autodesk.Connectivity.WebServices.TOCCategory obj)
        {
            if (obj == null)
            {
                return null;
            }
            // Families, Parameters and SubCategories go through further overloads chosen by their
            // types. SubCategories recurses back into this method for every child, so a whole
            // category tree comes across. The remaining members, including Hidden with its
            // HiddenSpecified flag, are copied.
            Content.TOCCategory ret =
                new Content.TOCCategory
                    {
                        DisplayName = obj.DisplayName,
                        Families = ServerToClient(obj.Families),
                        Hidden = obj.Hidden,
                        HiddenSpecified = obj.HiddenSpecified,
                        InternalName = obj.InternalName,
                        Library = obj.Library,
                        Mnemonic = obj.Mnemonic,
                        Parameters = ServerToClient(obj.Parameters),
                        RevisionId = obj.RevisionId,
                        SpecialAuthoring = obj.SpecialAuthoring,
                        SubCategories = ServerToClient(obj.SubCategories),
                        VersionTime = obj.VersionTime
                    };
            return ret;
        }

        /// <summary>
        /// Converts a server TOC family array to a client array one element at a time; null stays
        /// null.
        /// </summary>
        public static Content.TOCFamily[] ServerToClient(Autodesk.Connectivity.WebServices.TOCFamily[] objs)
        {
            if (objs == null)
            {
                return null;
            }

            int num = objs.Length;
            Content.TOCFamily[] rets = new Content.TOCFamily[num];
            for (int i = 0; i < num; i++)
            {
                rets[i] = ServerToClient(objs[i]);
            }
            return rets;
        }

        /// <summary>
        /// Converts one TOC family; null yields null.
        /// </summary>
        public static Content.TOCFamily ServerToClient(Autodesk.Connectivity.WebServices.TOCFamily obj)
        {
            if (obj == null)
            {
                return null;
            }
            // Several members change names here: SrcLibrary becomes FromSource, SrcRevisionId
            // becomes SourceRevisionId, SrcMoniker becomes SourceMoniker and SrcActive becomes
            // SourceActive, each with its Specified flag carried alongside. HealthStatus keeps its
            // name and flag, and the descriptive and time members copy directly.
            Content.TOCFamily ret =
                new Content.TOCFamily
                    {
                        Description = obj.Description,
                        DisplayName = obj.DisplayName,
                        FromSource = obj.SrcLibrary,
                        FromSourceSpecified =
                            obj.SrcLibrarySpecified,
                        HealthStatus =
                            obj.HealthStatus,
                        HealthStatusSpecified =
                            obj.HealthStatusSpecified,
                        InternalName = obj.InternalName,
                        LastModifiedTime =
                            obj.LastModifiedTime,
                        Library = obj.Library,
                        Manufacturer = obj.Manufacturer,
                        RevisionId = obj.RevisionId,
                        SourceRevisionId =
                            obj.SrcRevisionId,
                        SourceRevisionIdSpecified =
                            obj.SrcRevisionIdSpecified,
                        StandardsOrg = obj.StandardsOrg,
                        SourceMoniker = obj.SrcMoniker,
                        SourceMonikerSpecified = obj.SrcMonikerSpecified,
                        SourceActive = obj.SrcActive,
                        SourceActiveSpecified = obj.SrcActiveSpecified
                    };
            return ret;
        }

        /// <summary>
        /// Converts a server TOC parameter array to a client array; it is also called for each
        /// parameter's SubParameters.
        /// </summary>
        public static Content.TOCCategoryParameter[]
            ServerToClient(Autodesk.Connectivity.WebServices.TOCCategoryParameter[] objs)
        {
            if (objs == null)
            {
                return null;
            }

            int num = objs.Length;
            Content.TOCCategoryParameter[] rets =
                new Content.TOCCategoryParameter[num];
            for (int i = 0; i < num; i++)
            {
                rets[i] = ServerToClient(objs[i]);
            }
            return rets;
        }

        /// <summary>
        /// Converts one TOC category parameter with its sub-parameters; null yields null.
        /// </summary>
        public static Content.TOCCategoryParameter
            ServerToClient(Autodesk.Connectivity.WebServices.TOCCategoryParameter obj)
        {
            if (obj == null)
            {
                return null;
            }
            // SubParameters recurses through the array overload, so nested parameters convert to
            // any depth. DefinitionOnly, Optional, Repeatable, UsesDefinition and ValueLocalized
            // each travel with their Specified flag, and the other members are copied directly.
            Content.TOCCategoryParameter ret =
                new Content.TOCCategoryParameter
                    {
                        AppliesToMember = obj.AppliesToMember,
                        DefinitionOnly = obj.DefinitionOnly,
                        DefinitionOnlySpecified =
                            obj.DefinitionOnlySpecified,
                        DisplayName = obj.DisplayName,
                        IndexedSearch = obj.IndexedSearch,
                        InternalName = obj.InternalName,
                        Mnemonic = obj.Mnemonic,
                        Optional = obj.Optional,
                        OptionalSpecified = obj.OptionalSpecified,
                        Repeatable = obj.Repeatable,
                        RepeatableSpecified = obj.RepeatableSpecified,
                        SubParameters = ServerToClient(obj.SubParameters),
                        UnitType = obj.UnitType,
                        UsesDefinition = obj.UsesDefinition,
                        UsesDefinitionSpecified =
                            obj.UsesDefinitionSpecified,
                        ValueLocalized = obj.ValueLocalized,
                        ValueLocalizedSpecified =
                            obj.ValueLocalizedSpecified,
                        ValueType = obj.ValueType
                    };
            return ret;
        }

        /// <summary>
        /// Converts a server family-reference array to a client array; null stays null.
        /// </summary>
        public static Content.TOCFamilyRef[]
            ServerToClient(Autodesk.Connectivity.WebServices.TOCFamilyRef[] objs)
        {
            if (objs == null)
            {
                return null;
            }

            int num = objs.Length;
            Content.TOCFamilyRef[] rets = new Content.TOCFamilyRef[num];
            for (int i = 0; i < num; i++)
            {
                rets[i] = ServerToClient(objs[i]);
            }
            return rets;
        }

        /// <summary>
        /// Only InternalName is carried over to the client family reference; null yields null.
        /// </summary>
        public static Content.TOCFamilyRef
            ServerToClient(Autodesk.Connectivity.WebServices.TOCFamilyRef obj)
        {
            if (obj == null)
            {
                return null;
            }
            Content.TOCFamilyRef ret =
                new Content.
                    TOCFamilyRef
                    {
                        InternalName = obj.InternalName,
                    };
            return ret;
        }

        /// <summary>
        /// Converts a server TOC library array to a client array element by element; null stays
        /// null.
        /// </summary>
        public static Content.TOCLibrary[]
            ServerToClient(Autodesk.Connectivity.WebServices.TOCLibrary[] objs)
        {
            if (objs == null)
            {
                return null;
            }

            int num = objs.Length;
            Content.TOCLibrary[] rets =
                new Content.TOCLibrary[num];
            for (int i = 0; i < num; i++)
            {
                rets[i] = ServerToClient(objs[i]);
            }
            return rets;
        }

        /// <summary>
        /// Copies DisplayName, InternalName and RevisionId of a TOC library; null yields null.
        /// </summary>
        public static Content.TOCLibrary
            ServerToClient(Autodesk.Connectivity.WebServices.TOCLibrary obj)
        {
            if (obj == null)
            {
                return null;
            }
            Content.TOCLibrary ret =
                new Content.TOCLibrary
                    {
                        DisplayName = obj.DisplayName,
                        InternalName = obj.InternalName,
                        RevisionId = obj.RevisionId
                    };
            return ret;
        }

        /// <summary>
        /// Converts a family array through the single-family overload; a null array gives null and
        /// an empty array gives an empty one.
        /// </summary>
        public static Content.Family[] ServerToClient(Autodesk.Connectivity.WebServices.Family[] srvFamilies)
        {
            if (null == srvFamilies)
                return null;

            // The result is sized to the input, and i tracks the slot so each family keeps its
            // position; a null entry yields a null slot.
            var clntFams = new Content.Family[srvFamilies.Length];
            int i = 0;
            foreach (var f in srvFamilies)
            {
                clntFams[i] = ServerToClient(f);
                i++;
            }

            return clntFams;
        }

        /// <summary>
        /// Converts server CatParamVal items into client CategoryParameterValue objects, keeping
        /// their order; null gives null.
        /// </summary>
        public static Content.CategoryParameterValue[] ServerToClient(Autodesk.Connectivity.WebServices.CatParamVal[] srvValues)
        {
            if (srvValues == null)
            {
                return null;
            }

            var clientValues = new Content.CategoryParameterValue[srvValues.Length];
            int i = 0;
            foreach (var v in srvValues)
            {
                clientValues[i] = ServerToClient(v);
                i++;
            }

            return clientValues;
        }

        /// <summary>
        /// Converts one parameter value; null yields null.
        /// </summary>
        public static Content.CategoryParameterValue ServerToClient(Autodesk.Connectivity.WebServices.CatParamVal srvValue)
        {

            if (srvValue == null)
            {
                return null;
            }

            // The short server names are spelled out on the client: CatParamId becomes
            // categoryParameterId, FamId becomes familyId, Idx becomes index, RowId becomes rowId,
            // Val becomes value and ValTyp becomes valueType.
            Content.CategoryParameterValue ret = new Content.CategoryParameterValue
            {
                categoryParameterId = srvValue.CatParamId,
                familyId = srvValue.FamId,
                index = srvValue.Idx,
                rowId = srvValue.RowId,
                value = srvValue.Val,
                valueType = srvValue.ValTyp
            };

            return ret;
        }

    }
}
