/*
 * Converts a version 1.0 text project file into the 2.0 layout. It reads the file section by
 * section with a clsBribemexReader and writes each rewritten section to a temporary file through
 * one shared StreamWriter. C10toC20 calls one method per section in the order the sections appear
 * in the file. Each section method except ctrl_data10 returns true on failure, and the first
 * failure stops the chain, so the temporary file is copied to the destination only when every
 * section succeeded. Early sections leave counts and species tables in fields that later sections
 * use for range checks and for replacing species numbers with names, so the call order cannot be
 * changed freely. L10toL20 reuses the schedule, wind and element methods for library files.
 */
using ContamBase.nsDate;
using ContamBase.nsExtensionMethods;
using ContamBase.nsTime;
using System;
using System.Collections.Generic;
using System.IO;

namespace ContamBase.nsProjectUpgrade
{
    /// <summary>
    /// All of the conversion state is held in instance fields and carries over from one method call
    /// to the next. That state is the reader, the writer, the section counts and the species
    /// tables. One instance is set up by C10toC20 or L10toL20 and then driven through the section
    /// methods in order.
    /// </summary>
    internal class C10to20
    {
        //this is a list of the project contaminants in file order
        private List<cont> ctmList = new List<cont>();
        //a simple class to contain the contaminant data
        private class cont
        {
            /// <summary>
            /// molwt, decay and ccdef are formatted with ToIG6String into the species table, and
            /// ucc is written as an integer in the column before the name. cname is the sort key
            /// for ctmOrder and the text every later section prints in place of a species number.
            /// </summary>
            public float molwt;
            public float decay;
            public float ccdef;
            public int ucc;
            public string cname;
        }
        //this class reads from the project file
        private clsBribemexReader read;
        //this class writes to the project file
        private StreamWriter write;

        //these store number of objects read
        private int nafe;
        /// <summary>
        /// Set by cselmt_data10; css_data10 accepts element numbers 1 through ncse.
        /// </summary>
        private int ncse;
        /// <summary>
        /// Set by dschd_data10; wschd_data10 requires each of its twelve day entries to lie in 1
        /// through ndsch.
        /// </summary>
        private int ndsch;
        /// <summary>
        /// Set by filter_data10; duct and path filter references may be 0 through nfilt.
        /// </summary>
        private int nfilt;
        /// <summary>
        /// Set by jct_data10, which runs before duct_data10, so both duct ends can be checked
        /// against 0 through njct.
        /// </summary>
        private int njct;
        /// <summary>
        /// Set by kinetic_data10; a zone's reaction number must be 0 through nkinr.
        /// </summary>
        private int nkinr;
        /// <summary>
        /// Read in run_data10 from the first settings line. Above 1, run_data10 reads a second
        /// ambient line. Above 2, jct_data10 reads initial concentrations for each junction.
        /// </summary>
        private short revision;
        /// <summary>
        /// Species count from species_data10. It sizes ctmOrder and krc, and it bounds every
        /// per-species loop in later sections; 0 makes those loops read nothing.
        /// </summary>
        private int nctm;
        /// <summary>
        /// Set by zone_data10. Paths, junctions and occupancy points accept zone references from -1
        /// through nzone, while sources need 1 through nzone.
        /// </summary>
        private int nzone;
        /// <summary>
        /// Set by wschd_data10; week-schedule references in sources, ducts, paths and exposures may
        /// be 0 through nwsch.
        /// </summary>
        private int nwsch;
        /// <summary>
        /// Count from the second afelmt_data10 call; duct_data10 checks each duct's element number
        /// against 0 through ndfe, as path_data10 does with nafe from the first call.
        /// </summary>
        private int ndfe;
        /// <summary>
        /// Set by wind_data10. Paths and junctions may refer to profiles 0 through nwpf, and a
        /// nonzero profile changes which output slots their wind values go into.
        /// </summary>
        private int nwpf;
        /// <summary>
        /// Set by level_data10; zones and junctions allow 0 through nlev, while paths require 1
        /// through nlev.
        /// </summary>
        private int nlev;
        /// <summary>
        /// Set by oschd_data10; each of an exposure's twelve occupancy entries must be 0 through
        /// nosch.
        /// </summary>
        private int nosch;
        /// <summary>
        /// Set by system_data10 and used to check path AHS references, which may be 0 through nahs.
        /// </summary>
        private int nahs;
        //stores contaminant number in alphabetical order
        private int[] ctmOrder;

        //species reactions
        private float[,] krc;

        /// <summary>
        /// Returns true when the conversion fails and false when it succeeds. On failure an error
        /// is logged through MessagePasser and TempFile is left behind without being copied to
        /// FileToCreate.
        /// </summary>
        public bool C10toC20(string FileToRead, string TempFile, string FileToCreate)
        {
            bool retval = false;
            // The reader is opened first and the writer inside it. Both are disposed, and the
            // writer flushed, before the copy at the end of the method runs.
            using (StreamReader sr = FileIO.GetInputStream(FileToRead))
            {
                // Every section method reads through this shared field, so it must be assigned
                // before the first of them is called.
                read = new clsBribemexReader(sr, true);
                // Assigning the field write in the using header lets the section methods write to
                // the same stream that this block disposes. The local sw is not used otherwise.
                using (StreamWriter sw = write = FileIO.GetOutputStream(TempFile, false))
                {
                    // Sections are tried in fixed file order. In the else-if chain a section runs
                    // only when all earlier ones returned false, so one failure skips the rest and
                    // leaves retval true. run_data10 must come first because it sets revision.
                    // species_data10 must come second because most later sections need nctm,
                    // ctmList and ctmOrder.
                    if (run_data10())
                    {
                        retval = true;
                    }
                    else if (species_data10())
                    {
                        retval = true;
                    }
                    else if (level_data10())
                    {
                        retval = true;
                    }
                    else if (dschd_data10())
                    {
                        retval = true;
                    }
                    else if (wschd_data10())
                    {
                        retval = true;
                    }
                    else if (wind_data10())
                    {
                        retval = true;
                    }
                    else if (kinetic_data10())
                    {
                        retval = true;
                    }
                    else if (filter_data10())
                    {
                        retval = true;
                    }
                    else if (cselmt_data10())
                    {
                        retval = true;
                    }
                    else if (afelmt_data10(false))
                    {
                        retval = true;
                    }
                    else if (afelmt_data10(true))
                    {
                        retval = true;
                    }
                    else
                    {
                        // Writes an empty control-node section without reading anything. It sits
                        // between the duct elements and the AHS section to keep the 2.0 section
                        // order.
                        ctrl_data10();
                        // The remaining sections depend on counts gathered above and on each
                        // other. Paths check elements, filters, wind profiles, week schedules,
                        // AHS, levels and zones. Junctions run before ducts so duct ends can be
                        // checked against njct.
                        if (system_data10())
                        {
                            retval = true;
                        }
                        else if (zone_data10())
                        {
                            retval = true;
                        }
                        else if (path_data10())
                        {
                            retval = true;
                        }
                        else if (jct_data10())
                        {
                            retval = true;
                        }
                        else if (duct_data10())
                        {
                            retval = true;
                        }
                        else if (css_data10())
                        {
                            retval = true;
                        }
                        else if (oschd_data10())
                        {
                            retval = true;
                        }
                        else if (pexp_data10())
                        {
                            retval = true;
                        }
                        else if (note_data10())
                        {
                            retval = true;
                        }
                        else
                        {
                            // Reached only when every section succeeded; the rest of the current
                            // input line is read with restofthisline and ignored.
                            read.ReadString(clsBribemexReader.ReadTypes.restofthisline);
                        }
                    }
                    // Written even after a failure, so the temporary file always ends with this
                    // line, but it only reaches FileToCreate on success.
                    write.WriteLine("end project file.");
                }
            }
            if (retval)
            {
                // This general message is logged once, in addition to any section messages logged
                // while reading, and FileIO.FileCopy is skipped.
                clsProject.MessagePasser.RaiseAndLogError(2, "Could not read project file");
                return true;
            }
            // Copies the finished temporary file to FileToCreate; false tells the caller the
            // conversion succeeded.
            FileIO.FileCopy(TempFile, FileToCreate); return false;
        }
        /// <summary>
        /// Handles the flow element section, or the duct element section when duct is true, setting
        /// nafe or ndfe accordingly. Element lines are copied through unchanged rather than parsed,
        /// since later sections need only the count. Returns true only if an exception escapes the
        /// reader or writer.
        /// </summary>
        private bool afelmt_data10(bool duct)
        {
            try
            {
                if (!duct)
                {
                    // Both variants write the same count label, so the two sections differ in the
                    // output only by position.
                    nafe = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of afes", "");
                    write.WriteLine("{0} ! flow|duct elements:", nafe);
                }
                else
                {
                    ndfe = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of dfes", "");
                    write.WriteLine("{0} ! flow|duct elements:", ndfe);
                }
                // A file that ends before the -999 line ends the section there.
                while (!read.AtEnd)
                {
                    string s = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    // A line ends the copy if -999 appears anywhere in it. That line is consumed
                    // and not copied, and the terminator is written again below as a plain -999.
                    if (s.IndexOf("-999") > -1)
                        break;
                    write.WriteLine(s);
                }
                // Written unconditionally, so the section is closed even when the input ran out
                // before a terminator.
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rewrites source/sink elements, replacing each element's species number with that
        /// species' name from ctmList. The point count, the type and the two following lines pass
        /// through unchanged. Element numbers out of sequence are only logged; a missing -999 or an
        /// exception makes the method return true.
        /// </summary>
        private bool cselmt_data10()
        {
            int i;
            int ireali;
            string s;
            bool retval = false;
            try
            {
                ncse = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of cses", "");
                write.WriteLine("{0} ! source/sink elements:", ncse);
                // The loop runs ncse times from the count line. A mismatched element number is
                // reported, but the element is still written under the loop index ireali.
                for (ireali = 1; ireali <= ncse; ireali++)
                {
                    i = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "cse number", "");
                    if (i != ireali)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "S/S element number mis-match: " + ireali.ToString());
                    }
                    // The species number indexes ctmList directly, so it is taken as a zero-based
                    // position in file order. A value outside 0 through nctm-1 throws
                    // ArgumentOutOfRangeException, which the catch turns into a failure.
                    i = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "species number", "cse");
                    write.Write("{0} {1}", ireali, ctmList[i].cname);
                    //npts
                    s = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    write.Write(" {0}", s);
                    //type
                    s = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    write.WriteLine(" {0}", s);
                    //name
                    s = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    write.WriteLine(s);
                    // The line after the name is copied verbatim as well; neither line is checked.
                    s = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    write.WriteLine(s);
                }
                // Unlike most sections, a bad terminator still lets the -999 below be written
                // before retval reports the failure.
                if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    retval = true;
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return retval;
        }
        /// <summary>
        /// Rewrites source/sink placements. Each zone, element and week-schedule reference is
        /// checked against nzone, ncse and nwsch, then written with a 0 inserted in the c# column.
        /// Range errors are only logged, and the values are written unchanged.
        /// </summary>
        private bool css_data10()
        {
            int i, ireali, iz, ie, icl, ics;
            float csm, csc_r;
            bool retval = false;
            try
            {
                i = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of css", "");
                write.WriteLine("{0} ! source/sinks:", i);
                // The column heading appears only when at least one source exists, so an empty
                // section is just the count line and -999.
                if (i > 0)
                {
                    write.WriteLine("! #  z#  e#  s#  c#  mult  CC0");
                }
                for (ireali = 1; ireali <= i; ireali++)
                {
                    ics = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "css number", "");
                    if (ics != ireali)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "S/S number mis-match" + ireali.ToString());
                    }
                    iz = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "zone number", "css");
                    // Zone 0 is out of range here, while junction and path zone references accept
                    // -1 and 0.
                    if (iz < 1 || iz > nzone)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid zone number, source " + ireali.ToString());
                    }
                    ie = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "element number", "css");
                    if (ie < 1 || ie > ncse)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid element number, source " + ireali.ToString());
                    }
                    icl = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "week schedule number", "css");
                    // 0 is within range for the schedule, while zone and element must be at least
                    // 1.
                    if (icl < 0 || icl > nwsch)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid week-schedule number, source " + ireali.ToString());
                    }
                    csm = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "multiplier", "css");
                    csc_r = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "initial concentration", "css");
                    // Example: a source 3 in zone 2 using element 1 and schedule 0 is written as 3
                    // 2 1 0 0, followed by the multiplier and initial concentration formatted with
                    // ToIG6String; the extra 0 fills the c# column.
                    write.WriteLine("{0} {1} {2} {3} {4} {5} {6}", ics, iz, ie, icl, 0, csm.ToIG6String(), csc_r.ToIG6String());
                }
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    retval = true;
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return retval;
        }
        /// <summary>
        /// Writes an empty control-node section, a zero count and -999, and reads no input.
        /// </summary>
        private void ctrl_data10()
        {
            write.WriteLine("0 ! control nodes:");
            write.WriteLine(-999);
        }
        /// <summary>
        /// Rewrites day schedules. Each point's integer time is converted with IntTimeToStringTime
        /// and its value formatted with ToIG6String. The header passes through with its unit type
        /// written as 1, and the line after it is copied. ndsch is kept for the range checks in
        /// wschd_data10.
        /// </summary>
        private bool dschd_data10()
        {
            int i;
            int ireali;
            int mun;
            string s, name;
            int iutyp;
            try
            {
                ndsch = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of day schedules", "");
                write.WriteLine("{0} ! day-schedules:", ndsch);
                // The column heading is written only when there is at least one schedule.
                if (ndsch > 0)
                {
                    write.WriteLine("! # npts shap utyp ucnv name");
                }
                for (ireali = 1; ireali <= ndsch; ireali++)
                {
                    int isch = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "schedule number", "");
                    if (isch != ireali)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Day-schedule number mis-match: " + ireali.ToString());
                    }
                    // mpt drives the point loop below, so it must match the number of point lines
                    // that follow; extra or missing lines shift every later read.
                    int mpt = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "number of points", "ds");
                    int ishap = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "shape", "ds");
                    iutyp = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "unit type", "ds");
                    // The unit type just read is discarded, and 1 is written in its place.
                    iutyp = 1;
                    mun = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "units used", "ds");
                    name = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    // The line after the header is copied verbatim under the rewritten header.
                    s = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    write.WriteLine("{0} {1} {2} {3} {4} {5}", isch, mpt, ishap, iutyp, mun, name);
                    write.WriteLine(s);
                    // Counts down from mpt, so a zero or negative mpt reads no points.
                    for (i = mpt; i > 0; i--)
                    {
                        int it = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                        float cm = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "schedule point value", "");
                        // Example: a point with integer time it and value cm becomes one line
                        // holding it converted by IntTimeToStringTime and cm formatted by
                        // ToIG6String.
                        write.WriteLine(" {0} {1}", it.IntTimeToStringTime(), cm.ToIG6String());
                    }
                }
                // A wrong terminator returns true before -999 is written. The temporary file is
                // then left unterminated and is not copied.
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Rewrites duct segments. Junction, duct element, week-schedule and filter references are
        /// checked against njct, ndfe, nwsch and nfilt, and a 0 is inserted in the c# column. The
        /// filter is written before the schedule, although the file gives the schedule first.
        /// </summary>
        private bool duct_data10()
        {
            int ireali, irdf, irn, irm, ire, irfi, irsch;
            float rl, rain, raout, rsllc;
            int ilut, irau;
            int n;
            try
            {
                n = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of ducts", "");
                write.WriteLine("{0} ! duct segments:", n);
                if (n > 0)
                {
                    write.WriteLine("! D#  f  n#  m#  e#  f#  s#  c# dir len Ain Aout sllc u..");
                }
                for (ireali = 1; ireali <= n; ireali++)
                {
                    irdf = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "duct number", "");
                    if (irdf != ireali)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Duct number mis-match: " + ireali.ToString());
                    }
                    int iflags = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "duct flags", "");
                    irn = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "jct n number", "duct");
                    // 0 is within range for both junction ends, as it is for element, schedule and
                    // filter.
                    if (irn < 0 || irn > njct)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid junction number, duct " + ireali.ToString());
                    }
                    irm = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "jct m number", "duct");
                    if (irm < 0 || irm > njct)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid junction number, duct " + ireali.ToString());
                    }
                    ire = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "element number", "duct");
                    if (ire < 0 || ire > ndfe)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid duct element number, duct " + ireali.ToString());
                    }
                    irsch = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "week schedule number", "duct");
                    if (irsch < 0 || irsch > nwsch)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid week-schedule number, duct " + ireali.ToString());
                    }
                    irfi = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "filter number", "duct");
                    if (irfi < 0 || irfi > nfilt)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid filter number, duct " + ireali.ToString());
                    }
                    int idir = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "direction", "duct");
                    rl = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "length", "duct");
                    rain = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Ain", "duct");
                    raout = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Aout", "duct");
                    rsllc = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "sllc", "duct");
                    // The two unit values end the line unchanged after the four floats formatted
                    // with ToIG6String.
                    ilut = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "length units", "duct");
                    irau = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "A units", "duct");
                    // Example: duct d with flags 5, junctions 1 and 2, element 3, schedule 4 and
                    // filter 0 becomes d 5 1 2 3 0 4 0 followed by the direction. The filter and
                    // schedule swap places, and the following 0 fills the new column.
                    write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14}",
                        irdf, iflags, irn, irm, ire, irfi, irsch, 0, idir, rl.ToIG6String(), rain.ToIG6String(),
                        raout.ToIG6String(), rsllc.ToIG6String(), ilut, irau);
                }
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Turns each filter's fixed list of per-species efficiencies into a sparse list. Only
        /// species with an efficiency above zero are written, each by name, and their number goes
        /// in the header. nfilt is kept for the duct and path checks.
        /// </summary>
        private bool filter_data10()
        {
            int irn, j, ifc;
            int ireali;
            string s, note;
            float[] eff = null;
            try
            {
                nfilt = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of filters", "");
                write.WriteLine("{0} ! filters:", nfilt);
                // eff stays null when there are no species. The per-species loops then do nothing,
                // so no efficiency values are read or written.
                if (nctm > 0)
                {
                    eff = new float[nctm];
                }
                for (irn = 1; irn <= nfilt; irn++)
                {
                    ifc = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "filter number", "");
                    // A mismatched filter number is logged, but the number read, not the loop
                    // index, is written.
                    if (ifc != irn)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Filter number mis-match: " + irn.ToString());
                    }
                    s = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    note = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    j = 0;
                    // Reads exactly nctm efficiency words per filter, one per species in file
                    // order, each with nextword.
                    for (ireali = 0; ireali < nctm; ireali++)
                    {
                        eff[ireali] = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "filter eff", "");
                        // Example: three species with efficiencies 0, 0.5 and 0.9 give j = 2 and
                        // two name lines after the header. Negative values are skipped like zero.
                        if (eff[ireali] > 0.0)
                            j++;
                    }
                    // A newline is appended to s inside the format argument, so s and note end up
                    // on separate lines.
                    write.WriteLine("{0} {1} {2}{3}", ifc, j, s + Environment.NewLine, note);
                    for (ireali = 0; ireali < nctm; ireali++)
                    {
                        if (eff[ireali] > 0.0)
                        {
                            // Uses ctmList positions, so filter lines list species in file order,
                            // not alphabetical order.
                            write.WriteLine(" {0} {1}", ctmList[ireali].cname, eff[ireali].ToIG6String());
                        }
                    }
                }
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Rewrites duct junctions and then writes a separate initial-concentration table for them.
        /// Each junction's wind modifier goes into one of two output slots depending on whether it
        /// references a wind profile. Three zero columns are inserted, and zone, wind-profile and
        /// level references are range-checked against nzone, nwpf and nlev. njct is kept for
        /// duct_data10.
        /// </summary>
        private bool jct_data10()
        {
            int j;
            int ij;
            int ijl;
            int ireali;
            int nzk;
            int iwp1;
            int ilt;
            int iht;
            int itp;
            int ips;
            float rl0;
            float tm0;
            float prs0;
            float wdmc;
            float wdp1;
            float wdm1;
            float azm;
            int nvnm1;
            int ideln;
            int iduct;
            int n;
            int idct;
            float[,] cc = null;
            try
            {
                njct = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of junctions", "");
                write.WriteLine("{0} ! duct junctions:", njct);
                if (njct > 0)
                {
                    // The column heading is written only when junctions exist.
                    write.WriteLine("! J#  f t  z#  w# dct  k#  s#  c#  l#  relHt  T0 P0 wPset wPmod wazm u..");
                }
                // cc is allocated only when both counts are positive, and the table below is
                // written only under the same test, so the null array is never indexed.
                if ((njct > 0) && (nctm > 0))
                {
                    cc = new float[njct, nctm];
                }
                for (ireali = 1; ireali <= njct; ireali++)
                {
                    n = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "junction number", "");
                    if (n != ireali)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Junction number mis-match: " + ireali.ToString());
                    }
                    idct = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "flags", "junction");
                    ij = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "type", "junction");
                    rl0 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "relative height", "junction");
                    tm0 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "initial temperture", "junction");
                    prs0 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "initial pressure", "junction");
                    wdmc = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "wind pressure modifier", "junction");
                    azm = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "azimuth angle", "junction");
                    nzk = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "zone number", "junction");
                    // Zone references may be -1 through nzone.
                    if (nzk < -1 || nzk > nzone)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid zone number, junction " + ireali.ToString());
                    }
                    iwp1 = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "wind pressure profile", "junction");
                    if (iwp1 < 0 || iwp1 > nwpf)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid wind profile number, junction " + ireali.ToString());
                    }
                    // Example: wdmc 0.8 with profile 2 gives wdm1 0 and wdp1 0.8; with profile 0
                    // it gives wdm1 0.8 and wdp1 0. wdm1 is written before wdp1 below.
                    if (iwp1 > 0) //wind pressure profile
                    {
                        wdp1 = wdmc;
                        wdm1 = 0.0f;
                    }
                    else
                    {
                        wdp1 = 0.0f;
                        wdm1 = wdmc;
                    }
                    // The downward duct number is not range-checked; duct counts are read only
                    // later, in duct_data10.
                    iduct = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "downward duct number", "junction");
                    ijl = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "level number", "junction");
                    if (ijl < 0 || ijl > nlev)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid level number, junction " + ireali.ToString());
                    }
                    ilt = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "height units", "junction");
                    itp = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "temperature units", "junction");
                    ips = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "pressure units", "junction");
                    iht = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "icon number", "junction");
                    ideln = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "terminal direction", "junction");
                    nvnm1 = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "terminal positive flow direction", "junction");

                    // The three zeros after iduct fill columns that the 1.0 line lacks; the
                    // heading written earlier names them k#, s# and c#.
                    write.Write("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} ", n, idct, ij, nzk, iwp1, iduct, 0, 0, 0, ijl);
                    write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11}", rl0.ToIG6String(), tm0.ToIG6String(),
                        prs0.ToIG6String(), wdm1.ToIG6String(), wdp1.ToIG6String(), azm.ToIG6String(), ilt, itp, ips, iht, ideln, nvnm1);
                    // Only revisions above 2 hold junction concentrations. For earlier files cc
                    // keeps its default zeros, so the table below shows 0 for every species.
                    if ((nctm > 0) && (revision > 2))
                    {
                        clsBribemexReader.ReadTypes ic = clsBribemexReader.ReadTypes.nextword;
                        for (j = 0; j < nctm; j++)
                        {
                            // Same placement as in zones: the j-th value read goes into column j.
                            // The first value is read with nextword, so the concentrations
                            // continue on the junction's own line.
                            cc[ireali - 1, j] = read.ReadSingle(ic, "initial concentration", "junction");
                            ic = clsBribemexReader.ReadTypes.nextword;
                        }
                    }
                }
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                write.WriteLine(-999);
                // The concentrations form a second section with its own count and -999. Example: 2
                // junctions and 3 species give a count of 6, a heading with the three names in
                // alphabetical order, then one row per junction.
                if ((njct > 0) && (nctm > 0))
                {
                    write.WriteLine("{0} ! initial concentrations:", nctm * njct);
                    write.Write("! J#");
                    for (j = 0; j < nctm; j++)
                    {
                        write.Write(" " + ctmList[ctmOrder[j]].cname);
                    }
                    write.WriteLine();
                    for (ireali = 1; ireali <= njct; ireali++)
                    {
                        write.Write(ireali);
                        for (j = 0; j < nctm; j++)
                        {
                            // Reading cc at column ctmOrder[j] turns file order into alphabetical
                            // order. With ctmOrder {1,2,0}, the first value printed in each row is
                            // file species 1.
                            write.Write(" {0}", cc[ireali - 1, ctmOrder[j]].ToIG6String());
                        }
                        write.WriteLine();
                    }
                }
                else
                {
                    // With no junctions or no species, an empty table section, a zero count and
                    // -999, is still written.
                    write.WriteLine("0 ! initial concentrations:");
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Turns each kinetic reaction's full nctm by nctm coefficient matrix into a sparse list of
        /// nonzero coefficients, each line naming both species. The krc array, sized in
        /// species_data10, is overwritten for every reaction. nkinr is kept for the zone check.
        /// </summary>
        private bool kinetic_data10()
        {
            int ja;
            int ireali, ishp;
            int nrrx, iv = 0;
            clsBribemexReader.ReadTypes ict;
            string s, note;
            try
            {
                nkinr = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of kinetic reactions", "");
                write.WriteLine("{0} ! kinetic reactions:", nkinr);
                for (ireali = 1; ireali <= nkinr; ireali++)
                {
                    int ikr = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "kinetic reaction number", "");
                    // A mismatched number is logged, and the number read is the one written.
                    if (ikr != ireali)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Reaction number mis-match: " + ireali.ToString());
                    }
                    s = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    note = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    nrrx = 0;
                    // Reads nctm rows of nctm coefficients per reaction, all with nextword rather
                    // than firstwordnextline.
                    for (ishp = 0; ishp < nctm; ishp++)
                    {
                        ict = clsBribemexReader.ReadTypes.nextword;
                        iv = 0;
                        while (iv < nctm)
                        {
                            krc[ishp, iv] = read.ReadSingle(ict, "", "");
                            // nrrx counts nonzero entries, negative ones included, and is written
                            // as the header's line count. Example: with two species and only
                            // krc[0,1] = 0.1 nonzero, nrrx is 1 and a single line names species 0,
                            // then species 1, then 0.1.
                            if (krc[ishp, iv] != 0.0)
                                nrrx++;
                            iv++;
                            ict = clsBribemexReader.ReadTypes.nextword;
                        }
                    }
                    // The appended newline puts note on its own line after the reaction header.
                    write.WriteLine("{0} {1} {2}{3}", ikr, nrrx, s + Environment.NewLine, note);
                    for (ja = 0; ja < nctm; ja++)
                    {
                        for (iv = 0; iv < nctm; iv++)
                        {
                            if (krc[ja, iv] != 0.0)
                            {
                                // Row ja and column iv are both file-order positions in ctmList.
                                write.WriteLine(" {0} {1} {2}", ctmList[ja].cname, ctmList[iv].cname, krc[ja, iv].ToIG6String());
                            }
                        }
                    }
                }
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Rewrites levels and their icon lists. Each level line is reordered so the icon count
        /// comes before icmim and ks, and each icon's four shorts pass through. nlev is kept for
        /// range checks in zones, paths and junctions.
        /// </summary>
        private bool level_data10()
        {
            int ki = 0;
            int ithlv;
            short i, ks, jr, jc;
            float ref_ls, del_ws;
            short nicns;
            short icmim;
            string name;
            try
            {
                nlev = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                write.WriteLine("{0} ! levels plus icon data:", nlev);
                // This heading is written even when there are no levels, unlike most section
                // headings here.
                write.WriteLine("! #  refHt   delHt  ni  u  name");
                for (ithlv = 1; ithlv <= nlev; ithlv++)
                {
                    i = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                    if (i != ithlv)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Level number mis-match: " + ithlv.ToString());
                    }
                    ref_ls = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    del_ws = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    icmim = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    ks = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    // nicns drives the icon loop, so it must equal the number of icon lines that
                    // follow.
                    nicns = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    name = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    // Example: a level read with icmim 3, ks 0 and nicns 5 is written with 5 3 0
                    // after the two heights.
                    write.WriteLine("{0} {1} {2} {3} {4} {5} {6}", i, ref_ls.ToIG6String(), del_ws.ToIG6String(), nicns, icmim, ks, name);
                    // An icon heading precedes each level's icons, even when nicns is 0.
                    write.WriteLine("!icn col row  #");
                    for (ki = nicns; ki > 0; ki--)
                    {
                        jr = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                        jc = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                        // ks and icmim are reused to hold icon values; the level's own values have
                        // already been written.
                        ks = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                        icmim = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                        write.WriteLine(" {0} {1} {2} {3}", jr, jc, ks, icmim);
                    }
                }
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Copies annotations as a number and one word. A mismatched number is logged, and the
        /// number read, not the loop index, is written.
        /// </summary>
        private bool note_data10()
        {
            int i, j;
            string s;
            try
            {
                j = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                write.WriteLine("{0} ! annotations:", j);
                for (i = 1; i <= j; i++)
                {
                    int inote = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                    if (inote != i)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Note number mis-match: " + i.ToString());
                    }
                    // Only one word is read and written for each annotation.
                    s = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    write.WriteLine("{0} {1}", inote, s);
                }
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Passes occupancy schedules through. Each point's zone is checked against -1 through
        /// nzone, the name and the following line are written as two lines, and each point keeps
        /// its first word as text. nosch is kept for the exposure checks.
        /// </summary>
        private bool oschd_data10()
        {
            int i, j;
            int nocs;
            string s, name;
            try
            {
                nosch = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                write.WriteLine("{0} ! occupancy schedules:", nosch);
                for (nocs = 1; nocs <= nosch; nocs++)
                {
                    int ico = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                    if (ico != nocs)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Occpancy-schedule number mis-match: " + nocs.ToString());
                    }
                    int npoc = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    name = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    s = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    // Appending a newline to name places the copied line s on its own output line.
                    write.WriteLine("{0} {1} {2}{3}", ico, npoc, name + Environment.NewLine, s);
                    // npoc from the header sets how many point lines are read.
                    for (i = npoc; i > 0; i--)
                    {
                        // The first word of each point is kept as a string and written back
                        // unchanged, unlike day schedules, where times are converted.
                        s = read.ReadString(clsBribemexReader.ReadTypes.firstwordnextline);
                        j = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "", "");
                        if (j < -1 || j > nzone)
                        {
                            clsProject.MessagePasser.RaiseAndLogError(2, "Invalid zone number, Occ " + nocs.ToString());
                        }
                        write.WriteLine(" {0} {1}", s, j);
                    }
                }
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Rewrites flow paths. Flags are masked to their low nine bits, and references to zones,
        /// flow elements, filters, wind profiles, week schedules, AHS and levels are range-checked.
        /// The wind modifier and azimuth move into four output slots chosen by whether the path
        /// uses a wind profile. A 0 is inserted in the c# column, and several values are written in
        /// a different order than read.
        /// </summary>
        private bool path_data10()
        {
            int ireali, irpf, irn, irl, irafe, ifi, iwp1, irahs, irsch;
            float rl, flwc, wdmc;
            float wdm1, flwz0, wdm0, flwz1;
            float Xmax, Xmin;
            float azm;
            int iht, idir, iu1, iu2, iu3, ilev;
            int n;
            int ip;
            try
            {
                n = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                write.WriteLine("{0} ! flow paths:", n);
                if (n > 0)
                {
                    write.WriteLine("! P#  f  n#  m#  e#  f#  w#  a#  s#  c#  l#  relHt  mult wPset wPmod wazm Fahs Xmax Xmin icn dir u..");
                }
                for (ireali = 1; ireali <= n; ireali++)
                {
                    ip = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                    if (ip != ireali)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Path number mis-match: " + ireali.ToString());
                    }
                    irpf = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    // Example: flags 0x0A05 become 0x0005, since only bits 0 through 8 survive the
                    // mask.
                    irpf = irpf & 0x01ff;
                    irn = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    // Both zone ends accept -1 through nzone.
                    if (irn < -1 || irn > nzone)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid zone number, path " + ireali.ToString());
                    }
                    irl = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    if (irl < -1 || irl > nzone)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid zone number, path " + ireali.ToString());
                    }
                    irafe = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    // Flow element references are checked against nafe from the first
                    // afelmt_data10 call.
                    if (irafe < 0 || irafe > nafe)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid flow element number, path " + ireali.ToString());
                    }
                    ifi = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    if (ifi < 0 || ifi > nfilt)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid filter number, path " + ireali.ToString());
                    }
                    iwp1 = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    if (iwp1 < 0 || iwp1 > nwpf)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid wind profile number, path " + ireali.ToString());
                    }
                    irsch = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    if (irsch < 0 || irsch > nwsch)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid week-schedule number, path " + ireali.ToString());
                    }
                    irahs = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    if (irahs < 0 || irahs > nahs)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid AHS number, path " + ireali.ToString());
                    }
                    // rl is read before flwc but written after it.
                    rl = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    flwc = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    wdmc = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    azm = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    // Example: wdmc 0.6 and azm 90 with a profile give flwz0 0, wdm0 0.6, flwz1
                    // 90, wdm1 0. Without a profile they give 0.6, 0, 0 and 90.
                    if (iwp1 > 0) //use_wind_profile
                    {
                        flwz0 = 0.0f;
                        wdm0 = wdmc;
                        flwz1 = azm;
                        wdm1 = 0.0f;
                    }
                    else //if not defined
                    {
                        flwz0 = wdmc;
                        wdm0 = 0.0f;
                        flwz1 = 0.0f;
                        wdm1 = azm;
                    }
                    Xmin = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    Xmax = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    iht = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    idir = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    iu1 = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    iu2 = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    iu3 = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    ilev = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    // Paths require a level of at least 1, unlike zones and junctions, which
                    // accept 0.
                    if (ilev < 1 || ilev > nlev)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid level number, path " + ireali.ToString());
                    }
                    // The schedule comes before the AHS reference in the file but after it here,
                    // followed by the inserted 0 and the level.
                    write.Write("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} ",
                        ip, irpf, irn, irl, irafe, ifi, iwp1, irahs, irsch, 0, ilev);
                    write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12}", flwc.ToIG6String(),
                        rl.ToIG6String(), flwz0.ToIG6String(), wdm0.ToIG6String(), flwz1.ToIG6String(), wdm1.ToIG6String(),
                        Xmin.ToIG6String(), Xmax.ToIG6String(), iht, idir, iu1, iu2, iu3);
                }
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Rewrites exposures. The twelve occupancy-schedule references are written one per line.
        /// Of each species' generation row, only those with a value above zero are kept, by name in
        /// file order, and k counts them for the header.
        /// </summary>
        private bool pexp_data10()
        {
            int i, j, k;
            int ikeep, idat4, ipexp;
            string note;
            int[] ioc = new int[12];
            float[] cgma = new float[10];
            float ras;
            int[] isgl = new int[10];
            int irck;
            float acr;
            float cra;
            int[] idg = new int[10];
            try
            {
                j = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                write.WriteLine("{0} ! exposures:", j);
                for (ikeep = 1; ikeep <= j; ikeep++)
                {
                    ipexp = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                    if (ipexp != ikeep)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "pexp number mis-match: " + ikeep.ToString());
                    }
                    idat4 = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    irck = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    // irck is read before the three floats but written between the second and
                    // third.
                    if (irck < 0 || irck > nwsch)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid week-schedule number, exposure " + ikeep.ToString());
                    }
                    ras = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    acr = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    cra = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    int iuc = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    int iusc = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    note = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    // The first of the twelve occupancy numbers starts a new line, and the rest
                    // follow with nextword.
                    clsBribemexReader.ReadTypes ic = clsBribemexReader.ReadTypes.firstwordnextline;
                    for (i = 0; i < 12; i++)
                    {
                        ioc[i] = read.ReadShort(ic, "", "");
                        if (ioc[i] < 0 || ioc[i] > nosch)
                        {
                            clsProject.MessagePasser.RaiseAndLogError(2, "Invalid occupancy schedule number, exposure " + ikeep.ToString());
                        }
                        ic = clsBribemexReader.ReadTypes.nextword;
                    }
                    k = 0;
                    // Reads one line per species: a generation value, a schedule checked against 0
                    // through nwsch, and a third short.
                    for (i = 0; i < nctm; i++)
                    {
                        cgma[i] = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                        isgl[i] = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                        idg[i] = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                        if (isgl[i] < 0 || isgl[i] > nwsch)
                        {
                            clsProject.MessagePasser.RaiseAndLogError(2, "Invalid week-schedule number, exposure " + ikeep.ToString());
                        }
                        if (cgma[i] > 0.0)
                        {
                            k++;
                        }
                    }
                    // iusc has a newline appended, so note goes on its own line after the header.
                    write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8}{9}", ipexp, idat4, k, ras.ToIG6String(),
                        acr.ToIG6String(), irck, cra.ToIG6String(), iuc, iusc + Environment.NewLine, note);
                    for (i = 0; i < 12; i++)
                    {
                        write.WriteLine(" {0}", ioc[i]);
                    }
                    write.WriteLine(" ! occ. schd");
                    for (i = 0; i < nctm; i++)
                    {
                        if (cgma[i] > 0.0)
                        {
                            // Each kept species line carries its name, schedule, generation value
                            // and third short, in that order.
                            write.WriteLine(" {0} {1} {2} {3} ! occ. gen", ctmList[i].cname, isgl[i], cgma[i].ToIG6String(), idg[i]);
                        }
                    }
                }
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Converts the run-control data into the 2.0 header. In order it writes the version line
        /// and title, sketch and unit defaults, steady and wind-test ambient lines, empty weather
        /// and contaminant file entries, location, solver settings, dates and times, restart and
        /// output flags. It sets revision, which decides here whether a second ambient line exists
        /// and later whether junctions carry concentrations. 2.0 values with no 1.0 source are
        /// written as constants.
        /// </summary>
        private bool run_data10()
        {
            bool retval = false;
            try
            {
                string heading = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                // This first word is read only to move past it; the sketch size and unit defaults
                // follow on the same line.
                string nammd = read.ReadString(clsBribemexReader.ReadTypes.firstwordnextline);
                short szSketchZ = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "sketch height", "");
                short szSketchX = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "sketch width", "");
                short izUnits = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "default units", "");
                short izUnitsFlow = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "default flow units", "");
                revision = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "revision", "");
                float temp = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "default temperature", "");
                int inu = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "default temperature units", "");
                float amn = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "relative north", "");
                float scl = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "building height", "");
                int iunh = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "building height units", "");
                float cwd_a = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "wind_Ao", "");
                float cwd_n = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "wind_a", "");
                // The first terminator comes after only two settings lines. The rest of the run
                // data follows it and ends with its own -999 at the end of the method.
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                // Nothing is written before the first terminator checks out, so a bad start leaves
                // the temporary file empty.
                write.WriteLine("ContamW 2.0 0");
                write.WriteLine(heading);
                write.WriteLine("! rows cols ud uf    T   uT     N     wH  u  Ao    a");
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10}", szSketchZ, szSketchX, izUnits, izUnitsFlow, temp.ToIG6String(),
                    inu, amn.ToIG6String(), scl.ToIG6String(), iunh, cwd_a.ToIG6String(), cwd_n.ToIG6String());

                temp = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "ambient temperature", "");
                inu = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "ambient temp units", "");
                float clb = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "ambient pressure", "");
                int iup = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "Ambient pressure units", "");
                float cws = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "wind speed", "");
                int ius = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "wind speed units", "");
                float wto = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                int incv = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                int ikeep = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                write.WriteLine("! Ta       Pb      Ws    Wd    rh  day u..");
                // rh has no 1.0 source and is written as 0.5. The units inu, iup, ius and incv are
                // moved after the day value ikeep.
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} ! steady simulation",
                    temp.ToIG6String(), clb.ToIG6String(), cws.ToIG6String(), wto.ToIG6String(), 0.5.ToIG6String(), ikeep, inu, iup, ius, incv);
                // Files of revision 1 or lower have no separate wind-test line, so the steady
                // values just read are written again below.
                if (revision > 1)
                {
                    temp = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                    inu = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    clb = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    iup = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    cws = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    ius = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    wto = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    incv = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    ikeep = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                }
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} ! wind pressure test",
                    temp.ToIG6String(), clb.ToIG6String(), cws.ToIG6String(), wto.ToIG6String(), 0.5.ToIG6String(), ikeep, inu, iup, ius, incv);
                // Both file names are written as null, since no such entries are read.
                write.WriteLine("null ! no weather file");
                write.WriteLine("null ! no contaminant file");

                float clat = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                // Longitude and the time-zone value, the second value read into cted, are written
                // with their signs flipped.
                float clog = -read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                float cted = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                cted = -read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                float alt = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                // One short between altitude and irnd is read and discarded.
                read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                int irnd = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                int itg = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                clsBribemexReader.ReadTypes ic = clsBribemexReader.ReadTypes.firstwordnextline;
                // Twelve values are read, starting a new line, but only ctos[0] is written, as the
                // Tgrnd column.
                float[] ctos = new float[12];
                for (int n = 0; n < 12; n++)
                {
                    ctos[n] = read.ReadSingle(ic, "", "");
                    ic = clsBribemexReader.ReadTypes.nextword;
                }
                write.WriteLine("! latd  longtd   tznr  altd  Tgrnd u..");
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6}", clat.ToIG6String(), clog.ToIG6String(),
                    cted.ToIG6String(), alt.ToIG6String(), ctos[0].ToIG6String(), irnd, itg);
                int ianp = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                int iptp = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                int itpp = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                int icnv = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                float Xvis = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                int inms = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                float Clam = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                float Cred = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                float Cdif = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                int nfrel = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                int nhrint = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                int nErrf = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                int nhpcnv = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                int nafmi = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                float Xaf = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                float Yaf = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                float Eaf = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                int nflmi = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                float Xfl = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                float Yfl = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                float Efl = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                int nmrscf = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                short ihft = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                short ialb = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                short iend = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                string iAccssFl = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                string iowmry = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                string supsry = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                int nans_afs_cfm = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                int idat7 = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                string cpExt = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                int[] idat = new int[32];
                // Thirty-two more shorts are read with nextword after cpExt, and all of them go to
                // the output-flag lines below.
                for (int n = 0; n < 32; n++)
                {
                    idat[n] = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                }
                // The last flag is set to 1 whatever was read; it ends the second flag line.
                idat[31] = 1;
                write.WriteLine("!sim_af afcalc afmaxi afrcnvg afacnvg afrelax uac");
                // iptp goes under sim_af and a constant 1 under afcalc. inms goes under afmaxi;
                // Cred, Cdif and Clam fill afrcnvg, afacnvg and afrelax; nfrel fills uac.
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6}", 
                    iptp, 1, inms, Cred.ToIG6String(), Cdif.ToIG6String(), Clam.ToIG6String(), nfrel);
                write.WriteLine("!   afslae aflmaxi aflcnvg afrseq aflinit Tadj");
                // itpp, icnv and Xvis fill afslae, aflmaxi and aflcnvg. Constants 1 fill afrseq
                // and aflinit, and nhrint is written last.
                write.WriteLine("{0} {1} {2} {3} {4} {5}",
                    itpp, icnv, Xvis.ToIG6String(), 1, 1, nhrint);
                write.WriteLine("!sim_mf method maxi   relcnvg   abscnvg relax gamma ucc");
                // The cyclic row uses the Xfl, Yfl and Efl group. The non-trace and trace rows
                // both use nhpcnv, nafmi and the Xaf, Yaf and Eaf group with a constant 1, so they
                // come out identical.
                write.WriteLine("{0}       {1} {2} {3} {4}       {5} ! (cyclic)",
                    nErrf, nflmi, Yfl.ToIG6String(), Efl.ToIG6String(), Xfl.ToIG6String(), nmrscf);
                write.WriteLine("       {0}  {1} {2} {3} {4} {5} {6} ! (non-trace)",
                    nhpcnv, nafmi, Yaf.ToIG6String(), Eaf.ToIG6String(), Xaf.ToIG6String(), 1f.ToIG6String(), nmrscf);
                write.WriteLine("       {0}  {1} {2} {3} {4} {5} {6} ! (trace)",
                    nhpcnv, nafmi, Yaf.ToIG6String(), Eaf.ToIG6String(), Xaf.ToIG6String(), 1f.ToIG6String(), nmrscf);
                write.WriteLine("!sim_vt tsdens relax tsmaxi");
                // This line is written entirely from constants.
                write.WriteLine("{0} {1} {2} {3}",
                    0, 0, 0.75.ToIG6String(), 20.ToString());
                write.WriteLine("!date_st time_st  date_0 time_0   date_1 time_1    t_step   t_list   t_scrn");
                // Each of the three dates is converted from a short with IntDateToStringDate and
                // paired with a word read from the file as its time. The two integer times fill
                // t_step and t_list, and cpExt is written last.
                write.Write("{0} {1}", ihft.IntDateToStringDate(), iAccssFl);
                write.Write(" {0} {1}", ialb.IntDateToStringDate(), iowmry);
                write.Write(" {0} {1}", iend.IntDateToStringDate(), supsry);
                write.Write("  {0}", nans_afs_cfm.IntTimeToStringTime());
                write.Write(" {0}", idat7.IntTimeToStringTime());
                write.WriteLine(string.Format(" {0}", cpExt));
                write.WriteLine("!restart  date  time");
                short ikk = 1;
                // The restart flag is 0, with the date produced from the value 1 and a midnight
                // time.
                write.WriteLine("{0}  {1} {2}", 0, ikk.IntDateToStringDate(), "00:00:00");
                write.WriteLine("!list pfsave zfsave zcsave");
                // ianp and the first three flags fill the list line. Flags 3 through 10 go on the
                // next line and 11 through 31 on the one after.
                write.WriteLine("{0} {1} {2} {3}",
                    ianp, idat[0], idat[1], idat[2]);
                write.WriteLine("!abwf abwd abnf cbwf cbwd cbnf xbwf xbwd");
                for (int j = 3; j < 11; j++)
                    write.Write("{0} ", idat[j]);
                write.WriteLine();
                for (int j = 11; j < 32; j++)
                    write.Write(" {0}", idat[j]);
                write.WriteLine();
                // Second terminator, closing the run data read after the first one.
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return retval;
        }
        /// <summary>
        /// Reads the species into ctmList and builds ctmOrder as the alphabetical order of their
        /// names. It writes two sections: a contaminant list covering every species, and the
        /// species table in alphabetical order. It also allocates krc. Every later section that
        /// mentions species depends on these members, so this must run before them.
        /// </summary>
        private bool species_data10()
        {
            short i, j;
            int ictm;
            cont oldcont;
            try
            {
                // A count of 0 or less takes the else branch and leaves ctmOrder and krc
                // unallocated.
                nctm = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                if (nctm > 0)
                {
                    write.WriteLine("{0} ! contaminants:  ", nctm);
                    for (ictm = 1; ictm <= nctm; ictm++)
                    {
                        write.Write(ictm + " ");
                    }
                    write.WriteLine();
                    ctmOrder = new int[nctm];
                    krc = new float[nctm, nctm];
                    for (ictm = 1; ictm <= nctm; ictm++)
                    {
                        oldcont = new cont();
                        // Species are read in file order, one line each, and appended to ctmList.
                        oldcont.cname = read.ReadString(clsBribemexReader.ReadTypes.firstwordnextline);
                        oldcont.molwt = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                        oldcont.decay = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                        oldcont.ccdef = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                        oldcont.ucc = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                        ctmList.Add(oldcont);
                    }
                    //i will cheat and use a semi-bubble sort. i have to do something simpler than quicksort
                    for (i = 0; i < nctm; i++)
                    {
                        // Insertion sort on indices: each i is shifted down past every earlier
                        // entry whose name compares greater by ordinal comparison. Example: names
                        // CO2, A, B give ctmOrder {0}, then {1,0}, then {1,2,0}. Ordinal order
                        // puts uppercase before lowercase, and equal names keep file order because
                        // the test is strictly greater.
                        for (j = i;
                             j > 0 && (string.Compare(ctmList[ctmOrder[j - 1]].cname, ctmList[i].cname, StringComparison.Ordinal) > 0);
                             j--)
                        {
                            ctmOrder[j] = ctmOrder[j - 1];
                        }
                        // After the shifting, position j is the free slot for index i.
                        ctmOrder[j] = i;
                    }
                    write.WriteLine("{0} ! species:", nctm);
                    write.WriteLine("! # s t   molwt    decay       CCdef        Cp    u name");
                    for (i = 0; i < nctm; i++)
                    {
                        oldcont = ctmList[ctmOrder[i]];
                        // i + 1 renumbers species by alphabetical position, and 1 and 0 fill the s
                        // and t columns. Cp is always written as 1000. The newline appended to the
                        // name leaves an empty line after each species.
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8}", i + 1, 1, 0,
                            oldcont.molwt.ToIG6String(), oldcont.decay.ToIG6String(), oldcont.ccdef.ToIG6String(),
                            1000.0.ToIG6String(), oldcont.ucc, oldcont.cname + Environment.NewLine);
                    }
                }
                else
                {
                    // With no species, both sections are still written, each as a zero count.
                    write.WriteLine("0 ! contaminants:");
                    write.WriteLine("0 ! species:");
                }
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Passes simple AHS entries through. Each header keeps its five numbers and its first word
        /// in order, and the following line is copied verbatim. nahs is kept for the path checks.
        /// </summary>
        private bool system_data10()
        {
            int i, j;
            int ia;
            int isys, irs, ips, src;
            string s, name;
            try
            {
                nahs = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                write.WriteLine("{0} ! simple AHS:", nahs);
                if (nahs > 0)
                {
                    write.WriteLine("! # zr# zs# pr# ps# px# name");
                }
                for (ia = 1; ia <= nahs; ia++)
                {
                    isys = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                    // A mismatched number is logged, and the number read is the one written.
                    if (isys != ia)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "System number mis-match: " + ia.ToString());
                    }
                    //read all data
                    i = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    j = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    irs = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    ips = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    src = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    name = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    s = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    write.WriteLine("{0} {1} {2} {3} {4} {5} {6}", isys, i, j, irs, ips, src, name);
                    write.WriteLine(s);
                }
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Passes wind pressure profiles through, formatting each point's two floats with
        /// ToIG6String. nwpf is kept for the path and junction checks.
        /// </summary>
        private bool wind_data10()
        {
            int nwpx, nwpxp, iwpx, ivnt;
            int irl;
            float angle, pcon;
            string s, note;
            try
            {
                nwpf = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                write.WriteLine("{0} ! wind pressure profiles:", nwpf);
                for (nwpx = 1; nwpx <= nwpf; nwpx++)
                {
                    iwpx = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                    if (iwpx != nwpx)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Wind number mis-match: " + nwpx.ToString());
                    }
                    nwpxp = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    ivnt = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    s = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    note = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    // The appended newline puts note on its own line after the profile header.
                    write.WriteLine("{0} {1} {2} {3}{4}", iwpx, nwpxp, ivnt, s + Environment.NewLine, note);
                    // nwpxp from the header sets how many point lines follow.
                    for (irl = nwpxp; irl > 0; irl--)
                    {
                        angle = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                        pcon = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                        write.WriteLine(" {0} {1}", angle.ToIG6String(), pcon.ToIG6String());
                    }
                }
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Rewrites week schedules. Each header gets the fixed values ians 1 and iutyp 0. The
        /// twelve day-schedule numbers are checked against 1 through ndsch and written one per
        /// line, followed by an empty line.
        /// </summary>
        private bool wschd_data10()
        {
            int i, j, iwsch;
            int iemw;
            string s, note;
            int iutyp = 0;
            int ians = 1;
            try
            {
                nwsch = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                write.WriteLine("{0} ! week-schedules:", nwsch);
                if (nwsch > 0)
                {
                    write.WriteLine("! # utyp ucnv name");
                }
                for (i = 1; i <= nwsch; i++)
                {
                    iwsch = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                    if (iwsch != i)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Week-schedule number mis-match: " + i.ToString());
                    }
                    s = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    note = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    // Example: week schedule 2 named s is written as 2 1 0 s, with note on the
                    // next line.
                    write.WriteLine("{0} {1} {2} {3}{4}", iwsch, ians, iutyp, s + Environment.NewLine, note);
                    for (j = 0; j < 12; j++)
                    {
                        // All twelve numbers are read with nextword; 0 is out of range here,
                        // unlike most other references.
                        iemw = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                        if (iemw < 1 || iemw > ndsch)
                        {
                            clsProject.MessagePasser.RaiseAndLogError(2, "Bad week-schedule: " + iemw.ToString());
                        }
                        write.WriteLine(" {0}", iemw);
                    }
                    write.WriteLine();
                }
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Rewrites zones. It masks the flags, reorders the float fields and inserts two zero
        /// columns. It also collects each zone's per-species initial concentrations and writes them
        /// afterwards as a separate table, with species in alphabetical order. nzone is kept for
        /// later checks.
        /// </summary>
        private bool zone_data10()
        {
            int i;
            int j;
            int inzns;
            int niwwo;
            int ict;
            int ic;
            int iv;
            int inn;
            int niohew;
            int nap;
            float rvap, rha, ravu, rivz;
            string name;
            clsBribemexReader.ReadTypes rt;
            float[,] cc = null;
            try
            {
                nzone = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                write.WriteLine("{0} ! zones:", nzone);
                if (nzone > 0)
                {
                    write.WriteLine("! Z#  f  s#  c#  k#  l#  relHt    Vol  T0       P0  name u..");
                }
                if ((nzone > 0) && (nctm > 0))
                {
                    cc = new float[nzone, nctm];
                }
                for (i = 1; i <= nzone; i++)
                {
                    ic = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "");
                    if (ic != i)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Zone number mis-match: " + i.ToString());
                    }
                    iv = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    // Example: flags 0x1F become 0x0B, keeping only the bits with values 1, 2 and
                    // 8.
                    iv = iv & 0x0B; //mask off sttic and fanflow bits
                    rvap = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    rha = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    ravu = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    rivz = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "", "");
                    ict = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    // Reaction references may be 0 through nkinr.
                    if (ict < 0 || ict > nkinr)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid reaction number, zone " + i.ToString());
                    }
                    inzns = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    niohew = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    nap = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    niwwo = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    name = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    inn = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "", "");
                    // Levels may be 0 through nlev here, while paths require at least 1.
                    if (inn < 0 || inn > nlev)
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid level number, zone " + i.ToString());
                    }
                    // rvap is written first, then rivz is moved ahead of rha and ravu. The counts
                    // inzns, niohew, nap and niwwo follow the name.
                    write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14}",
                        ic, iv, 0, //remove the NIEXF value here
                        0, //remove the NIEZA value here
                        ict, inn, rvap.ToIG6String(), rivz.ToIG6String(), rha.ToIG6String(), ravu.ToIG6String(),
                        name, inzns, niohew, nap, niwwo);
                    if (nctm > 0)
                    {
                        // Each zone's concentrations start on a new line after the zone line.
                        rt = clsBribemexReader.ReadTypes.firstwordnextline;
                        for (j = 0; j < nctm; j++)
                        {
                            // The j-th value on the zone's concentration line is the file's species
                            // j, kept in column j.
                            cc[i - 1, j] = read.ReadSingle(rt, "", "");
                            rt = clsBribemexReader.ReadTypes.nextword;
                        }
                    }
                }
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }
                write.WriteLine(-999);
                // The count line is written even when either count is 0, giving 0. Example: 4
                // zones and 2 species give 8.
                write.WriteLine("{0} ! initial concentrations:", nctm * nzone);
                if ((nzone > 0) && (nctm > 0))
                {
                    write.Write("! Z#");
                    for (j = 0; j < nctm; j++)
                    {
                        // Column j is the species ctmList[ctmOrder[j]], in alphabetical order; this
                        // relies on species_data10 having filled ctmOrder for the same nctm.
                        write.Write(" " + ctmList[ctmOrder[j]].cname);
                    }
                    write.WriteLine();
                    for (i = 1; i <= nzone; i++)
                    {
                        write.Write("{0}", i);
                        for (j = 0; j < nctm; j++)
                        {
                            // Example: with ctmOrder {1,0}, each row prints file species 1 first,
                            // matching the heading.
                            write.Write(" {0}", cc[i - 1, ctmOrder[j]].ToIG6String());
                        }
                        write.WriteLine();
                    }
                }
                // The table section gets its own terminator, separate from the zone list's.
                write.WriteLine(-999);
            }
            catch
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Converts a 1.0 library file of the kind given by filetype, using the same section
        /// methods as the project conversion. The first line is the type name from
        /// clsProjectUpgrader.LibTypes plus a version tag, the title line is copied, and the line
        /// after it is skipped. Returns true after logging when a section fails; on success the
        /// temporary file is copied to FileToCreate.
        /// </summary>
        private bool L10toL20(string FileToRead, string TempFile, string FileToCreate, int filetype)
        {
            bool retval = false;
            StreamReader sr;
            string heading;
            // Here the writer is opened before the reader, the reverse of C10toC20; both are
            // disposed before the copy.
            using (StreamWriter sw = write = FileIO.GetOutputStream(TempFile, false))
            {

                using (sr = FileIO.GetInputStream(FileToRead))
                {
                    read = new clsBribemexReader(sr, true);
                    write.WriteLine("{0} ContamW 2.0", clsProjectUpgrader.LibTypes[filetype]);
                    heading = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    write.WriteLine(heading);
                    // The line after the title is read and not written.
                    read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    switch (filetype)
                    {
                        // Type 1 holds day schedules, then week schedules. wschd_data10 runs only
                        // if the day schedules succeeded, and it checks against the ndsch just
                        // read.
                        case 1:
                            if (dschd_data10())
                            {
                                retval = true;
                                break;
                            }
                            if (wschd_data10())
                            {
                                retval = true;
                            }
                            break;
                        // Type 2 holds only wind pressure profiles.
                        case 2:
                            if (wind_data10())
                                retval = true;
                            break;
                        // Types 3 and 4 copy flow elements and duct elements respectively through
                        // afelmt_data10.
                        case 3:
                            if (afelmt_data10(false))
                            {
                                retval = true;
                                break;
                            }
                            break;
                        case 4:
                            if (afelmt_data10(true))
                            {
                                retval = true;
                                break;
                            }
                            break;
                        default:
                            clsProject.MessagePasser.RaiseAndLogError(3, "Invalid filetype: " + filetype.ToString());
                            break;
                    }
                    // Written whatever the outcome, as in C10toC20.
                    write.WriteLine("end project file.");
                }
            }
            if (retval)
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "Could not read library file");
                return true;
            }
            // Reached only when retval is false.
            FileIO.FileCopy(TempFile, FileToCreate);
            return false;
        }
    }
}
