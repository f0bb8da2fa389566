// One facet (bin) of an online help search: its type, value and hit count (a member of the search service's JSON answer).
using System.Runtime.Serialization;

namespace Autodesk.Inventor.InvAIRLookContent
{
    [DataContract]
    public class AKNFacet
    {
        [DataMember(Name = "type")]
        public string Type { get; set; }

        [DataMember(Name = "value")]
        public string Value { get; set; }

        [DataMember(Name = "ndocs")]
        public int NDocs { get; set; }
    }
}
