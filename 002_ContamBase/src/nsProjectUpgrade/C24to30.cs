/*
 * Converts a project text file into the layout that starts with the fixed "3.0" header line,
 * streaming it section by section from one reader into a temporary file. That file is copied to
 * the target path only when every step succeeds. C24toC30 fixes the order, alternating between
 * methods that parse and rewrite particular sections and clsProjectUpgrader.same_data calls for
 * the sections between them. All of them share the read and write fields, so each must consume
 * exactly its own section, through its -999 end marker, for the next one to start in place.
 * Section methods return true on failure. The header's revision letter, and zone flags gathered by
 * a second read of the file, alter run and control values.
 */
using System;
using System.IO;
using ContamBase.nsElements;
using ContamBase.nsExtensionMethods;
using ContamBase.nsUnits;


namespace ContamBase.nsProjectUpgrade
{
    /// <summary>
    /// All state lives in the fields below. The section methods take no stream parameters, so they
    /// can run only while C24toC30 has both read and write open.
    /// </summary>
    class C24to30
    {
        /// <summary>
        /// Word-by-word reader over the input, created in C24toC30 and advanced by every section
        /// method in turn; wherever one method leaves it is where the next one starts reading.
        /// </summary>
        private clsBribemexReader read;
        /// <summary>
        /// Assigned by the using statement in C24toC30 and disposed when that block ends; every
        /// section method writes the converted text through it.
        /// </summary>
        private StreamWriter write;
        /// <summary>
        /// Fourth character of the header's version word, or a space when that word has three
        /// characters or fewer. Because a space sorts below every letter, the comparison with 'b'
        /// in run_data30 treats a file without a letter like an early revision, while ctrl_data30
        /// tests for the space itself.
        /// </summary>
        private char revision;

        /// <summary>
        /// Axs value of each zone record in file order, so zone number n sits at index n - 1.
        /// Filled by zone_readahead before the control section is rewritten, because the controls
        /// come earlier in the file than the zones they refer to.
        /// </summary>
        private short[] zone1D;
        /// <summary>
        /// Zone count: zone_readahead sets it from its own reader, and zone_data30 later overwrites
        /// it with the count read from the main stream.
        /// </summary>
        private Int32 _nzone;

        /// <summary>
        /// Returns true on failure and false on success. Output goes to TempFile first;
        /// FileToCreate is touched only by the final copy, which runs only when no section failed.
        /// </summary>
        public bool C24toC30(string FileToRead, string TempFile, string FileToCreate) 
        {
            string data;
            bool bad = false;


            // The writer opens TempFile before the input is checked, so TempFile is created or
            // overwritten even when the input turns out to be the wrong kind of file.
            using (write = new StreamWriter(TempFile))
            {
                using (StreamReader sr = FileIO.GetInputStream(FileToRead)) 
                {
                    read = new clsBribemexReader(sr, true);
                    
                    data = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    // The first word must match the expected literal exactly. On a mismatch the
                    // method returns at once, skipping the closing line, the second error message
                    // and the copy.
                    if (data != "ContamW") 
                    {
                        clsProject.MessagePasser.RaiseAndLogError(2, "Not a ContamW file");
                        return true;
                    }
                    data = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    // The second word carries the version; a fourth character, if present, is the
                    // revision letter. For "2.4b" revision becomes 'b'; for "2.4" it becomes a
                    // space.
                    if (data.Length > 3) 
                    {
                        revision = Convert.ToChar(data.Substring(3,1));
                    }
                    else
                    {
                        revision = ' ';
                    }
                    data = data.Substring(0,3);
                    // The third header word is consumed and dropped so that the next allofnextline
                    // read takes the following line, which is copied unchanged. The output header
                    // is written with fixed values instead.
                    read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    write.WriteLine("ContamW 3.0 0");
                    
                    

                    data = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    write.WriteLine(data);
                    // Start reading the file section by section
                    if (run_data30())
                    {
                        // Each failing section sets bad and jumps to AllDone, so every later
                        // section is skipped and nothing more is read.
                        bad = true;
                        goto AllDone;
                    }
                    if (spcs_data30())
                    {
                        bad = true;
                        goto AllDone;
                    }
                    // The sections between the species data and the controls go through these
                    // eleven same_data calls with the shared reader and writer. Inserting,
                    // removing or reordering any call here or below moves every later rewriting
                    // method onto the wrong section. The skip count in zone_readahead must also
                    // follow this order.
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    // ctrl_data30 receives the input path because it reopens the file to look
                    // ahead at the zone section before rewriting the controls.
                    if (ctrl_data30(FileToRead))
                    {
                        bad = true;
                        goto AllDone;
                    }
                    clsProjectUpgrader.same_data(read, write);
                    if (zone_data30())
                    {
                        bad = true;
                        goto AllDone;
                    }
                    clsProjectUpgrader.same_data(read, write);
                    if (path_data30())
                    {
                        bad = true;
                        goto AllDone;
                    }
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    if (css_data30())
                    {
                        bad = true;
                        goto AllDone;
                    }
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    data = read.ReadString(clsBribemexReader.ReadTypes.restofthisline);
                }
                // Reached both after the last section and from every goto. In both cases the
                // closing line is written after the input stream has been disposed and before the
                // writer is.
                AllDone:
                write.WriteLine("* end project file.");
            }

            // A section failure lands here and adds this general message to any message the
            // failing method already raised.
            if (bad)
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "Could not read project file");
                return true;
            }

            // Reached only when no section failed, so a failed conversion never copies anything to
            // FileToCreate.
            FileIO.FileCopy(TempFile, FileToCreate);

            return false;
        }

        /// <summary>
        /// Rewrites the run-settings section line by line. It inserts values the input lacks,
        /// raises the time-step iteration count to at least 2, may force four save flags, and
        /// supplies a default rvals pair when the rvals count is 1 or less. Returns true on any
        /// exception or when the -999 end marker is missing.
        /// </summary>
        private bool run_data30() 
        {
            string data;
            Int16 rows, cols, up, dn, // simulation specifications
                wd, v;                // simulation specifications
            float T, N, wH, Af;       // simulation specifications
            float a;                  // simulation specifications
            float Ta, Pb, Ws, Wd, rh; // steady simulation 
            Int16 day, uTa, uPb, uWs, uWd; // steady simulation
            float Xref, Yref, Zref, angle; // project data
            Int16 uXref;                   // project data
            float epsP, epsS;              // project data
            string tShift, dStart, dEnd;   // project data
            Int16 wp, mf;                  // project data
            float latd, lngtd, tzNear, altd, Tgrnd; // project data
            Int16 uAltd, uTgrnd;                    // project data
            Int16 save, src;          // control flags

            Int16 simaf, afcalc, afmaxi, uac, maxi, // solution control
                slae, rs, slaer;                    // solution control
            float afrcnvg, afacnvg, afrelax;        // solution control
            Int16 aflmaxi, aflinit;                                    // solution control
            float aflcnvg;                                             // solution control
            Int16 auto_Tadj;                                           // solution control
            Int16 rsmf;                                                // solution control
            float relcnvg, abscnvg, gamma, relax;                      // solution control
            Int16 ucc;                                                 // solution control
            float[] rvals;                                             // solution control
            Int16 stepchk;                                             // solution control
            string date_st, time_st;                                   // project data
            string date_0, time_0, date_1, time_1;                     // simulation specifications
            string tstep, tlist, tscrn;                                // simulation specifications
            string date_rs, time_rs;                                   // simulation specifications
            Int16 rstart;                                              // simulation specifications
            short[] save_vars;                                         // simulation specifications

            // Any exception from a read or parse lands in the catch below, which returns true
            // without a message of its own. Lines already written stay in the temp file.
            try 
            {
                // RUN DATA
                rows = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // rows
                cols = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // columns
                up = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // up logical
                dn = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // dn logical
                T = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // T
                wd = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // uT
                N = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // N
                wH = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // wH
                v = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // u
                Af = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // Ao
                a = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // a
                // Each data line is preceded by a "!" header line naming its columns. Floats are
                // formatted with ToIG6String and shorts are written as read.
                write.WriteLine("! rows cols ud uf    T   uT     N     wH  u  Ao    a");
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10}", rows, cols, up, dn, 
                    T.ToIG6String(), wd, N.ToIG6String(), wH.ToIG6String(), 
                    v, Af.ToIG6String(), a.ToIG6String());

                // START SET DATA
                Ta = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline); // Ta
                Pb = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // Pb
                Ws = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // Ws
                Wd = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // Wd
                rh = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // rh
                day = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // day
                uTa = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // units
                uPb = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // units
                uWs = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // units
                uWd = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // units
                // The two weather records share this one header line and the same ten-field
                // layout: five floats followed by five shorts.
                write.WriteLine("! Ta       Pb      Ws    Wd    rh  day u..");
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} ! steady simulation",
                    Ta.ToIG6String(), Pb.ToIG6String(), Ws.ToIG6String(), Wd.ToIG6String(), rh.ToIG6String(), 
                    day, uTa, uPb, uWs, uWd);

                // The same variables are reused for the second record; this works because the
                // first record has already been written.
                Ta = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline); // Ta
                Pb = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // Pb
                Ws = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // Ws
                Wd = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // Wd
                rh = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // rh
                day = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // day
                uTa = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // units
                uPb = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // units
                uWs = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // units
                uWd = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // units
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} ! wind pressure test",
                    Ta.ToIG6String(), Pb.ToIG6String(), Ws.ToIG6String(), Wd.ToIG6String(), rh.ToIG6String(), 
                    day, uTa, uPb, uWs, uWd);
                // The next seven lines are copied whole, without parsing.
                data = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                write.WriteLine(data);
                data = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                write.WriteLine(data);
                data = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                write.WriteLine(data);
                data = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                write.WriteLine(data);
                data = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                write.WriteLine(data);
                data = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                write.WriteLine(data);
                data = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                write.WriteLine(data);

                // The reference point and angle come from one line and the epsP group from the
                // following line. Each group is written back on its own line with leading spaces.
                Xref = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline); // Xref
                Yref = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // Yref
                Zref = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // Zref
                angle = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // angle
                uXref = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // u
                epsP = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline); // epsP
                epsS = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // epsS
                // tShift, dStart and dEnd are kept as strings, so their text passes through
                // unchanged.
                tShift = read.ReadString(clsBribemexReader.ReadTypes.nextword); // tShift
                dStart = read.ReadString(clsBribemexReader.ReadTypes.nextword); // dStart
                dEnd = read.ReadString(clsBribemexReader.ReadTypes.nextword); // dEnd
                wp = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // wp
                mf = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // mf

                write.WriteLine("!  Xref    Yref    Zref   angle u");
                write.WriteLine(" {0} {1} {2} {3} {4}", Xref.ToIG6String(), Yref.ToIG6String(), Zref.ToIG6String(), 
                    angle.ToIG6String(), uXref);
                write.WriteLine("! epsP epsS  tShift  dStart dEnd wp mf");
                write.WriteLine("  {0} {1} {2} {3} {4} {5} {6}", epsP.ToIG6String(), epsS.ToIG6String(), tShift, dStart,
                    dEnd, wp, mf);

                latd = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline); // latd
                lngtd = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // longtd
                tzNear = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // tznr
                altd = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // altd
                Tgrnd = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // Tgrnd
                uAltd = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // units
                uTgrnd = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // units

                write.WriteLine("! latd  longtd   tznr  altd  Tgrnd u..");
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6}",
                    latd.ToIG6String(), lngtd.ToIG6String(), tzNear.ToIG6String(), 
                    altd.ToIG6String(), Tgrnd.ToIG6String(), 
                    uAltd, uTgrnd);

                // SIMULATION SPECIFICATION DATA
                simaf = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);    // simaf
                afcalc = read.ReadShort(clsBribemexReader.ReadTypes.nextword);            // afcalc
                afmaxi = read.ReadShort(clsBribemexReader.ReadTypes.nextword);            // afmaxi
                afrcnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);          // rAF convergence
                afacnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);          // aAF convergence
                afrelax = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);          // AF relax
                uac = read.ReadShort(clsBribemexReader.ReadTypes.nextword);               // uac

                // Two trailing values that are not in the input, 50 and 0, are added under the
                // Pbldg and uPb headings.
                write.WriteLine("!sim_af afcalc afmaxi afrcnvg afacnvg afrelax uac Pbldg uPb");
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8}", simaf, afcalc, afmaxi, 
                    afrcnvg.ToIG6String(), afacnvg.ToIG6String(), afrelax.ToIG6String(), uac, 
                    50f.ToIG6String(), 0);

                slae = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);    // slae
                rs = read.ReadShort(clsBribemexReader.ReadTypes.nextword);               // rs
                aflmaxi = read.ReadShort(clsBribemexReader.ReadTypes.nextword);          // aflmaxi
                aflcnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);         // aflcnvg
                aflinit = read.ReadShort(clsBribemexReader.ReadTypes.nextword);          // aflinit
                auto_Tadj = read.ReadShort(clsBribemexReader.ReadTypes.nextword);        // auto_Tadj

                write.WriteLine("!   slae rs aflmaxi aflcnvg aflinit Tadj");
                write.WriteLine("{0} {1} {2} {3} {4} {5}", slae, rs, aflmaxi, aflcnvg.ToIG6String(),
                    aflinit, auto_Tadj);

                // Only six values are read for this line and written back. Its spacing leaves the
                // maxi and gamma headings in the header line above without values.
                slae = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // sim_mf slae
                rs = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // sim_mf rs
                relcnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // sim_mf relcnvg
                abscnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // sim_mf abscnvg
                relax = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // sim_mf relax
                ucc = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // sim_mf units

                write.WriteLine("!sim_mf slae rs maxi   relcnvg   abscnvg relax gamma ucc");
                write.WriteLine("{0}         {1} {2} {3} {4}       {5} ! (cyclic)", slae, rs, relcnvg.ToIG6String(), 
                    abscnvg.ToIG6String(), relax.ToIG6String(), ucc);
                
                // slaer holds this line's first value separately from slae, but like slae it is
                // only written back on its own line.
                slaer = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // sim_nr slae
                rs = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // sim_nr rs
                maxi = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // sim_nr maxi
                relcnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // sim_nr relcnvg
                abscnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // sim_nr abscnvg
                relax = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // sim_nr relax
                gamma = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // sim_nr gamma
                ucc = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // sim_nr units

                write.WriteLine("      {0} {1} {2} {3} {4} {5} {6} {7} ! (non-trace)", slaer, rs,
                    maxi, relcnvg.ToIG6String(), abscnvg.ToIG6String(), relax.ToIG6String(), 
                    gamma.ToIG6String(), ucc);

                slae = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // sim_tr slae
                rs = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // sim_tr rs
                maxi = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // sim_tr maxi
                relcnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // sim_tr relcnvg
                abscnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // sim_tr abscnvg
                relax = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // sim_tr relax
                gamma = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // sim_tr gamma
                ucc = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // sim_tr units

                write.WriteLine("      {0} {1} {2} {3} {4} {5} {6} {7} ! (trace)", slae, rs,
                    maxi, relcnvg.ToIG6String(), abscnvg.ToIG6String(), relax.ToIG6String(), 
                    gamma.ToIG6String(), ucc);

                // up, dn, a, wd and v are reused here for unrelated fields; their earlier values
                // were already written on the first line of the section.
                stepchk = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // sim_sts
                up = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // sim_1dz
                dn = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // sim_1dd
                a = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // celldx
                wd = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // sim_vjt
                v = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // udx

                write.WriteLine("!sim_sts sim_1dz sim_1dd celldx sim_vjt udx"); 
                write.WriteLine("{0} {1} {2} {3} {4} {5}", stepchk, up, dn, 
                    a.ToIG6String(), wd, v);

                // TIME STEP DATA
                rsmf = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // sim_tsmf
                relcnvg = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // sim_tsmf
                maxi = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // sim_tsmf
                // Values below 2 are raised to 2: 0 or 1 become 2, while 5 stays 5. The first
                // value of this line, rsmf, is also kept for the save-flag rule below.
                if (maxi < 2)
                {
                    maxi = 2;
                }
                write.WriteLine("!tsdens relax tsmaxi");
                write.WriteLine("{0} {1} {2}", rsmf, relcnvg.ToIG6String(), maxi);

                // The nine date and time fields are kept as strings and written back on one line
                // in the same order, with two spaces before t_step.
                date_st = read.ReadString(clsBribemexReader.ReadTypes.firstwordnextline); // start date
                time_st = read.ReadString(clsBribemexReader.ReadTypes.nextword); // start time
                date_0 = read.ReadString(clsBribemexReader.ReadTypes.nextword); // begin date
                time_0 = read.ReadString(clsBribemexReader.ReadTypes.nextword); // begin time
                date_1 = read.ReadString(clsBribemexReader.ReadTypes.nextword); // end date
                time_1 = read.ReadString(clsBribemexReader.ReadTypes.nextword); // end time
                tstep = read.ReadString(clsBribemexReader.ReadTypes.nextword); // tstep
                tlist = read.ReadString(clsBribemexReader.ReadTypes.nextword); // tlist
                tscrn = read.ReadString(clsBribemexReader.ReadTypes.nextword); // tscrn

                write.WriteLine("!date_st time_st  date_0 time_0   date_1 time_1    t_step   t_list   t_scrn");
                write.Write("{0} {1} ", date_st, time_st);
                write.Write("{0} {1} ", date_0, time_0);
                write.Write("{0} {1}", date_1, time_1);
                write.Write("  {0}", tstep);
                write.Write(" {0}", tlist);
                write.WriteLine(" {0}", tscrn);

                rstart = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // restart flag
                date_rs = read.ReadString(clsBribemexReader.ReadTypes.nextword); // restart date
                time_rs = read.ReadString(clsBribemexReader.ReadTypes.nextword); // restart time
                write.WriteLine("!restart  date  time");
                write.WriteLine("{0}  {1} {2}", rstart, date_rs, time_rs);

                save = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // save
                src = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // src
                // All 32 save values follow save and src on the same input line and are read as
                // consecutive words.
                save_vars = new short[32];
                for (Int32 i = 0; i < 32; i++)
                {
                    save_vars[i] = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                }
                // if time dependent and revision less than b, mod the erp variables
                if (revision < 'b')
                {
                    // rsmf is the first value of the time-step line. When it is nonzero and the
                    // revision is below 'b', including a file with no letter, save values 21 to 24
                    // are set to 1 whatever was read. From revision 'b' onward they are written as
                    // read.
                    if (rsmf != 0)
                    {
                        save_vars[21] = 1;
                        save_vars[22] = 1;
                        save_vars[23] = 1;
                        save_vars[24] = 1;
                    }
                }
                // The 32 values are spread over three output lines. Indices 0 to 2 follow save and
                // src, indices 3 to 10 (eight values) fill the next line, and indices 11 to 31
                // (twenty-one values) fill the third. Each line has its own header line.
                write.WriteLine("!list doDlg pfsave zfsave zcsave");
                write.WriteLine("{0} {1} {2} {3} {4}", save, src, save_vars[0], save_vars[1], save_vars[2]);
                write.WriteLine("!vol ach -bw cbw exp -bw age -bw");
                for (Int32 i = 3; i < 11; i++)
                {
                    write.Write("{0} ", save_vars[i]);
                }
                write.WriteLine();
                write.WriteLine("!...");
                for (Int32 i = 11; i < 32; i++)
                {
                    write.Write(" {0}", save_vars[i]);
                }
                write.WriteLine();

                Int16 valZ = 0, valD = 0, valC = 0;
                Int16 nRval = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // nrval
                // A first value above 1 is a count of rvals that follow on the same line, with
                // valZ starting the next line. For example, "3 a b c" reads three floats and then
                // takes valZ, valD and valC from the next line.
                if (nRval > 1)
                {
                    rvals = new float[nRval];
                    for (Int32 i = 0; i < nRval; i++)
                    {
                        rvals[i] = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    }
                    valZ = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); //valZ
                }
                else
                {
                    // A first value of 0 or 1 is valZ itself, with valD and valC following on the
                    // same line. The output then gets a count of 2 and the fixed pair below. For
                    // example, "0 1 1" gives valZ 0, valD 1, valC 1 and the line "2 ! rvals:".
                    valZ = nRval;
                    nRval = 2;
                    rvals = new float[2] { 1.2041F, 9.8055F };
                }
                // Read from the current line in both branches: the line that began with valZ after
                // a counted rvals list, or otherwise the line that held the first value.
                valD = read.ReadShort(clsBribemexReader.ReadTypes.nextword); //valD
                valC = read.ReadShort(clsBribemexReader.ReadTypes.nextword); //valC
                // nRval always equals the length of rvals at this point, so the loop writes
                // exactly the stored values.
                write.WriteLine("{0} ! rvals:", nRval);
                for (Int32 i = 0; i < nRval; i++)
                {
                    write.Write("{0} ", rvals[i].ToIG6String());
                }
                write.WriteLine();
                write.WriteLine("!valZ valD valC");
                write.WriteLine("{0} {1} {2}", valZ, valD, valC); 
                
                // This line is not read from the input; it is always written with the fixed values
                // 0, 0.01, 0, 0, 1000, 1.
                write.WriteLine("!ctype convcpl var zref imax dtcmo");
                write.WriteLine("{0} {1} {2} {3} {4} {5}", 0, 0.01.ToIG6String(), 0, 0, 1000, 1);

                // END
                int endTest;
                // Every section must end with a line starting -999. Any other value is reported
                // and returned as failure; when the marker is found it is written back so the
                // output section ends the same way.
                endTest = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // end control
                if (endTest != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error; see LOG file");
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
        /// Opens the input file a second time with its own reader, moves to the zone section and
        /// records each zone's axs value in zone1D, leaving the main reader's position untouched.
        /// Returns true only when the zone section does not end in -999. A zero zone count returns
        /// false at once and allocates nothing.
        /// </summary>
        private bool zone_readahead(string filename) 
        {
            Int32 ii;
            clsBribemexReader read2 = null;
            // A separate stream and reader, disposed at the end of this block, so nothing read
            // here moves the main reader.
            using (StreamReader sr = FileIO.GetInputStream(filename))
            {
                read2 = new clsBribemexReader(sr, true);
                // Fifteen skip_data calls position the second reader at the zone count. This
                // number has to stay in step with the section order walked in C24toC30, or _nzone
                // and the flags are read from the wrong place.
                clsProjectUpgrader.skip_data(read2);
                clsProjectUpgrader.skip_data(read2);
                clsProjectUpgrader.skip_data(read2);
                clsProjectUpgrader.skip_data(read2);
                clsProjectUpgrader.skip_data(read2);
                clsProjectUpgrader.skip_data(read2);
                clsProjectUpgrader.skip_data(read2);
                clsProjectUpgrader.skip_data(read2);
                clsProjectUpgrader.skip_data(read2);
                clsProjectUpgrader.skip_data(read2);
                clsProjectUpgrader.skip_data(read2);
                clsProjectUpgrader.skip_data(read2);
                clsProjectUpgrader.skip_data(read2);
                clsProjectUpgrader.skip_data(read2);
                clsProjectUpgrader.skip_data(read2);
                // Here the count is the first word of a new line, while zone_data30 reads it as
                // the next word where the main reader stands; the two readers reach it from
                // different positions.
                _nzone = read2.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline);

                if (_nzone == 0)
                {
                    return false;
                }
                // One slot per zone; the index ii - 1 maps zone numbers starting at 1 onto the
                // array.
                zone1D = new short[_nzone];
                for (ii = 1; ii <= _nzone; ii++)
                {
                    // Values are read and dropped in the same order and types zone_data30 uses:
                    // sixteen fields come before axs, and only their position matters here.
                    read2.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline);
                    read2.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    read2.ReadInteger(clsBribemexReader.ReadTypes.nextword);
                    read2.ReadInteger(clsBribemexReader.ReadTypes.nextword);
                    read2.ReadInteger(clsBribemexReader.ReadTypes.nextword);
                    read2.ReadInteger(clsBribemexReader.ReadTypes.nextword);
                    read2.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    read2.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    read2.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    read2.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    read2.ReadString(clsBribemexReader.ReadTypes.nextword);
                    read2.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    read2.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    read2.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    read2.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    read2.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    zone1D[ii - 1] = read2.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    // A nonzero axs is followed by the same extra block zone_data30 reads: one
                    // word, eight floats and two shorts. All of them are consumed here to keep the
                    // two layouts in step.
                    if (zone1D[ii - 1] != 0)
                    {
                        read2.ReadString(clsBribemexReader.ReadTypes.nextword);
                        read2.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        read2.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        read2.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        read2.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        read2.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        read2.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        read2.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        read2.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        read2.ReadShort(clsBribemexReader.ReadTypes.nextword);
                        read2.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    }
                }
                Int32 endTest;
                // Finding the marker confirms that the second reader walked the zone section with
                // the same field layout as the main reader.
                endTest = read2.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // end control
                if (endTest != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error; see LOG file");
                    return true;
                } 
            }
            return false;
        }

        /// <summary>
        /// Rewrites the control section. Each control is a header line, a comment line and a
        /// type-specific data line, and all three are written back. Sensor controls can be changed
        /// according to the zone flags, so zone_readahead runs first. There is no try/catch here,
        /// so read exceptions leave this method and C24toC30.
        /// </summary>
        private bool ctrl_data30(string filename) 
        {
            // The look-ahead runs before anything of this section is read from the main stream; if
            // it fails, true is returned with the control count still unread.
            if (zone_readahead(filename))
            {
                return true;
            }
            // The control count is taken as the next word of the current line, not as the first
            // word of a new one.
            Int32 nCtrl = read.ReadInteger(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine("{0} ! control nodes:", nCtrl);
            for (Int32 ic = 1; ic <= nCtrl; ic++)
            {
                Int32 i;
                string type;
                // A mismatch between the stored and expected control number is reported but does
                // not stop the loop; the number actually read is the one written.
                i = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline);
                if (i != ic)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "Control number mis-match: " + ic);
                }
                type = read.ReadString(clsBribemexReader.ReadTypes.nextword); // typ
                Int32 isch, js, ks;
                Int16 Uunit, Iunit;
                string name;
                string eol0;
                isch = read.ReadInteger(clsBribemexReader.ReadTypes.nextword); // isch
                Iunit = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // Iunit
                Uunit = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // Uunit
                js = read.ReadInteger(clsBribemexReader.ReadTypes.nextword); // js
                ks = read.ReadInteger(clsBribemexReader.ReadTypes.nextword); // ks
                name = read.ReadString(clsBribemexReader.ReadTypes.nextword); // name
                // The whole line after the header is kept and written back unchanged right after
                // the rewritten header line.
                eol0 = read.ReadString(clsBribemexReader.ReadTypes.allofnextline); // skip unused comment

                // Each handled type writes its header line with the possibly updated Iunit, then
                // eol0, then its own data line.
                switch (type)
                {
                    case "sns":     // sensor control
                        Int32 x1;
                        Int16 src, s2ctyp, zMax;
                        float var, pmax, pmin, pbnd, ibnd, pz;
                        string sname;
                        var = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline); // var
                        pmax = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // pmax
                        pmin = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // pmin
                        // This fourth value is read and dropped; the output writes 0 in its place.
                        read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        x1 = read.ReadInteger(clsBribemexReader.ReadTypes.nextword); // x1
                        src = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // src
                        s2ctyp = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // s2ctyp
                        ibnd = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // ibnd
                        pbnd = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // pbnd
                        pz = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // pz
                        zMax = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // zMax
                        sname = read.ReadString(clsBribemexReader.ReadTypes.nextword); //name
                        // Only a file with no revision letter is checked. Zone x1's flag sits at
                        // x1 - 1; it throws if zone1D was never allocated (zero zones).
                        if (revision == ' ' && src == 1 && s2ctyp == 0 && zone1D[x1 - 1] != 0)
                        {
                            // Setting the 4 bit leaves the other bits alone: an Iunit of 1 becomes
                            // 5, and 5 stays 5.
                            Iunit |= 4;
                        }
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", i, type, isch, Iunit,
                            Uunit, js, ks, name);
                        write.WriteLine("{0}", eol0);
                        write.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11}", 
                            var.ToIG6String(), pmax.ToIG6String(), pmin.ToIG6String(), 0f.ToIG6String(), 
                            x1, src, s2ctyp, ibnd.ToIG6String(), pbnd.ToIG6String(), pz.ToIG6String(), zMax, sname);
                        break;
                    case "sch":     // schedule control
                        Int32 cStrt;
                        cStrt = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline); // cStrt
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", i, type, isch, Iunit,
                            Uunit, js, ks, name);
                        write.WriteLine("{0}", eol0);
                        write.WriteLine(" {0}", cStrt);
                        break;
                    case "set":      // set point control
                        float setpt;
                        setpt = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline); // setpt
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", i, type, isch, Iunit,
                            Uunit, js, ks, name);
                        write.WriteLine("{0}", eol0);
                        write.WriteLine(" {0}", setpt.ToIG6String());
                        break;
                    case "cvf":      // custom control function
                    case "dvf":      // custom datadriven function
                        string fvalue;
                        fvalue = read.ReadString(clsBribemexReader.ReadTypes.nextword); // fvalue
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", i, type, isch, Iunit,
                            Uunit, js, ks, name);
                        write.WriteLine("{0}", eol0);
                        write.WriteLine(" {0}", fvalue);
                        break;
                    case "log":      // logic control function
                        float data1, data2;
                        Int16 log_data3;
                        string data3, data4;
                        // Two floats, a short and two strings, written back in the same order.
                        data1 = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline); // data1
                        data2 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // data2
                        log_data3 = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // data3
                        data3 = read.ReadString(clsBribemexReader.ReadTypes.nextword); // data4
                        data4 = read.ReadString(clsBribemexReader.ReadTypes.nextword); // data5
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", i, type, isch, Iunit,
                            Uunit, js, ks, name);
                        write.WriteLine("{0}", eol0);
                        write.WriteLine(" {0} {1} {2} {3} {4}", data1.ToIG6String(), data2.ToIG6String(), log_data3, data3,
                            data4);
                        break;
                    case "mod":      // modifier control function
                        float data5, data6;
                        data5 = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline); // nDat1
                        data6 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // nDat2
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", i, type, isch, Iunit,
                            Uunit, js, ks, name);
                        write.WriteLine("{0}", eol0);
                        write.WriteLine(" {0} {1}", data5.ToIG6String(), data6.ToIG6String());
                        break;
                    case "hys":      // hysteresis control function
                        float data8, data9, data10;
                        data8 = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline); // nDat1
                        data9 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // nDat2
                        data10 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // nDat3
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", i, type, isch, Iunit,
                            Uunit, js, ks, name);
                        write.WriteLine("{0}", eol0);
                        write.WriteLine(" {0} {1} {2}", data8.ToIG6String(), data9.ToIG6String(), data10.ToIG6String());
                        break;
                    case "dls":      // program data lookup
                        Int32 data11, data12;
                        data11 = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline); // data1
                        data12 = read.ReadInteger(clsBribemexReader.ReadTypes.nextword); // data2
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", i, type, isch, Iunit,
                            Uunit, js, ks, name);
                        write.WriteLine("{0}", eol0);
                        write.WriteLine(" {0} {1}", data11, data12);
                        break;
                    case "dlx":      // external data lookup
                        string data13, data14;
                        data13 = read.ReadString(clsBribemexReader.ReadTypes.firstwordnextline); // data13
                        data14 = read.ReadString(clsBribemexReader.ReadTypes.nextword); // data14
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", i, type, isch, Iunit,
                            Uunit, js, ks, name);
                        write.WriteLine("{0}", eol0);
                        write.WriteLine(" {0} {1}", data13, data14);
                        break;
                    case "rav":      // program data lookup with random variation
                        string data15;
                        data15 = read.ReadString(clsBribemexReader.ReadTypes.firstwordnextline); // data15
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", i, type, isch, Iunit,
                            Uunit, js, ks, name);
                        write.WriteLine("{0}", eol0);
                        write.WriteLine(" {0}", data15);
                        break;
                    case "lbs":      // less-than or equal-to setpoint switch
                    case "ubs":      // greater-than or equal-to setpoint switch
                        float data16;
                        data16 = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline); // data5
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", i, type, isch, Iunit,
                            Uunit, js, ks, name);
                        write.WriteLine("{0}", eol0);
                        write.WriteLine(" {0}", data16.ToIG6String());
                        break;
                    case "pc1":      // PID controller without feed-forward
                        float data17;
                        data17 = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline); // data1
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", i, type, isch, Iunit,
                            Uunit, js, ks, name);
                        write.WriteLine("{0}", eol0);
                        write.WriteLine(" {0}", data17.ToIG6String());
                        break;
                    case "pi1":      // PI controller without feed-forward
                        float zref, data18, data19, data20;
                        zref = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline); // zref
                        data18 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // data1
                        data19 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // data2
                        data20 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // data3
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", i, type, isch, Iunit,
                            Uunit, js, ks, name);
                        write.WriteLine("{0}", eol0);
                        write.WriteLine(" {0} {1} {2} {3}", zref.ToIG6String(), data18.ToIG6String(), 
                            data19.ToIG6String(), data20.ToIG6String());
                        break;
                    case "sup":      // PID controller with supervisory temperature control
                        Int16 data21;
                        Int32 data22, data23, data24;
                        data21 = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // sysData
                        data22 = read.ReadInteger(clsBribemexReader.ReadTypes.nextword); // data1
                        data23 = read.ReadInteger(clsBribemexReader.ReadTypes.nextword); // data2
                        data24 = read.ReadInteger(clsBribemexReader.ReadTypes.nextword); // data3
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", i, type, isch, Iunit,
                            Uunit, js, ks, name);
                        write.WriteLine("{0}", eol0);
                        write.WriteLine(" {0} {1} {2} {3}", data21, data22, data23, data24);
                        break;
                    case "sum":      // summation switch
                    case "avg":      // averaging switch
                    case "max":      // maximum switch
                    case "min":      // minimum switch
                        Int32 nCtrl2;
                        // The list length starts a new line and the listed control numbers follow
                        // on that same line; each is copied in order. A count of 0 or less writes
                        // the count alone.
                        nCtrl2 = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline); // nCtrl2
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", i, type, isch, Iunit,
                            Uunit, js, ks, name);
                        write.WriteLine("{0}", eol0);
                        write.Write(" {0} ", nCtrl2);
                        for (Int32 j = 0; j < nCtrl2; j++)
                        {
                            Int32 iCtrl2;
                            iCtrl2 = read.ReadInteger(clsBribemexReader.ReadTypes.nextword);
                            write.Write(" {0}", iCtrl2);
                        }
                        write.WriteLine();
                        break;
                    case "int":             // integral controller
                    case "pas":             // passive switch
                    case "bin":             // binary switch                      
                    case "abs":             // absolute value switch
                    case "inv":             // inverter switch
                    case "and":             // and switch
                    case "or":              // or switch
                    case "xor":             // exclusive or switch
                    case "add":             // addition switch
                    case "sub":             // subtraction switch
                    case "mul":             // multiplication switch
                    case "div":             // division switch               
                    case "llc":             // low limit constraint
                    case "ulc":             // high limit constraint
                    case "lls":             // low limit switch
                    case "uls":             // high limit switch
                    case "sph":             // setpoint hysteresis switch
                        // These types read no data line from the input. An empty line is written
                        // in its place, so each control still produces three output lines.
                        write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", i, type, isch, Iunit,
                            Uunit, js, ks, name);
                        write.WriteLine("{0}", eol0);
                        write.WriteLine();
                        break;
                    // An unrecognized type writes nothing for this control and reads no data line,
                    // so its header and comment line do not reach the output.
                    default:
                        break;
                        
                }
            }

            Int32 endTest;
            endTest = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // end control
            if (endTest != -999)
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error; see LOG file");
                return true;
            }
            write.WriteLine(-999);

            return false;
        }


        /// <summary>
        /// Rewrites the zone section, adding a 0 after each record's axs value and writing the
        /// label "1D:" before any 1-D block. Returns true on any exception or when the -999 end
        /// marker is missing.
        /// </summary>
        private bool zone_data30() 
        {
            string lbl;
            Int32 i;
            // Declared outside the loop with zero values. They are written only for records with a
            // nonzero axs, which also read them, so no value carries over into another record's
            // output.
            float x = 0f, y = 0f, z0_low = 0f, z1_low = 0f, z2_low = 0f, z0_high = 0f, z1_high = 0f, z2_high = 0f;
            short unitA = 0, unitB = 0;
            try 
            {
                // This count from the main stream replaces the one zone_readahead stored.
                _nzone = read.ReadInteger(clsBribemexReader.ReadTypes.nextword); // nZone
                write.WriteLine("{0} ! zones:", _nzone);
                // The column header line is written only when there is at least one zone.
                if (_nzone > 0)
                {
                    write.WriteLine("! Z#  f  s#  c#  k#  l#  relHt    Vol  T0  P0  name  clr u..  axs  1-D data:");
                }

                for (i = 1; i <= _nzone; i++) 
                {
                    Int32 lev, n, sFrac, m, k;
                    Int16 f, clr, uHt, uVol, uT0, uP0, axs;
                    float z, v, t, p;

                    lev = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline); // lev
                    f = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // f
                    n = read.ReadInteger(clsBribemexReader.ReadTypes.nextword); // n
                    sFrac = read.ReadInteger(clsBribemexReader.ReadTypes.nextword); // sFrac
                    m = read.ReadInteger(clsBribemexReader.ReadTypes.nextword); // m
                    k = read.ReadInteger(clsBribemexReader.ReadTypes.nextword); // k
                    z = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // z
                    v = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // v
                    t = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // t
                    p = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // p
                    lbl = read.ReadString(clsBribemexReader.ReadTypes.nextword); // lbl
                    clr = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // clr
                    uHt = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // units
                    uVol = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // units
                    uT0 = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // units
                    uP0 = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // units
                    axs = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // axs
                    
                    // A nonzero axs means the record continues on the same line with a leading
                    // word, eight floats and two shorts.
                    if (axs != 0) 
                    {
                        string eol;
                        // This word is consumed but not written; the output uses the fixed label
                        // "1D:" in its place.
                        eol = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                        x = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        y = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        z0_low = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        z1_low = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        z2_low = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        z0_high = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        z1_high = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        z2_high = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        unitA = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                        unitB = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    }
                    // A literal 0 is appended after axs in every record, whether or not a 1-D
                    // block follows.
                    write.Write("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14} {15} {16} 0", 
                        lev, f, n, sFrac, m, k, z.ToIG6String(), 
                        v.ToIG6String(), t.ToIG6String(), p.ToIG6String(), lbl, clr, uHt, uVol, 
                        uT0, uP0, axs);
                    if (axs != 0) 
                    {
                        write.Write(" 1D: {0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", 
                            x.ToIG6String(), y.ToIG6String(), z0_low.ToIG6String(), 
                            z1_low.ToIG6String(), z2_low.ToIG6String(), z0_high.ToIG6String(), 
                            z1_high.ToIG6String(), z2_high.ToIG6String(), unitA, unitB);
                    }
                    write.WriteLine();
                }

                Int32 endTest;
                endTest = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // end control
                if (endTest != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error; see LOG file");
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
        /// Rewrites the flow path section: each path's 27 values are read in order and written back
        /// with a trailing 0. Returns true on any exception or when the -999 end marker is missing.
        /// </summary>
        private bool path_data30() 
        {
            Int16 k1, k2, k3, k4;
            
            try 
            {
                Int32 nPath;
                // The path count is the next word of the current line.
                nPath = read.ReadInteger(clsBribemexReader.ReadTypes.nextword); 
                write.WriteLine("{0} ! flow paths:", nPath);
                if (nPath > 0)
                { 
                    write.WriteLine("! P#    f  n#  m#  e#  f#  w#  a#  s#  c#  l#    X       Y      relHt  mult wPset wPmod wazm Fahs Xmax Xmin icn dir u..");
                }
                for (Int32 i = 1; i <= nPath; i++) 
                {
                    Int32 P;
                    short f;
                    Int32 n, m, e, flt;
                    Int32 w, a, s;
                    Int32 c, l;
                    float X, Y, Z;
                    float mult, wPset, wPmod;
                    float wazm, Fahs, Xmax, Xmin;
                    Int16 icn, dir;
                    
                    P = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline);
                    f = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    n = read.ReadInteger(clsBribemexReader.ReadTypes.nextword);
                    m = read.ReadInteger(clsBribemexReader.ReadTypes.nextword);
                    e = read.ReadInteger(clsBribemexReader.ReadTypes.nextword);
                    flt = read.ReadInteger(clsBribemexReader.ReadTypes.nextword);
                    w = read.ReadInteger(clsBribemexReader.ReadTypes.nextword);
                    a = read.ReadInteger(clsBribemexReader.ReadTypes.nextword);
                    s = read.ReadInteger(clsBribemexReader.ReadTypes.nextword);
                    c = read.ReadInteger(clsBribemexReader.ReadTypes.nextword);
                    l = read.ReadInteger(clsBribemexReader.ReadTypes.nextword);
                    X = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    Y = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    Z = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    mult = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    wPset = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    wPmod = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    wazm = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    Fahs = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    Xmax = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    Xmin = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    icn = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    dir = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    k1 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    k2 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    k3 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    k4 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                    // The record is written in three pieces: the eleven integer fields, then the
                    // ten floats through ToIG6String, then icn, dir, k1 to k4 and the appended 0.
                    write.Write("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} ", 
                        P, f, n, m, e, flt, w, a, s, c, l);
                    write.Write("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} ", 
                        X.ToIG6String(), Y.ToIG6String(), Z.ToIG6String(), mult.ToIG6String(), 
                        wPset.ToIG6String(), wPmod.ToIG6String(), wazm.ToIG6String(), 
                        Fahs.ToIG6String(), Xmax.ToIG6String(), Xmin.ToIG6String());
                    write.WriteLine("{0} {1} {2} {3} {4} {5} 0",
                        icn, dir, k1, k2,
                        k3, k4);

                    
                }
                Int32 endTest;
                endTest = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // end control
                if (endTest != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error; see LOG file");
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
        /// Rewrites the species section: a list of contaminant numbers, then one record and one
        /// comment line per species. Each record's munits is converted according to a concentration
        /// type derived from molwt, edens, mdiam and decay. Returns true on any exception or when
        /// the -999 end marker is missing.
        /// </summary>
        private bool spcs_data30() 
        {
            Int32 nspecies;
            try 
            {
                // The contaminant count starts a new line and its entries follow as integers on
                // that same line. They are written back with a two-space indent, and only for a
                // nonzero count.
                nspecies = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline); // nspecies
                write.WriteLine("{0} ! contaminants:", nspecies);
                if (nspecies != 0)
                {
                    write.Write("  ");
                    for (Int32 i = 0; i < nspecies; i++)
                    {
                        write.Write(" {0}", read.ReadInteger(clsBribemexReader.ReadTypes.nextword));
                    }
                    write.WriteLine();
                }
                Int32 nspct;
                UnitTypes flavor;

                nspct = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline); // nspct
                write.WriteLine("{0} ! species:", nspct);
                if (nspct > 0) 
                {
                    write.WriteLine("! # s t   molwt    mdiam       edens       decay       Dm          CCdef        Cp    u...  name");
                }
                
                for (Int32 i = 1; i <= nspct; i++) 
                {
                    Int32 j;
                    short s, t;
                    short munits, flv, munts, unts2, flvor2;
                    float molwt, mdiam, edens, decay, dm, ccdef, cp;                    
                    string name, comment;

                    j = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline); // j
                    s = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // s
                    t = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // t
                    molwt = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // molwt
                    mdiam = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // mdiam
                    edens = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // edens
                    decay = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // decay
                    dm = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // dm
                    ccdef = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // ccdef
                    cp = read.ReadSingle(clsBribemexReader.ReadTypes.nextword); // cp
                    munits = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // munits
                    flv = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // flavor
                    munts = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // munts
                    unts2 = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // unts2
                    flvor2 = read.ReadShort(clsBribemexReader.ReadTypes.nextword); // flvor2
                    name = read.ReadString(clsBribemexReader.ReadTypes.nextword); // name
                    // The line after each record is kept whole and written back right after the
                    // record.
                    comment = read.ReadString(clsBribemexReader.ReadTypes.allofnextline); // comment

                    // With a positive molwt the choice is among MDP, MP, MD and M. MDP needs
                    // positive edens, mdiam and decay; MP needs positive edens and mdiam without
                    // decay; MD needs positive decay alone; M needs none of them. Without a
                    // positive molwt, only P (edens and mdiam both positive) or N remain, and
                    // decay is ignored. Example: molwt 28, edens 0, mdiam 0, decay 0.5 gives MD.
                    if (molwt > 0) 
                    {
                        if (edens > 0 && mdiam > 0)
                        {
                            if (decay > 0)
                            {
                                flavor = UnitTypes.Concentration_MDP;
                            }
                            else
                            {
                                flavor = UnitTypes.Concentration_MP;
                            }
                        }
                        else if (decay > 0) 
                        {
                            flavor = UnitTypes.Concentration_MD;
                        }
                        else 
                        {
                            flavor = UnitTypes.Concentration_M;
                        }
                    }
                    else if (edens > 0 && mdiam > 0)
                    {
                        flavor = UnitTypes.Concentration_P;
                    }
                    else 
                    {
                        flavor = UnitTypes.Concentration_N;
                    }
                    // munits is passed to SpeciesUtilities.ConvertConcUnits with Concentration_MDP
                    // as the first type and the derived flavor as the second, and the result
                    // replaces it in the output. The flavor value read from the file, flv, is
                    // written unchanged.
                    munits = SpeciesUtilities.ConvertConcUnits(UnitTypes.Concentration_MDP, flavor, munits);
                    write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14} {15}", 
                        j, s, t, molwt.ToIG6String(), mdiam.ToIG6String(), edens.ToIG6String(), 
                        decay.ToIG6String(), dm.ToIG6String(), ccdef.ToIG6String(), cp.ToIG6String(), 
                        munits, flv, munts, unts2, flvor2, name);
                    write.WriteLine("{0}", comment);
                }

                Int32 endTest;
                endTest = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline); // end control
                if (endTest != -999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error; see LOG file");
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
        /// Rewrites the source/sink section, checking that records are numbered 1, 2, 3 and so on
        /// and appending 0 to each. Unlike most section methods it has no try/catch, so read
        /// exceptions leave this method and C24toC30.
        /// </summary>
        private bool css_data30() 
        {
            Int32 Lcss;
            Int32 j, isc, isp, jsc, ksc, iUnit;
            float mult, X0, Y0, z, Z0, max, min, CC0;
            string type;

            type = "Source/Sink data";
            // The count is the next word of the current line. The extra string arguments pass the
            // reader a field name and this section's name with each read.
            Lcss = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "number of source/sinks", type); // Lcss
            write.WriteLine("{0} ! source/sinks:", Lcss);
            if (Lcss > 0) 
            {
                write.WriteLine("! #  z#  e#  s#  c#  mult   CC0  (X, Y, H)min  (X, Y, H)max u");
            }
            for (j = 1; j <= Lcss; j++) 
            {
                // The first record must be numbered 1, the next 2, and so on. The first mismatch
                // raises an error and returns true, leaving the rest of the section unread.
                if (read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "Source/sink number", type) != j) {
                    // RaiseError is used here instead of RaiseAndLogError, and the expected number
                    // is appended with no space: expecting 3 gives "S/S number mis-match3".
                    clsProject.MessagePasser.RaiseError(2, "S/S number mis-match" + j);
                    return true;
                }
                jsc = ksc = isp = isc = 0;
                jsc = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "zone number", type);
                isp = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "element number", type);
                ksc = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "schedule number", type);
                isc = read.ReadInteger(clsBribemexReader.ReadTypes.nextword, "control number", type);
                mult = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "multiplier", type);
                CC0 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "initial mass fraction", type);
                X0 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "X min", type);
                Y0 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Y min", type);
                Z0 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "H min", type);
                // max, min and z hold the values labelled X max, Y max and H max; they are written
                // in that same order after the three minimum values.
                max = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "X max", type);
                min = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Y max", type);
                z = read.ReadSingle(clsBribemexReader.ReadTypes.nextword, "H max", type);
                iUnit = read.ReadShort(clsBribemexReader.ReadTypes.nextword, "Coordinate units", type); // Unit

                // Composite widths right-align the first seven fields. {0,3} turns 7 into "  7",
                // and {5,5} left-pads a formatted multiplier shorter than five characters.
                write.Write("{0,3} {1,3} {2,3} {3,3} {4,3} {5,5} {6,5}  {7} {8} {9}  {10} {11} {12}  {13} ", j, 
                    jsc, isp, ksc, isc, mult.ToIG6String(), CC0.ToIG6String(), 
                    X0.ToIG6String(), Y0.ToIG6String(), Z0.ToIG6String(), 
                    max.ToIG6String(), min.ToIG6String(), z.ToIG6String(), 
                    iUnit);
                // Every record ends with an appended 0 before the line break.
                write.WriteLine("0");
            }
            if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "", "") != -999) // Look for the end of the css file
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error; see LOG file");
                return true;
            }
            write.WriteLine("{0}", -999);
            return false;
        }

    }
}
