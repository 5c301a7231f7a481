/*
 * Rewrites a text project file, or a library file, from the layout read here into a layout headed
 * "ContamW 2.1", streaming through a clsWaltonReader over the input and a StreamWriter to a
 * temporary file. C20toC21 drives the conversion. It calls the section converters run_data20,
 * spcs_data20, path_data20 and jct_data20 at fixed points and hands the sections between them to
 * clsProjectUpgrader.same_data, so the order of calls must follow the order of sections in the
 * input. The section converters share the read and write fields. They read each value in turn and
 * write it back, adding header lines, zero-valued fields or default lines. Each converter returns
 * true when an exception stops it; the driver then skips the remaining sections and does not copy
 * the temporary file to the target.
 */
#region

using System;
using ContamBase.nsExtensionMethods;

#endregion

namespace ContamBase.nsProjectUpgrade
{
    /// <summary>
    /// Holds the reader and writer for one conversion at a time. Both fields are overwritten by
    /// each call to C20toC21 or L20toL21, so one instance cannot run two conversions at once.
    /// </summary>
    internal class C20to21
    {
        /// <summary>
        /// Tokenising reader over the input. It is set by the entry methods before any section
        /// converter runs, and every converter reads through this field.
        /// </summary>
        private clsWaltonReader read;
        /// <summary>
        /// Output to the temporary file. The section converters write to it, and the entry methods
        /// dispose it through their using blocks before copying.
        /// </summary>
        private System.IO.StreamWriter write;

        /// <summary>
        /// Returns true on failure and false on success, the opposite of the usual convention.
        /// Output goes to TempFile first and is copied to FileToCreate only after the writer has
        /// been disposed; a failed run never reaches the copy.
        /// </summary>
        public bool C20toC21(string FileToRead, string TempFile, string FileToCreate)
        {
            bool return_error = false;
            write = FileIO.GetOutputStream(TempFile, false);

            // Disposing the writer at the end of this block flushes the temporary file before
            // FileCopy below reads it.
            using (write)
            {
                // This local shadows the read field; the field is then given a clsWaltonReader
                // that wraps this stream.
                System.IO.StreamReader read = FileIO.GetInputStream(FileToRead);
                using (read)
                {
                    this.read = new clsWaltonReader(read, true);
                    // The reader only moves forward, so sections must be converted in input order:
                    // run data first, then species.
                    if (run_data20())
                    {
                        // On failure the goto leaves the inner using, which disposes the input
                        // stream, and jumps to the end-marker write; every later section is
                        // skipped.
                        return_error = true;
                        goto return_data;
                    }
                    if (spcs_data20())
                    {
                        return_error = true;
                        goto return_data;
                    }
                    // Thirteen sections between species and flow paths pass through
                    // clsProjectUpgrader.same_data. Adding or removing one of these calls puts
                    // every later converter onto the wrong section.
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    // Flow paths and then junctions: the two sections whose rows gain new fields.
                    if (path_data20())
                    {
                        return_error = true;
                        goto return_data;
                    }
                    if (jct_data20())
                    {
                        return_error = true;
                        goto return_data;
                    }
                    // Six more sections pass through unchanged after the junctions.
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    clsProjectUpgrader.same_data(this.read, write);
                    // Consumes the rest of the current input line and discards it; the output end
                    // marker is written fresh below.
                    this.read.ReadString(clsWaltonReader.ReadTypes.restofthisline);
                }
                // Reached both after all sections convert and after a goto on failure, so even an
                // abandoned temporary file ends with this marker.
                return_data:
                write.WriteLine("* end project file.");
            }
            // return_error is set only on the goto paths. An exception from same_data is not
            // caught in this method, so it propagates out and the copy is not made.
            if (return_error)
            {
                clsProject.MessagePasser.RaiseError(2, "Could not read project file");
                return true;
            }
            // Runs after both using blocks have closed the streams, so the copied file is
            // complete.
            FileIO.FileCopy(TempFile, FileToCreate);
            return false;
        } //C20toC21

        /// <summary>
        /// Converts the junction section. It reads a count, then one line per junction: ten shorts,
        /// six singles and six shorts. Each line is written back with three extra zero fields. For
        /// trailing integers 1 2 3 4 5 6, the row ends with the six reals followed by 1 0 2 3 4 5
        /// 6. Returns true if any exception is thrown, otherwise false.
        /// </summary>
        private bool jct_data20()
        {
            try
            {
                // The count is the first word of a new line. A count of zero or less writes the
                // count line, but no column header and no rows.
                var one = read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                write.WriteLine("{0} ! duct junctions:", one);
                if (one > 0)
                {
                    write.WriteLine(
                        "! J#  f t  z#  w# dct  k#  s#  c#  l#    X       Y      relHt  T0 P0 wPset wPmod wazm u..");
                }
                // The loop is 1-based and runs once per junction. Each junction must begin a new
                // input line, because two is read with firstwordnextline.
                for (var ii = 1; ii <= one; ii++)
                {
                    var two = read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                    var three = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var four = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var five = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var six = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var seven = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var eight = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var nine = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var ten = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var eleven = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var twelve = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var thirteen = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var fourteen = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var fifteen = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var sixteen = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var seventeen = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var eighteen = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var nineteen = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var twenty = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var twentyone = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var twentytwo = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var twentythree = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    // The ten integer fields are written unchanged as the first part of the output
                    // row.
                    write.Write("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} ", two, three, four, five, six, seven, eight,
                                nine, ten, eleven);
                    // Two zeros, formatted like the reals, go before the six reals, under the
                    // columns the header names X and Y. A literal 0 goes between eighteen and
                    // nineteen, which shifts the last five integers one column right.
                    write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14}",
                                    Convert.ToDouble(0).ToIG6String(),
                                    Convert.ToDouble(0).ToIG6String(), twelve.ToIG6String(),
                                    thirteen.ToIG6String(), fourteen.ToIG6String(),
                                    fifteen.ToIG6String(),
                                    sixteen.ToIG6String(), seventeen.ToIG6String(), eighteen, 0, nineteen, twenty,
                                    twentyone, twentytwo, twentythree);
                }
                // The section must end with -999. A different value is reported with error code 2,
                // but the method still writes -999 and returns false, so the driver carries on.
                if (read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "") != -999)
                {
                    clsProject.MessagePasser.RaiseError(2, "PRJ read error");
                }
                write.WriteLine(-999);
            }
            catch
            {
                // Any exception while reading or writing ends the section and is reported to the
                // caller as true. Whatever has already been written stays in the temporary file.
                return true;
            }
            return false;
        } //jct_data20

        /// <summary>
        /// Converts the flow-path section. For each path it reads eleven shorts, eight singles and
        /// five shorts, re-encodes the second field's bits, and writes the row back with three
        /// extra zero fields. Returns true if any exception is thrown.
        /// </summary>
        private bool path_data20()
        {
            try
            {
                // Unlike the other section counts, this one is read with nextword, so it comes
                // from the reader's current position rather than the start of a new line.
                var one = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                write.WriteLine("{0} ! flow paths:", one);
                if (one > 0)
                {
                    write.WriteLine(
                        "! P#  f  n#  m#  e#  f#  w#  a#  s#  c#  l#    X       Y      relHt  mult wPset wPmod wazm Fahs Xmax Xmin icn dir u..");
                }
                for (var ii = 1; ii <= one; ii++)
                {
                    var two = read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                    // three is widened to int so that the bit rearrangement below can produce
                    // values outside the short range.
                    int three = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var four = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var five = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var six = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var seven = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var eight = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var nine = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var ten = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var eleven = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var twelve = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var thirteen = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var fourteen = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var fifteen = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var sixteen = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var seventeen = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var eighteen = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var nineteen = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var twenty = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var twentyone = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var twentytwo = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var twentythree = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var twentyfour = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var twentyfive = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    // Keeps bit 0 of three, then clears bit 0 with the 65534 mask, which also
                    // drops every bit above 15, including sign extension. The rest is shifted two
                    // places left and bit 0 is put back, so output bits 1 and 2 are zero. Example:
                    // 7 (binary 111) gives 1 for bit 0, 6 after masking, 24 after shifting and 25
                    // after the OR. -1 gives 65534, then 262136, then 262137.
                    int and_test3 = 1;
                    int and_test4 = 65534;
                    int cvt_temp8;
                    cvt_temp8 = three & and_test3;
                    three &= and_test4;
                    three <<= 2;
                    three |= cvt_temp8;
                    // The eleven integer fields, with three rewritten, form the first part of the
                    // output row.
                    write.Write("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} ", two, three, four, five, six, seven,
                                eight, nine, ten, eleven, twelve);
                    // Two zeros go before the eight reals, under the columns the header names X
                    // and Y. A literal 0 is inserted after twentythree, so twentyfour and
                    // twentyfive each move one column right.
                    write.WriteLine(
                        "{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14} {15}",
                        Convert.ToDouble(0).ToIG6String(),
                        Convert.ToDouble(0).ToIG6String(),
                        thirteen.ToIG6String(),
                        fourteen.ToIG6String(),
                        fifteen.ToIG6String(),
                        sixteen.ToIG6String(),
                        seventeen.ToIG6String(),
                        eighteen.ToIG6String(),
                        nineteen.ToIG6String(),
                        twenty.ToIG6String(),
                        twentyone,
                        twentytwo,
                        twentythree,
                        0,
                        twentyfour,
                        twentyfive);
                }
                // Same terminator check as the junction section: a mismatch is reported with code
                // 2, -999 is written, and the method does not fail.
                if (read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "") != -999)
                {
                    clsProject.MessagePasser.RaiseError(2, "PRJ read error");
                }
                write.WriteLine(-999);
            }
            catch
            {
                // Any exception is reported as true; rows already written remain in the temporary
                // file.
                return true;
            }
            return false;
        } //path_data20

        /// <summary>
        /// Converts the run-control section at the start of the file. It replaces the first line
        /// with a new header line and copies the second line. It then reads each fixed line of
        /// values and writes it back, mostly behind a comment header, adding default lines for
        /// settings the input does not hold. Returns true if any exception is thrown, otherwise
        /// false.
        /// </summary>
        private bool run_data20()
        {
            string should_be_good;
            int i;
            string dText;
            int iRow,
                iCol,
                ud,
                uf;
            float T;
            int uT;
            float N,
                wH,
                Ao,
                a;
            int u;
            float Ta,
                Pb,
                Ws,
                Wd,
                rh;
            int day,
                Ts,
                Ps,
                Ws1,
                Wd1;
            float wx,
                Wy;
            int I_day,
                I_hh,
                I_mm;
            int d2;
            float dlat,
                dlong,
                tZone,
                alt,
                Tg;
            int u3,
                u4;
            int ucc;
            int sim_af,
                afcalc,
                afmaxi;
            float afrcnvg,
                afacnvg,
                afrelax;
            int d3,
                afslae,
                aflmaxi,
                aflinit;
            float aflcnvg;
            int afrseq;
            int sim_mf,
                medbmaxi;
            float medbrcnvg,
                medbacnvg,
                medbrelax;
            int u5,
                d4,
                nmedbmaxi;
            float nmedbrcnvg,
                nmedbacnvg,
                nmedbrelax,
                nmedbggamma;
            int u6,
                m4,
                medbmaxi2;
            float medbrcnvg2,
                medbacnvg2,
                medbrelax2,
                medbggamma2;
            int sim_vt,
                tsdens;
            float tsrelax;
            int tsmaxi;
            // date holds the nine words of the simulation time line; rwflags holds the 32 flags
            // read after rwdlg.
            string[] date = new string[10];
            int[] rwflags = new int[32];
            int restart,
                rwdlg;
            string restdate,
                resttime;
            bool run_data20Err;
            try
            {
                // The input's first line is read only to move past it; the output gets a fixed
                // replacement line in its place.
                should_be_good = read.ReadString(clsWaltonReader.ReadTypes.allofnextline);
                write.WriteLine("ContamW 2.1 0");
                should_be_good = read.ReadString(clsWaltonReader.ReadTypes.allofnextline);
                write.WriteLine(should_be_good);
                // Eleven values come from one line. Each nextword call consumes one word, so the
                // reads must follow the input's field order exactly.
                iRow = read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                iCol = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                ud = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                uf = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                T = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                uT = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                N = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                wH = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                u = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                Ao = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                a = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                write.WriteLine("! rows cols ud uf    T   uT     N     wH  u  Ao    a");
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10}", iRow, iCol, ud, uf,
                                T.ToIG6String(), uT, N.ToIG6String(), wH.ToIG6String(), u, Ao.ToIG6String(), a.ToIG6String());
                // Five reals and five integers, written back on one line with a trailing comment.
                Ta = read.ReadSingle(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                Pb = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                Ws = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                Wd = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                rh = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                day = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                Ts = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                Ps = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                Ws1 = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                Wd1 = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                write.WriteLine("! Ta       Pb      Ws    Wd    rh  day u..");
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} ! steady simulation", Ta.ToIG6String(),
                                Pb.ToIG6String(), Ws.ToIG6String(), Wd.ToIG6String(), rh.ToIG6String(), day, Ts, Ps, Ws1, Wd1);
                // wH, Ao, a and u are reused here. Their values from the rows/cols line were
                // already written above, so overwriting them leaves that earlier output line
                // unchanged.
                wx = read.ReadSingle(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                Wy = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                wH = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                Ao = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                a = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                I_day = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                I_hh = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                I_mm = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                u = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                d2 = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                // This line gets a trailing comment but no column header line.
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} ! wind pressure test", wx.ToIG6String(),
                                Wy.ToIG6String(), wH.ToIG6String(), Ao.ToIG6String(), a.ToIG6String(), I_day, I_hh,
                                I_mm, u, d2);
                // The next two input lines are copied verbatim.
                dText = read.ReadString(clsWaltonReader.ReadTypes.allofnextline);
                write.WriteLine(dText);
                dText = read.ReadString(clsWaltonReader.ReadTypes.allofnextline);
                write.WriteLine(dText);
                // These lines have no counterpart in the input and are filled with fixed values:
                // four null file names, a description line, and two commented lines of default
                // numbers.
                write.WriteLine("null ! no continuous values file");
                write.WriteLine("null ! no discrete values file");
                write.WriteLine("null ! no WPC file");
                write.WriteLine("null ! no EWC file");
                write.WriteLine("WPC description");
                write.WriteLine("!  Xref    Yref    Zref   angle u");
                write.WriteLine("   0.000   0.000   0.000   0.00 0");
                write.WriteLine("! epsP epsS  tShift  dStart  dEnd wp mf");
                write.WriteLine("  0.01 0.01 00:00:00    1/1   1/1  0  0");
                // Seven location values from one line: five reals, then two shorts.
                dlat = read.ReadSingle(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                dlong = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                tZone = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                alt = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                Tg = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                u3 = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                u4 = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                write.WriteLine("! latd  longtd   tznr  altd  Tgrnd u..");
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6}", dlat.ToIG6String(), dlong.ToIG6String(),
                                tZone.ToIG6String(), alt.ToIG6String(), Tg.ToIG6String(), u3, u4);
                // The air-flow settings span two input lines, seven fields and then six. Each is
                // written back as its own line under its own header.
                sim_af = read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                afcalc = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                afmaxi = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                afrcnvg = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                afacnvg = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                afrelax = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                ucc = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                afslae = read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                aflmaxi = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                aflcnvg = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                afrseq = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                aflinit = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                d3 = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                write.WriteLine("!sim_af afcalc afmaxi afrcnvg afacnvg afrelax uac");
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6}", sim_af, afcalc, afmaxi, afrcnvg.ToIG6String(),
                                afacnvg.ToIG6String(), afrelax.ToIG6String(), ucc);
                write.WriteLine("!   afslae aflmaxi aflcnvg afrseq aflinit Tadj");
                write.WriteLine("{0} {1} {2} {3} {4} {5}", afslae, aflmaxi, aflcnvg.ToIG6String(), afrseq, aflinit, d3);
                // Three input lines of solver settings, each starting with firstwordnextline: six
                // fields, then seven, then seven.
                sim_mf = read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                medbmaxi = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                medbrcnvg = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                medbacnvg = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                medbrelax = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                u5 = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                d4 = read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                nmedbmaxi = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                nmedbrcnvg = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                nmedbacnvg = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                nmedbrelax = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                nmedbggamma = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                u6 = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                m4 = read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                medbmaxi2 = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                medbrcnvg2 = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                medbacnvg2 = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                medbrelax2 = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                medbggamma2 = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                // The last word of the third line is read only to move past it; its value is not
                // kept.
                read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                write.WriteLine("!sim_mf method maxi   relcnvg   abscnvg relax gamma ucc");
                // The three lines are written as cyclic, non-trace and trace rows under one shared
                // header. The cyclic row has one value fewer and is padded with spaces to line up
                // with the other two.
                write.WriteLine("{0}       {1} {2} {3} {4}       {5} ! (cyclic)", sim_mf, medbmaxi,
                                medbrcnvg.ToIG6String(), medbacnvg.ToIG6String(), medbrelax.ToIG6String(), u5);
                write.WriteLine("       {0}  {1} {2} {3} {4} {5} {6} ! (non-trace)", d4, nmedbmaxi,
                                nmedbrcnvg.ToIG6String(), nmedbacnvg.ToIG6String(), nmedbrelax.ToIG6String(),
                                nmedbggamma.ToIG6String(), u6);
                write.WriteLine("       {0}  {1} {2} {3} {4} {5} {6} ! (trace)", m4, medbmaxi2,
                                medbrcnvg2.ToIG6String(), medbacnvg2.ToIG6String(), medbrelax2.ToIG6String(),
                                medbggamma2.ToIG6String(), u6);
                // Four time-step values from one line, written back under their own header.
                sim_vt = read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                tsdens = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                tsrelax = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                tsmaxi = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                write.WriteLine("!sim_vt tsdens relax tsmaxi");
                write.WriteLine("{0} {1} {2} {3}", sim_vt, tsdens,
                                tsrelax.ToIG6String(), tsmaxi);
                // The nine words of one line are kept as strings, so their text passes through
                // without any parsing or reformatting.
                date[0] = read.ReadString(clsWaltonReader.ReadTypes.firstwordnextline);
                date[1] = read.ReadString(clsWaltonReader.ReadTypes.nextword);
                date[2] = read.ReadString(clsWaltonReader.ReadTypes.nextword);
                date[3] = read.ReadString(clsWaltonReader.ReadTypes.nextword);
                date[4] = read.ReadString(clsWaltonReader.ReadTypes.nextword);
                date[5] = read.ReadString(clsWaltonReader.ReadTypes.nextword);
                date[6] = read.ReadString(clsWaltonReader.ReadTypes.nextword);
                date[7] = read.ReadString(clsWaltonReader.ReadTypes.nextword);
                date[8] = read.ReadString(clsWaltonReader.ReadTypes.nextword);
                // restart is parsed as a short, while restdate and resttime stay strings.
                restart = read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                restdate = read.ReadString(clsWaltonReader.ReadTypes.nextword);
                resttime = read.ReadString(clsWaltonReader.ReadTypes.nextword);
                write.WriteLine("!date_st time_st  date_0 time_0   date_1 time_1    t_step   t_list   t_scrn");
                // The nine date words are written on one line, with spacing that lines up under
                // the header above.
                write.Write("{0} {1}", date[0], date[1]);
                write.Write(" {0} {1}", date[2], date[3]);
                write.Write(" {0} {1}", date[4], date[5]);
                write.Write("  {0}", date[6]);
                write.Write(" {0}", date[7]);
                write.WriteLine(" {0}", date[8]);
                write.WriteLine("!restart  date  time");
                write.WriteLine("{0}  {1} {2}", restart, restdate, resttime);
                rwflags = new int[32];
                // rwdlg and the 32 flags are all read from one input line.
                rwdlg = read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                for (i = 0; i < 32; i++)
                    rwflags[i] = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                write.WriteLine("!list pfsave zfsave zcsave");
                // The 33 values are split over three output lines: rwdlg with flags 0 to 2, then
                // flags 3 to 10 (eight values), then flags 11 to 31 (twenty-one values).
                write.WriteLine("{0} {1} {2} {3}", rwdlg, rwflags[0], rwflags[1], rwflags[2]);
                write.WriteLine("!abwf abwd abnf cbwf cbwd cbnf xbwf xbwd");
                for (i = 3; i < 11; i++)
                    write.Write("{0} ", rwflags[i]);
                write.WriteLine();
                write.WriteLine("!... _doDlg");
                for (i = 11; i < 32; i++)
                    write.Write(" {0}", rwflags[i]);
                write.WriteLine();
                // Same -999 terminator check as the other sections: a mismatch is reported but
                // does not fail the method.
                if (read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "") != -999)
                {
                    clsProject.MessagePasser.RaiseError(2, "PRJ read error");
                }
                write.WriteLine(-999);
            }
            catch
            {
                // The catch sets the flag and jumps to the label, which returns it. The success
                // path returns false before reaching the label.
                run_data20Err = true;
                goto run_data20;
            }
            return false;
        run_data20:
            return run_data20Err;
        } //run_data20

        /// <summary>
        /// Converts the contaminant and species section, which both the project and library
        /// conversions use. It reads a contaminant count with its list, then a species count and
        /// two input lines per species. Returns true if any exception is thrown.
        /// </summary>
        private bool spcs_data20()
        {
            try
            {
                int lp;
                // The contaminant numbers follow the count on the same input line, read with
                // nextword, but are written on their own indented line.
                var one = read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                write.WriteLine("{0} ! contaminants:", one);
                if (one > 0)
                {
                    write.Write("  ");
                    for (var i = 0; i < one; i++)
                    {
                        write.Write(" {0}", read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: ""));
                    }
                    write.WriteLine();
                }
                // The species count starts a new line. Zero or less writes the count but no header
                // and no rows.
                lp = read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                write.WriteLine("{0} ! species:", lp);
                if (lp > 0)
                {
                    write.WriteLine(
                        "! # s t   molwt    mdiam       edens       decay       CCdef        Cp    u...  name");
                }
                // Each species takes two input lines: numeric fields ending in a name, then a
                // description line.
                for (var i = 1; i <= lp; i++)
                {
                    string name, tDesc;
                    var one2 = read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "");
                    var two = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var three = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var four = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    // five and six are not read from the input; they are written as zero under the
                    // columns the header names mdiam and edens.
                    float five = 0;
                    float six = 0;
                    var seven = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var eight = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var nine = read.ReadSingle(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    var ten = read.ReadShort(clsWaltonReader.ReadTypes.nextword, tempvar1: "");
                    // eleven and twelve are likewise new fields, written as 0 just before the
                    // name.
                    short eleven = 0;
                    short twelve = 0;
                    // The name is the last word of the first line. The whole following line is the
                    // description, copied unchanged.
                    name = read.ReadString(clsWaltonReader.ReadTypes.nextword);
                    tDesc = read.ReadString(clsWaltonReader.ReadTypes.allofnextline);
                    // Thirteen output fields: input fields a b c w x y z k name become a b c w 0 0
                    // x y z k 0 0 name, with the reals formatted through ToIG6String.
                    write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12}",
                                    one2, two, three, four.ToIG6String(), five.ToIG6String(),
                                    six.ToIG6String(), seven.ToIG6String(), eight.ToIG6String(), nine.ToIG6String(), ten,
                                    eleven, twelve, name);
                    write.WriteLine(tDesc);
                }
                // Terminator check as in the other sections; a mismatch raises code 2 but returns
                // false.
                if (read.ReadShort(clsWaltonReader.ReadTypes.firstwordnextline, tempvar1: "") != -999)
                {
                    clsProject.MessagePasser.RaiseError(2, "PRJ read error");
                }
                write.WriteLine(-999);
            }
            catch
            {
                // Any exception is reported as true; the library and project drivers both treat
                // that as failure.
                return true;
            }
            return false;
        } //spcs_data20

        /// <summary>
        /// Converts a library file using the same write-to-temp-then-copy sequence as C20toC21.
        /// filetype selects the header text from clsProjectUpgrader.LibTypes and decides which
        /// sections follow. Returns true only when the species conversion fails.
        /// </summary>
        private bool L20toL21(string FileToRead, string TempFile, string FileToCreate, int filetype)
        {
            string junk;
            bool L20toL21Err = false;
            write = FileIO.GetOutputStream(TempFile, false);
            using (write)
            {
                System.IO.StreamReader read = FileIO.GetInputStream(FileToRead);
                using (read)
                {
                    this.read = new clsWaltonReader(read, true);
                    // filetype indexes LibTypes here, before the switch below checks its value.
                    write.WriteLine("{0} ContamW 2.1", clsProjectUpgrader.LibTypes[filetype]);
                    // The first input line is discarded and the second is copied, which replaces
                    // the header with the line written above.
                    junk = this.read.ReadString(clsWaltonReader.ReadTypes.allofnextline);
                    junk = this.read.ReadString(clsWaltonReader.ReadTypes.allofnextline);

                    write.WriteLine(junk);
                    switch (filetype)
                    {
                        // Type 0 holds a species section followed by four sections passed through
                        // unchanged.
                        case 0:
                            if (spcs_data20())
                            {
                                L20toL21Err = true;
                                goto L20toL21;
                            }
                            clsProjectUpgrader.same_data(this.read, write);
                            clsProjectUpgrader.same_data(this.read, write);
                            clsProjectUpgrader.same_data(this.read, write);
                            clsProjectUpgrader.same_data(this.read, write);
                            break;
                        // Types 1 to 4 pass their single section through unchanged.
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                            clsProjectUpgrader.same_data(this.read, write);
                            break;
                        // An unknown filetype is reported with code 3 but does not set
                        // L20toL21Err. The method therefore still writes the end marker, copies
                        // the temporary file and returns false.
                        default:
                            clsProject.MessagePasser.RaiseError(3, "Invalid filetype: " + filetype);
                            break;
                    }
                }
                // Reached both after the switch and after a failed species conversion, so the
                // temporary file ends with this marker in both cases.
                L20toL21:
                write.WriteLine("* end project file.");
            }
            if (L20toL21Err)
            {
                clsProject.MessagePasser.RaiseError(2, "Could not read library file");
                return true;
            }
            // Runs only when no section failed, and after both streams have been disposed.
            FileIO.FileCopy(TempFile, FileToCreate);
            return false;
        } //L20toL21
    }
}
