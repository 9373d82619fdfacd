/*
 * Validation attribute that accepts only strings matching an address pattern: word, dot or hyphen
 * characters, an @, then dot-terminated labels and a final run of word characters. Null and
 * non-strings fail.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace QuaveRex.Logic.ValidationAttributes
{
    public class ValidEmailAttribute : ValidationAttribute
    {
        private const string EmailPattern = @"^([\w\.\-]+)@([\w\-]+\.)+(\w)+$";

        public override bool IsValid(object value)
        {
            if (!(value is string emailAddress))
            {
                return false;
            }

            return Regex.IsMatch(emailAddress, EmailPattern);
        }
    }
}
