/*
 * Turns a tree of nulls, bools, ints, longs, floats, doubles, strings, int arrays, Hashtables and
 * ArrayLists into a tagged binary form, optionally deflated, then base64. Each value is a one-byte
 * Tag followed by its payload, and containers write their count and then their members
 * recursively. decode reads the same order back with the exact types. The compress flag must match
 * on both sides, and decode returns null on any failure.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Pritaza
{
    public static class Utils
    {
        /// <summary>
        /// Each tag's byte is its position in this list and is stored in the data. Inserting or
        /// reordering entries makes earlier saved text read wrongly, so new kinds belong at the
        /// end.
        /// </summary>
        private enum Tag : byte { NULL, BOOL, INT, LONG, FLOAT, DOUBLE, STRING, INT_ARRAY, HASHTABLE, ARRAYLIST }

        // typed save data : Hashtable -> base64 text, every value comes back with its own type
        public static string encode(object data, bool compress)
        {
            // leaveOpen keeps stream usable after the writer is disposed, and disposing flushes
            // it, so ToArray sees every byte.
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
            {
                Write(writer, data);
            }
            byte[] bytes = stream.ToArray();
            if (compress)
            {
                MemoryStream packed = new MemoryStream();
                // Closing the deflate stream writes its final block before packed is read. ToArray
                // still works on the closed MemoryStream.
                using (DeflateStream deflate = new DeflateStream(packed, CompressionLevel.Optimal))
                {
                    deflate.Write(bytes, 0, bytes.Length);
                }
                bytes = packed.ToArray();
            }
            return Convert.ToBase64String(bytes);
        }

        public static object decode(string text, bool compress)
        {
            // Null or empty text gives null, the same as an encoded null or a failed decode, so
            // callers can't tell these apart.
            if (string.IsNullOrEmpty(text))
                return null;
            try
            {
                Stream stream = new MemoryStream(Convert.FromBase64String(text));
                if (compress)
                {
                    stream = new DeflateStream(stream, CompressionMode.Decompress);
                }
                using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8))
                {
                    return Read(reader);
                }
            }
            catch (Exception)
            {
                // Bad base64, a mismatched compress flag, truncated data or an unknown tag all end
                // up here.
                return null;
            }
        }

        private static void Write(BinaryWriter writer, object value)
        {
            // The checks match exact boxed types, so a short, byte, uint or any other type is not
            // widened and throws below.
            if (value == null) { writer.Write((byte)Tag.NULL); }
            else if (value is bool) { writer.Write((byte)Tag.BOOL); writer.Write((bool)value); }
            else if (value is int) { writer.Write((byte)Tag.INT); writer.Write((int)value); }
            else if (value is long) { writer.Write((byte)Tag.LONG); writer.Write((long)value); }
            else if (value is float) { writer.Write((byte)Tag.FLOAT); writer.Write((float)value); }
            else if (value is double) { writer.Write((byte)Tag.DOUBLE); writer.Write((double)value); }
            else if (value is string) { writer.Write((byte)Tag.STRING); writer.Write((string)value); }
            else if (value is int[])
            {
                int[] array = (int[])value;
                writer.Write((byte)Tag.INT_ARRAY);
                writer.Write(array.Length);
                for (int i = 0; i < array.Length; i++)
                    writer.Write(array[i]);
            }
            else if (value is Hashtable)
            {
                Hashtable table = (Hashtable)value;
                writer.Write((byte)Tag.HASHTABLE);
                // Count goes first so Read knows how many key/value pairs follow. Keys pass
                // through Write too, so they must be supported kinds.
                writer.Write(table.Count);
                foreach (DictionaryEntry entry in table)
                {
                    Write(writer, entry.Key);
                    Write(writer, entry.Value);
                }
            }
            else if (value is ArrayList)
            {
                ArrayList list = (ArrayList)value;
                writer.Write((byte)Tag.ARRAYLIST);
                writer.Write(list.Count);
                for (int i = 0; i < list.Count; i++)
                    Write(writer, list[i]);
            }
            else
            {
                // Encoding stops at the first unsupported value, and encode does not catch this
                // exception.
                throw new NotSupportedException("Utils.encode: " + value.GetType());
            }
        }

        private static object Read(BinaryReader reader)
        {
            // An unknown byte still casts to Tag and falls through to the default branch.
            Tag tag = (Tag)reader.ReadByte();
            switch (tag)
            {
                case Tag.NULL: return null;
                case Tag.BOOL: return reader.ReadBoolean();
                case Tag.INT: return reader.ReadInt32();
                case Tag.LONG: return reader.ReadInt64();
                case Tag.FLOAT: return reader.ReadSingle();
                case Tag.DOUBLE: return reader.ReadDouble();
                case Tag.STRING: return reader.ReadString();
                case Tag.INT_ARRAY:
                    {
                        // The length prefix is read first. For example, [7, 9] is stored as the
                        // INT_ARRAY tag, then 2, 7 and 9, each int as four little-endian bytes.
                        int[] array = new int[reader.ReadInt32()];
                        for (int i = 0; i < array.Length; i++)
                            array[i] = reader.ReadInt32();
                        return array;
                    }
                case Tag.HASHTABLE:
                    {
                        int count = reader.ReadInt32();
                        Hashtable table = new Hashtable(count);
                        for (int i = 0; i < count; i++)
                        {
                            // Key is read before value, matching Write. A null key makes the
                            // Hashtable assignment throw, which decode turns into null.
                            object key = Read(reader);
                            table[key] = Read(reader);
                        }
                        return table;
                    }
                case Tag.ARRAYLIST:
                    {
                        int count = reader.ReadInt32();
                        ArrayList list = new ArrayList(count);
                        for (int i = 0; i < count; i++)
                            list.Add(Read(reader));
                        return list;
                    }
                default:
                    throw new InvalidDataException("Utils.decode: tag " + tag);
            }
        }
    }
}
