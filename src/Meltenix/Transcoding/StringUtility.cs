namespace Meltenix.Transcoding
{
    /// <summary>
    /// String helpers for the transcoding formats.
    /// </summary>
    public static class StringUtility
    {
        /// <summary>Splits on the whole separator string; empty pieces are dropped.</summary>
        public static string[] Split(string s, string separator)
        {
            return s.Split(new string[] { separator }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>Replaces every occurrence of oldValue with newValue.</summary>
        public static string Change(string s, string oldValue, string newValue)
        {
            return s.Replace(oldValue, newValue);
        }

        /// <summary>
        /// Escapes c (and the escape mark "%") as "%" + its hex code, so the result holds no c and a
        /// list joined with c can be split again; CharUnzip restores the text.
        /// </summary>
        public static string CharZip(string s, char c)
        {
            return s.Replace("%", "%25").Replace(c.ToString(), Code(c));
        }

        public static string CharUnzip(string s, char c)
        {
            return s.Replace(Code(c), c.ToString()).Replace("%25", "%");
        }

        static string Code(char c)
        {
            return "%" + ((int)c).ToString("X2");
        }
    }
}
