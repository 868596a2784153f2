using System;
using System.Text.RegularExpressions;

namespace LabelDesigner {
    class EmailValidator {
        /// <summary>
        /// Tests whether the value has a valid e-mail address <i>format</i>.
        /// </summary>
        /// <param name="email"></param>
        /// <returns><code>true</code> if the format is valid. Otherwise, <code>false</code>.</returns>
        public static bool IsValidEmail(string email) {
            // Null, empty or whitespace-only input fails without running either pattern.
            if (string.IsNullOrWhiteSpace(email)) return false;
            try {
                // This is a bit of a hack to handle the special requirement of 
                // internationalized domain names.
                //
                // In this case, we have to parse the address, encode the domain name
                // portion into ASCII punycode, then put the address back together.
                email = Regex.Replace(
                    email,
                    StringTable.DecodeString(50725),
                    ConvertDomainToAscii,
                    RegexOptions.None,
                    TimeSpan.FromMilliseconds(200)
                    );
            }
            catch (RegexMatchTimeoutException) {
                // Both regex calls have timeouts, and a timeout counts as invalid, so slow input
                // cannot hang the check.
                return false;
            }
            catch (ArgumentException) {
                // GetAscii inside the evaluator throws ArgumentException for a domain it cannot
                // encode; that is treated as an invalid address.
                return false;
            }
            try {
                return Regex.IsMatch(
                    email,
                    StringTable.DecodeString(50742),
                    RegexOptions.IgnoreCase,
                    TimeSpan.FromMilliseconds(250)
                    );
            }
            catch (RegexMatchTimeoutException) {
                return false;
            }
        }

        internal static String ConvertDomainToAscii(Match match) {
            // IdnMapping class with default property values.
            System.Globalization.IdnMapping idn = new System.Globalization.IdnMapping();
            // Group 2 is the domain part and group 1 everything before it, including the
            // separator, so joining them rebuilds the address with an ASCII domain.
            string asciiDomain = idn.GetAscii(match.Groups[2].Value);
            return match.Groups[1].Value + asciiDomain;
        }
    }
}
