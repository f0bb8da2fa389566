// One online help search hit: its title and link (a member of the search service's JSON answer).
using System.Runtime.Serialization;

namespace Autodesk.Inventor.InvAIRLookContent
{
    [DataContract]
    public class AKNItem
    {
        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "url")]
        public string Url { get; set; }
    }
}
