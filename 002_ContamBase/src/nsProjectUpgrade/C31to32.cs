/*
 * Rewrites a ContamW project file from the 3.1 layout into the 3.2 layout. It streams the input
 * token by token through a clsBribemexReader into a temporary file, then copies that file to the
 * destination. C31toC32 drives the pass: it checks the header, writes a new header line, then
 * calls one handler per section in the order the sections appear in the file.
 * clsProjectUpgrader.same_line and same_data copy unchanged parts, and the *_data32 methods handle
 * sections whose records gain fields. All handlers share one reader and one writer, so each must
 * consume exactly its own section's tokens, or every later section is read out of step.
 */
using System;
using System.Linq;
using System.IO;
using ContamBase.nsExtensionMethods;

namespace ContamBase.nsProjectUpgrade
{
    /// <summary>Handles upgrade from Contam 3.1 to 3.2 project file</summary>
    internal class C31to32
    {
        /// <summary>
        /// Holds the character at index 3 of the version word read from the header, or a space when
        /// that word has three or fewer characters. For a four-character word, the fourth character
        /// is stored. It is assigned only in C31toC32.
        /// </summary>
        private char revision;
        /// <summary> 
        /// Converts 3.1 project file to 3.2 project file
	    /// </summary>   
	    /// <param name="FileToRead">3.1 file</param>
	    /// <param name="TempFile">temporary file</param>
	    /// <param name="FileToCreate">3.2 file to create</param>
        /// <returns>Success or failure</returns>
        public bool C31toC32(String FileToRead, String TempFile, String FileToCreate)
        {
            // Every early exit in this method raises an error and returns true. False comes back
            // only when the whole pass finishes and FileCopy returns false. A missing input is
            // caught before any stream is opened, so not even the temp file is created.
            if (!File.Exists(FileToRead))
            {
                clsProject.MessagePasser.RaiseError(2, "file to read does not exist: " + FileToRead);
                return true;
            }

            string stemp;
            // Both streams sit in using blocks. Returning from inside them closes both and leaves
            // a partial temp file, while FileToCreate is never written. On a normal exit the
            // writer is disposed, which flushes it, before FileCopy reads TempFile.
            using (StreamWriter tempWriter = new StreamWriter(TempFile))
            using (StreamReader fileReader = new StreamReader(FileToRead))
            {
                clsBribemexReader FileReader = new clsBribemexReader(fileReader, true);
                
				/* header */
                stemp = FileReader.ReadString(clsBribemexReader.ReadTypes.nextword);
				// The first word must be exactly ContamW, compared case-sensitively. By this point
				// the writer has already created or truncated TempFile, so a rejected input leaves
				// an empty temp file behind.
				if(stemp != "ContamW")
				{
                    clsProject.MessagePasser.RaiseError(2, "Not a ContamW file: " + FileToRead);
                    return true;
				}

                // The second header word is the version text. Only its fourth character, if there
                // is one, is kept in revision.
                stemp = FileReader.ReadString(clsBribemexReader.ReadTypes.nextword);
		        if(stemp.Length > 3)
                    revision = Convert.ToChar(stemp.Substring(3, 1));
		        else
                    revision = ' ';
                // Keeps the first three characters of the version word in stemp. The header
                // written below does not use them, because the output version is fixed.
                stemp = stemp.Substring(0, 3);
  
		        // The third header value is read and discarded so the reader moves past it. The
		        // new header writes 0 in its place.
		        FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "echo", "");

		        // The new header goes out before any section, so the output always starts with the
		        // 3.2 identifying line whatever version text the input carried.
		        tempWriter.WriteLine("ContamW 3.2 0");

                //same line: System title 
		        clsProjectUpgrader.same_line(FileReader, tempWriter);

                // run_data32 is the only section handler whose result is checked. It returns false
                // on every path, so the conversion continues with the species section.
                if (run_data32(FileReader, tempWriter))
                    return true;
                // The calls from here on follow the 3.1 section order: species, thirteen unchanged
                // sections, zones, one unchanged, paths, junctions, one unchanged, ducts,
                // sources/sinks, one unchanged, exposures, and a final unchanged section. Adding,
                // removing or swapping a call misaligns every later read.
                spcs_data32(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                zone_data32(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                path_data32(FileReader, tempWriter);
                jct_data32(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                duct_data32(FileReader, tempWriter);
                css_data32(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                pexp_data32(FileReader, tempWriter);
                clsProjectUpgrader.same_data(FileReader, tempWriter);
                // A closing marker line ends the written file after the last section has been
                // copied.
                tempWriter.WriteLine("* end project file.");
            }

            // This runs only after both streams have been disposed, so TempFile is complete when
            // copied. A true result from FileCopy is passed on as this method's own true result.
            if (FileIO.FileCopy(TempFile, FileToCreate))
                return true;
            return false;
        }
	    /// <summary>
	    /// Copies the species section in two parts. First comes the contaminant list; then each
	    /// species becomes a row plus a description line, with a zero float inserted between the
	    /// specific heat and the five unit codes. All other values keep their input order.
	    /// </summary>
	    private void spcs_data32(clsBribemexReader reader, StreamWriter sw)  
        {

            int ms, mctm, nctm, size;
            short simflag, trflag, ctu, msu, enu, mdu, shu;
            float ms_molwt, me_diam, effden, dcay_rate, difus, default_conc, specheat;
            string ctm_name, me_name;
            // Always zero. It is written as the extra float field the 3.2 species row carries
            // right after the specific heat.
            float dummy_sng = (float)0.0;

            // The contaminant count is the first word of a new line. Exactly that many contaminant
            // numbers are then read with nextword and rewritten on one indented line. With a count
            // of 0, nothing more is read and no list line is written.
            nctm = reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of contaminants", "species section");
		    sw.WriteLine("{0} ! contaminants:", nctm);
            if (nctm > 0)
            {
                sw.Write("  ");
                for (mctm = 0; mctm < nctm; mctm++) 
                    sw.Write(" {0}", reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "ctm #", "species section"));
                sw.WriteLine();
            }

		    // The species count starts a new line. The column legend is written only when at least
		    // one species follows.
		    ms = reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of species", "species section");

		    sw.WriteLine("{0} ! species:", ms);
            if (ms > 0)
		        sw.WriteLine("! # s t   molwt    mdiam       edens       decay       Dm          CCdef        Cp    u[5]  name");
			
            // The loop index only repeats the body ms times. The species number in each record is
            // copied as read and is not compared with the index, unlike the zone, path, junction,
            // duct, source/sink and exposure loops.
            for (mctm=1; mctm <= ms; mctm++) 
            {
                size = reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "species number", "species section");
                simflag = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "simulated flag", "species ection");
                trflag = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "non-trace flag", "species section");
                ms_molwt = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "molecular weight", "species section");
                me_diam = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "mean diameter", "species section");
                effden = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "effective density", "species section");
                dcay_rate = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "decay rate", "species section");
                difus = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "molecular diffusion", "species section");
                default_conc = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "default concentration", "species section");
                specheat = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "specific heat", "species section");
                ctu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "default concentration units", "species section");
                msu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "mean diameter units", "species section");
                enu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "effective density units", "species section");
                mdu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "molecular diffusion units", "species section");
                shu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "specific heat units", "species section");
                // The one-word name ends the row. The description is read with allofnextline and
                // written back on its own line right after the row.
                ctm_name = reader.ReadString(clsBribemexReader.ReadTypes.nextword);
                me_name = reader.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                // Output order is the species number, two flags, seven floats, the inserted zero,
                // five unit codes and the name. Floats are formatted with ToIG6String, as in every
                // section here.
                sw.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14} {15} {16}", 
						size, simflag, trflag, ms_molwt.ToIG6String(), me_diam.ToIG6String(), effden.ToIG6String(), dcay_rate.ToIG6String(), difus.ToIG6String(),
						default_conc.ToIG6String(), specheat.ToIG6String(), dummy_sng.ToIG6String(), ctu, msu, enu, mdu, shu, ctm_name); 
			    sw.WriteLine("{0}", me_name);
            }
     
            // Each section must end with -999 at the start of a new line. If it does not, an error
            // is raised, but the method does not return and still writes -999, so the output
            // section is closed either way.
            if (reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "end of section", "species section") != -999)
                clsProject.MessagePasser.RaiseError(2, "PRJ read error; see LOG file");
		    
            sw.WriteLine("{0}", -999);
        }

        /// <summary>
        /// Converts each zone record by copying its fields and appending three things: a 0, an
        /// extra-data marker, and, for zones with a nonzero axis value, a 1D block of ten values.
        /// </summary>
        private void zone_data32(clsBribemexReader reader, StreamWriter sw)
        {
 	        int dum, Mz, mz, wsz, ccz, ksz, lvl;
	        short zflg, cdaxis, extraflag;
	        float hz, volume, tz, pz;
	        // These 1D values are declared once and never reset between zones. They are written
	        // only for a zone whose cdaxis is nonzero, and such a zone first reads fresh values.
	        // So a value from an earlier zone never reaches the output.
	        float x1 = 0, y1 = 0, h1 = 0, x2 = 0, y2 = 0, h2 = 0, celldim = 0, axdifus = 0;
	        short axdifusu = 0, lendimu = 0;
	        string cdvf_name, cfd_name;
            string message = "zones section";
	        cdvf_name = "";
	        cfd_name = "";

	        Mz = reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of zones", "zones section");
		    sw.WriteLine("{0} ! zones:", Mz);
            if (Mz > 0)
                sw.WriteLine("! Z#  f  s#  c#  k#  l#  relHt    Vol  T0  P0  name  clr u[4]  axs cdvf <cdvf name> cfd <cfd name> <1D data:>");
		    sw.Flush();
	        for(mz=1; mz <= Mz; mz++)
		    {
			    // Zone numbers are expected to run 1, 2, 3 and so on. A mismatch raises an error,
			    // but the number read, not the loop index, is what gets written.
			    dum = reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of zones", message);
                if (dum != mz)
                    clsProject.MessagePasser.RaiseError(2, "Zone number mis-match: " + mz.ToString());
                zflg = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "zone flags", message);
                wsz = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "week schedule", message);
                ccz = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "zone control", message);
                ksz = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "kinetic reaction", message);
                lvl = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "level", message);
                hz = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "relative height", message);
                volume = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "volume", message);
                tz = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "initial temperature", message);
                pz = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "initial pressure", message);
                string zname = reader.ReadString(clsBribemexReader.ReadTypes.nextword);
                short clr = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "color", message);
                short lu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "height units", message);
                short tmz_unit = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "temperature units", message);
                short ap_unit = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "pressure units", message);
                short Volu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "volume units", message);
                cdaxis = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "cdaxis", message);
                extraflag = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "extra data flag", message);

                // The extra data name is read only when the flag equals exactly 1; any other value
                // leaves the zone without one.
                cdvf_name = "";
                if(extraflag == 1)
                    cdvf_name = reader.ReadString(clsBribemexReader.ReadTypes.nextword);
                // Any nonzero cdaxis, not only 1, means ten more tokens follow: a name, six
                // coordinates, cell size, axial diffusion and two unit codes. With cdaxis 0, none
                // of them are read.
                if (cdaxis != 0)
                {
				    // The name is read to move the reader past it. The 1D block written below
				    // starts at X1.
				    cfd_name = reader.ReadString(clsBribemexReader.ReadTypes.nextword);
                    x1 = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "X1", message);
                    y1 = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Y1", message);
                    h1 = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "H1", message);
                    x2 = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "X2", message);
                    y2 = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Y2", message);
                    h2 = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "H2", message);
                    celldim = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "cell size", message);
                    axdifus = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "axial diffusion", message);
                    axdifusu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "axial diffusion units", message);
                    lendimu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "length units", message);
                }
                // The first seventeen fields are written in input order, ending with cdaxis.
                sw.Write("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14} {15} {16}", dum, zflg, wsz, ccz, ksz, lvl, hz.ToIG6String(), volume.ToIG6String(), tz.ToIG6String(), pz.ToIG6String(), zname, clr, lu, tmz_unit, ap_unit, Volu, cdaxis);
                // This is the new 3.2 field; this converter always writes it as 0.
                sw.Write(" 0");
                // The marker depends on the name read, not on the flag itself: a flag of 1
                // followed by an empty name is written as 0. For example, flag 1 with name abc
                // ends the line with 0 1 abc, while flag 0 ends it with 0 0.
                if (cdvf_name.Length > 0)
                    sw.Write(" 1 {0}", cdvf_name);
                else
                    sw.Write(" 0");
                // The 1D block follows the extra-data marker, tagged 1D:, with the ten values in
                // the order they were read.
                if (cdaxis != 0)
                    sw.Write(" 1D: {0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", x1.ToIG6String(), y1.ToIG6String(), h1.ToIG6String(), x2.ToIG6String(), y2.ToIG6String(), h2.ToIG6String(),
                        celldim.ToIG6String(), axdifus.ToIG6String(), axdifusu, lendimu);
                sw.WriteLine();
            }

            // A missing sentinel is reported, but -999 is still written so later sections stay
            // delimited.
            if (reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "end of section", message) != -999)
                clsProject.MessagePasser.RaiseError(2, "PRJ read error; see LOG file");
            
            sw.WriteLine("{0}", -999);
        }


        /// <summary>
        /// Converts each flow path record. It copies twenty-seven fields, then appends a 0 and
        /// either a 1 with the extra-data name and three type codes, or a single 0.
        /// </summary>
        private void path_data32(clsBribemexReader reader, StreamWriter sw)
        {
            short pflag, icon, dir;
            int dum, mpath, i, n, m, e, f, w, AHS, fs, cs, lev;
            float XP, YP, relz, multi, wpset, wpmod, wazm, fahs, xmax, xmin;
            short lu, dxu, dpu, qxu;
	        short ptyp, btyp, capp;
            string pdvf_name;
            string message = "path section";
	        pdvf_name = "";
	        // ptyp, btyp and capp are set to 0 once, not per path. They are written only when
	        // pdvf_name is nonempty, which requires this path's flag to be 1, and that same branch
	        // reads them first. So the written values always belong to the current path.
	        ptyp = 0;
	        btyp = 0;
	        capp = 0;

            mpath = reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of paths", message);
		    sw.WriteLine("{0} ! flow paths:", mpath);
            if (mpath > 0)
                sw.WriteLine("! P#    f  n#  m#  e#  f#  w#  a#  s#  c#  l#    X       Y      relHt  mult wPset wPmod wazm Fahs Xmax Xmin icn dir u[4] cdvf <cdvf name> cfd <cfd data[4]>");
            for (i = 1; i <= mpath; i++)
            {
                dum = reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "path number", message);
                // Path numbers must equal the 1-based index. A mismatch is reported, and the
                // number read is still written.
                if (dum != i)
                    clsProject.MessagePasser.RaiseError(2, "Path number mis-match: " + i.ToString());
                pflag = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "path flags", message);
                n = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "zone n", message);
                m = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "zone m", message);
                e = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "element", message);
                f = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "filter", message);
                w = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "wind profile", message);
                AHS = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "AHS", message);
                fs = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "week schedule", message);
                cs = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "control", message);
                lev = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "level", message);
                XP = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "X", message);
                YP = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Y", message);
                relz = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "relative elevation", message);
                multi = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "multiplier", message);
                wpset = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "wpset", message);
                wpmod = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "wpmod", message);
                wazm = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "wazm", message);
                fahs = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "fahs", message);
                xmax = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Xmax", message);
                xmin = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Xmin", message);
                icon = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "icon", message);
                dir = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "dir", message);
                lu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "height units", message);
                dxu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "XY units", message);
                dpu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "dp units", message);
                qxu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "flow units", message);
                pdvf_name = "";
                // Only a flag of exactly 1 brings a name and three short values. Any other value
                // adds no tokens, and the next path begins on a new line.
                if (reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "extra data flag", message) == 1)
                {
                    pdvf_name = reader.ReadString(clsBribemexReader.ReadTypes.nextword);
                    ptyp = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "ptyp", message);
                    btyp = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "btyp", message);
                    capp = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "capp", message);
                }
                // One line is built from three writes: eleven integers, ten floats, then six icon
                // and unit codes. The trailing space in the first two format strings separates the
                // groups.
                sw.Write("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} ", dum, pflag, n, m, e, f, w, AHS, fs, cs, lev);
                sw.Write("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} ", XP.ToIG6String(), YP.ToIG6String(), relz.ToIG6String(), multi.ToIG6String(), wpset.ToIG6String(),
                    wpmod.ToIG6String(), wazm.ToIG6String(), fahs.ToIG6String(), xmax.ToIG6String(), xmin.ToIG6String());
                sw.Write("{0} {1} {2} {3} {4} {5}", icon, dir, lu, dxu, dpu, qxu);
                // This is the new 3.2 field, always written as 0.
                sw.Write(" 0");
                // For example, flag 1 with name abc and codes 2 0 1 ends the line with 0 1 abc 2 0
                // 1. Flag 0 ends it with 0 0.
                if (pdvf_name.Length > 0)
                {
                    sw.Write(" 1 {0} {1} {2} {3}", pdvf_name, ptyp, btyp, capp);
                }
                else
                    sw.Write(" 0");
                sw.WriteLine();
            }
            if (reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "end of section", message) != -999)
                clsProject.MessagePasser.RaiseError(2, "PRJ read error; see LOG file");
            sw.WriteLine("{0}", -999);
        }

        /// <summary>
        /// Converts source/sink records. It copies fourteen fields (number, four links, eight
        /// floats, one unit code), then appends a 0 and an extra-data marker.
        /// </summary>
        private void css_data32(clsBribemexReader reader, StreamWriter sw)
        {
 	        int dum, mcss, m, zcss, ecss, fcss, ccss;
	        float mcss_mult, css_cc0, xcmi, ycmi, zcmi, xcma, ycma, zcma;
	        short xyz_unit, extraflag;
	        string csvf_name;
            string message = "source/sink section";
	        csvf_name = "";

            mcss = reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of sources", message);
            sw.WriteLine("{0} ! source/sinks:", mcss);
            if(mcss > 0)
                sw.WriteLine("! #  z#  e#  s#  c#  mult   CC0  (X, Y, H)min  (X, Y, H)max u[1] cdvf <cdvf name> cfd <cfd name>");
            for (m=1; m <= mcss; m++)
		    {
                dum = reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "source number", message);
                if (dum != m)
                    clsProject.MessagePasser.RaiseError(2, "S/S number mis-match" + m.ToString());
                zcss = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "zone", message);
                ecss = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "element", message);
                fcss = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "week schedule", message);
                ccss = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "control", message);
                mcss_mult = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "multiplier", message);
                css_cc0 = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "initial concentration", message);
                xcmi = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "xmin", message);
                ycmi = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "ymin", message);
                zcmi = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "hmin", message);
                xcma = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "xmax", message);
                ycma = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "ymax", message);
                zcma = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "hmax", message);
                xyz_unit = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "xyz units", message);
                extraflag = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "extra data flag", message);
                csvf_name = "";
                // Here any nonzero flag reads a name, whereas zones and paths require the flag to
                // equal 1.
                if(extraflag != 0)
                    csvf_name = reader.ReadString(clsBribemexReader.ReadTypes.nextword);

			    // Double spaces set off the min corner, the max corner and the unit code from the
			    // fields before them.
			    sw.Write("{0} {1} {2} {3} {4} {5} {6}  {7} {8} {9}  {10} {11} {12}  {13}", dum, zcss,
				    ecss, fcss, ccss, mcss_mult.ToIG6String(), css_cc0.ToIG6String(), xcmi.ToIG6String(), ycmi.ToIG6String(), zcmi.ToIG6String(),
				    xcma.ToIG6String(), ycma.ToIG6String(), zcma.ToIG6String(), xyz_unit);
                sw.Write(" 0");
                // The marker rule matches zones: a nonempty name writes 1 and the name, anything
                // else writes 0.
                if (csvf_name.Length > 0)
                    sw.Write(" 1 {0}", csvf_name);
                else
                    sw.Write(" 0");
                sw.WriteLine();
            }

            if (reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "end of section", message) != -999)
                clsProject.MessagePasser.RaiseError(2, "PRJ read error; see LOG file");
            sw.WriteLine("{0}", -999);
        }


        /// <summary>
        /// Converts duct junction records. A junction with jtype above zero also carries terminal
        /// data, which is rewritten after a T: tag following the new 0 field.
        /// </summary>
        private void jct_data32(clsBribemexReader reader, StreamWriter sw)
        {
 	        short jflg, jtype, icon;
	        int dum, mjt, j, n, dct, k, s, c, lev;
	        short hxu,dlu,dxu,dpu,coln;
            // The terminal values are zeroed once for the whole section. For every junction with
            // jtype > 0 they are read before being written, and they are written only for such
            // junctions.
            short juty=0, bal_flg=0, area_unit=0, fdir=0, ddir=0;
            int ifs = 0, wp = 0;
	        float X, Y, hjt, T, P;
	        float wpset=0, wpmod=0, wazm=0;
	        float cdd=0, cdf=0, fdes=0, Ct=0, Cb=0, Cbmax=0;

            string message = "junction section";
            mjt = reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of junctions", message);
            sw.WriteLine("{0} ! duct junctions:", mjt);
            if (mjt > 0)
                sw.WriteLine("! J#  f t  z#  dct  k#  s#  c#  l#    X       Y     relHt  T0    P0 icon clr u[4] <T: terminal data>");
		    // The index starts at 0, so the expected junction number is j + 1.
		    for(j=0; j < mjt; j++)
            {
                dum = reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "junction number", message);
                if (dum != (j + 1))
                    clsProject.MessagePasser.RaiseError(2, "Junction number mis-match: " + (j + 1).ToString());
                jflg = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "junction flags", message);
                jtype = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "jtype", message);
                n = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "zone", message);
                dct = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "duct #", message);
                k = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "kinetic reaction", message);
                s = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "week schedule", message);
                c = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "control", message);
                lev = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "level", message);
                X = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "X", message);
                Y = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Y", message);
                hjt = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "realtive height", message);
                T = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "initial temperature", message);
                P = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "initial pressure", message);
                icon = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "icon", message);
                coln = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "color", message);
                hxu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "height units", message);
                dlu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "xy units", message);
                dxu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "temperature units", message);
                dpu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "dp units", message);
                // Terminal data follows only when jtype is positive. Zero or negative values add
                // no tokens to the record.
                if (jtype > 0)
                {
                    // The terminal name is consumed to keep the reader aligned. The T: block
                    // written below starts with the filter number.
                    string ft_name = reader.ReadString(clsBribemexReader.ReadTypes.nextword);
                    ifs = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "filter", message);
                    wp = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "wind profile", message);
                    wpset = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "wpset", message);
                    wpmod = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "wpmod", message);
                    wazm = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "wazm", message);
                    bal_flg = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "bal flag", message);
                    cdd = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Ad", message);
                    cdf = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Af", message);
                    fdes = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "fdes", message);
                    Ct = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Ct", message);
                    Cb = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Cb", message);
                    Cbmax = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "cbmax", message);
                    area_unit = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "area units", message);
                    juty = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "flow units", message);
                    ddir = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "ddir", message);
                    fdir = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "fdir", message);
                }
			    // Writes nine integers, five floats and six codes, all in input order.
			    sw.Write("{0} {1} {2} {3} {4} {5} {6} {7} {8}", dum, jflg, jtype, n,
						    dct, k, s, c, lev);
			    sw.Write(" {0} {1} {2} {3} {4}", X.ToIG6String(), Y.ToIG6String(), hjt.ToIG6String(), T.ToIG6String(), P.ToIG6String());
			    sw.Write(" {0} {1} {2} {3} {4} {5}", icon, coln, hxu, dlu, dxu, dpu);
                sw.Write(" 0");
                if (jtype > 0)
                {
                    // The terminal block holds two integers, three floats, the balance flag, three
                    // more floats, then Ct, Cb, Cbmax and four codes. ddir comes before fdir, as
                    // read.
                    sw.Write(" T: {0} {1} {2} {3} {4} {5} {6} {7} {8}", ifs, wp, wpset.ToIG6String(), wpmod.ToIG6String(), wazm.ToIG6String(), bal_flg,
                        cdd.ToIG6String(), cdf.ToIG6String(), fdes.ToIG6String());
                    sw.Write(" {0} {1} {2} {3} {4} {5} {6}", Ct.ToIG6String(), Cb.ToIG6String(), Cbmax.ToIG6String(), area_unit, juty, ddir, fdir);
                }
                sw.WriteLine();
            }

            if (reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "end of section", message) != -999)
                clsProject.MessagePasser.RaiseError(2, "PRJ read error; see LOG file");
            sw.WriteLine("{0}", -999);
        }

        /// <summary>
        /// Converts duct segment records: sixteen fields are copied and one 0 is appended. No
        /// extra-data flag is read for ducts, so nothing else follows.
        /// </summary>
        private void duct_data32(clsBribemexReader reader, StreamWriter sw)
        {
            string message="duct section";
            int nduct, dum, j, n, m;
            int k, s, c;
            short dcol, dlu, dau, dir;
			// These start with values but are assigned from the input before use in every
			// iteration.
			short dflg=0;
            float RAT=0;
            int dfilt=0;
            float Ain=0, Aout=0, length=0;
            nduct = reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of ducts", message);
            sw.WriteLine("{0} ! duct segments:", nduct);
            if (nduct > 0)
                sw.WriteLine("! D#  f  n#  m#  e#  f#  s#  c# dir len Ain Aout sllc clr u[2] cdvf <cdvf name>");
		    for(j=0; j < nduct; j++)
            {
                dum = reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "duct number", message);
                if (dum != (j + 1))
                    clsProject.MessagePasser.RaiseError(2, "Duct number mis-match: " + (j + 1).ToString());
                dflg = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "duct flags", message);
                n = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "jct # n", message);
                m = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "jct # m", message);
                k = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "element", message);
                dfilt = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "filter", message);
                s = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "week schedule", message);
                c = reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "control", message);
                dir = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "dir", message);
                length = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "length", message);
                Ain = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Ain", message);
                Aout = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Aout", message);
                RAT = reader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "sllc", message);
                dcol = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "color", message);
                dlu = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "length units", message);
                dau = reader.ReadShort(clsBribemexReader.ReadTypes.nextword, "Area units", message);

			    sw.Write("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14} {15}",
						    dum, dflg, n, m, k, dfilt, s, c, dir, length.ToIG6String(), Ain.ToIG6String(), Aout.ToIG6String(), RAT.ToIG6String(), dcol, dlu, dau);
                // The appended 0 is the only new field per duct and ends the line.
                sw.WriteLine(" 0");
            }

            // The closing value is read as the next word and compared with -999. As in the other
            // sections, -999 is written regardless.
            if (reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "end of section", message) != -999)
                clsProject.MessagePasser.RaiseError(2, "PRJ read error; see LOG file");

            sw.WriteLine("{0}", -999);
        }

        /// <summary>
        /// Copies the run control section line by line: forty-five unchanged lines, then a new
        /// label line and a row of five zeros, then eight more unchanged lines and the -999 check.
        /// Moving a copy call across the inserted pair shifts where the zeros land. The method
        /// returns false on every path.
        /// </summary>
        private bool run_data32(clsBribemexReader reader, StreamWriter sw)
        {
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            // This is the new 3.2 row, a label line and five zero values, placed right after the
            // forty-fifth copied line.
            sw.WriteLine("!bcx dcx pfq zfq zcq");
            sw.WriteLine("{0} {1} {2} {3} {4}", 0, 0, 0, 0, 0);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);
            clsProjectUpgrader.same_line(reader, sw);

		    if (reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "end of section", "run control section") != -999)
                clsProject.MessagePasser.RaiseError(2, "PRJ read error; see LOG file");
         
		    sw.WriteLine("{0}", -999); 
            return false;
        }


        /// <summary>
        /// Converts personal exposure records. Each becomes a header line, the text read with
        /// allofnextline, a line of twelve occupancy schedule numbers, and one line per generated
        /// contaminant, with a 0 appended to each generation line.
        /// </summary>
        private void pexp_data32(clsBribemexReader FileReader, StreamWriter SWriter)
        {
            int msched, mpexp;
            string wPerName;
            string message = "personal exposure data";
            short rButton;

            //read number of PP in input file
            mpexp = FileReader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of personal exposures", message);
            SWriter.WriteLine("{0} ! exposures:", mpexp);

            // read personal exposure data
            for (int ppNumInInputFile = 1; ppNumInInputFile <= mpexp; ppNumInInputFile++)
            {
                // A mismatch with the expected number is reported. Unlike the other sections, the
                // loop index rather than the number read is what gets written.
                int dum = FileReader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "exposure number", message);

                if (dum != ppNumInInputFile)
                    clsProject.MessagePasser.RaiseError(2, "Exposure number mis-match: " + ppNumInInputFile.ToString());

                rButton = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "generate flag", message);
                // CtmNum sets how many generation lines follow the schedule line. With 0, none are
                // read or written.
                int CtmNum = FileReader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "number of contaminants generated", message);
                float generatorMultiplier = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "contaminant generation multiplier", message);
                // These five values are read to move the reader past them. The header line written
                // below holds only the number, flag, count and multiplier.
                float v1 = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Peak inhalation rate", message);
                int v2 = FileReader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "inhalation schedule number", message);
                float v3 = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "body weight", message);
                short v4 = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "Peak inhalation rate units", message);
                short v5 = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "Body weight units", message);
                /* all optional lines are in single wtring: Key ppItemName(3.2 exclu), and generation rate, duration units, generation rate unites, wall plane */
                string temp = FileReader.ReadString(clsBribemexReader.ReadTypes.allofnextline);

                // The formatted multiplier carries a newline, so temp lands on the following
                // output line. For example, exposure 1 with flag 0 and 2 contaminants writes 1 0 2
                // and the multiplier, then temp on its own line.
                SWriter.WriteLine("{0} {1} {2} {3}{4}", ppNumInInputFile, rButton, CtmNum, generatorMultiplier.ToIG6String() + Environment.NewLine, temp);
                //write occupancy schdule
                for (int el = 0; el < 12; el++)
                {
                    // The twelve schedule numbers are read with nextword, continuing from where
                    // the previous read stopped, and are written together on one line.
                    msched = FileReader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "Occupancy Schedule Number", message);
                    SWriter.Write(" {0}", msched);
                }
                SWriter.WriteLine(" ! occ. schd");
                //write occupancy generaton
                for (int el = 0; el < CtmNum; el++)
                {
                    // Each generation record starts on a new line with its name, followed by the
                    // schedule number, peak rate and unit code.
                    wPerName = FileReader.ReadString(clsBribemexReader.ReadTypes.firstwordnextline);
                    int PPwGenSchedNum = FileReader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "Contaminant generation week schedule number", message);
                    float PPpGenValue = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Peak generation rate", message);
                    short PPpGenUnit = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "Peak Generation rate units", message);
                    SWriter.Write(" {0} {1} {2} {3}", wPerName, PPwGenSchedNum, PPpGenValue.ToIG6String(), PPpGenUnit);
                    SWriter.Write(" 0"); //gkey
                    SWriter.WriteLine(" ! occ. gen");
                }
            }

            // The exposure sentinel is read as a short; -999 fits that range. A mismatch is
            // reported, and -999 is written regardless.
            if (FileReader.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "end of section indicator", message) != -999)
                clsProject.MessagePasser.RaiseError(2, "PRJ read error; see LOG file");
            SWriter.WriteLine("{0}", -999);
        }
    }
}
