// Stand-in for the maker's error logging library (LoggingErrorMessage), not to be had here:
// only the writer the pages call, appending to a dated file in the folder it is given.
using System;
using System.Globalization;
using System.IO;

namespace LoggingErrorMessage
{
    public static class LoggingErrorMessage
    {
        public static void WriteErrorLog(string folder, string pageName, string methodName, string message)
        {
            Directory.CreateDirectory(folder);
            DateTime now = DateTime.Now;
            File.AppendAllText(Path.Combine(folder, "ErrorLog_" + now.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".txt"),
                now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + pageName + " " + methodName + ": " + message + Environment.NewLine);
        }
    }
}
