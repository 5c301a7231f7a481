using System;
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

        /// <summary>The versions the converters start from, in the order they run.</summary>
        private static readonly string[] versions = { "1.0", "2.0", "2.1", "2.2", "2.3", "2.4", "3.0", "3.1" };

        /// <summary>True for a project file version that the converters can bring up to 3.2.</summary>
        public static bool CanUpgrade(string version)
        {
            return Array.IndexOf(versions, version) >= 0;
        }

        /// <summary>
        /// Converts a project file of an older version to a 3.2 file, running each converter from
        /// that version on through temporary files; FileToRead is left as it is. Returns true on
        /// failure, when FileToCreate is not written.
        /// </summary>
        public static bool UpgradeProject(string FileToRead, string version, string FileToCreate)
        {
            string from = FileToRead;
            string temp = Path.GetTempFileName();
            try
            {
                for (int step = Array.IndexOf(versions, version); step < versions.Length; step++)
                {
                    string to = step == versions.Length - 1 ? FileToCreate : Path.GetTempFileName();
                    bool failed;
                    switch (step)
                    {
                        case 0: failed = new C10to20().C10toC20(from, temp, to); break;
                        case 1: failed = new C20to21().C20toC21(from, temp, to); break;
                        case 2: failed = new C21to22().C21toC22(from, temp, to); break;
                        case 3: failed = new C22to23().C22toC23(from, temp, to); break;
                        case 4: failed = new C23to24().C23toC24(from, temp, to); break;
                        case 5: failed = new C24to30().C24toC30(from, temp, to); break;
                        case 6: failed = new C30to31().C30toC31(from, temp, to); break;
                        default: failed = new C31to32().C31toC32(from, temp, to); break;
                    }
                    if (from != FileToRead)
                        File.Delete(from);
                    from = to;
                    if (failed)
                        return true;
                }
                return false;
            }
            finally
            {
                File.Delete(temp);
                if (from != FileToRead && from != FileToCreate)
                    File.Delete(from);
            }
        }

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
