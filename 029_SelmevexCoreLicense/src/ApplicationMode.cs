/*
 * Byte-backed data-contract enumeration naming the role a licensed install runs as: core server,
 * core workstation or floating license server.
 */
using System.Runtime.Serialization;

namespace Selmevex.Core.License
{
    [DataContract]
    public enum ApplicationMode : byte
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        CoreServer,
        [EnumMember]
        CoreWorkstation,
        [EnumMember]
        FloatingLicenseServer
    }
}
