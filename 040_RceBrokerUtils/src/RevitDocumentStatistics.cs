/*
 * Plain data types with public fields and implicit parameterless constructors, suited to
 * XmlSerializer. They carry document statistics, per-view element counts with categories, and
 * category lists as id and name pairs.
 */
using System;
using System.Collections.Generic;

// XmlSerializer.Deserialize() requires default ctor for deserialized type

namespace RceBrokerUtils
{
    public class IdWithName
    {
        public long Id;
        public String Name;
    }

    /*** RevitDocumentStatistics ***/

    public class RevitDocumentStatistics
    {
        public long FileSize;
        public int MajorVersion;
        public int Language;
        public int ViewsCount;
        public int ElementsCount;
        public bool IsRvtZip;
        public int FilesCount;
    }

    /*** Revit3DViewStatistics ***/

    public class Revit3DViewStatistics
    {
        public int ElementsCount;
        public List<IdWithName> Categories;
    }

    /*** ExcludedCategories ***/

    public class ExcludedCategories
    {
        /// <summary>
        /// Starts as an empty list rather than null.
        /// </summary>
        public List<IdWithName> Categories = new List<IdWithName>();
    }
}
