/*
 * Byte-backed data-contract enumeration of whether the machine is virtual or physical, with zero
 * meaning Unknown.
 */
using System.Runtime.Serialization;

namespace Selmevex.Core.License
{
    [DataContract()]
    public enum VMType : byte
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        Virtual = 1,
        [EnumMember]
        Physical = 2
    }
}
