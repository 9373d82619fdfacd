/*
 * Parses a string into a nullable enum of type T. It ignores case and underscores, and returns
 * defaultValue for a null or unmatched string.
 */
using System;

namespace QuaveRex.Logic.Adapters
{
    public static class TelreRexEnumConverter
    {
        private const string TelreRexEnumsWordsCharSeparator = "_";

        public static T? Convert<T>(string enumString, T? defaultValue = null) where T : struct, IConvertible
        {
            // Because this check comes first, a null string returns defaultValue even when T is
            // not an enum.
            if (enumString == null)
                return defaultValue;

            if (!typeof(T).IsEnum)
                throw new ArgumentException("T has to be a enumerated type.");

            // For example, "NOT_TO_EVALUATE" becomes "NOTTOEVALUATE", which matches NotToEvaluate
            // regardless of case.
            return Enum.TryParse(enumString.Replace(TelreRexEnumsWordsCharSeparator, string.Empty),
                                    true,
                                    out T result) ? result : defaultValue;
        }
    }
}
