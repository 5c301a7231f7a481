/*
 * Converts a CONTAM 2.1 project file (and, through a private routine, a 2.1 library file) into the
 * 2.2 text layout. It reads section by section through a shared reader and writes the upgraded
 * text to a temporary file, which is copied to the target name only when conversion succeeds. A
 * project is read twice. The first pass skips to the path and duct sections to record each entry's
 * filter value and count the non-zero ones. The second pass rewrites every section in file order,
 * renumbering those values into a new list of 2.2 filters that the path and duct writers
 * substitute. Every section reader that returns bool checks the -999 section terminator and
 * reports failure by returning true.
 */
using System;
using System.IO;
using ContamBase.nsExtensionMethods;

namespace ContamBase.nsProjectUpgrade
{
    /// <summary>
    /// Class converts CONTAM 2.1 project file to CONTAM 2.2 project file.
    /// </summary>
    class C21to22
    {
        /// <summary>
        /// Reader over the current input stream, shared by every section method. C21toC22 and
        /// L21toL22 replace it each time they open the input, so each method continues from
        /// wherever the previous one left the stream.
        /// </summary>
        private clsBribemexReader read;
        /// <summary>
        /// Writer for the temporary file, assigned by the using statement in C21toC22 or L21toL22.
        /// It is disposed when that block ends, so the section methods can only be called inside
        /// it.
        /// </summary>
        private StreamWriter write;
        /// <summary>
        /// One entry per 2.1 path, in file order. add_filter22 stores the path's 2.1 filter value,
        /// convert_data21 overwrites each positive entry with the number of the 2.2 filter created
        /// for it, and path_data21 writes the entry into the path's filter column. It stays
        /// unassigned when the file has no paths.
        /// </summary>
        private int[] _pathfilt;
        /// <summary>
        /// Duct segment counterpart of _pathfilt. Its new filter numbers continue after the last
        /// path filter, and duct_data21 reads them back.
        /// </summary>
        private int[] _ductfilt;

        /// <summary>
        /// Filter value that marks a path or duct with no filter; add_filter22 does not count
        /// entries equal to it.
        /// </summary>
        private const int _unusedindex = 0;

        /// <summary>
        /// Convert CONTAM 2.1 .prj file to CONTAM 2.2 .prj file.  An invalid prj file
        /// does not have to be input; this just converts files compatible with ContamW
        /// version 2.1 to version 2.2.
        /// </summary>
        /// <param name="FileToRead">
        /// The CONTAM 2.1 .prj file
        /// </param>
        /// <param name="TempFile">
        /// The temporary file that will be converted to the CONTAM 2.2 .prj
        /// </param>
        /// <param name="FileToCreate">
        /// The filename of the new CONTAM 2.2 .prj file
        /// </param>
        /// <returns>
        /// True if there was an error with the conversion.
        /// </returns>
        public bool C21toC22(
                string FileToRead,
                string TempFile,
                string FileToCreate
    ) {
            // Set by add_filter22 only when the first pass succeeds. convert_data21 later compares
            // them with the counts it reads in the second pass.
            int npath_no_ducts = 0; // # supply/return path elements
            int nduct_no_paths = 0; // # duct fitting elements
            // Number of non-zero filter values found in the first pass, written as the count of
            // the new 2.2 filters section.
            int nfilt = 0;          // # filter elements
            // Result of the second pass. It is checked only after the output writer has been
            // closed.
            bool flag = false;

            // The temporary file stays open across both passes, but only the second pass writes to
            // it, because add_filter22 only reads and skips.
            using (write = FileIO.GetOutputStream(TempFile, false))
            {
                // before we open the file to read and then reopen it again, first
                // check for contam 2.2 new definitions so this can be updated before the
                // real conversion
                using (StreamReader FileStream = FileIO.GetInputStream(FileToRead))
                {
                    // First-pass reader. It stops after the duct section, so the file is reopened
                    // below to start again from its first line.
                    read = new clsBribemexReader(FileStream, true);

                    // need to figure out how many path and duct elements to know how
                    // many newly-defined (contam 2.2) filter elements are read
                    if (add_filter22(ref npath_no_ducts, ref nduct_no_paths,
                        ref nfilt))
                        return true;
                }

                // Fresh stream and reader for the second pass, which must begin at the version
                // line that run_data21 expects.
                using (StreamReader FileStream = FileIO.GetInputStream(FileToRead))
                {
                    read = new clsBribemexReader(FileStream, true);

                    // convert_data21 depends on _pathfilt and _ductfilt having been filled by the
                    // first pass above.
                    flag = convert_data21(npath_no_ducts, nduct_no_paths, nfilt);
                }
                // Closing marker, written even when the second pass failed; in that case the
                // temporary file is not copied.
                write.WriteLine("* end project file.");
            }

            // A failed second pass leaves FileToCreate untouched and reports a single read error
            // here.
            if (flag)
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "Could not read project file");
                return true;
            }

            // The target file is created only on success, by copying the finished temporary file.
            FileIO.FileCopy(TempFile, FileToCreate);

            return false;
        }


        /// <summary>
        /// Read the sections of a CONTAM 2.1 project file and write them in the 2.2 version
        /// </summary>
        /// <param name="npath_no_ducts">Number of paths found by add_filter22.</param>
        /// <param name="nduct_no_paths">Number of ducts found by add_filter22.</param>
        /// <param name="nfilt">Number of filter elements to be defined in CONTAM 2.2.</param>
        /// <returns>True if the file could not be read</returns>
        private bool convert_data21(
            int npath_no_ducts,
            int nduct_no_paths,
            int nfilt
    ) {
            // Filled by path_data21 and duct_data21 with the counts found in this pass, then
            // compared with the first-pass counts.
            int npath = 0;          // temporarily holds # paths
            int nduct = 0;          // temorarily holds # ducts

            ///////////////////////////////////////////////////////////////////////////
            // this should write out the data in the order listed in the file "record.cpp" in contam 2.1 code base

            // read the run flag data
            if (run_data21()) return true;

            // read the species data
            if (spcs_data21()) return true;

            // copy the schedule day data
            clsProjectUpgrader.same_data(read, write);

            // copy the control type definition data
            clsProjectUpgrader.same_data(read, write);

            // copy the control element data
            clsProjectUpgrader.same_data(read, write);

            // copy the setpoint schedule definition data
            clsProjectUpgrader.same_data(read, write);

            // Each copy or reader call consumes one section. add_filter22 skips 15 sections before
            // the paths: run data, species, five copies, filter elements, the copy after the new
            // filters, flow elements, duct elements and four copies. Adding or removing a step
            // here must be mirrored there.
            clsProjectUpgrader.same_data(read, write);

            // read the filter data
            if (filter_data21()) return true;

            // new filters defined- write new filter elements to project file

            // first write the total number of filters, then the filter element definitions
            write.WriteLine($"{nfilt} ! filters:");
            // New filter numbers start at 1, run through paths first and then ducts, so the last
            // one equals the number of positive entries. Example: _pathfilt {0, 3, 2} and
            // _ductfilt {5} produce filters 1, 2 and 3 using 2.1 values 3, 2 and 5, and leave the
            // arrays as {0, 1, 2} and {3}.
            int index = 1;
            for (int n = 1; n <= npath_no_ducts; n++)
            {
                // Only positive entries create a filter; zero entries stay zero and are later
                // written as "no filter" for that path.
                if (_pathfilt[n - 1] > 0)
                {
                    // Each filter line holds the new number, the path's 2.1 filter value and two
                    // zero fields.
                    write.WriteLine($"{index} {_pathfilt[n - 1]} {0.0.ToIG6String()} {0}");
                    // Replacing the stored 2.1 value with the new number lets path_data21 write
                    // the 2.2 filter number directly.
                    _pathfilt[n - 1] = index++;
                }
            }

            // Duct filters continue the numbering where the path filters stopped.
            for (int n = 1; n <= nduct_no_paths; n++)
            {
                if (_ductfilt[n - 1] > 0)
                {
                    // Same line layout as for paths, using the duct's 2.1 filter value.
                    write.WriteLine($"{index} {_ductfilt[n - 1]} {0.0.ToIG6String()} {0}");
                    // duct_data21 picks up this new number in place of the segment's 2.1 value.
                    _ductfilt[n - 1] = index++;
                }
            }

            // Terminator of the newly created filters section.
            write.WriteLine("-999");

            clsProjectUpgrader.same_data(read, write);

            // read the flow element data
            afe_data21();

            // read the duct element data
            dfe_data21();

            // 0 supersize elements in Contam 2.1, so can add 0 supersize elements for Contam 2.2
            write.WriteLine("0 ! control super elements:");

            // The control super element section is written empty: a zero count followed by its
            // terminator.
            write.WriteLine("-999");

            // Four sections between the control super elements and the paths are copied unchanged;
            // add_filter22 skips the same four.
            clsProjectUpgrader.same_data(read, write);

            clsProjectUpgrader.same_data(read, write);

            clsProjectUpgrader.same_data(read, write);

            clsProjectUpgrader.same_data(read, write);

            // read the path element data
            if (path_data21(ref npath)) return true;

            // The first-pass count sized and renumbered _pathfilt, so a different count here means
            // the substituted filter numbers cannot be matched to paths.
            if (npath != npath_no_ducts)
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "Different numbers of paths");
                return true;
            }

            // Two unchanged sections lie between paths and ducts, matching the two sections
            // add_filter22 skips there.
            clsProjectUpgrader.same_data(read, write);

            clsProjectUpgrader.same_data(read, write);

            // read the duct element data
            if (duct_data21(ref nduct)) return true;

            // Same consistency check for duct segments against the size of _ductfilt.
            if (nduct != nduct_no_paths)
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "Different numbers of ducts");
                return true;
            }

            // The remaining four sections after the ducts are copied unchanged.
            clsProjectUpgrader.same_data(read, write);

            clsProjectUpgrader.same_data(read, write);

            clsProjectUpgrader.same_data(read, write);

            clsProjectUpgrader.same_data(read, write);

            // ignore flow element type labels
            read.ReadString(clsBribemexReader.ReadTypes.restofthisline);

            // Every section has been converted; C21toC22 then writes the end marker.
            return false;
        }


        /// <summary>
        /// Read CONTAM 2.1 project file to gather data to see if there are 
        /// any unused filters in path or duct element
        /// </summary>
        /// <param name="np">Number of paths (includes multizone).</param>
        /// <param name="nd">Number of Ducts (includes multizone)</param>
        /// <param name="nf">Number of filter elements to be defined in CONTAM 2.2
        /// (some path/duct elements have unused filters).</param>
        /// <returns>True if file could not be read</returns>
        private bool add_filter22(
            ref int np,
            ref int nd,
            ref int nf
    ) {
            // Counts path and duct entries whose filter value differs from _unusedindex; it
            // becomes nf, the size announced for the new filters section.
            int nfilter = 0;

            // Any read exception is caught below and reported only by returning true, without a
            // message.
            try
            {
                // skip the data before filter definitions.
                clsProjectUpgrader.skip_data(read);
                // Fifteen sections are skipped in total, the same ones that convert_data21 reads
                // or copies before the paths.
                clsProjectUpgrader.skip_data(read);
                clsProjectUpgrader.skip_data(read);
                clsProjectUpgrader.skip_data(read);
                clsProjectUpgrader.skip_data(read);
                clsProjectUpgrader.skip_data(read);
                clsProjectUpgrader.skip_data(read);
                clsProjectUpgrader.skip_data(read);
                clsProjectUpgrader.skip_data(read);
                clsProjectUpgrader.skip_data(read);
                clsProjectUpgrader.skip_data(read);
                clsProjectUpgrader.skip_data(read);
                clsProjectUpgrader.skip_data(read);
                clsProjectUpgrader.skip_data(read);
                clsProjectUpgrader.skip_data(read);

                // path elements
                int npath = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // # path elements
                // With a zero or negative count the array is not allocated and the loop below does
                // not run.
                if (npath > 0)
                {
                    _pathfilt = new int[npath];
                }

                // Each path line is read only up to its sixth number, the filter value. The next
                // iteration starts by reading from the following line.
                for (int n = 1; n <= npath; n++)
                {
                    read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // _pathindex
                    read.ReadShort(clsBribemexReader.ReadTypes.nextword); // n
                    read.ReadShort(clsBribemexReader.ReadTypes.nextword); // m
                    read.ReadShort(clsBribemexReader.ReadTypes.nextword); // _pfcode
                    read.ReadShort(clsBribemexReader.ReadTypes.nextword); // _pftype
                    var pathfilter = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // fx
                    // Stored as read; renumbering to 2.2 filter numbers happens later in
                    // convert_data21.
                    _pathfilt[n - 1] = pathfilter;
                    if (pathfilter != _unusedindex)
                    {
                        ++nfilter;
                    }
                }

                // The path section must end with -999. This branch raises the error through
                // RaiseError rather than RaiseAndLogError.
                if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != -999)
                {
                    clsProject.MessagePasser.RaiseError(2, "PRJ read error; see LOG file");
                    return true;
                }

                // duct elements
                clsProjectUpgrader.skip_data(read);
                // Two sections between paths and ducts are skipped, matching the two copies
                // convert_data21 makes after path_data21.
                clsProjectUpgrader.skip_data(read);
                int nduct = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                if (nduct > 0)
                {
                    _ductfilt = new int[nduct];
                }

                // Duct lines also carry the filter value as their sixth number.
                for (int n = 1; n <= nduct; n++)
                {
                    read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // _ductindex
                    read.ReadShort(clsBribemexReader.ReadTypes.nextword); // _df
                    read.ReadShort(clsBribemexReader.ReadTypes.nextword); // n
                    read.ReadShort(clsBribemexReader.ReadTypes.nextword); // m
                    read.ReadShort(clsBribemexReader.ReadTypes.nextword); // _r
                    var ductfilter = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // fx
                    _ductfilt[n - 1] = ductfilter;
                    if (ductfilter != _unusedindex)
                    {
                        ++nfilter;
                    }
                }

                // The duct section must end with -999 before the counts are accepted.
                if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }

                // Outputs are assigned only after both sections end correctly; on failure the
                // caller's counts keep their initial values.
                np = npath;
                nd = nduct;
                nf = nfilter;
            }
            catch
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Read project file data for flow elements (Air movement & control) read in 2.1 and write it in 2.2
        /// </summary>
        private void afe_data21()
        {
            int n;
            // The count is read as the next word on the current line, so the preceding copy must
            // leave the reader just before it. The rest of the section is copied unchanged.
            n = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine($"{n} ! flow elements:");
            clsProjectUpgrader.same_data(read, write);
        }

        /// <summary>
        /// Read project file data for duct elements (Duct Leakage) read in 2.1 and write it in 2.2
        /// </summary>
        private void dfe_data21()
        {
            int n;
            // Same pattern as afe_data21: the count is re-emitted with a 2.2 label and the
            // remaining section data is copied.
            n = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine($"{n} ! duct elements:");
            clsProjectUpgrader.same_data(read, write);
        }


        /// <summary>
        /// Read project file data for filter elements and write data in 2.2 version
        /// </summary>
        /// <returns>True if the data could not be read</returns>
        private bool filter_data21()
        {
            try
            {
                // number of filters in 2.1 file
                int nfilter = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                // The element count is kept, since each 2.1 filter element becomes exactly one 2.2
                // element.
                write.WriteLine($"{nfilter} ! filter elements:");

                // For each element, the header line becomes a 2.2 element line with a fixed set of
                // fields between the number and the mode label. The original comment line, the
                // data pair count and the pairs follow.
                for (var m = 1; m <= nfilter; m++)
                {
                    // filter element number
                    var n = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);

                    // number of data pairs
                    var ndata = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                    // filter mode label
                    var str22 = read.ReadString(clsBribemexReader.ReadTypes.nextword);

                    // make element include just one filter series and write it to new project file
                    write.WriteLine($"{n} cef 1 0.1 100 0 0 {str22}");

                    // filter element comment
                    str22 = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    // The comment line is copied as read, including any spacing.
                    write.WriteLine($"{str22}");

                    // write out number of data pairs
                    write.WriteLine($"{ndata}");

                    // for each data pair, write out the mass flow-related pressure and the error associated with data mass flow rate.
                    for (var t = ndata; t > 0; t--)
                    {
                        // need strings here to preserve path/duct filter label representations
                        // (hopefully this hasn't changed at all!)
                        var str = read.ReadString(clsBribemexReader.ReadTypes.firstwordnextline);
                        // The second value of each pair is parsed and reformatted with
                        // ToIG6String, while the first word is passed through as text.
                        var single = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        write.WriteLine($" {str} {single.ToIG6String()}");
                    }
                }

                // Only after the -999 terminator is confirmed is the 2.2 terminator written.
                if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }

                write.WriteLine("-999");
            }
            catch
            {
                // On an exception part of the section may already be written; returning true stops
                // the conversion before the temporary file is copied.
                return true;
            }

            return false;
        }


        /// <summary>
        /// Read project file data for duct elements (Duct Leakage) and write data in 2.2 version
        /// </summary>
        /// <returns>True if the data could not be read</returns>
        private bool duct_data21(
            ref int nduct
    ) {
            short _indexFilter;
            float Ain;
            float Aout;
            float csll;

            try
            {
                // The count is written unchanged and returned through nduct for the caller's
                // comparison with the first pass.
                nduct = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                write.WriteLine($"{nduct} ! duct segments:");
                // The column label line is written only when there are segments.
                if (nduct > 0)
                {
                    write.WriteLine(
                        $"! D#  f  n#  m#  e#  f#  s#  c# dir len Ain Aout sllc u..");
                }

                for (int n = 1; n <= nduct; n++)
                {
                    // All fields are read in file order and written back in the same order; only
                    // the filter value changes.
                    int ductIndex = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                    int ductFlags = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    int nodeN = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                    int nodeM = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    int element = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    // Read only to advance the reader; it is replaced below.
                    _indexFilter = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                    int schedule = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    int control = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    int direction = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                    float Len = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);

                    Ain = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    Aout = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    csll = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);

                    int units1 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                    int units2 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                    // Uses the number assigned in convert_data21, or zero for a segment without a
                    // filter. If this pass finds more segments than the first, the index throws
                    // and the catch returns true.
                    _indexFilter = (short)_ductfilt[n - 1];

                    write.WriteLine(
                        $"{ductIndex} {ductFlags} {nodeN} {nodeM}" +
                        $" {element} {_indexFilter} {schedule} {control}" +
                        $" {direction} {Len.ToIG6String()} {Ain.ToIG6String()} {Aout.ToIG6String()}" +
                        $" {csll.ToIG6String()} {units1} {units2}");
                }

                // The 2.1 duct section must end with -999 before the 2.2 terminator is written.
                if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }

                write.WriteLine("-999");
            }
            catch
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Read project file data for path elements (Air movement & control) and write it in 2.2 version
        /// </summary>
        /// <returns>True if the data could not be read</returns>
        private bool path_data21(
            ref int npath
    ) {
            int pathIndex;
            int nodeN;
            int nodeM;
            int element;
            int _indexFilter;
            int wind;
            int ahs;
            int schedule;
            int control;
            int level;
            int units;
            float x;
            float y;
            float relHt;
            float mult;
            float wPset;
            float wPmod;
            float wazm;
            float fahs;
            float xmax;
            float sftime;
            short mfx;
            short redopath;
            short lk;
            short relHtFlag;
            short updateflag;
            try
            {
                // The count is written unchanged and returned through npath for comparison with
                // the first-pass count.
                npath = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                write.WriteLine($"{npath} ! flow paths:");
                if (npath > 0)
                {
                    write.WriteLine(
                        $"! P#  f  n#  m#  e#  f#  w#  a#  s#  c#  l#    X       Y      relHt  mult wPset wPmod wazm Fahs Xmax Xmin icn dir u..");
                }

                // Each path line holds 27 values: 11 integers, 10 floats and 6 integers. They are
                // written in the same order, with the floats reformatted by ToIG6String.
                for (int n = 1; n <= npath; n++)
                {
                    pathIndex = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                    short typePath = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    nodeN = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    nodeM = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    element = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    // Read only to keep the reader aligned; it is replaced below.
                    _indexFilter = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    wind = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    ahs = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    schedule = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    control = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    level = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    x = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    y = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    relHt = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    mult = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    wPset = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    wPmod = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    wazm = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    fahs = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    xmax = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    sftime = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    mfx = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    redopath = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    lk = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    relHtFlag = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    updateflag = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    units = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                    // Substitutes the 2.2 filter number assigned in convert_data21, or zero for a
                    // path without a filter.
                    _indexFilter = _pathfilt[n - 1];

                    // Write followed by WriteLine keeps all 27 values on a single output line.
                    write.Write(
                        $"{pathIndex} {typePath} {nodeN} {nodeM} {element} {_indexFilter} {wind} {ahs} {schedule} {control} {level} ");
                    write.WriteLine(
                        $"{x.ToIG6String()} {y.ToIG6String()} {relHt.ToIG6String()} {mult.ToIG6String()} {wPset.ToIG6String()} {wPmod.ToIG6String()} {wazm.ToIG6String()} {fahs.ToIG6String()} {xmax.ToIG6String()} {sftime.ToIG6String()} {mfx} {redopath} {lk} {relHtFlag} {updateflag} {units}");
                }

                // The path section must end with -999 before the 2.2 terminator is written.
                if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }

                write.WriteLine("-999");
            }
            catch
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Read CONTAM project file for data associated with simulation run and write it out in the 2.2. version
        /// </summary>
        /// <returns>True if the data could not be read</returns>
        private bool run_data21()
        {
            // This reader has no catch, so unlike the others a read exception propagates out
            // through convert_data21 and C21toC22.
            string str;
            // Holds the 32 integers that follow the list flag near the end of the section.
            int[] aint = new int[32];
            // The 2.1 version line is read and discarded, and a fixed 2.2 version line is written
            // in its place. The title line after it is copied unchanged.
            int u;

            // skip the version line of the old file
            str = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);

            // write version in first line
            write.WriteLine($"ContamW 2.2 0");

            // write title
            string title = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
            write.WriteLine(title);

            // Numeric lines are parsed and reformatted rather than copied, each preceded by a line
            // of column labels.
            int rows = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
            int cols = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            int ud = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            int uf = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            float scaleT = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            int unitsT = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            float scaleN = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float scaleWH = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            int unitsWH = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            float scaleAo = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float scaleA = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine("! rows cols ud uf    T   uT     N     wH  u  Ao    a");
            write.WriteLine($"{rows} {cols} {ud} {uf} {scaleT.ToIG6String()} {unitsT} {scaleN.ToIG6String()} {scaleWH.ToIG6String()} {unitsWH} {scaleAo.ToIG6String()} {scaleA.ToIG6String()}");

            // The steady simulation weather line; the line after it has the same layout and is
            // labelled as the wind pressure test.
            float ta = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline);
            float pb = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float ws = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float wd = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float rh = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            int day = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            int unitsTa = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            int unitsPb = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            int unitsWs = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            int unitsWd = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine("! Ta       Pb      Ws    Wd    rh  day u..");
            write.WriteLine($"{ta.ToIG6String()} {pb.ToIG6String()} {ws.ToIG6String()} {wd.ToIG6String()} {rh.ToIG6String()} " +
                            $"{day} {unitsTa} {unitsPb} {unitsWs} {unitsWd} ! steady simulation");
            ta = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline);
            pb = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            ws = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            wd = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            rh = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            day = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            unitsTa = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            unitsPb = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            unitsWs = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            unitsWd = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine($"{ta.ToIG6String()} {pb.ToIG6String()} {ws.ToIG6String()} {wd.ToIG6String()} {rh.ToIG6String()} " +
                            $"{day} {unitsTa} {unitsPb} {unitsWs} {unitsWd} ! wind pressure test");


            // Seven following lines are copied verbatim without parsing.
            str = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
            write.WriteLine(str);
            str = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
            write.WriteLine(str);
            str = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
            write.WriteLine(str);
            str = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
            write.WriteLine(str);
            str = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
            write.WriteLine(str);
            str = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
            write.WriteLine(str);
            str = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
            write.WriteLine(str);

            // read wind data
            float xref = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline);
            // Reference point values share one input line; epsP starts the next line.
            float yref = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float zref = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float angle = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            int unitsRef = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            float epsP = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline);
            float epsS = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            // Time and date fields are kept as strings so their text form passes through
            // unchanged.
            string tShift = read.ReadString(clsBribemexReader.ReadTypes.nextword);
            string dStart = read.ReadString(clsBribemexReader.ReadTypes.nextword);
            string dEnd = read.ReadString(clsBribemexReader.ReadTypes.nextword);
            int wp = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            int mf = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine("!  Xref    Yref    Zref   angle u");
            write.WriteLine($" {xref.ToIG6String()} {yref.ToIG6String()} {zref.ToIG6String()} {angle.ToIG6String()} {unitsRef}");
            write.WriteLine("! epsP epsS  tShift  dStart dEnd wp mf");
            write.WriteLine($"  {epsP.ToIG6String()} {epsS.ToIG6String()} {tShift} {dStart} {dEnd} {wp} {mf}");

            // read site data
            float latd = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline);
            // Site values are re-emitted on one line in the same order.
            float longtd = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float tznr = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float altd = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float tgrnd = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            int unitsSite1 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            int unitsSite2 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine("! latd  longtd   tznr  altd  Tgrnd u..");
            write.WriteLine($"{latd.ToIG6String()} {longtd.ToIG6String()} {tznr.ToIG6String()} {altd.ToIG6String()} {tgrnd.ToIG6String()} {unitsSite1} {unitsSite2}");

            // read simulation control parameters
            int simAf = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
            int afcalc = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            int afmaxi = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            float afrcnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float afacnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float afrelax = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            int uac = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            // slae starts the second control line of the 2.1 file.
            int slae = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
            int aflmaxi = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            float aflcnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            // rs is read once here and written again in the non-trace, trace and sim_sts lines
            // below.
            int rs = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            int aflinit = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            int tadj = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

            write.WriteLine("!sim_af afcalc afmaxi afrcnvg afacnvg afrelax uac");
            write.WriteLine($"{simAf} {afcalc} {afmaxi} {afrcnvg.ToIG6String()} {afacnvg.ToIG6String()} {afrelax.ToIG6String()} {uac}");
            write.WriteLine("!   slae rs aflmaxi aflcnvg aflinit Tadj");
            write.WriteLine($"{slae} {rs} {aflmaxi} {aflcnvg.ToIG6String()} {aflinit} {tadj}");


            // read contaminant simulation control parameters
            int simMf = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
            int cyclicMaxi = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            float cyclicRcnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float cyclicAcnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float cyclicRelax = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            int cyclicUcc = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            int nonTraceSlae = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
            int nonTraceMaxi = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            float nonTraceRcnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float nonTraceAcnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float nonTraceRelax = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float nonTraceGamma = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            int nonTraceUcc = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            int traceSlae = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
            int traceMaxi = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            float traceRcnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float traceAcnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float traceRelax = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            float traceGamma = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            int traceUcc = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

            write.WriteLine("!sim_mf slae rs maxi   relcnvg   abscnvg relax gamma ucc");
            // The cyclic line carries no slae or rs values; blank spacing stands in those columns.
            write.WriteLine($"{simMf}         {cyclicMaxi} {cyclicRcnvg.ToIG6String()} {cyclicAcnvg.ToIG6String()} {cyclicRelax.ToIG6String()}       {cyclicUcc} ! (cyclic)");
            write.WriteLine($"      {nonTraceSlae} {rs} {nonTraceMaxi} {nonTraceRcnvg.ToIG6String()} {nonTraceAcnvg.ToIG6String()} {nonTraceRelax.ToIG6String()} {nonTraceGamma.ToIG6String()} {nonTraceUcc} ! (non-trace)");
            write.WriteLine($"      {traceSlae} {rs} {traceMaxi} {traceRcnvg.ToIG6String()} {traceAcnvg.ToIG6String()} {traceRelax.ToIG6String()} {traceGamma.ToIG6String()} {traceUcc} ! (trace)");

            // simSts starts a line whose remaining values, tsdens, tsrelax and tsmaxi, are read
            // after the sim_sts line is written.
            short simSts = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);

            write.WriteLine("!sim_sts rs sim_lag celldx sim_vjt udx");
            // Apart from simSts and rs, the four remaining columns get fixed values 0, 0.1, 0 and
            // 0.
            write.WriteLine($"{simSts} {rs} {0} {0.1.ToIG6String()} {0} {0}");

            short tsdens = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            float tsrelax = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            int tsmaxi = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine("!tsdens relax tsmaxi");
            write.WriteLine($"{tsdens} {tsrelax.ToIG6String()} {tsmaxi}");

            // The schedule and step values are read as strings so their time and date text is not
            // reformatted.
            string dateSt = read.ReadString(clsBribemexReader.ReadTypes.firstwordnextline);
            string timeSt = read.ReadString(clsBribemexReader.ReadTypes.nextword);
            string date0 = read.ReadString(clsBribemexReader.ReadTypes.nextword);
            string time0 = read.ReadString(clsBribemexReader.ReadTypes.nextword);
            string date1 = read.ReadString(clsBribemexReader.ReadTypes.nextword);
            string time1 = read.ReadString(clsBribemexReader.ReadTypes.nextword);
            string tStep = read.ReadString(clsBribemexReader.ReadTypes.nextword);
            string tList = read.ReadString(clsBribemexReader.ReadTypes.nextword);
            string tScrn = read.ReadString(clsBribemexReader.ReadTypes.nextword);

            // The restart line follows on its own input line.
            short restart = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
            string restartDate = read.ReadString(clsBribemexReader.ReadTypes.nextword);
            string restartTime = read.ReadString(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine("!date_st time_st  date_0 time_0   date_1 time_1    t_step   t_list   t_scrn");
            write.Write($"{dateSt} {timeSt}");
            write.Write($" {date0} {time0}");
            write.Write($" {date1} {time1}");
            write.Write($"  {tStep}");
            write.Write($" {tList}");
            write.WriteLine($" {tScrn}");
            write.WriteLine("!restart  date  time");
            write.WriteLine($"{restart}  {restartDate} {restartTime}");

            // The list flag is followed by 32 integers on the same input line.
            int list = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
            for (u = 0; u != 32; ++u)
                aint[u] = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

            write.WriteLine("!list doDlg pfsave zfsave zcsave");
            // The last integer, aint[31], goes in the doDlg column, and aint[0] to aint[2] fill
            // the next three columns.
            write.WriteLine($"{list} {aint[31]} {aint[0]} {aint[1]} {aint[2]}");
            write.WriteLine("!vol ach -bw cbw exp -bw age -bw");
            // Writes aint[3] to aint[10], eight values, on one line.
            for (u = 3; u < 11; ++u)
                write.Write($"{aint[u]} ");
            write.WriteLine();
            // Zeroed after being moved to the doDlg column, so the last of the 21 values written
            // below is 0. For example, a 2.1 list ending in 1 gives doDlg 1 and a trailing 0.
            aint[31] = 0;
            write.WriteLine("!...");
            // Writes aint[11] to aint[31], 21 values, each preceded by a space.
            for (u = 11; u < 32; ++u)
                write.Write($" {aint[u]}");
            write.WriteLine();

            // The run data section must end with -999 before the 2.2 terminator is written.
            if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != -999)
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                return true;
            }

            write.WriteLine("-999");
            return false;
        }


        /// <summary>
        /// Read CONTAM project file for contaminant/filter system data and write it out in 2.2
        /// </summary>
        /// <returns>True if the data could not be read</returns>
        private bool spcs_data21()
        {
            try
            {
                // The contaminant count and the species numbers sit on the same input line.
                int ncont = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                write.WriteLine($"{ncont} ! contaminants:");
                if (ncont > 0)
                {
                    // Writes a line of two spaces, then the ncont numbers on the next line, each
                    // preceded by a space.
                    write.WriteLine("  ");
                    for (int n = 0; n < ncont; n++)
                    {
                        write.Write($" {read.ReadShort(clsBribemexReader.ReadTypes.nextword)}");
                    }

                    write.WriteLine();
                }


                int nspec = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                write.WriteLine($"{nspec} ! species:");

                if (nspec > 0)
                {
                    write.WriteLine(
                        $"! # s t   molwt    mdiam       edens       decay       Dm          CCdef        Cp    u...  name");
                }

                // One species per line, followed by its description line.
                for (int n = 1; n <= nspec; n++)
                {
                    short number = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                    short sflag = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    short tflag = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    float molwt = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    float mdiam = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    float edens = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    float decay = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    float ccdef = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    float cp = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    short relDensFlag = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    short imageflag = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    short sinkparticleflag = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    // The name is the last word on the line; the description is the whole next
                    // line.
                    string name = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    string description = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    // Fixed value written after decay, in the column the label line calls Dm; the
                    // 2.1 line has no such field.
                    double Vrefused = 0.00002;

                    // The two zeros before the name fill fields that the 2.1 species line does not
                    // have.
                    write.WriteLine(
                        $"{number} {sflag} {tflag} {molwt.ToIG6String()} {mdiam.ToIG6String()} {edens.ToIG6String()} {decay.ToIG6String()} {Vrefused.ToIG6String()} {ccdef.ToIG6String()} {cp.ToIG6String()} {relDensFlag} {imageflag} {sinkparticleflag} 0 0 {name}");
                    write.WriteLine(description);
                }

                // The species section must end with -999 before the 2.2 terminator is written.
                if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                    return true;
                }

                write.WriteLine("-999");
            }
            catch
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Convert .lib (component library) file from CONTAM 2.1 to CONTAM 2.2
        /// </summary>
        private bool L21toL22(
                string FileToRead,
                string TempFile,
                string FileToCreate,
                int filetype
    ) {
            // Set when a section reader fails, which prevents the temporary file from being
            // copied.
            bool flag = false;
            using (write = FileIO.GetOutputStream(TempFile, false))
            {
                using (StreamReader sr = FileIO.GetInputStream(FileToRead))
                {
                    read = new clsBribemexReader(sr, true);
                    // The new first line is the library type name from clsProjectUpgrader.LibTypes
                    // at filetype, followed by the 2.2 version. The old first line is read and
                    // dropped next.
                    write.WriteLine($"{clsProjectUpgrader.LibTypes[filetype]} ContamW 2.2");
                    read.ReadString(clsBribemexReader.ReadTypes.allofnextline);

                    // The second line is copied unchanged.
                    string line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    write.WriteLine($"{line}");

                    // filetype 0 handles species, a copied section, filter elements and two more
                    // copied sections; filetypes 1 to 4 have a single section, which is copied
                    // unchanged.
                    switch (filetype)
                    {
                        case 0: // species
                            // spcs_data21 expects the reader at the line whose first word is the
                            // contaminant count.
                            if (spcs_data21())
                            {
                                flag = true;
                                break;
                            }

                            // pasdata21
                            clsProjectUpgrader.same_data(read, write);

                            // filter_data21 reads the element count as the next word after the
                            // copied section, as in the project conversion.
                            if (filter_data21())
                            {
                                flag = true;
                                break;
                            }

                            // pbsdata21
                            clsProjectUpgrader.same_data(read, write);

                            // pcsdata21
                            clsProjectUpgrader.same_data(read, write);

                            break;

                        case 1: // .sch
                        case 2: // .con
                        case 3: // .cxl
                        case 4: // .wpc
                            // Schedule, control, library and wind pressure libraries need no field
                            // changes.
                            clsProjectUpgrader.same_data(read, write);
                            break;

                        default:
                            clsProject.MessagePasser.RaiseAndLogError(3, "Invalid filetype: " + filetype);
                            break;
                    }
                }
                // The end marker is written even when a reader failed; the copy below is skipped
                // in that case.
                write.WriteLine($"end project file."); // file is not valid without this.
            }

            if (flag)
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "Could not read library file");
                return true;
            }

            // The target library file is created only from the finished temporary file.
            FileIO.FileCopy(TempFile, FileToCreate);
            return false;
        }
    }
}
