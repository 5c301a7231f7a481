using System.IO;

namespace ContamBase.nsProjectUpgrade
{
    /// <summary>
    /// What the converters share: copying or skipping lines and sections of a project file.
    /// </summary>
    public static class clsProjectUpgrader
    {
        /// <summary>The header word of each kind of library file, indexed by its file type.</summary>
        public static string[] LibTypes = { "SpeciesLib", "ScheduleLib", "WindLib", "FlowElementLib", "DuctElementLib" };

        /// <summary>Copies the next line as it stands.</summary>
        public static void same_line(clsBribemexReader reader, StreamWriter writer)
        {
            writer.WriteLine(reader.ReadString(clsBribemexReader.ReadTypes.allofnextline));
        }

        /// <summary>Copies the lines of the next section up to and including its -999 line.</summary>
        public static void same_data(clsBribemexReader reader, StreamWriter writer)
        {
            string line;
            do
            {
                line = reader.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                writer.WriteLine(line);
            } while (!EndOfSection(line) && !reader.AtEnd);
        }

        /// <summary>Passes over the lines of the next section up to and including its -999 line.</summary>
        public static void skip_data(clsBribemexReader reader)
        {
            while (!EndOfSection(reader.ReadString(clsBribemexReader.ReadTypes.allofnextline)) && !reader.AtEnd)
            {
            }
        }

        private static bool EndOfSection(string line)
        {
            return line.TrimStart().StartsWith("-999");
        }
    }
}
