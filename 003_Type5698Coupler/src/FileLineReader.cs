using System;
using System.Collections.Generic;
using System.IO;

namespace Type56_98Coupler
{
    /// <summary>
    /// Holds a whole text file as a list of lines so subclasses can find and edit lines by index
    /// before writing it back.
    /// </summary>
    class FileLineReader
    {
        protected List<String> Lines;

        /// <summary>
        /// Reads a text file into a list of lines.
        /// </summary>
        public void ReadFile(String path)
        {
            using (StreamReader sr = new StreamReader(path))
            {
                var fileContents = sr.ReadToEnd();
                // Splits only on Environment.NewLine, so a file with other line endings stays as
                // one entry; a trailing newline gives an empty last entry.
                Lines = new List<string>(fileContents.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));
            }
        }

        /// <summary>
        /// Writes the lines back joined by the line break ReadFile split them at, so a file read
        /// and written unchanged stays the same.
        /// </summary>
        public void WriteFile(String path)
        {
            using (StreamWriter sw = new StreamWriter(path))
            {
                sw.Write(String.Join(System.Environment.NewLine, Lines));
            }
        }        
    }
}
