/*
 * Rewrites a project text file into the layout announced by the header "ContamW 2.3 0", reading it
 * section by section through clsBribemexReader and writing to a temporary file. C22toC23 drives a
 * fixed sequence. Sections whose layout is unchanged go through clsProjectUpgrader.same_data,
 * while control super elements, control nodes, zones, junctions with ducts, source/sinks and
 * occupancy schedules are reparsed by the private *_data23 methods. Those methods share the read
 * and write fields set by C22toC23, so they work only inside that call and in its order. Each
 * returns true on failure, and the first failure stops the sequence.
 */
using System;
using System.IO;
using ContamBase;
using ContamBase.nsExtensionMethods;

namespace ContamBase.nsProjectUpgrade
{
    internal class C22to23
    {
        /// <summary>
        /// One junction record: the values read from the old file, plus Ad and lc, which are not
        /// read but filled in from the ducts attached to a terminal junction. Because it is a
        /// struct, a list entry has to be copied out, changed and stored back.
        /// </summary>
        public struct newjct
        {
            public int nr;
            public int flags;
            public int jtype;
            public int jn;
            public int jw;
            public int jd;
            public int jk;
            public int js;
            public int jc;
            public int jl;
            public float X;
            public float Y;
            public float relHt;
            public float T0;
            public float P0;
            public float wPset;
            public float wPmod;
            public float wazm;
            public float Ad;
            public float lc;
            public short u_Ht;
            public short u_XY;
            public short u_T;
            public short u_dP;
            public short icon;
            public short ddir;
            public short fdir;
        }

        /// <summary>
        /// One duct segment as read. Segments are kept in a list because they are only written
        /// after every junction has been updated.
        /// </summary>
        private struct newdct
        {
            public int nr;
            public int fl;
            public int jn;
            public int jm;
            public int je;
            public int jf;
            public int js;
            public int jc;
            public int pd;
            public float Ln;
            public float An;
            public float Am;
            public float lc;
            public int uL;
            public int uA;
        }

        /// <summary>
        /// Reader over the input, set at the start of each C22toC23 call and shared by every
        /// section method. Each method advances it in file order, so calling them out of sequence
        /// misreads the file.
        /// </summary>
        private clsBribemexReader read;
        /// <summary>
        /// Writer to the temporary file, set by C22toC23. It is the same object as outputWriter, so
        /// it is disposed when that using block ends.
        /// </summary>
        private StreamWriter write;

        /// <summary>
        /// Returns true on failure and false on success. Output goes to TempFile first and is
        /// copied to FileToCreate only on success, so a failed run copies nothing. In that case
        /// TempFile keeps whatever was written, closed by the end line.
        /// </summary>
        public bool C22toC23(string FileToRead, string TempFile, string FileToCreate)
        {
            bool failed = false;
            write = FileIO.GetOutputStream(TempFile, false);
            using (StreamWriter outputWriter = write)
            {
                using (StreamReader inputStream = FileIO.GetInputStream(FileToRead))
                {
                    read = new clsBribemexReader(inputStream, true);
                    // Discards the old header line; the next line writes the new version header in
                    // its place.
                    read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    write.WriteLine("ContamW 2.3 0");
                    // Twelve sections in a row are copied unchanged. The count must match the
                    // input layout exactly, because every later read depends on the reader's
                    // position.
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
                    clsProjectUpgrader.same_data(read, write);
                    // The if/else chain stops at the first section method that reports failure, so
                    // later sections are neither read nor written. Control super elements come
                    // first, then ctrl_data23(false) handles the top-level control node list,
                    // including its -999 check.
                    if (ctrlse_data23())
                        failed = true;
                    else if (ctrl_data23(false))
                        failed = true;
                    else
                    {
                        // One unchanged section sits between the control nodes and the zones.
                        clsProjectUpgrader.same_data(read, write);
                        if (zone_data23())
                            failed = true;
                        else
                        {
                            // Two unchanged sections come between the zones and the junction and
                            // duct data.
                            clsProjectUpgrader.same_data(read, write);
                            clsProjectUpgrader.same_data(read, write);
                            if (jct_duct_data23())
                                failed = true;
                            else if (css_data23())
                                failed = true;
                            else if (osch_data23())
                                failed = true;
                            else
                            {
                                // The last two unchanged sections are copied, then the rest of the
                                // current input line is consumed before the end line is written.
                                clsProjectUpgrader.same_data(read, write);
                                clsProjectUpgrader.same_data(read, write);
                                read.ReadString(clsBribemexReader.ReadTypes.restofthisline);
                            }
                        }
                    }
                }
                // This sits inside the outer using but outside the reader's, so the temporary file
                // gets the end line on failure too, before the writer is disposed.
                write.WriteLine("* end project file.");
            }
            // This adds a general error on top of the message the failing section already logged;
            // both streams are closed by this point.
            if (failed)
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "Could not read project file");
                return true;
            }
            FileIO.FileCopy(TempFile, FileToCreate);
            return false;
        }

        /// <summary>
        /// Rewrites the source/sink list. Each record keeps its five numbers, multiplier and
        /// initial concentration, and gains six zero coordinates (two (X, Y, H) triples per the
        /// column header) plus a trailing integer 0 under the u column. Returns true, after
        /// logging, if the list does not end with -999.
        /// </summary>
        private bool css_data23()
        {
            int count = read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
            write.WriteLine("{0} ! source/sinks:", (object)count);
            // The column header line is written only when there is at least one record; an empty
            // list produces just the count line and -999.
            if (count > 0)
                write.WriteLine("! #  z#  e#  s#  c#  mult   CC0  (X, Y, H)min  (X, Y, H)max u");
            for (int index = 1; index <= count; ++index)
            {
                // Each record starts on a new input line; its remaining values are read as
                // successive words.
                int sourceNr = (int)read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                int zoneNr = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                int elementNr = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                int scheduleNr = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                int controlNr = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                float multiplier = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                float initialConc = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                // The copied values come first, then the six zeros and the integer 0. Floats are
                // formatted with ToIG6String like the rest of the output.
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6}  {7} {8} {9}  {10} {11} {12}  {13}", new object[]
                {
          (object) sourceNr,
          (object) zoneNr,
          (object) elementNr,
          (object) scheduleNr,
          (object) controlNr,
          (object) multiplier.ToIG6String(),
          (object) initialConc.ToIG6String(),
          (object) 0.0.ToIG6String(),
          (object) 0.0.ToIG6String(),
          (object) 0.0.ToIG6String(),
          (object) 0.0.ToIG6String(),
          (object) 0.0.ToIG6String(),
          (object) 0.0.ToIG6String(),
          (object) 0
                });
            }
            // The -999 terminator must follow the last record. On a mismatch nothing more is
            // written for this section, and the caller stops the upgrade.
            if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != (short)-999)
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error; see LOG file");
                return true;
            }
            write.WriteLine(-999);
            return false;
        }

        /// <summary>
        /// Rewrites the control super element list. Each element's header and description are
        /// copied, its sub-node list is rewritten by ctrl_data23(true), and its link lines are
        /// copied; no numbers are changed.
        /// </summary>
        private bool ctrlse_data23()
        {
            // Unlike most counts here, this one is read as the next word rather than from the
            // start of a new line, so it depends on where the preceding pass-through left the
            // reader.
            int count = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine("{0} ! control super elements:", (object)count);
            if (count > 0)
                write.WriteLine("! #   f  in out  nn  ni name");
            if (count > 0)
            {
                for (int elementIndex = 1; elementIndex <= count; ++elementIndex)
                {
                    int nr = (int)read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                    int flags = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    int inputs = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    int outputs = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    int nodeCount = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    int linkCount = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                    // The name is the last word of the header line; the description is the whole
                    // following line.
                    string name = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                    string description = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    // Appending a newline to the name writes the header and the description as two
                    // output lines, matching the two reads above.
                    write.WriteLine("{0} {1} {2} {3} {4} {5} {6}{7}", new object[]
          {
            (object) nr,
            (object) flags,
            (object) inputs,
            (object) outputs,
            (object) nodeCount,
            (object) linkCount,
            (object) (name + Environment.NewLine),
            (object) description
          });
                    // With true, ctrl_data23 never returns true and does not look for -999, so its
                    // result is not needed here. The sub-nodes must be read before the link lines
                    // that follow them in the file.
                    ctrl_data23(true);
                    if (linkCount > 0)
                    {
                        // Counting down only sets how many link lines are read; they are still
                        // read and written in file order, four numbers each with a leading space.
                        for (int linkIndex = linkCount; linkIndex > 0; --linkIndex)
                        {
                            int link1 = (int)read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                            int link2 = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                            int link3 = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                            int link4 = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                            write.WriteLine(" {0} {1} {2} {3}", (object)link1, (object)link2, (object)link3, (object)link4);
                        }
                    }
                }
            }
            // The whole super element list must end with -999, otherwise the error is logged and
            // the upgrade stops.
            if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != (short)-999)
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error; see LOG file");
                return true;
            }
            write.WriteLine(-999);
            return false;
        }

        /// <summary>
        /// Rewrites one list of control nodes: either the top-level list (subnodes false) or a
        /// super element's sub-nodes (subnodes true). The two differ only in the count line's label
        /// and in the -999 check, which only the top level does. For each node, the header line and
        /// the line after it are copied, then type-specific data is handled according to the node's
        /// position in typeNames.
        /// </summary>
        private bool ctrl_data23(bool subnodes)
        {
            // A type name's index in this 39-entry array selects the switch case below. "sns"
            // appears at positions 0 and 36, and IndexOf returns the first match, so "sns" nodes
            // take case 0. The trailing empty entry at position 38 has no case and falls to
            // default.
            string[] typeNames = new string[39]
      {
        "sns",
        "sch",
        "set",
        "cvf",
        "dvf",
        "log",
        "pas",
        "mod",
        "hys",
        "abs",
        "bin",
        "dls",
        "dlx",
        "int",
        "rav",
        "inv",
        "and",
        "or",
        "xor",
        "add",
        "sub",
        "mul",
        "div",
        "sum",
        "avg",
        "max",
        "min",
        "lls",
        "uls",
        "lbs",
        "ubs",
        "llc",
        "ulc",
        "pc1",
        "pi1",
        "sup",
        "sns",
        "sph",
        ""
      };
            // The array is copied into a List only so IndexOf can be used for the lookup.
            System.Collections.Generic.List<string> typeList = new System.Collections.Generic.List<string>();
            typeList.AddRange((System.Collections.Generic.IEnumerable<string>)typeNames);
            int count = (int)read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
            if (subnodes)
                write.WriteLine("{0} ! sub-nodes:", (object)count);
            else
                write.WriteLine("{0} ! control nodes:", (object)count);
            if (count > 0)
                write.WriteLine("! # typ seq f n  c1  c2  s# data");
            for (int nodeIndex = 1; nodeIndex <= count; ++nodeIndex)
            {
                int nr = (int)read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                string typeName = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                // A name not in the list gives -1, which also lands in the default case.
                int typeIndex = typeList.IndexOf(typeName);
                int sequence = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                int flags = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                int inputCount = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                int control1 = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                int control2 = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                string label = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7}", new object[]
                {
          (object) nr,
          (object) typeName,
          (object) sequence,
          (object) flags,
          (object) inputCount,
          (object) control1,
          (object) control2,
          (object) label
                });
                // Every node has one more line after its header, which is copied verbatim whatever
                // the node's type.
                string line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                write.WriteLine(line);
                switch (typeIndex)
                {
                    // Case 0 reads four floats, three integers and a label. It writes them back
                    // with three zero floats and an integer 0 inserted before the label.
                    case 0:
                        float value1 = read.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline);
                        float value2 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        float value3 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        float value4 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                        int setting1 = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                        int setting2 = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                        int setting3 = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                        label = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                        write.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11}", new object[]
            {
              (object) value1.ToIG6String(),
              (object) value2.ToIG6String(),
              (object) value3.ToIG6String(),
              (object) value4.ToIG6String(),
              (object) setting1,
              (object) setting2,
              (object) setting3,
              (object) 0.0.ToIG6String(),
              (object) 0.0.ToIG6String(),
              (object) 0.0.ToIG6String(),
              (object) 0,
              (object) label
            });
                        continue;
                    // Types that carry one data line copy it unchanged. These are cases 1 to 5, 7,
                    // 8, 11 to 14, 29, 30 and 33 to 36.
                    case 1:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    case 2:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    case 3:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    case 4:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    case 5:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    // Some types read nothing here and write an empty line, so the output gains a
                    // line the input did not have. Cases 6, 9, 10, 15 to 22, 27, 28, 31, 32 and 37
                    // behave this way.
                    case 6:
                        write.WriteLine();
                        continue;
                    case 7:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    case 8:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    case 9:
                        write.WriteLine();
                        continue;
                    case 10:
                        write.WriteLine();
                        continue;
                    case 11:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    case 12:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    case 13:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    case 14:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    case 15:
                        write.WriteLine();
                        continue;
                    case 16:
                        write.WriteLine();
                        continue;
                    case 17:
                        write.WriteLine();
                        continue;
                    case 18:
                        write.WriteLine();
                        continue;
                    case 19:
                        write.WriteLine();
                        continue;
                    case 20:
                        write.WriteLine();
                        continue;
                    case 21:
                        write.WriteLine();
                        continue;
                    case 22:
                        write.WriteLine();
                        continue;
                    // Cases 23 to 26 read a count from a new line, then that many words, and write
                    // the count and the words on one line. A count of 0 writes just the 0.
                    case 23:
                        int sumCount = (int)read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                        write.Write(sumCount);
                        while (sumCount > 0)
                        {
                            write.Write(" {0}", (object)read.ReadString(clsBribemexReader.ReadTypes.nextword));
                            --sumCount;
                        }
                        write.WriteLine();
                        continue;
                    case 24:
                        int avgCount = (int)read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                        write.Write(avgCount);
                        while (avgCount > 0)
                        {
                            write.Write(" {0}", (object)read.ReadString(clsBribemexReader.ReadTypes.nextword));
                            --avgCount;
                        }
                        write.WriteLine();
                        continue;
                    case 25:
                        int maxCount = (int)read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                        write.Write(maxCount);
                        while (maxCount > 0)
                        {
                            write.Write(" {0}", (object)read.ReadString(clsBribemexReader.ReadTypes.nextword));
                            --maxCount;
                        }
                        write.WriteLine();
                        continue;
                    case 26:
                        int minCount = (int)read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                        write.Write(minCount);
                        while (minCount > 0)
                        {
                            write.Write(" {0}", (object)read.ReadString(clsBribemexReader.ReadTypes.nextword));
                            --minCount;
                        }
                        write.WriteLine();
                        continue;
                    case 27:
                        write.WriteLine();
                        continue;
                    case 28:
                        write.WriteLine();
                        continue;
                    case 29:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    case 30:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    case 31:
                        write.WriteLine();
                        continue;
                    case 32:
                        write.WriteLine();
                        continue;
                    case 33:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    case 34:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    case 35:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    case 36:
                        line = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                        write.WriteLine(line);
                        continue;
                    case 37:
                        write.WriteLine();
                        continue;
                    // An unknown type is logged, and the loop moves to the next node without
                    // reading any type-specific line; the method still returns false.
                    default:
                        clsProject.MessagePasser.RaiseAndLogError(2, "Invalid control type " + typeName);
                        continue;
                }
            }
            // Only the top-level list ends with -999. A sub-node list is followed directly by its
            // super element's link lines.
            if (!subnodes)
            {
                if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != (short)-999)
                {
                    clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error; see LOG file");
                    return true;
                }
                write.WriteLine(-999);
            }
            return false;
        }

        /// <summary>
        /// Rewrites the junction, initial concentration and duct segment sections together. All
        /// three are read completely first, because terminal junctions take their area and loss
        /// coefficient from ducts that come later in the file. Then all three are written in the
        /// new layout. Returns true if any of the three -999 terminators is missing.
        /// </summary>
        private bool jct_duct_data23()
        {
            // Lower bound on the loss coefficient stored on a junction; the duct keeps its
            // unclamped value.
            float minLossCoef = 1f / 1000f;
            System.Collections.Generic.List<C22to23.newjct> junctions = new System.Collections.Generic.List<C22to23.newjct>();
            // This count is read as the next word, continuing the line where the previous section
            // left the reader.
            int junctionCount = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            for (int i = 1; i <= junctionCount; ++i)
            {
                C22to23.newjct newjct = default(C22to23.newjct);
                newjct.nr = (int)read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                // The old flags value is read only to advance the reader and is then replaced by
                // 0.
                newjct.flags = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newjct.flags = 0;
                newjct.jtype = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newjct.jn = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newjct.jw = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newjct.jd = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newjct.jk = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newjct.js = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newjct.jc = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newjct.jl = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newjct.X = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                newjct.Y = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                newjct.relHt = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                newjct.T0 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                newjct.P0 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                newjct.wPset = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                newjct.wPmod = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                newjct.wazm = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                newjct.u_Ht = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newjct.u_XY = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newjct.u_T = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newjct.u_dP = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newjct.icon = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newjct.ddir = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newjct.fdir = read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                // Only junctions with a positive type get terminal handling: type 3 sets flags to
                // 1, and a negative jn turns the type into 3. The flags test runs before the jn
                // test, so it sees the type as read.
                if ((int)newjct.jtype > 0)
                {
                    if ((int)newjct.jtype == 3)
                        newjct.flags = (short)1;
                    if ((int)newjct.jn < 0)
                        newjct.jtype = (short)3;
                }
                junctions.Add(newjct);
            }
            // The junction list must end with -999 before the concentration count is read.
            if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != (short)-999)
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                return true;
            }
            // This is the total number of concentration values; the species count per junction is
            // derived from it.
            int concCount = (int)read.ReadInteger(clsBribemexReader.ReadTypes.nextword);
            int speciesCount;
            // Integer division gives the values per junction: 6 values over 3 junctions gives 2
            // species. With no junctions the species count is 0, which avoids a division by zero.
            if (junctionCount > 0)
                speciesCount = concCount / junctionCount;
            else
                speciesCount = 0;
            // Stored species first, as [species, junction], and written back one junction row at a
            // time below.
            float[,] initialConc = new float[speciesCount, junctionCount];
            if (concCount > 0)
            {
                for (int i = 0; i < junctionCount; ++i)
                {
                    // Each row starts with a junction number, which is discarded; the output
                    // numbers rows by their position instead.
                    read.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline);
                    for (int j = 0; j < speciesCount; ++j)
                        initialConc[j, i] = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                }
            }
            // The concentration block has its own -999 terminator, checked before the ducts are
            // read.
            if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != (short)-999)
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                return true;
            }
            System.Collections.Generic.List<C22to23.newdct> ducts = new System.Collections.Generic.List<C22to23.newdct>();
            int ductCount = (int)read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
            for (int i = 1; i <= ductCount; ++i)
            {
                C22to23.newdct newdct;
                newdct.nr = (int)read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                newdct.fl = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newdct.jn = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newdct.jm = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newdct.je = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newdct.jf = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newdct.js = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newdct.jc = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newdct.pd = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newdct.Ln = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                newdct.An = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                newdct.Am = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                newdct.lc = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                newdct.uL = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                newdct.uA = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                // jn and jm are used as 1-based positions in the junction list, so a value outside
                // 1..junctionCount makes the List indexer throw ArgumentOutOfRangeException. A
                // terminal junction at the jn or jm end takes the duct's An as its area and half
                // the duct's loss coefficient, at least minLossCoef. A junction reached by several
                // ducts keeps the values of the last one read.
                if ((int)junctions[newdct.jn - 1].jtype > 0)
                {
                    // newjct is a struct, so this is a copy; it must be stored back into the list
                    // for the change to take effect.
                    C22to23.newjct newjct = junctions[newdct.jn - 1];
                    newjct.Ad = newdct.An;
                    // For example, an lc of 0.0016 becomes 0.0008, which the duct keeps, while the
                    // junction gets 0.001 after the clamp.
                    float lossCoef = 0.5f * newdct.lc;
                    newdct.lc = lossCoef;
                    if ((double)lossCoef < (double)minLossCoef)
                        lossCoef = minLossCoef;
                    newjct.lc = lossCoef;
                    junctions[newdct.jn - 1] = newjct;
                }
                if ((int)junctions[newdct.jm - 1].jtype > 0)
                {
                    C22to23.newjct newjct = junctions[newdct.jm - 1];
                    newjct.Ad = newdct.An;
                    float lossCoef = 0.5f * newdct.lc;
                    newdct.lc = lossCoef;
                    if ((double)lossCoef < (double)minLossCoef)
                        lossCoef = minLossCoef;
                    newjct.lc = lossCoef;
                    junctions[newdct.jm - 1] = newjct;
                }
                // Duct flags are reset to 0 in the new layout.
                newdct.fl = 0;
                ducts.Add(newdct);
            }
            // The duct list must end with -999; nothing from the three sections has been written
            // yet if this check fails.
            if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != (short)-999)
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error");
                return true;
            }
            // Writing starts only now, when every junction has its final Ad and lc.
            write.WriteLine("{0} ! duct junctions:", (object)junctionCount);
            if (junctionCount > 0)
                write.WriteLine("! J#  f t  z#  dct  k#  s#  c#  l#    X       Y     relHt  T0   P0 icon u.. Terminal:");
            for (int i = 1; i <= junctionCount; ++i)
            {
                C22to23.newjct newjct = junctions[i - 1];
                // jw is not among these columns; it is written in the terminal part below.
                write.Write("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11}", new object[]
                {
          (object) newjct.nr,
          (object) newjct.flags,
          (object) newjct.jtype,
          (object) newjct.jn,
          (object) newjct.jd,
          (object) newjct.jk,
          (object) newjct.js,
          (object) newjct.jc,
          (object) newjct.jl,
          (object) newjct.X.ToIG6String(),
          (object) newjct.Y.ToIG6String(),
          (object) newjct.relHt.ToIG6String()
                });
                write.Write(" {0} {1} {2} {3} {4} {5} {6}", new object[]
                {
          (object) newjct.T0.ToIG6String(),
          (object) newjct.P0.ToIG6String(),
          (object) newjct.icon,
          (object) newjct.u_Ht,
          (object) newjct.u_XY,
          (object) newjct.u_T,
          (object) newjct.u_dP
                });
                // Terminal junctions get an extra " T:" part on the same line. It holds their jw,
                // wind values, area, loss coefficient and directions, mixed with fixed literal
                // values. Other junctions end after the unit columns.
                if ((int)newjct.jtype > 0)
                    write.Write(" T: 0 {0} {1} {2} {3} 0 {4} 0.0314 0 {5} 0 0.8 0 0 {6} {7}", (object)newjct.jw, (object)newjct.wPset.ToIG6String(), (object)newjct.wPmod.ToIG6String(), (object)newjct.wazm.ToIG6String(), newjct.Ad.ToIG6String(), (object)newjct.lc.ToIG6String(), (object)newjct.ddir, (object)newjct.fdir);
                write.WriteLine();
            }
            // These -999 terminators are written without checks, since the input ones were all
            // verified during reading.
            write.WriteLine(-999);
            // The count line is written even when it is 0, in which case only -999 follows.
            write.WriteLine(concCount.ToString() + " ! initial concentrations:");
            if (concCount > 0)
            {
                for (int i = 0; i < junctionCount; ++i)
                {
                    // Rows are numbered by position, replacing the numbers that were discarded on
                    // reading.
                    write.Write((i + 1).ToString() + " ");
                    int j = 0;
                    while (j < speciesCount)
                    {
                        write.Write(initialConc[j, i].ToIG6String() + " ");
                        ++j;
                    }
                    write.WriteLine();
                }
            }
            write.WriteLine(-999);
            write.WriteLine("{0} ! duct segments:", (object)ductCount);
            if (ductCount > 0)
                write.WriteLine("! D#  f  n#  m#  e#  f#  s#  c# dir len Ain Aout sllc u..");
            for (int i = 1; i <= ductCount; ++i)
            {
                C22to23.newdct newdct = ducts[i - 1];
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14}", new object[]
                {
          (object) newdct.nr,
          (object) newdct.fl,
          (object) newdct.jn,
          (object) newdct.jm,
          (object) newdct.je,
          (object) newdct.jf,
          (object) newdct.js,
          (object) newdct.jc,
          (object) newdct.pd,
          (object) newdct.Ln.ToIG6String(),
          (object) newdct.An.ToIG6String(),
          (object) newdct.Am.ToIG6String(),
          (object) newdct.lc.ToIG6String(),
          (object) newdct.uL,
          (object) newdct.uA
                });
            }
            write.WriteLine(-999);
            return false;
        }

        /// <summary>
        /// Rewrites the occupancy schedules. Each header gains a 0 between the row count and the
        /// name, the description line is copied, and each data row is copied with three zero values
        /// appended. Returns true if the list does not end with -999.
        /// </summary>
        private bool osch_data23()
        {
            int count = (int)read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
            write.WriteLine("{0} ! occupancy schedules:", (object)count);
            for (int i = 1; i <= count; ++i)
            {
                int nr = (int)read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                int rowCount = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                string name = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                write.WriteLine("{0} {1} {2} {3}", (object)nr, (object)rowCount, (object)0, (object)name);
                string description = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                write.WriteLine(description);
                // rowCount rows follow the description, one per line.
                while (rowCount > 0)
                {
                    string row = read.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                    // The old row text is kept whole, and three zeros are added after it.
                    write.WriteLine("{0} {1} {2} {3}", (object)row, (object)0.0.ToIG6String(), (object)0.0.ToIG6String(), (object)0.0.ToIG6String());
                    --rowCount;
                }
            }
            if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != (short)-999)
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error; see LOG file");
                return true;
            }
            write.WriteLine(-999);
            return false;
        }

        /// <summary>
        /// Rewrites the zone list. Each zone's fifteen values are copied in order and a trailing
        /// integer 0 is appended. Returns true if the list does not end with -999.
        /// </summary>
        private bool zone_data23()
        {
            // Read as the next word, so this count continues the line where the preceding
            // pass-through left the reader.
            int count = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
            write.WriteLine("{0} ! zones:", (object)count);
            if (count > 0)
                write.WriteLine("! Z#  f  s#  c#  k#  l#  relHt    Vol  T0   P0 name u..  axs  1-D data:");
            for (int index = 1; index <= count; ++index)
            {
                int zoneNr = (int)read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline);
                int flags = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                int scheduleNr = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                int controlNr = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                int kineticNr = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                int levelNr = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                float relHt = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                float volume = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                float T0 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                float P0 = read.ReadSingle(clsBribemexReader.ReadTypes.nextword);
                string name = read.ReadString(clsBribemexReader.ReadTypes.nextword);
                int unit1 = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                int unit2 = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                int unit3 = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                int unit4 = (int)read.ReadShort(clsBribemexReader.ReadTypes.nextword);
                // The output keeps the input order, with the 0 as a sixteenth value at the end of
                // the line.
                write.WriteLine("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14} {15}", new object[]
                {
          (object) zoneNr,
          (object) flags,
          (object) scheduleNr,
          (object) controlNr,
          (object) kineticNr,
          (object) levelNr,
          (object) relHt.ToIG6String(),
          (object) volume.ToIG6String(),
          (object) T0.ToIG6String(),
          (object) P0.ToIG6String(),
          (object) name,
          (object) unit1,
          (object) unit2,
          (object) unit3,
          (object) unit4,
          (object) 0
                });
            }
            // The zone list must end with -999, otherwise the error is logged and the caller stops
            // before the junction data.
            if (read.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline) != (short)-999)
            {
                clsProject.MessagePasser.RaiseAndLogError(2, "PRJ read error; see LOG file");
                return true;
            }
            write.WriteLine(-999);
            return false;
        }
    }
}
