// --------------------------------------------------------------------------------------------------------------------
// Some formaters for number and reus url
// </summary>
// --------------------------------------------------------------------------------------------------------------------

namespace CalreVik
{
    using System.Globalization;
    using System.Text.RegularExpressions;

    /*
     * Formatter class is using for preapare number for creating url
     */
    public static class Formatter
    {
        /// <summary>
        /// The character class [^\d] matches any one character that is not a digit, so replacing
        /// its matches with an empty string would turn "+7 (12) 34-5" into "712345". In .NET, \d
        /// also matches non-ASCII Unicode digits unless RegexOptions.ECMAScript is given; static
        /// readonly means the pattern is parsed once.
        /// </summary>
        private static readonly Regex numberValidator = new Regex(@"[^\d]");

        /// <summary>
        /// Static and not readonly: one CultureInfo reference shared across the app, starting as
        /// null and replaceable at run time.
        /// </summary>
        private static CultureInfo ci = null;

        /// <summary>
        /// The number with everything but its digits removed: "+7 (12) 34-5" gives "712345".
        /// </summary>
        public static string DigitsOnly(string number)
        {
            return numberValidator.Replace(number ?? "", "");
        }
    }
}
