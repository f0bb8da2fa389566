/*
 * Reads, compares and trims Inventor attribute sets on an object. ShowAttribs gets the object's
 * AttributeSets by property name and builds a display string for each attribute value. The two
 * equality methods compare sets position by position. AttributeSetTrim deletes attributes from the
 * end of a set.
 */
using Inventor;

namespace iLogic;

public static class AttributeUtils
{
    public static void ShowAttribs(object obj, int maxTextLen)
    {
        AttributeSets atrSets = (AttributeSets)CadObjectUtil.GetPropertyValue(obj, "AttributeSets");
        foreach (AttributeSet atrSet in atrSets)
        {
            foreach (Inventor.Attribute atrb in atrSet)
            {
                // Byte-array attributes are skipped, so only string and other scalar values are
                // turned into text.
                if (atrb.ValueType == ValueTypeEnum.kByteArrayType)
                    continue;
                string valueString;
                if (atrb.ValueType == ValueTypeEnum.kStringType)
                {
                    valueString = Convert.ToString(atrb.Value);
                    // String values longer than maxTextLen are cut to their first maxTextLen
                    // characters; a negative maxTextLen makes the range slice throw.
                    if (valueString.Length > maxTextLen)
                        valueString = valueString[..maxTextLen];
                }
                else
                    valueString = Convert.ToString(atrb.Value);
            }
        }
    }

    public static bool AttributeSetsAreEqual(AttributeSets setsA, AttributeSets setsB)
    {
        if (setsA is null && setsB is null)
            return true;
        if (setsA is null || setsB is null)
            return false;
        if (setsA.Count != setsB.Count)
            return false;
        // Inventor collections are 1-based, so i runs from 1 to Count. Sets are matched by
        // position, so the same sets in a different order compare unequal.
        for (int i = 1; i <= setsA.Count; i++)
        {
            if (!AttributeSetIsEqual(setsA[i], setsB[i]))
                return false;
        }
        return true;
    }

    public static bool AttributeSetIsEqual(AttributeSet setA, AttributeSet setB)
    {
        // Neither argument is null-checked here, unlike AttributeSetsAreEqual. Attribute values
        // are never compared, so sets that differ only in values count as equal.
        if (setA.Count != setB.Count)
            return false;

        //Compare type and name (ignore value):
        for (int i = 1; i <= setA.Count; i++)
        {
            if (setA[i].ValueType != setB[i].ValueType)
                return false;
            if (setA[i].Name != setB[i].Name)
                return false;
        }
        return true;
    }

    // "Trim" attribs in attribSet to n_wanted
    public static void AttributeSetTrim(AttributeSet attribSet, int n_wanted)
    {
        if (attribSet is null)
            return;
        int n = attribSet.Count;
        if (n > n_wanted)
        {
            // Deleting from the highest index downward keeps the remaining lower indices valid.
            // For example, with n = 5 and n_wanted = 3, attributes 5 and then 4 are deleted.
            for (int i = n; i >= n_wanted + 1; i--)
            {
                attribSet[i].Delete();
            }
        }
    }
}
