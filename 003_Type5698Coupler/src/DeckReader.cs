/*
 * Rewires a deck file, held as a list of text lines, so that the units tagged TYPE 56 and TYPE 98
 * feed each other. CoupleDeckFile fixes the order of work. The file is read into Lines, and
 * FindUnitNumbers stores each unit's number in the shared fields. Type 56 inputs are then pointed
 * at Type 98 outputs, and Type 98 inputs at Type 56 outputs and at an optional TYPE 15 or TYPE 109
 * unit. Finally the edited lines are written to a new path.
 */
using System;
using System.Collections.Generic;

namespace Type56_98Coupler
{
    class DeckReader : FileLineReader
    {
        /// <summary>
        /// Filled by FindUnitNumbers; the last two stay -1 when their unit is absent.
        /// </summary>
        int T56UnitNumber;
        int T98UnitNumber;
        int T109UnitNumber;
        int T15UnitNumber;

        /// <summary>
        /// A line counts as a unit header when it holds both "UNIT" and the type tag. The number is
        /// the token between the first and second spaces, so for "UNIT 12 TYPE 56" firstSpace is 5,
        /// nextSpace is 7 and the token is "12". If several lines match, the last one wins.
        /// </summary>
        private void FindUnitNumbers()
        {
            bool foundT56 = false, foundT98 = false;
            // Reset on each call so that an absent optional unit reads -1.
            T109UnitNumber = -1;
            T15UnitNumber = -1;

            foreach (string line in Lines)
            {

                if (line.IndexOf("TYPE 56") >= 0 && line.IndexOf("UNIT") >= 0)
                {
                    int firstSpace = line.IndexOf(" ") + 1;
                    int nextSpace = line.IndexOf(" ", firstSpace);

                    string unitNumberString = line.Substring(firstSpace, nextSpace - firstSpace);

                    // A parse failure is rethrown with a message naming the type and the offending
                    // text.
                    try
                    {
                        T56UnitNumber = Convert.ToInt32(unitNumberString);
                    }
                    catch
                    {
                        throw new System.Exception("Unable to interpret Type 56's unit number: " + unitNumberString);
                    }

                    foundT56 = true;
                }
                if (line.IndexOf("TYPE 98") >= 0 && line.IndexOf("UNIT") >= 0)
                {
                    int firstSpace = line.IndexOf(" ") + 1;
                    int nextSpace = line.IndexOf(" ", firstSpace);

                    string unitNumberString = line.Substring(firstSpace, nextSpace - firstSpace);
                    try
                    {
                        T98UnitNumber = Convert.ToInt32(unitNumberString);
                    }
                    catch
                    {
                        throw new Exception("Unable to interpret Type 98's unit number: " + unitNumberString);
                    }

                    foundT98 = true;
                }
                if (line.IndexOf("TYPE 109") >= 0 && line.IndexOf("UNIT") >= 0)
                {
                    int firstSpace = line.IndexOf(" ") + 1;
                    int nextSpace = line.IndexOf(" ", firstSpace);

                    string unitNumberString = line.Substring(firstSpace, nextSpace - firstSpace);

                    try
                    {
                        T109UnitNumber = Convert.ToInt32(unitNumberString);
                    }
                    catch
                    {
                        throw new System.Exception("Unable to interpret Type 109's unit number: " + unitNumberString);
                    }
                }
                if (line.IndexOf("TYPE 15") >= 0 && line.IndexOf("UNIT") >= 0)
                {
                    int firstSpace = line.IndexOf(" ") + 1;
                    int nextSpace = line.IndexOf(" ", firstSpace);

                    string unitNumberString = line.Substring(firstSpace, nextSpace - firstSpace);

                    try
                    {
                        T15UnitNumber = Convert.ToInt32(unitNumberString);
                    }
                    catch
                    {
                        throw new System.Exception("Unable to interpret Type 15's unit number: " + unitNumberString);
                    }
                }
            }

            if (!foundT56)
                throw new System.Exception("Unable to find Type 56 in deck file.");

            if (!foundT98)
                throw new System.Exception("Unable to find Type 98 in deck file.");

        }

        /// <summary>
        /// Order matters here. Each Set method writes the other unit's number, so FindUnitNumbers
        /// must run first, and both methods edit Lines in place before WriteFile saves them.
        /// </summary>
        public void CoupleDeckFile(string path, List<string> Inputs, List<string> Outputs, string newPath, ContamBase.clsProject prj)
        {
            ReadFile(path);

            FindUnitNumbers();

            SetType56Inputs(Outputs);

            SetType98Inputs(Inputs, prj);

            WriteFile(newPath);
        }

        private void SetType98Inputs(List<string> Inputs, ContamBase.clsProject prj)
        {
            //Find type98.
            int i;
            string line;
            for (i = 0; i < Lines.Count; i++)
            {
                line = Lines[i];

                if(line.IndexOf("TYPE 98") >= 0 && line.IndexOf("UNIT") >= 0)
                    break;
                
            }
            
            // The INPUTS search starts at the header line, and the line after the keyword is the
            // first input line.
            while (i < Lines.Count)
            {
                string line2 = Lines[i];

                if(line2.IndexOf("INPUTS") >= 0)
                {
                    i++;
                    break;
                }

                i++;
            }

            int Index = 1;
            foreach (string input in Inputs)
            {
                // Entries after WTH_AmbientTemp are never wired.
                if (input == "WTH_AmbientTemp")
                    break;

                int n = input.LastIndexOf("_");

                // The zone number is the text after the last underscore, so a name ending in "_4"
                // indexes prj.ZoneList[4].
                int zoneNo = Convert.ToInt32(input.Substring(n+1));

                // A SYS_N zone still owns a deck line, so i skips past it, but Index stays where
                // it is.
                if (prj.ZoneList[zoneNo].SYS_N)
                {
                    i++;
                    continue;
                }

                if(Lines[i].IndexOf("[unconnected]") == -1)
                    throw new Exception("The wrong number of unconnected inputs was found on Type 98.");

                // Index steps by 2, so with Type 56 as unit 12 the wired lines read "12,1", "12,3"
                // and "12,5".
                Lines[i] = T56UnitNumber.ToString()+","+Index.ToString();
                i++;
                Index += 2;
            }
            // The next four lines are overwritten without the placeholder check, and TYPE 15 takes
            // precedence over TYPE 109.
            if (T15UnitNumber > -1)
            {
                Lines[i++] = T15UnitNumber.ToString() + ",1";
                Lines[i++] = "atm_to_Pa";
                Lines[i++] = T15UnitNumber.ToString() + ",8";
                Lines[i++] = T15UnitNumber.ToString() + ",9";

                for (; i < Lines.Count; i++)
                {
                    line = Lines[i];

                    if (line.Trim().IndexOf("END") == 0)
                    {
                        // Every insert uses index i, so the block appears in the file in the
                        // reverse of this order, just above the first line that starts with END.
                        // If no such line exists, nothing is inserted.
                        Lines.Insert(i, "");
                        Lines.Insert(i, "*------------------------------------------------------------------------------");
                        Lines.Insert(i, "");
                        Lines.Insert(i, "*$POSITION 113 593");
                        Lines.Insert(i, "*$LAYER Main");
                        Lines.Insert(i, "*$UNIT_NAME atm_to_Pa");
                        Lines.Insert(i, "atm_to_Pa = [" + T15UnitNumber + ",10]*101325");
                        Lines.Insert(i, "EQUATIONS 1");
                        Lines.Insert(i, "* ");
                        Lines.Insert(i, "* EQUATIONS \"atm_to_Pa\"");
                        Lines.Insert(i, "");
                        // Returning here stops the scan from reaching END again, which now sits
                        // eleven lines lower.
                        return;
                    }
                }
            }
            else if (T109UnitNumber > -1)
            {
                Lines[i++] = T109UnitNumber.ToString() + ",1";
                Lines[i++] = T109UnitNumber.ToString() + ",5";
                Lines[i++] = T109UnitNumber.ToString() + ",3";
                Lines[i++] = T109UnitNumber.ToString() + ",4";
            }
        }

        /// <summary>
        /// Locates the Type 56 inputs the same way SetType98Inputs does, then skips to the first
        /// line containing Outputs[0] in upper case. Outputs must therefore be non-empty, and the
        /// lines before that match stay unchanged.
        /// </summary>
        private void SetType56Inputs(List<string> Outputs)
        {
            //Find type56.
            int i;
            string line;
            for (i = 0; i < Lines.Count; i++)
            {
                line = Lines[i];

                if (line.IndexOf("TYPE 56") >= 0 && line.IndexOf("UNIT") >= 0)
                    break;

            }

            while (i < Lines.Count)
            {
                string line2 = Lines[i];

                if (line2.IndexOf("INPUTS") >= 0)
                {
                    i++;
                    break;
                }

                i++;
            }

            //First, cycle to the start of the infiltration-to-zone outputs.
            while(i < Lines.Count)
            {
                string line2 = Lines[i];

                if(line2.IndexOf(Outputs[0].ToUpper()) >= 0)
                    break;

                i++;
            }

            int Index = 1;
            foreach (string output in Outputs)
            {
                // EXFIL_ and "ambt" outputs consume no deck line, but Index still advances so that
                // it equals the 1-based position in Outputs. For A, EXFIL_1, B with Type 98 as
                // unit 7, the deck gets "7,1" and then "7,3".
                if (output.IndexOf("EXFIL_") >= 0)
                {
                    Index++;
                    continue;
                }

                if (output.ToLower().IndexOf("ambt") >= 0)
                {
                    Index++;
                    continue;
                }

                if(Lines[i].IndexOf("[unconnected]") == -1)
                    throw new Exception("The wrong number of unconnected inputs was found on Type 56.");

                Lines[i] = T98UnitNumber.ToString()+","+Index.ToString();
                i++;
                Index++;
            }
        }
    }
}
