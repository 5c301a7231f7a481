/*
 * Reads a project file into the building model. prjRead checks the "ContamW" header and the
 * version, converts an older file to a temporary 3.2 file, and has ReadSections walk the sections
 * in file order, keeping some fields and skipping the rest with clsProjectUpgrader.skip_data.
 * Zones, paths, junctions, ducts, controls and AHS go into IconLists numbered from 1. Later
 * sections resolve numbers against earlier ones: paths use zones, flow elements and AHS, and ducts
 * use junctions and duct elements. Errors go to the static MessagePasser, and prjRead reports
 * failure by comparing its message count before and after the read.
 */
using System;
using System.IO;
using ContamBase.nsControls;
using ContamBase.nsElements.nsAirflowElements;
using ContamBase.nsIcons;
using ContamBase.nsLevel;
using ContamBase.nsLibraries;
using ContamBase.nsProjectUpgrade;
using Path = ContamBase.nsIcons.Path;

namespace ContamBase
{
    /// <summary>
    /// A project: the building model read from a project file.
    /// </summary>
    public class clsProject
    {
        /// <summary>
        /// Short names for the two read modes ReadSections uses: "first" drops the rest of the
        /// current line and starts a record, and "next" takes the following word.
        /// </summary>
        private const clsBribemexReader.ReadTypes first = clsBribemexReader.ReadTypes.firstwordnextline;
        private const clsBribemexReader.ReadTypes next = clsBribemexReader.ReadTypes.nextword;

        /// <summary>Collects the errors raised by every reader and converter.</summary>
        public static clsMessagePasser MessagePasser = new clsMessagePasser();

        public string PrjPath;
        /// <summary>Size of a sketch cell.</summary>
        public float scale_factor;
        /// <summary>Rows and columns of the sketch.</summary>
        public int Height, Width;
        /// <summary>The sketch cell of the origin, and whether y grows downwards (not 0).</summary>
        public int origin_row, origin_col, invert_y_axis;
        public LevelList levels = new LevelList();
        /// <summary>The ambient zone, number -1: the outside end of paths and terminals.</summary>
        public Zone Ambient = new Zone() { nr = -1, Name = "ambt" };
        /// <summary>
        /// Lookups by number index these lists by position. ZoneList[3] is the third zone read, so
        /// file numbers must run 1, 2, 3 in the order written.
        /// </summary>
        public IconList<Zone> ZoneList = new IconList<Zone>();
        public IconList<Path> PathList = new IconList<Path>();
        public IconList<Junction> JctList = new IconList<Junction>();
        public IconList<Duct> DuctList = new IconList<Duct>();
        public IconList<baseControl> CtrlList = new IconList<baseControl>();
        public IconList<AHS> AhsList = new IconList<AHS>();
        public SketchArraysClass SketchArrays;

        /// <param name="configuration">the settings the project is opened with</param>
        public clsProject(clsConfiguration configuration)
        {
        }

        /// <summary>Makes the sketch arrays of the levels, or drops them.</summary>
        public void UseSkecthArrays(bool use)
        {
            SketchArrays = use ? new SketchArraysClass(this) : null;
        }

        /// <summary>
        /// Reads a project file; one of an older version is first upgraded to a temporary 3.2
        /// file. True when it could not be read, as every error raised on the way is kept by
        /// MessagePasser.
        /// </summary>
        /// <param name="path">project file</param>
        /// <param name="keepIcons">keep the levels' icons for the sketch arrays</param>
        public bool prjRead(string path, bool keepIcons)
        {
            // MessagePasser is static and keeps messages from earlier reads, so only messages
            // added after this count mark this read as failed.
            int errors = MessagePasser.Messages.Count;
            string upgraded = null;
            PrjPath = path;
            // The log sits beside the project file, for example house.prj gives house.log. It is
            // set before reading, so errors the reader raises with RaiseAndLogError go into it.
            MessagePasser.LogFile = System.IO.Path.ChangeExtension(path, ".log");
            try
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    clsBribemexReader reader = new clsBribemexReader(sr, true);
                    // Any other first word returns at once. The finally block still runs, but
                    // nothing was upgraded yet.
                    if (reader.ReadString(next) != "ContamW")
                    {
                        MessagePasser.RaiseError(2, "Not a ContamW file: " + path);
                        return true;
                    }
                    string version = reader.ReadString(next);
                    // Only the first three characters are compared; for example "2.4c" gives "2.4"
                    // and "3.2" stays "3.2".
                    version = version.Substring(0, Math.Min(3, version.Length));
                    if (version != "3.2")
                        upgraded = UpgradedFile(path, version);
                    else
                    {
                        // The reader has buffered the header line, so this reads the line after
                        // it; the rest of the header line is dropped too.
                        reader.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        ReadSections(reader, keepIcons);
                    }
                }
                // The upgraded file is opened only after the using block has closed the original
                // file.
                if (upgraded != null)
                {
                    using (StreamReader sr = new StreamReader(upgraded))
                    {
                        clsBribemexReader reader = new clsBribemexReader(sr, true);
                        reader.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        reader.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        ReadSections(reader, keepIcons);
                    }
                }
            }
            catch (Exception e)
            {
                MessagePasser.RaiseError(2, "Project file not read: " + e.Message);
                return true;
            }
            finally
            {
                // The temporary file is deleted on success and on any exception, including one
                // thrown partway through ReadSections.
                if (upgraded != null)
                    File.Delete(upgraded);
            }
            // Failed number parses only raise messages while reading carries on, so a file with
            // bad words can still give true here with the model partly filled.
            return MessagePasser.Messages.Count > errors;
        }

        /// <summary>
        /// A temporary 3.2 file converted from a project file of an older version; an exception
        /// when the version is not one the converters know or a converter fails.
        /// </summary>
        private static string UpgradedFile(string path, string version)
        {
            // Both throws here end in prjRead's catch, which records "Project file not read" and
            // returns true.
            if (!clsProjectUpgrader.CanUpgrade(version))
                throw new InvalidDataException("project file version " + version + " cannot be read");
            // GetTempFileName creates an empty file on disk. It is removed here when the
            // conversion fails; otherwise prjRead's finally removes it.
            string upgraded = System.IO.Path.GetTempFileName();
            // A true result from UpgradeProject is treated as failure.
            if (clsProjectUpgrader.UpgradeProject(path, version, upgraded))
            {
                File.Delete(upgraded);
                throw new InvalidDataException("project file could not be upgraded from version " + version);
            }
            return upgraded;
        }

        /// <summary>
        /// Reads the sections of a 3.2 project file that the model holds and passes over the others,
        /// each up to its -999 line.
        /// </summary>
        private void ReadSections(clsBribemexReader reader, bool keepIcons)
        {
            // The section name is passed to each numeric read, so an error message names both the
            // field and the section.
            string section = "run control section";
            Height = reader.ReadInteger(first, "rows", section);
            Width = reader.ReadInteger(next, "columns", section);
            scale_factor = reader.ReadSingle(first, "scale", section);
            // The word between the scale and the origin row is read and dropped.
            reader.ReadString(next);
            origin_row = reader.ReadInteger(next, "origin row", section);
            origin_col = reader.ReadInteger(next, "origin column", section);
            invert_y_axis = reader.ReadInteger(next, "invert y axis", section);
            clsProjectUpgrader.skip_data(reader);
            clsProjectUpgrader.skip_data(reader);

            section = "level section";
            // Each section with records starts with its count on a line of its own, and each
            // record starts on a new line, hence "first".
            for (int n = reader.ReadInteger(first, "number of levels", section); n > 0; n--)
            {
                int nr = reader.ReadInteger(first, "level number", section);
                float refht = reader.ReadSingle(next, "reference height", section);
                float delht = reader.ReadSingle(next, "delta height", section);
                Level level = new Level(nr, refht, delht);
                int nicons = reader.ReadInteger(next, "number of icons", section);
                for (int i = 0; i < nicons; i++)
                {
                    // Every icon is read even when keepIcons is false, so the reader stays aligned
                    // with the file.
                    byte icon = (byte)reader.ReadShort(first, "icon", section);
                    short col = reader.ReadShort(next, "icon column", section);
                    short row = reader.ReadShort(next, "icon row", section);
                    int number = reader.ReadInteger(next, "icon number", section);
                    // Icons are kept only for SketchArraysClass.SetLevel, which rebuilds walls and
                    // zones from them.
                    if (keepIcons)
                        level.Icons.Add(new clsIcon(icon, number, row, col));
                }
                levels.Add(level);
            }
            clsProjectUpgrader.skip_data(reader);
            // After the level section's own end, the next seven sections are skipped.
            for (int i = 0; i < 7; i++)
                clsProjectUpgrader.skip_data(reader);

            // The false library reads the flow elements and the true library reads the duct
            // elements. They must be read in this file order, because paths draw on the first and
            // ducts on the second.
            clsFlowElementLibrary flowElements = new clsFlowElementLibrary(false);
            clsFlowElementLibrary ductElements = new clsFlowElementLibrary(true);
            flowElements.afelmt_read(reader);
            ductElements.afelmt_read(reader);
            clsProjectUpgrader.skip_data(reader);

            section = "control section";
            for (int n = reader.ReadInteger(first, "number of controls", section); n > 0; n--)
            {
                int nr = reader.ReadInteger(first, "control number", section);
                string type = reader.ReadString(next);
                for (int i = 0; i < 5; i++)
                    reader.ReadString(next);
                // The name is the word after the five skipped fields.
                CtrlList.Add(new baseControl(nr, type, reader.ReadString(next)));
                // These two reads drop the rest of the name's line and then the next line.
                reader.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                reader.ReadString(clsBribemexReader.ReadTypes.allofnextline);
            }
            clsProjectUpgrader.skip_data(reader);

            section = "simple AHS section";
            for (int n = reader.ReadInteger(first, "number of AHS", section); n > 0; n--)
            {
                // Only the number is kept. The rest of the line and the line after it are dropped.
                AhsList.Add(new AHS() { nr = reader.ReadInteger(first, "AHS number", section) });
                reader.ReadString(clsBribemexReader.ReadTypes.allofnextline);
            }
            clsProjectUpgrader.skip_data(reader);

            section = "zones section";
            for (int n = reader.ReadInteger(first, "number of zones", section); n > 0; n--)
            {
                Zone zone = new Zone() { nr = reader.ReadInteger(first, "zone number", section) };
                zone.flags = reader.ReadShort(next, "zone flags", section);
                for (int i = 0; i < 3; i++)
                    reader.ReadString(next);
                // The level is looked up by the number stored with the zone, so the levels section
                // must already have been read.
                zone.pld = levels[reader.ReadInteger(next, "level", section)];
                reader.ReadString(next);
                zone.Vol = reader.ReadSingle(next, "volume", section);
                zone.T0 = reader.ReadSingle(next, "initial temperature", section);
                reader.ReadString(next);
                zone.Name = reader.ReadString(next);
                ZoneList.Add(zone);
            }
            clsProjectUpgrader.skip_data(reader);
            clsProjectUpgrader.skip_data(reader);

            section = "path section";
            for (int n = reader.ReadInteger(first, "number of paths", section); n > 0; n--)
            {
                Path path = new Path() { nr = reader.ReadInteger(first, "path number", section) };
                path.flags = reader.ReadShort(next, "path flags", section);
                // A zone number of -1 links the path to Ambient.
                path.zn = ZoneByNumber(reader.ReadInteger(next, "zone n", section));
                path.zm = ZoneByNumber(reader.ReadInteger(next, "zone m", section));
                path.afe = ElementByNumber(flowElements, reader.ReadInteger(next, "element", section));
                reader.ReadString(next);
                reader.ReadString(next);
                // A path without an AHS has number 0 here, and IconList gives null for it.
                path.ahs = AhsList[reader.ReadInteger(next, "AHS", section)];
                for (int i = 0; i < 5; i++)
                    reader.ReadString(next);
                path.relHt = reader.ReadSingle(next, "relative height", section);
                PathList.Add(path);
            }
            clsProjectUpgrader.skip_data(reader);

            section = "junction section";
            for (int n = reader.ReadInteger(first, "number of junctions", section); n > 0; n--)
            {
                Junction junction = new Junction() { nr = reader.ReadInteger(first, "junction number", section) };
                reader.ReadString(next);
                junction.jtype = (Junction.jct_type)reader.ReadShort(next, "junction type", section);
                // A junction's zone is resolved the same way as a path's zones, so -1 gives
                // Ambient.
                junction.zn = ZoneByNumber(reader.ReadInteger(next, "zone", section));
                for (int i = 0; i < 11; i++)
                    reader.ReadString(next);
                junction.colorflg = reader.ReadShort(next, "color", section);
                JctList.Add(junction);
            }
            clsProjectUpgrader.skip_data(reader);
            clsProjectUpgrader.skip_data(reader);

            section = "duct section";
            for (int n = reader.ReadInteger(first, "number of ducts", section); n > 0; n--)
            {
                Duct duct = new Duct();
                // The duct's own number is read and dropped. A duct is identified only by its
                // place in DuctList.
                reader.ReadString(first);
                reader.ReadString(next);
                // Junction numbers index JctList by position, so the junction section must already
                // have been read in number order.
                duct.jn = JctList[reader.ReadInteger(next, "junction n", section)];
                duct.jm = JctList[reader.ReadInteger(next, "junction m", section)];
                duct.dfe = ElementByNumber(ductElements, reader.ReadInteger(next, "element", section));
                DuctList.Add(duct);
            }
            clsProjectUpgrader.skip_data(reader);
        }

        /// <summary>The zone numbered nr; the ambient zone for -1 (or any number below 1).</summary>
        private Zone ZoneByNumber(int nr)
        {
            // For example 0 and -1 both give Ambient. A number above ZoneList.Count gives null,
            // because IconList returns null for it.
            return nr > 0 ? ZoneList[nr] : Ambient;
        }

        /// <summary>The element numbered nr in the file; null for 0.</summary>
        private static typed_afe ElementByNumber(clsFlowElementLibrary library, int nr)
        {
            // Element numbers count from 1 in the order the library read them: with five elements,
            // 3 gives FileOrder[2], while 0 or 6 give null.
            return nr >= 1 && nr <= library.FileOrder.Count ? library.FileOrder[nr - 1] : null;
        }
    }
}
