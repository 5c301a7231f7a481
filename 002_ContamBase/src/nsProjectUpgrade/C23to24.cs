#if NONCOMMERCE
#else
using System;
using ContamBase.nsExtensionMethods ;

namespace ContamBase.nsProjectUpgrade
{
    class C23to24
    {
        #region Reading And Writing Objects

        private clsBribemexReader read;
        private System.IO.StreamWriter write;

        #endregion Reading And Writing Objects

        // additional variable to track some versioning
        private char revision;

        // upgrade the data
        // 1  read from the project file
        // 2  write to the temp file, then copy it to the new file
        // returns true on error
        public bool C23toC24(string FileToRead, string TempFile, string FileToCreate)
        {
            string Version ;
            string items ;
            bool done = false;

            using (write = FileIO.GetOutputStream(TempFile, false))
            {
                using (System.IO.StreamReader fread = FileIO.GetInputStream(FileToRead))
                {
                    read = new clsBribemexReader(fread, true);
                    bool cont;

                    Version = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    if (Version != "ContamW")
                    {
                        clsProject.MessagePasser.RaiseAndLogError(
                            clsMessagePasser.ErrorLevels.rtError,
                            "Not a ContamW file");
                        return true;
                    }
                    Version = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    if (Version.Length > 3)
                        revision = Convert.ToChar(Version.Substring(3, 1));
                    else
                        revision = ' ';
                    Version = Version.Substring(0, 3);

                    // burn the existing version
                    read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    // write the new version
                    write.WriteLine("ContamW 2.4 0");
                    // write the burnt comment
                    items = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    write.WriteLine(items);

                    cont = run_data24();
                    if (cont)
                    {
                        done = true; goto Lend;
                    }
                    clsProjectUpgrader.same_data(read, write);
                    cont = level_data24();
                    if (cont)
                    {
                        done = true; goto Lend;
                    }
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    cont = flte_data24();
                    if (cont)
                    {
                        done = true; goto Lend;
                    }
                    cont = filter_data24();
                    if (cont)
                    {
                        done = true; goto Lend;
                    }
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    cont = zone_data24();
                    if (cont)
                    {
                        done = true; goto Lend;
                    }
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    cont = jct_data24();
                    if (cont)
                    {
                        done = true; goto Lend;
                    }
                    clsProjectUpgrader.same_data(read, write);
                    cont = duct_data24();
                    if (cont)
                    {
                        done = true; goto Lend;
                    }
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);
                    clsProjectUpgrader.same_data(read, write);

                    items = read.ReadString(clsBribemexReader.ReadTypes.restofthisline);
                }  // input stream is closed here

            Lend:
                write.WriteLine("* end project file.");
            }  // output stream is closed here

            if (done)
            {
                clsProject.MessagePasser.RaiseAndLogError(clsMessagePasser.ErrorLevels.rtError,
                    "Could not read project file");
                return true;
            }
            FileIO.FileCopy(TempFile, FileToCreate);
            return false;
        }

        // run and data blocks.
        // 1 read from read stream
        // 2 write to write stream

        #region Internal Methods

        private bool run_data24()
        {
            int i, j, k;
            float z;
            string myS;
            int igf, tscale;

            write.WriteLine("! rows cols ud uf    T   uT     N     wH  u  Ao    a");
            write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10}", 
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),                 // rows
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),                 // cols
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),                 // ud
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),                 // uf
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),  // T
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),                 // uT
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),  // N
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),  // wH
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),                 // u
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),  // Ao
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String()); // a

            // steady simulation weather
            write.WriteLine("! Ta       Pb      Ws    Wd    rh  day u..");
            write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} ! steady simulation",
                read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline).ToIG6String(),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword));

            // wind pressure test weather
            write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} ! wind pressure test",
                read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline).ToIG6String(),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword));

            // lines copied unchanged
            for (i = 0; i < 7; i++)
            {
                myS = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                write.WriteLine(myS);
            }

            write.WriteLine("!  Xref    Yref    Zref   angle u");
            write.WriteLine(" {0} {1} {2} {3} {4}",
                read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline).ToIG6String(),	// Xref
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),	// Yref
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),	// Zref
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),	// angle
                read.ReadShort(clsBribemexReader.ReadTypes.nextword));					// u

            write.WriteLine("! epsP epsS  tShift  dStart dEnd wp mf");
            write.WriteLine("  {0} {1} {2} {3} {4} {5} {6}",
                read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline).ToIG6String(),	// epsP
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),	// epsS
                read.ReadString(clsBribemexReader.ReadTypes.nextword),					// tShift
                read.ReadString(clsBribemexReader.ReadTypes.nextword),					// dStart
                read.ReadString(clsBribemexReader.ReadTypes.nextword),					// dEnd
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),					// wp
                read.ReadShort(clsBribemexReader.ReadTypes.nextword));					// mf

            write.WriteLine("! latd  longtd   tznr  altd  Tgrnd u..");
            write.WriteLine("{0} {1} {2} {3} {4} {5} {6}", 
                read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline).ToIG6String(),	// latitude
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),	// longitude
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),	// time zone
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),	// altitude
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),	// Tgrnd
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),						// unit for altd
                read.ReadShort(clsBribemexReader.ReadTypes.nextword));					// unit for Tgrnd

            write.WriteLine("!sim_af afcalc afmaxi afrcnvg afacnvg afrelax uac Pbldg uPb");
            write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8}", 
                read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline),		// sim_af
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),		// afcalc
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),		// afmaxi
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),	// afrcnvg
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),	// afacnvg
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),	// afrelax
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),		// uac
                (50f).ToIG6String(),			// Pbldg
                0) ;							// uPb

            write.WriteLine("!   slae rs aflmaxi aflcnvg aflinit Tadj");
            write.WriteLine("{0} {1} {2} {3} {4} {5}", 
                read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline),		// slae
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),		// rs
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),		// aflmaxi
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),	// aflcnvg
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),		// aflinit
                read.ReadShort(clsBribemexReader.ReadTypes.nextword)) ;	    // Tadj

            write.WriteLine("!sim_mf slae rs maxi   relcnvg   abscnvg relax gamma ucc");
            write.WriteLine("{0}         {1} {2} {3} {4}       {5} ! (cyclic)", 
                read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword));

            // non-trace data
            write.WriteLine("      {0} {1} {2} {3} {4} {5} {6} {7} ! (non-trace)",
                read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword));

            // trace data
            write.WriteLine("      {0} {1} {2} {3} {4} {5} {6} {7} ! (trace)",
                read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),
                read.ReadShort(clsBribemexReader.ReadTypes.nextword));

            write.WriteLine("!sim_sts sim_1dz sim_1dd celldx sim_vjt udx");
            write.WriteLine("{0} {1} {2} {3} {4} {5}", 
                read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline),			// sim_sts
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),			// sim_1dz
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),			// sim_1dd
                read.ReadSingle(clsBribemexReader.ReadTypes.nextword).ToIG6String(),		// celldx
                read.ReadShort(clsBribemexReader.ReadTypes.nextword),		// sim_vjt
                read.ReadShort(clsBribemexReader.ReadTypes.nextword)) ;		// udx

            i = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
            z = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
            j = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

            if (j < 2) j = 2;
            write.WriteLine("!tsdens relax tsmaxi");
            write.WriteLine("{0} {1} {2}", i, z.ToIG6String(), j);

            string date_st = read.ReadString(clsBribemexReader.ReadTypes.firstwordnextline);		// simulation start date (string)
            string time_st = read.ReadString(clsBribemexReader.ReadTypes.nextword);		// simulation start time

            string date_0 = read.ReadString(clsBribemexReader.ReadTypes.nextword);		// output start date
            string time_0 = read.ReadString(clsBribemexReader.ReadTypes.nextword);		// output start time

            string date_1 = read.ReadString(clsBribemexReader.ReadTypes.nextword);		// output end date
            string time_1 = read.ReadString(clsBribemexReader.ReadTypes.nextword);		// output end time

            string t_step = read.ReadString(clsBribemexReader.ReadTypes.nextword);		// time step

            string t_list = read.ReadString(clsBribemexReader.ReadTypes.nextword);		// interval between writing output list

            string t_scrn = read.ReadString(clsBribemexReader.ReadTypes.nextword);		// interval between screen updates

            write.WriteLine("!date_st time_st  date_0 time_0   date_1 time_1    t_step   t_list   t_scrn");
            write.Write("{0} {1}", date_st, time_st);
            write.Write(" {0} {1}", date_0, time_0);
            write.Write(" {0} {1}", date_1, time_1);
            write.Write("  {0}", t_step);
            write.Write(" {0}", t_list);
            write.WriteLine(" {0}", t_scrn);

            // restart objects
            k = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);		// restart setting
            string date_r = read.ReadString(clsBribemexReader.ReadTypes.nextword);		// restart date
            string time_r = read.ReadString(clsBribemexReader.ReadTypes.nextword);		// restart time

            write.WriteLine("!restart  date  time");
            write.WriteLine("{0}  {1} {2}", k, date_r, time_r);

            igf = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);		// list
            tscale = read.ReadShort(clsBribemexReader.ReadTypes.nextword);		// doDlg

            short[] myintarray = new short[32];

            for (i=0; i<32; i++)
            {
                myintarray[i] = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            }

            // list, message window, output files
            write.WriteLine("!list doDlg pfsave zfsave zcsave");
            write.WriteLine("{0} {1} {2} {3} {4}",
                igf, tscale, myintarray[0], myintarray[1], myintarray[2]);

            // summary files
            write.WriteLine("!vol ach -bw cbw exp -bw age -bw");
            for (i=3; i<11; i++)
                write.Write("{0} ", myintarray[i]);
            write.WriteLine();
	
            write.WriteLine("!...");	
            for (i=11; i<32; i++)
                write.Write(" {0}", myintarray[i]);
            write.WriteLine();

            i = 0;
            j = 0;
            k = 0;
            write.WriteLine("!valZ valD valC");
            write.WriteLine("{0} {1} {2}", i, j, k);

            // check the data
            if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != -999)
            {
                // Unable to match END OF FILE marker
                clsProject.MessagePasser.RaiseAndLogError(clsMessagePasser.ErrorLevels.rtError,
                    "PRJ read error; see LOG file");
                return true;
            }

            write.WriteLine(-999);

            return false;            
        }

        private bool level_data24()
        {
            int i, j;

            // read header
            int nlev = read.ReadInteger(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine("{0} ! levels plus icon data:", nlev);
            write.WriteLine("! #  refHt   delHt  ni  u  name");

            // level loop
            for (i = 1; i <= nlev; i++)
            {
                int ni;
                int in_ni;
                float refht, delht;
                short nicon,ncst;
                string name;
               

                int n = read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline);
                if (n != i)
                {
                    clsProject.MessagePasser.RaiseAndLogError(clsMessagePasser.ErrorLevels.rtError,
                        "Level number mis-match: " + i.ToString());
                }
                refht = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                delht = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                ni    = read.ReadInteger(clsBribemexReader.ReadTypes.nextword);
                nicon = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                ncst = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                name =  read.ReadString(clsBribemexReader.ReadTypes.nextword);

                write.WriteLine(	"{0} {1} {2} {3} {4} {5} {6}",
                    n, refht.ToIG6String(), delht.ToIG6String(), ni, nicon, ncst, name);

                write.WriteLine("!icn col row  #");

                // level icon data lines
                for (j = ni; j > 0; j--)
                {
                    short icn,col,row;
                    icn = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                    row = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    col = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    in_ni = read.ReadInteger(clsBribemexReader.ReadTypes.nextword);
                    if (icn == 7 ) in_ni = -1;

                    write.WriteLine(" {0} {1} {2} {3}", icn,row, col, in_ni);
                }
            }	// end level loop

            if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != -999)
            {
                // Unable to match END OF FILE marker
                clsProject.MessagePasser.RaiseAndLogError(clsMessagePasser.ErrorLevels.rtError,
                    "PRJ read error; see LOG file");
                return true;
            }

            write.WriteLine(-999);

            return false;            
        }

        private bool filter_data24()
        {
            int j;
            int n;
            int nfi, psi, nxf;

            n = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine("{0} ! filters:", n);

            for (j = 1; j <= n; j++)
            {
                int nf = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                if (nf != j)
                    clsProject.MessagePasser.RaiseAndLogError(clsMessagePasser.ErrorLevels.rtError,
                        "Filter number mis-match: " + j.ToString()) ;

                nxf = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                write.WriteLine("{0} {1} {2}", nf, nxf, 1);

                float pefc3 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                psi = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                write.WriteLine("   {0} {1}", pefc3.ToIG6String(), psi);

                if (psi > 0)
                {
                    for (nfi = 0; nfi < psi; nfi++)
                    {
                        string psn = read.ReadString(clsBribemexReader.ReadTypes.firstwordnextline);
                        float psf = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        write.WriteLine("   {0} {1}", psn, psf.ToIG6String());
                    }
                }
            } // end filter #, n loop

            if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != -999)
            {
                // Unable to match END OF FILE marker
                clsProject.MessagePasser.RaiseAndLogError(clsMessagePasser.ErrorLevels.rtError,
                    "PRJ read error; see LOG file");
                return true;
            }

            write.WriteLine(-999);

            return false;
        }

        #region Zone Data

        private bool zone_data24()
        {
            int i, n;
            float relH, Vol, T0, P0;
            float Z1 = 0f, Z2 = 0f, Z3 = 0f, Z4 = 0f, Z5 = 0f, Z6 = 0f, V = 0f, m = 0f;
            string s;
            short nz, nf, ns, nc, nk, nl, il1, il2, il3, il4;
            short n1d;
            short nz1 = 0, nsc = 0, ich = -1;

            n = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine("{0} ! zones:", n);

            if (n > 0)
                write.WriteLine("! Z#  f  s#  c#  k#  l#  relHt    Vol  T0  P0  name  clr u..  axs  1-D data:");
            
            for (i = 1; i <= n; i++)
            {
                nz = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                if (nz != i)
                {
                    clsProject.MessagePasser.RaiseAndLogError(clsMessagePasser.ErrorLevels.rtError,
                        "Zone number mis-match: " + i.ToString());
                }

                nf = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                nf &= 31;

                ns = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                nc = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                nk = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                nl = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                relH = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                Vol = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                T0 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                P0 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);

                s = read.ReadString(clsBribemexReader.ReadTypes.nextword);

                il1 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                il2 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                il3 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                il4 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                n1d = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                if (n1d > 0 && n1d < 4)
                {
                    read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    if (revision < 'a')
                    {
                        // Only this zone's axis is read; the others are 0, not the last zone's.
                        Z1 = Z2 = Z3 = Z4 = Z5 = Z6 = 0f;
                        switch(n1d)
                        {
                            case 1:
                                Z1 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                                Z4 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                                break;
                            case 2:
                                Z2 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                                Z5 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                                break;
                            case 3:
                                Z3 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                                Z6 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                                break;
                        }
                    }
                    else
                    {
                        Z1 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        Z2 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        Z3 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        Z4 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        Z5 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        Z6 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    }
                    V    = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    m    = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    nz1  = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    nsc  = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                }
                else n1d = 0;

                write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14} {15} {16}",
                        nz, nf, ns, nc, nk, nl, relH.ToIG6String(), Vol.ToIG6String(), T0.ToIG6String(), P0.ToIG6String(),
                        s, ich, il1, il2, il3, il4, n1d);
                if(n1d!=0)
                {
                    write.WriteLine(" 1D: {0} {1} {2} {3} {4} {5} {6} {7} {8} {9}",
                        Z1.ToIG6String(), Z2.ToIG6String(), Z3.ToIG6String(), Z4.ToIG6String(), Z5.ToIG6String(), Z6.ToIG6String(),
                        V.ToIG6String(), m.ToIG6String(),
                        nz1,nsc);
                }
                write.WriteLine();
            } // end zone n loop

            if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != -999)
            {
                // Unable to match END OF FILE marker
                clsProject.MessagePasser.RaiseAndLogError(clsMessagePasser.ErrorLevels.rtError,
                    "PRJ read error; see LOG file");
                return true;
            }

            write.WriteLine(-999);

            return false;
        }

        #endregion

        private bool flte_data24()
        {
            int i, j, k, m;
            int val1, val2;

            string filterType;
            string description;
            float xfoz, beta0z, Foz;

            int n = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine("{0} ! filter elements:", n);
            for (j = 1; j <= n; j++)
            {
                int jj = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                if (jj != j)
                {
                    clsProject.MessagePasser.RaiseAndLogError(clsMessagePasser.ErrorLevels.rtError,
                        "Filter element number mis-match: " + j.ToString());
                }

                filterType = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                xfoz = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                beta0z = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                Foz = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                val1 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                val2 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                description = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                string buffer = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", jj, filterType, xfoz.ToIG6String(),
                    beta0z.ToIG6String(), Foz.ToIG6String(),
                    val1, val2, description) ;
                write.WriteLine(buffer);

                // now read the data that depends on the filter element type
                switch(filterType)
                {
                    case "cef":
                        i = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                        write.WriteLine(i);
                        
                        for (k = 0; k < i; k++)
                        {
                            string pcl = read.ReadString(clsBribemexReader.ReadTypes.firstwordnextline);
                            float rkp = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                            write.WriteLine("  {0} {1}", pcl, rkp.ToIG6String());
                        }
                        break;
                    case "pf0":
                        i = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                        m = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                        write.WriteLine(" {0} {1}", i, m);
                        for (k = 0; k < i; k++)
                        {
                            float dmh  = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline);
                            float penh = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                            write.WriteLine("  {0} {1}", dmh.ToIG6String(), penh.ToIG6String());
                        }
                        break;
                    case "gf0":
                        i = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                        write.WriteLine(" {0}", i);
                        for (k = 0; k < i; k++)
                        {
                            string gal  = read.ReadString(clsBribemexReader.ReadTypes.firstwordnextline);
                            short  ngh = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                            write.WriteLine("  {0} {1} {2}", gal, (0f).ToIG6String(),ngh);
                            for (m = 0; m < ngh; m++)
                            {
                                float aul1 = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline);
                                float rpu2 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                                write.WriteLine("  {0} {1}", aul1.ToIG6String(), rpu2.ToIG6String());
                            }
                        }
                        break;
                    default:
                        clsProject.MessagePasser.RaiseAndLogError(clsMessagePasser.ErrorLevels.rtError,
                            "Invalid filter element type " + filterType);
                        break;
                }   // end switch, filterType
            }   // end loop j, filter element
            
            // check to see if we're at the end
            if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != -999)
            {
                // Unable to match END OF FILE marker
                clsProject.MessagePasser.RaiseAndLogError(clsMessagePasser.ErrorLevels.rtError,
                    "PRJ read error; see LOG file");
                return true;
            }

            write.WriteLine(-999);

            return false;
        }

        private bool duct_data24()
        {
            int j, n;
            int nd, n1, n2, f, s, c, b1, b2, dir;
            int nlck, nfrct;

            float len, Ain, Aout, sllc;

            n = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine("{0} ! duct segments:", n);
            if(n>0)    write.WriteLine("! D#  f  n#  m#  e#  f#  s#  c# dir len Ain Aout sllc clr u..");
            for (j = 1; j <= n; j++)
            {
                nd = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                if (nd != j)
                {
                    clsProject.MessagePasser.RaiseAndLogError(clsMessagePasser.ErrorLevels.rtError,
                        "Duct number mis-match: " + j.ToString());
                }

                f = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                n1 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                n2 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                nlck = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                nfrct = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                s = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                c = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                dir = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                len = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);

                Ain = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);

                Aout = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);

                sllc = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);

                b1 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                b2 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14} {15}", 
                    nd, f, n1, n2, nlck, nfrct, s, c, dir, len.ToIG6String(), Ain.ToIG6String(), Aout.ToIG6String(),
                    sllc.ToIG6String(), -1,b1,b2);

            }   // end duct n loop

            if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != -999)
            {
                // Unable to match END OF FILE marker
                clsProject.MessagePasser.RaiseAndLogError(clsMessagePasser.ErrorLevels.rtError,
                    "PRJ read error; see LOG file");
                return true;
            }

            write.WriteLine(-999);

            return false;
        }

        #region Junction Data

        private bool jct_data24()
        {
            int j, n;
            int nj, f, t, nz, dct, nk, ns, nc, nl;
            int ict, u1, u2, u3, u4;
            int ts1, ts2, ts3, ts4, ts5, ts6, ts7;

            float x, y, relH, T0, P0;
            float tf1, tf2, tf3, tf4, tf5, tf6, tf7, tf8, tf9;

            n = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine("{0} ! duct junctions:", n);
            if (n > 0)
                write.WriteLine("! J#  f t  z#  dct  k#  s#  c#  l#    X       Y     relHt  T0    P0 icon clr u.. Terminal:");

            for (j = 1; j <= n; j++)
            {
                nj = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                if (nj != j)
                {
                    clsProject.MessagePasser.RaiseAndLogError(clsMessagePasser.ErrorLevels.rtError,
                        "Junction number mis-match: " + j.ToString());
                }

                f = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                t = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                nz = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                dct = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                nk = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                ns = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                nc = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                nl = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                x = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                y = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                relH = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                T0 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                P0 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);

                ict = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                u1 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                u2 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                u3 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                u4 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);


                write.Write("{0} {1} {2} {3} {4} {5} {6} {7} {8}",
                    nj,f,t,nz,dct,nk,ns,nc,nl);
                write.Write(" {0} {1} {2} {3} {4}",
                    x.ToIG6String(), y.ToIG6String(), relH.ToIG6String(), T0.ToIG6String(), P0.ToIG6String());
                write.Write(" {0} {1} {2} {3} {4} {5}", ict, -1, u1, u2, u3, u4);

                // terminal data
                if (t > 0)
                {
                    read.ReadString(clsBribemexReader.ReadTypes.nextword);

                    ts1 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    ts2 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    tf1 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    tf2 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    tf3 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    ts3 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    tf4 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    tf5 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    tf6 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    tf7 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    tf8 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    tf9 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                    ts4 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    ts5 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    ts6 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    ts7 = read.ReadShort(clsBribemexReader.ReadTypes.nextword);

                    write.Write(" T: {0} {1} {2} {3} {4} {5} {6} {7} {8}",
                        ts1, ts2, tf1.ToIG6String(), tf2.ToIG6String(), tf3.ToIG6String(),
                        ts3, tf4.ToIG6String(), tf5.ToIG6String(), tf6.ToIG6String());
                    write.Write(" {0} {1} {2} {3} {4} {5} {6}",
                        tf7.ToIG6String(), tf8.ToIG6String(), tf9.ToIG6String(), ts4, ts5, ts6, ts7);
                }

                write.WriteLine();
            } // end junction n loop

            if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != -999)
            {
                // Unable to match END OF FILE marker
                clsProject.MessagePasser.RaiseAndLogError(clsMessagePasser.ErrorLevels.rtError,
                    "PRJ read error; see LOG file");
                return true;
            }

            write.WriteLine(-999);

            return false;
        }

        #endregion

        #endregion

    }
}
#endif
