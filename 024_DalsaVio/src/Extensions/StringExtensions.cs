using System;
using System.Globalization;

namespace DalsaVio.Extensions
{
    /// <summary>
    /// Extension methods set for System.String class.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Make the string with ellipsis in the middle if necessary at specified
        /// maximum length.
        /// </summary>
        /// <param name="value">Original value to truncate</param>
        /// <param name="maxLength">Maximun returned length</param>
        /// <returns>Ellipsed string</returns>
        /// <exception cref="ArgumentNullException">The value is null</exception>
        public static string MakeEllipsis(this string value, int maxLength)
        {
            // The default mode keeps the start and end of the text and removes the middle.
            return MakeEllipsis(value, maxLength, "...", EEllipsisMode.Center);
        }

        /// <summary>
        /// Make the string with ellipsis in the middle if necessary at specified
        /// maximum length.
        /// </summary>
        /// <param name="value">Original value to truncate</param>
        /// <param name="maxLength">Maximun returned length</param>
        /// <param name="ellipsisText">Text to insert as ellispis</param>
        /// <param name="mode"></param>
        /// <returns>Ellipsed string</returns>
        /// <exception cref="ArgumentNullException">The value is null</exception>
        public static string MakeEllipsis(this string value, int maxLength, string ellipsisText, EEllipsisMode mode)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (string.IsNullOrEmpty(ellipsisText))
            {
                ellipsisText = "...";
            }
            int strLen = value.Length;
            string result = value;
            if (strLen > maxLength)
            {
                // "half" is the room left after the ellipsis. A maxLength smaller than the
                // ellipsis makes it negative and Substring throws.
                int half = maxLength - ellipsisText.Length;
                int lenToRemove = strLen - half;
                string s2 = string.Empty;
                string s1 = string.Empty;
                switch (mode)
                {
                    case EEllipsisMode.Center:
                        {
                            // With value length 10, maxLength 7 and "...": half is 4, lenToRemove
                            // 6, middle 2, so the result is "ab...ij".
                            int middle = (strLen - lenToRemove) / 2;
                            s1 = value.Substring(0, middle);
                            s2 = value.Substring(middle + lenToRemove, strLen - (middle + lenToRemove));
                            break;
                        }
                    // Left keeps the last "half" characters, Right keeps the first ones.
                    case EEllipsisMode.Left:
                        {
                            s2 = value.Substring(strLen - half, half);
                            break;
                        }
                    case EEllipsisMode.Right:
                        {
                            s1 = value.Substring(0, half);
                            break;
                        }
                }
                result = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", s1, ellipsisText, s2);
                // The length check guards the invariant that the result never exceeds maxLength.
                if (result.Length > maxLength)
                {
                    throw new InvalidOperationException();
                }
            }
            return result;
        }
    }
}
