/*
 * Encodes and decodes IPC message parameters on BinaryWriter and BinaryReader. Each value's exact
 * runtime Type selects a routine from one of two dictionaries. Strings travel as an Int32
 * character count followed by UTF-16 bytes. Collections travel as an Int32 count followed by their
 * elements, or by key then value for dictionaries. The static constructor fills both tables before
 * any extension method runs, and a type missing from a table makes the dictionary lookup throw
 * KeyNotFoundException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Autodesk.Inventor.IPC
{
  /// <summary>
  /// an extension to a binary reader for Type parameters
  /// </summary>
  public static class BufferService_Extension
  {
    static BufferService_Extension()
    {
      _TypeDecoders = new Dictionary<Type, Func<BinaryReader, object>>();
      _TypeEncoders = new Dictionary<Type, Action<BinaryWriter, object>>();
      _RegisterDecoders();
      _RegisterEncoders();
    }

    /// <summary>
    /// Null and empty both write a count of 0, so the reader turns either back into an empty
    /// string; for "abc" it writes 3 and then six bytes.
    /// </summary>
    public static void _WriteString(this BinaryWriter writer, string str)
    {
      int cnt = (string.IsNullOrEmpty(str))? 0 : str.Length;

      writer.Write(cnt);
      if (cnt > 0)
      {
        byte[] stringBuffer = Encoding.Unicode.GetBytes(str);
        writer.Write(stringBuffer);
      }
    }

    public static string _ReadString(this BinaryReader reader)
    {
      int cnt = reader.ReadInt32();
      // The count is in characters, so the byte length is twice the count; a zero or negative
      // count reads nothing and yields an empty string.
      if (cnt * 2 > 0)
      {
        byte[] strBuffer = reader.ReadBytes(cnt*2);
        string str = Encoding.Unicode.GetString(strBuffer);
        return str;
      }
      else
      {
        return "";
      }
    }

    public static object _Read(this BinaryReader reader, Type type)
    {
      return _TypeDecoders[type](reader);
    }

    public static ICollection<object> _ReadArray(this BinaryReader reader, Type type)
    {
      // The element count must come first as an Int32, which matches what _Write emits ahead of a
      // collection.
      int cnt = (int)(_Read(reader, typeof(int)));
      object[] objs = new object[cnt];
      for(int i = 0; i < cnt; ++i)
      {
        objs[i] = _Read(reader, type);
      }
      return objs;
    }

    public static void _Write(this BinaryWriter writer, object obj)
    {
      // A null value writes no bytes at all, not even a marker.
      if (null == obj)
      {
        return;
      }

      ICollection collection = obj as ICollection;
      if (null != collection)
      {
        int count = collection.Count;
        _WriteNonCollection(writer, count);
        IEnumerator it = collection.GetEnumerator();
        // Dictionary entries are written as key, value, key, value after the single count, so the
        // count gives the number of pairs, not the number of values written.
        if (it is IDictionaryEnumerator)
        {
          IDictionaryEnumerator dic = it as IDictionaryEnumerator;
          while (dic.MoveNext())
          {
            _Write(writer, dic.Key);
            _Write(writer, dic.Value);
          }
        }
        else
        {
          while (it.MoveNext())
          {
            _Write(writer, it.Current);
          }
        }
      }
      else
      {
        _WriteNonCollection(writer, obj);
      }
    }

    static void _WriteNonCollection(this BinaryWriter writer, object obj)
    {
      // The lookup uses the exact runtime type, so an enum or a subclass of a registered type has
      // no encoder.
      _TypeEncoders[obj.GetType()](writer, obj);
    }

    static void _RegisterDecoders()
    {
      _TypeDecoders.Add(typeof(bool), x => x.ReadBoolean());
      _TypeDecoders.Add(typeof(byte), x => x.ReadByte());
      _TypeDecoders.Add(typeof(short), x => x.ReadInt16());
      _TypeDecoders.Add(typeof(int), x => x.ReadInt32());
      _TypeDecoders.Add(typeof(long), x => x.ReadInt64());
      _TypeDecoders.Add(typeof(ushort), x => x.ReadUInt16());
      _TypeDecoders.Add(typeof(uint), x => x.ReadUInt32());
      _TypeDecoders.Add(typeof(ulong), x => x.ReadUInt64());
      _TypeDecoders.Add(typeof(double), x => x.ReadDouble());
      _TypeDecoders.Add(typeof(float), x => x.ReadSingle());
      _TypeDecoders.Add(typeof(string), x => x._ReadString());
    }

    static void _RegisterEncoders()
    {
      _TypeEncoders.Add(typeof(bool), (x, obj) => x.Write((bool)obj));
      _TypeEncoders.Add(typeof(byte), (x, obj) => x.Write((byte)obj));
      _TypeEncoders.Add(typeof(short), (x, obj) => x.Write((short)obj));
      _TypeEncoders.Add(typeof(int), (x, obj) => x.Write((int)obj));
      _TypeEncoders.Add(typeof(long), (x, obj) => x.Write((long)obj));
      _TypeEncoders.Add(typeof(ushort), (x, obj) => x.Write((ushort)obj));
      _TypeEncoders.Add(typeof(uint), (x, obj) => x.Write((uint)obj));
      _TypeEncoders.Add(typeof(ulong), (x, obj) => x.Write((ulong)obj));
      _TypeEncoders.Add(typeof(double), (x, obj) => x.Write((double)obj));
      _TypeEncoders.Add(typeof(string), (x, obj) => x._WriteString((string)obj));
    }

    private static Dictionary<Type, Func<BinaryReader, object>> _TypeDecoders;
    private static Dictionary<Type, Action<BinaryWriter, object>> _TypeEncoders;

  }
}
