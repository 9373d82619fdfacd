/*
 * Small string helpers for collapsing spaces, removing brackets, truncating, escaping ampersands
 * and checking for non-blank text.
 */
using System;
using System.Text.RegularExpressions;

namespace QuaveRex.Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Matches only runs of two or more U+0020 spaces, so tabs and newlines are left alone; "a
        /// b" becomes "a b".
        /// </summary>
        private static readonly Regex MultipleSpacesRegex = new Regex("[ ]{2,}", RegexOptions.Compiled);

        public static string RemoveMultipleSpaces(this string text)
        {
            return MultipleSpacesRegex.Replace(text, " ");
        }

        public static string RemoveBrackets(this string text)
        {
            text = text.Replace("[", string.Empty);
            text = text.Replace("]", string.Empty);

            return text;
        }

        public static string ShortenText(this string text, int length)
        {
            // Keeps at most length characters: "abcdef" with 4 gives "abcd", and with 10 it
            // returns the whole text.
            return text.Substring(0, Math.Min(length, text.Length));
        }

        public static string EscapeHtml(this string html)
        {
            // Escapes only ampersands that do not start an entity-like token, so "R&D &amp; x"
            // becomes "R&amp;D &amp; x".
            return Regex.Replace(html, @"&(?!#?\w+;)", "&amp;", RegexOptions.IgnoreCase);
        }

        public static bool IsPresent(this string str)
        {
            return !string.IsNullOrWhiteSpace(str);
        }
    }
}
