// Stand-in for the maker's general utility library (pRoMiSeUtil), not to be had here:
// only the date formatter the pages call.
using System;
using System.Globalization;

namespace pRoMiSeUtil
{
    public static class pRoMiSeUtil
    {
        // The date as a quoted MySQL literal, ready to stand as a value in SQL.
        public static string FormatDateTimeForMySQL(DateTime dateTime)
        {
            return "'" + dateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
        }
    }
}
