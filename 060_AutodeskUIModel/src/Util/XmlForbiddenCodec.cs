using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Autodesk.UIModel.Util
{
    /// <summary>
    /// Code codes https://w3.org/International/questions/qa-forms-utf-8
    /// </summary>
    static class XmlForbiddenCodec
    {
        /// <summary>
        /// Doubled for a literal '=', and it also brackets hex escapes, so it must never be emitted
        /// unescaped by Encode.
        /// </summary>
        private const char ESCAPE_CHAR = '=';

        /// <summary>
        /// Joins valid surrogate pairs into one code point; a lone surrogate is yielded as its own
        /// value (0xD800 to 0xDFFF), which Encode then escapes.
        /// </summary>
        private static IEnumerable<Rune> EnumerateRunes(this string str)
        {
            for (int i = 0; i < str.Length; /* Don't use ++i here, it's erroneous */ )
            {
                if (char.IsSurrogatePair(str, i))
                {
                    int highSurrogate = str[i];
                    int lowSurrogate = str[i + 1];
                    // Subtraction binds tighter than the shift, so this is ((high - 0xD800) << 10)
                    // + (low - 0xDC00) + 0x10000; for example U+1F600 comes from D83D DE00.
                    yield return new Rune((highSurrogate - 55296 << 10) + (lowSurrogate - 56320) + 65536);
                    i += 2;
                }
                else
                {
                    yield return new Rune(str[i]);
                    ++i;
                }
            }
        }

        /// <summary>
        /// Determine rune is one of #x9 | #xA | #xD | [#x20-#xD7FF] |
        /// [#xE000-#xFFFD] | [#x10000-#x10FFFF] that can be contains in XML 1.0
        /// </summary>
        private static bool IsRuneAllowedInXML1_0(Rune rune)
        {
            // These ranges are the XML 1.0 Char production; control characters other than tab, LF
            // and CR, surrogates, FFFE and FFFF fall outside them.
            int value = rune.Value;
            return
                value == 0x9               ||  // #x9,
                value == 0xA               ||  // #xA,
                value == 0xD               ||  // #xD,
                value >= 0x20   && value <= 0xD7FF  ||  // [#x20-#xD7FF],
                value >= 0xE000 && value <= 0xFFFD  ||  // [#xE000-#xFFFD],
                value >= 0x10000 && value <= 0x10FFFF;  // [#x10000-#x10FFFF]
        }

        /// <summary>
        /// Returns null for null and "" for ""; the output is never shorter than the input.
        /// </summary>
        public static string Encode(string str)
        {
            if (str == null)
                return str;

            var builder = new StringBuilder();

            foreach (var aChar in EnumerateRunes(str))
            {
                // Compares the code point with the character's numeric value, 0x3D.
                if (aChar.Value == ESCAPE_CHAR)        // =
                {
                    builder.Append(ESCAPE_CHAR);
                    builder.Append(ESCAPE_CHAR);
                }
                else if (IsRuneAllowedInXML1_0(aChar))
                {
                    // XML 1.0 allowed
                    builder.Append(aChar);
                }
                else
                {
                    // No padding or prefix is written, for example U+FFFE becomes "=FFFE="; Decode
                    // reads the hex back regardless of its length.
                    builder.Append(ESCAPE_CHAR);
                    builder.Append(aChar.Value.ToString("X", CultureInfo.InvariantCulture));
                    builder.Append(ESCAPE_CHAR);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Any text outside escapes is copied as is, so text without '=' comes back unchanged.
        /// </summary>
        public static string Decode(string str)
        {
            if (str == null)
                return str;

            StringBuilder builder = new StringBuilder();

            int i = 0;
            while (i < str.Length)
            {
                char c = str[i];
                if (c == ESCAPE_CHAR)         //  =
                {
                    int start = i + 1;

                    // A trailing '=' or a missing closing '=' makes Decode return the whole input
                    // undecoded, not a partial result.
                    if (start >= str.Length) 
                    {
                        // string is in corrupted
                        return str;
                    }

                    int end = str.IndexOf(ESCAPE_CHAR, start);

                    if (end == -1)
                    {
                        // string is in corrupted
                        return str;
                    }

                    string between = str.Substring(start, end - start);
                    // An empty span means the input held "==", the escaped form of a literal '='.
                    if (between.Length == 0)
                    {
                        // '=='
                        builder.Append(ESCAPE_CHAR);
                    }
                    else
                    {
                        // Text between the markers that is not hex makes int.Parse throw, and the
                        // exception leaves Decode.
                        var rune = new Rune(int.Parse(between, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
                        builder.Append(rune.ToString());
                    }

                    i = end + 1;
                }
                else
                {
                    builder.Append(c);
                    i++;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// A minimal code point holder that can turn itself back into one or two UTF-16 chars.
        /// </summary>
        class Rune
        {
            public int Value;
            public Rune(int value)
            {
                Value = value;
            }

            public override string ToString()
            {
                var output = new StringBuilder();

                // Lone surrogate values and values outside 0 to 0x10FFFF produce an empty string.
                if (Value >= 0 && Value <= 0xFFFF && !char.IsSurrogate((char)Value))
                {
                    output.Append((char)Value);
                }
                else if (Value >= 0x10000 && Value <= 0x10FFFF)
                {
                    // Splits the code point into a surrogate pair; for example 0x1F600 gives D83D
                    // and DE00.
                    int intHigh = 0xD800 + ((Value - 0x10000) >> 10);
                    int intLow = 0xDC00 + ((Value - 0x10000) & 0x3FF);

                    output.Append((char)intHigh);
                    output.Append((char)intLow);
                }

                return output.ToString();
            }
        }
    }
}
