/*
 * Two data-contract flag enumerations describing an operating system: OSProductType is a
 * byte-sized product kind and OSSuite is an int bit mask of suite features.
 */
using System;
using System.Runtime.Serialization;

namespace Selmevex.Core.License
{
    [DataContract()]
    [Flags()]
    public enum OSProductType : byte
    {
        [EnumMember]
        Unknown = 0x00,
        [EnumMember]
        Workstation = 0x01,
        [EnumMember]
        DomainController = 0x02,
        /// <summary>
        /// 0x03 has both the Workstation and DomainController bits set, so a bit test for either
        /// one also matches NtServer.
        /// </summary>
        [EnumMember]
        NtServer = 0x03
    }


    /// <summary>
    /// Apart from Unknown, each value is a distinct single bit, so values can be OR-ed together;
    /// Unknown is zero, so HasFlag(OSSuite.Unknown) is true for every value.
    /// </summary>
    [DataContract(), Flags()]
    public enum OSSuite : int
    {
        [EnumMember]
        Unknown = 0x00,
        [EnumMember]
        BackOffice = 0x00000004,
        [EnumMember]
        Blade = 0x00000400,
        [EnumMember]
        ComputeServer = 0x00004000,
        [EnumMember]
        DataCenter = 0x00000080,
        [EnumMember]
        Enterprise = 0x00000002,
        [EnumMember]
        Embedded = 0x00000040,
        [EnumMember]
        Personal = 0x00000200,
        [EnumMember]
        SingleUserRts = 0x00000100,
        [EnumMember]
        SmallBusiness = 0x00000001,
        [EnumMember]
        SmallBusinessRestricted = 0x00000020,
        [EnumMember]
        StorageServer = 0x00002000,
        [EnumMember]
        Terminal = 0x00000010,
        [EnumMember]
        HomeServer = 0x00008000,
    }
}
