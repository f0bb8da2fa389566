namespace iLogic.RuleStorage
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// A list of strings as the byte array that an attribute keeps: the count, then each string with a flag for
    /// null, in UTF-8 (no type names, unlike a formatter's output).
    /// </summary>
    public static class NoNameBinarySerializerUtil
    {
        public static byte[] StringListToByteArray(IList<string> list)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream, Encoding.UTF8))
            {
                writer.Write(list.Count);
                foreach (string item in list)
                {
                    writer.Write(item != null);
                    if (item != null)
                        writer.Write(item);
                }
                writer.Flush();
                return stream.ToArray();
            }
        }

        public static List<string> ByteArrayToStringList(byte[] bytes)
        {
            var list = new List<string>();
            if (bytes == null || bytes.Length == 0)
                return list;
            using (var reader = new BinaryReader(new MemoryStream(bytes), Encoding.UTF8))
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                    list.Add(reader.ReadBoolean() ? reader.ReadString() : null);
            }
            return list;
        }
    }
}
