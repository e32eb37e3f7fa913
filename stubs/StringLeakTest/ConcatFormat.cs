// Stand-in for the StringLeakTest garbage-free StringBuilder formatting extensions; not the real library.
using System;
using System.Globalization;
using System.Text;

namespace StringLeakTest
{
    /// <summary>
    /// string.Format-like appending for 1..4 IConvertible args: "{n}", "{n,align}", "{n:fmt}" and
    /// "{{"/"}}", formatted with the invariant culture. Appends past the builder's MaxCapacity throw.
    /// </summary>
    public static class StringBuilderExtensions
    {
        public static StringBuilder ConcatFormat<A>(this StringBuilder sb, string format, A arg1) where A : IConvertible
            => Format(sb, format, arg1);

        public static StringBuilder ConcatFormat<A, B>(this StringBuilder sb, string format, A arg1, B arg2) where A : IConvertible where B : IConvertible
            => Format(sb, format, arg1, arg2);

        public static StringBuilder ConcatFormat<A, B, C>(this StringBuilder sb, string format, A arg1, B arg2, C arg3) where A : IConvertible where B : IConvertible where C : IConvertible
            => Format(sb, format, arg1, arg2, arg3);

        public static StringBuilder ConcatFormat<A, B, C, D>(this StringBuilder sb, string format, A arg1, B arg2, C arg3, D arg4) where A : IConvertible where B : IConvertible where C : IConvertible where D : IConvertible
            => Format(sb, format, arg1, arg2, arg3, arg4);

        /// <summary>
        /// Unlike the garbage-free library, this boxes every argument into a params array and
        /// allocates substrings and formatted strings on each call.
        /// </summary>
        static StringBuilder Format(StringBuilder sb, string format, params object[] args)
        {
            for (int i = 0; i < format.Length; i++)
            {
                char c = format[i];
                if ((c == '{' || c == '}') && i + 1 < format.Length && format[i + 1] == c)
                {
                    sb.Append(c);
                    i++;
                    continue;
                }
                if (c == '}')
                {
                    throw new FormatException("Unmatched '}' in format string");
                }
                if (c != '{')
                {
                    sb.Append(c);
                    continue;
                }
                int end = format.IndexOf('}', i);
                if (end < 0)
                {
                    throw new FormatException("Unmatched '{' in format string");
                }
                string item = format.Substring(i + 1, end - i - 1);
                int colon = item.IndexOf(':');
                string fmt = colon < 0 ? null : item.Substring(colon + 1);
                string head = colon < 0 ? item : item.Substring(0, colon);
                int comma = head.IndexOf(',');
                int index = int.Parse(comma < 0 ? head : head.Substring(0, comma), CultureInfo.InvariantCulture);
                int align = comma < 0 ? 0 : int.Parse(head.Substring(comma + 1), CultureInfo.InvariantCulture);
                if (index < 0 || index >= args.Length)
                {
                    throw new FormatException("Format index " + index + " is out of range");
                }
                object arg = args[index];
                string text = arg is IFormattable f ? f.ToString(fmt, CultureInfo.InvariantCulture) : Convert.ToString(arg, CultureInfo.InvariantCulture) ?? string.Empty;
                sb.Append(align >= 0 ? text.PadLeft(align) : text.PadRight(-align));
                i = end;
            }
            return sb;
        }
    }
}
