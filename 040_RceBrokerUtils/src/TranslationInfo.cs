/*
 * Record of client and counterpart version numbers, plus snapshot and modeling settings file
 * contents as Base64, written by CreateTranslationInfo.
 */
using System;

namespace RceBrokerUtils
{
    public class TranslationInfo
    {
        public int ClientVersion;
        public int ClientAtfVersion;
        public int ClientAsmVersion;

        public int RevitVersion;
        public int RevitAtfVersion;
        public int RevitAsmVersion;

        public String Snapshot; 
        public String ModelingSettings;
    }
}
