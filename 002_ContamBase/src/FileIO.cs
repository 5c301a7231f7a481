using System;
using System.IO;

namespace ContamBase
{
    /// <summary>
    /// Opens and copies the files the converters work on.
    /// </summary>
    public static class FileIO
    {
        public static StreamReader GetInputStream(string path)
        {
            return new StreamReader(path);
        }

        public static StreamWriter GetOutputStream(string path, bool append)
        {
            return new StreamWriter(path, append);
        }

        /// <summary>
        /// Copies a file over the target; true when the copy failed, as the error is raised.
        /// </summary>
        public static bool FileCopy(string from, string to)
        {
            try
            {
                File.Copy(from, to, true);
                return false;
            }
            catch (Exception e)
            {
                clsProject.MessagePasser.RaiseError(2, "file not copied to " + to + ": " + e.Message);
                return true;
            }
        }
    }
}
