/*
 * Defines the types that AKNSearch.Search fills with DataContractJsonSerializer from the search
 * service's JSON. Each DataMember Name must match a JSON key exactly; the C# property names can
 * change freely. AKNResponse is the root and holds the status, total count, facets, entries with
 * their items, and spelling suggestions.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Autodesk.Inventor.InvAIRLookContent
{
#region Response types

    [DataContract]
    public class AKNResponse
    {
        [DataMember(Name = "status")]
        public string Status
        {
            get;
            set; 
        }


        [DataMember(Name = "totalResult")]
        public int TotalResult
        {
            get;
            set; 
        }


        [DataMember(Name = "bin")]
        public AKNFacet[] Bin
        {
            get;
            set; 
        }


        [DataMember(Name = "entries")]
        public AKNEntries Entries
        {
            get;
            set; 
        }


        /// <summary>
        /// A key absent from the JSON leaves its property at the default: null for objects and
        /// arrays, 0 for TotalResult.
        /// </summary>
        [DataMember(Name = "spelling")] 
        public AKNSpelling Spelling
        {
            get;
            set; 
        }

    }

    [DataContract]
    public class AKNSpelling
    {
        [DataMember(Name = "suggestion")]
        public string[] Suggestion
        {
            get;
            set;
        }
    }

    [DataContract]
    public class AKNEntries
    {
        [DataMember(Name = "item")]
        public AKNItem[] Item
        {
            get;
            set; 
        }
    }

#endregion
}
