using System;
using System.Globalization;

namespace Bralerio.Shared
{
    /// <summary>
    /// Date conversions shared by the BL classes.
    /// </summary>
    public static class DateLibrary
    {
        /// <summary>
        /// Converts a date to the international (ISO 8601) form
        /// </summary>
        /// <param name="date">DateTime</param>
        /// <returns>The date as yyyy-MM-dd</returns>
        public static string ConvertDateToInternational(DateTime date)
        {
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
