using System;
using System.IO;

namespace ContamBase.nsProjectUpgrade
{
    /// <summary>Handles upgrade from Contam 3.0 to 3.1 project file</summary>
    internal class C30to31
    {
        /// <summary>
        /// Converts 3.0 project file to 3.1 project file. Only the run control section changes;
        /// every other section is copied as it stands.
        /// </summary>
        /// <param name="FileToRead">3.0 file</param>
        /// <param name="TempFile">temporary file</param>
        /// <param name="FileToCreate">3.1 file to create</param>
        /// <returns>true on failure</returns>
        public bool C30toC31(String FileToRead, String TempFile, String FileToCreate)
        {
            if (!File.Exists(FileToRead))
            {
                clsProject.MessagePasser.RaiseError(2, "file to read does not exist: " + FileToRead);
                return true;
            }

            using (StreamWriter tempWriter = new StreamWriter(TempFile))
            using (StreamReader fileReader = new StreamReader(FileToRead))
            {
                clsBribemexReader FileReader = new clsBribemexReader(fileReader, true);

                /* header */
                if (FileReader.ReadString(clsBribemexReader.ReadTypes.nextword) != "ContamW")
                {
                    clsProject.MessagePasser.RaiseError(2, "Not a ContamW file: " + FileToRead);
                    return true;
                }
                // The version and echo words are read only to move past them.
                FileReader.ReadString(clsBribemexReader.ReadTypes.nextword);
                FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "echo", "");
                tempWriter.WriteLine("ContamW 3.1 0");

                //same line: System title
                clsProjectUpgrader.same_line(FileReader, tempWriter);

                if (run_data31(FileReader, tempWriter))
                    return true;
                // The 24 sections from species to annotations have the same layout in 3.0 and 3.1.
                for (int section = 0; section < 24; section++)
                    clsProjectUpgrader.same_data(FileReader, tempWriter);
                tempWriter.WriteLine("* end project file.");
            }

            if (FileIO.FileCopy(TempFile, FileToCreate))
                return true;
            return false;
        }

        /// <summary>
        /// Copies the run control lines and adds the rows that 3.1 adds: the sketch scale and
        /// origin, the cvode solver, and the extra flags; the new values are all off.
        /// </summary>
        private bool run_data31(clsBribemexReader reader, StreamWriter sw)
        {
            string message = "run control section";
            clsProjectUpgrader.same_line(reader, sw);
            // The sketch size gives the origin, the bottom-left cell.
            short rows = reader.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "rows", message);
            sw.WriteLine("{0} {1}", rows, reader.ReadString(clsBribemexReader.ReadTypes.restofthisline));
            sw.WriteLine("! scale us orgRow orgCol invYaxis showGeom");
            sw.WriteLine("{0} {1} {2} {3} {4} {5}", 1, 0, rows - 1, 0, 0, 0);
            // steady, wind pressure test, files and project data down to the trace solver line
            for (int line = 0; line < 24; line++)
                clsProjectUpgrader.same_line(reader, sw);
            sw.WriteLine("      {0} {1} {2} {3} {4} {5} {6} {7} ! (cvode)", 0, 0, 0, 0, 0, 0, 0, 0);
            // The !sim_sts header is renamed.
            sw.WriteLine("!mf_solver sim_1dz sim_1dd celldx sim_vjt udx");
            reader.ReadString(clsBribemexReader.ReadTypes.allofnextline);
            clsProjectUpgrader.same_line(reader, sw);
            sw.WriteLine("!cvode rcnvg acnvg dtmax");
            sw.WriteLine("{0} {1} {2} {3}", 0, 0, 0, 0);
            // time steps, dates, restart and save flags
            for (int line = 0; line < 10; line++)
                clsProjectUpgrader.same_line(reader, sw);
            // The !... header is renamed.
            sw.WriteLine("!rzf rzm rz1 csm srf log");
            reader.ReadString(clsBribemexReader.ReadTypes.allofnextline);
            clsProjectUpgrader.same_line(reader, sw);
            sw.WriteLine("!extra[]");
            for (int extra = 0; extra < 16; extra++)
                sw.Write("{0} ", 0);
            sw.WriteLine();
            // The rvals count, then their values, written only when there are values.
            int nrvals = reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of rvals", message);
            sw.WriteLine("{0} ! rvals:", nrvals);
            string rvals = reader.ReadString(clsBribemexReader.ReadTypes.allofnextline);
            if (nrvals > 0)
                sw.WriteLine(rvals);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            // The !ctype header is renamed.
            sw.WriteLine("!cfd convcpl var zref imax dtcmo");
            reader.ReadString(clsBribemexReader.ReadTypes.allofnextline);
            clsProjectUpgrader.same_line(reader, sw);

            if (reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "end of section", message) != -999)
            {
                clsProject.MessagePasser.RaiseError(2, "PRJ read error; see LOG file");
                return true;
            }
            sw.WriteLine("{0}", -999);
            return false;
        }
    }
}
