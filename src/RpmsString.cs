/*
 * Splits delimited RPC text into pieces, with one static method per delimiter: semicolon, percent,
 * backslash, caret, tilde and pipe. Each trims surrounding whitespace before splitting. An empty
 * input returns an empty array instead of one empty piece, which callers use to detect no data. A
 * null input throws on the Length check.
 */
using System;

namespace GalvoZa.Xo.Components.PediatricGrowthChart
{
    public class RpmsString
    {
        public RpmsString()
        {
        }

        public static string[] SemiColonPeices(string aString)
        {
            if( aString.Length == 0 )
                return new string[0];
            string s = aString.Trim();
            return s.Split(new char[] { ';' });
        }

        public static string[] PercentPeices(string aString)
        {
            if( aString.Length == 0 )
                return new string[0];
            string s = aString.Trim();
            return s.Split(new char[] { '%' });
        }

        public static string[] BackslashPeices(string aString)
        {
            if( aString.Length == 0 )
                return new string[0];
            string s = aString.Trim();
            return s.Split(new char[] { '\\' });
        }

        public static string[] CarrotPeices(string aString)
        {
            if( aString.Length == 0 )
                return new string[0];
            string s = aString.Trim();
            return s.Split(new char[] { '^' });
        }

        public static string[] TildaPeices(string aString)
        {
            if (aString.Length == 0)
                return new string[0];
            string s = aString.Trim();
            return s.Split(new char[] { '~' });
        }

        public static string[] PipePeices(string aString)
        {
            // Whitespace-only input passes this check, trims to an empty string and yields one
            // empty piece.
            if (aString.Length == 0)
                return new string[0];
            string s = aString.Trim();
            return s.Split(new char[] { '|' });
        }

    }
}
