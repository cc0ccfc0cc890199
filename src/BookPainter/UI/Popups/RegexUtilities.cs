/*
 * Checks an email address in two steps. First, the part after the first @ is converted to its
 * ASCII punycode form. Then the result is matched against a pattern: a quoted or dot-separated
 * local part, followed by a bracketed IPv4 address or a dotted domain name.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;

namespace BookPainter.UI.Popups
{
    public class RegexUtilities
    {
        private bool invalid;

        public RegexUtilities() { }

        public bool IsValidEmail(string strIn)
        {
            // The flag is reset on each call because DomainMapper sets it when conversion fails,
            // and the replace callback has no other way to report that.
            invalid = false;
            if(String.IsNullOrEmpty(strIn))
                return false;

            try
            {
                // Use RegExp to replace any Unicode domain name with punycode.
                strIn = Regex.Replace(strIn, @"(@)(.+)$", this.DomainMapper);
            }
            catch(Exception)
            {
                return false;
            }

            if(invalid)
            {
                return false;
            }

            // Return true if strIn is in valid e-mail format.
            try
            {
                return Regex.IsMatch(strIn,
                    @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                    @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
                    RegexOptions.IgnoreCase);
            }
            catch(Exception)
            {
                return false;
            }
        }

        private string DomainMapper(Match match)
        {
            IdnMapping idn = new IdnMapping();

            string domainName = match.Groups[2].Value;
            try
            {
                domainName = idn.GetAscii(domainName);
            }
            catch(ArgumentException)
            {
                invalid = true;
            }
            return match.Groups[1].Value + domainName;
        }
    }

}
