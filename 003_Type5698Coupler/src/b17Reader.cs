using ContamBase;
using ContamBase.nsIcons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using static Type56_98Coupler.MainWindow;

namespace Type56_98Coupler
{
    /// <summary>
    /// Adds sections to the building file. The Add methods throw when their header is missing,
    /// except as noted on AddZoneData.
    /// </summary>
    class b17Reader : FileLineReader
    {
        /// <summary>
        /// One infiltration definition: name becomes the INFILTRATION label, and input is the name
        /// of the input that drives its air change rate.
        /// </summary>
        public class InfiltrationInfo
        {
            public String name;
            public String input;
        }

        /// <summary>
        /// One ventilation definition for zoneName. h_input, a_input and t_input name the inputs
        /// for humidity, airflow and temperature.
        /// </summary>
        public class VentilationInfo
        {
            public String name;
            public String h_input;
            public String a_input;
            public String t_input;
            public String zoneName;
        }

        /// <summary>
        /// Appends each entry of Inputs, separated by spaces, to the INPUTS line two lines below
        /// the first inputs header, then stops.
        /// </summary>
        public void AddInputs(List<String> Inputs)
        {
            var index = 0;
            var finished = false;
            while (!finished)
            {
                if (index >= Lines.Count)
                {
                    throw new Exception("Failed to find inputs in building file.");
                }
                var line = Lines[index];
                if (line.Length > 13)
                {
                    // The length test above keeps Substring(0, 14) from throwing on shorter lines.
                    if (line.Substring(0, 14) == "*  I n p u t s")
                    {
                        var newline = Lines[index + 2];
                        if (newline.Length > 5)
                        {
                            // Lines of six or more characters must begin with INPUTS. Shorter
                            // lines are extended without this check.
                            if (newline.Substring(0, 6) != "INPUTS")
                            {
                                throw new Exception("Failed to insert inputs in building file.");
                            }
                        }
                        foreach (var i in Inputs)
                        {
                            newline = newline + " " + i;
                        }
                        Lines[index + 2] = newline;
                        return;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Inserts two lines per entry two lines below the infiltration header.
        /// </summary>
        public void AddInfiltration(List<InfiltrationInfo> InfiltrationList)
        {
            var index = 0;
            var finished = false;
            while (!finished)
            {
                if (index >= Lines.Count)
                {
                    throw new Exception("Failed to find infiltration in building file.");
                }
                var line = Lines[index];
                if (line.Length > 25)
                {
                    if (line.Substring(0, 26) == "*  I n f i l t r a t i o n")
                    {
                        var linecount = 2;
                        foreach (var i in InfiltrationList)
                        {
                            // Both lines of every entry go in at the same position, so the name
                            // line sits above its AIRCHANGE line, and the list order is reversed.
                            // For entries A and B the result is INFILTRATION B, its AIRCHANGE,
                            // INFILTRATION A, its AIRCHANGE.
                            Lines.Insert(index + linecount, " AIRCHANGE=INPUT 1*" + i.input);
                            Lines.Insert(index + linecount, "INFILTRATION " + i.name);
                        }
                        return;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Visits every zone section. It sets the zone's starting temperature, inserts references
        /// to infiltration, ventilation and gains above its CAPACITANCE line, and adds COUPL inputs
        /// to adjacent walls found before that line.
        /// </summary>
        public void AddZoneData(List<AirConnection> Connections, List<InfiltrationInfo> InfiltrationList, List<VentilationInfo> VentilationList, clsProject prj, bool UseGeneralGains)
        {
            var index = 0;
            var finished = false;
            while (!finished)
            {
                if (index >= Lines.Count)
                {
                    throw new Exception("Failed to find zones in building file.");
                }
                var line = Lines[index];
                if (line.Length > 9)
                {
                    if (line.Substring(0, 10) == "*  Z o n e")
                    {
                        // Headers that start like "*  Z o n e" but are not "*  Z o n e s"
                        // introduce a single zone, whose ZONE line lies two lines below.
                        if (line.Substring(0, 12) != "*  Z o n e s")
                        {
                            index = index + 2;
                            var newline = Lines[index];
                            if (newline.TrimStart().Length > 5)
                            {
                                if (newline.TrimStart().Substring(0, 4) != "ZONE")
                                {
                                    throw new Exception("Failed to insert connections into building file.");
                                }
                            }
                            // Takes the text after the first five characters, meaning the name
                            // after "ZONE ".
                            var zoneName = newline.Substring(5);

                            var linefound = false;
                            while (!linefound)
                            {
                                newline = Lines[++index];
                                if (newline.TrimStart().Length > 10)
                                {
                                    if (newline.TrimStart().Substring(0, 11) == "CAPACITANCE")
                                    {
                                        linefound = true;
                                        int underScoreIndex = zoneName.LastIndexOf("_");
                                        // The zone number is the text after the last underscore.
                                        // The name "Z_3" gives 3, which selects prj.ZoneList[3].
                                        int zoneNr = Convert.ToInt32(zoneName.Substring(underScoreIndex + 1));
                                        var z = prj.ZoneList[zoneNr];
                                        if (z == null)
                                        {
                                            throw new Exception("No CTM Zone found for : " + zoneName);
                                        }
                                        string[] words = null;
                                        //Change the initial zone temperature to the CONTAM zone temperature
                                        words = Lines[index].Split(':');
                                        var sentences = new List<String>();
                                        foreach (var w in words)
                                        {
                                            if (w.Contains("TINITIAL"))
                                            {
                                                // T0 is in kelvin and is written in Celsius. A T0 of
                                                // 293.15 gives "TINITIAL= 20". The invariant culture
                                                // keeps a period as the decimal separator.
                                                sentences.Add(" TINITIAL= " + (z.T0 - 273.15).ToString("g6", System.Globalization.CultureInfo.InvariantCulture) + "      ");
                                            }
                                            else
                                            {
                                                sentences.Add(w);
                                            }
                                        }
                                        Lines[index] = "";
                                        foreach (var sent in sentences)
                                        {
                                            // Joins the parts back with " :". Removing the final
                                            // character below drops the trailing colon and keeps
                                            // one space.
                                            Lines[index] += sent + " :";
                                        }
                                        Lines[index] = Lines[index].Substring(0, Lines[index].Length - 1);

                                        foreach (var connection in Connections)
                                        {
                                            if ((connection.FromZoneName == "AMBIENT") && (connection.ToZoneName.ToUpper() == zoneName.ToUpper()))
                                            {
                                                foreach (var info in InfiltrationList)
                                                {
                                                    // A zone gets an infiltration reference only when an
                                                    // AMBIENT connection leads into it and an entry is
                                                    // named like the zone plus "INF", compared
                                                    // case-insensitively. For zone "Z_3" that is
                                                    // "Z_3INF".
                                                    if (info.name.ToUpper() == zoneName.ToUpper() + "INF")
                                                    {
                                                        // Each insert at index pushes the CAPACITANCE line
                                                        // down. The last line inserted ends up on top, so
                                                        // the order is GAIN, then VENTILATION, then
                                                        // INFILTRATION.
                                                        Lines.Insert(index, " INFILTRATION= " + info.name);
                                                    }
                                                }
                                            }
                                        }

                                        foreach (var ventinfo in VentilationList)
                                        {
                                            // Unlike the infiltration test, this zone name
                                            // comparison is case-sensitive.
                                            if (ventinfo.zoneName == zoneName)
                                            {
                                                Lines.Insert(index, " VENTILATION= " + ventinfo.name);
                                            }
                                        }

                                        if (UseGeneralGains && !z.UNCZN)
                                        {
                                            // This name matches the GAIN definitions that AddGains
                                            // writes.
                                            Lines.Insert(index, " GAIN        = " + z.pld.nr + "_" + z.nr + "_GAIN : SCALE= 1 : GEOPOS= 0");
                                        }
                                    }
                                }
                                if (newline.Length > 3)
                                {
                                    // This test runs for every line scanned before CAPACITANCE. It
                                    // only matches WALL at the very start of an untrimmed line.
                                    if (newline.Substring(0, 4) == "WALL")
                                    {
                                        var index2 = newline.IndexOf("ADJ_CEILING"); //Adiabatic walls have mixing objects
                                        var index3 = newline.IndexOf("ADJ_WALL");
                                        if (index2 >= 0 || index3 >= 0)
                                        {
                                            var index4 = newline.IndexOf("ADJACENT=");
                                            var newline2 = newline.Substring(index4 + 9);
                                            var index5 = newline2.IndexOf(":");
                                            // Takes the name after "ADJACENT=" and drops the
                                            // character before the colon. "ADJACENT=Z_2 : ..."
                                            // gives "Z_2".
                                            var adjZone = newline2.Substring(0, index5 - 1);
                                            foreach (var connection in Connections)
                                            {
                                                if ((connection.FromZoneName.ToUpper() == adjZone.ToUpper()) && (connection.ToZoneName.ToUpper() == zoneName.ToUpper()))
                                                {
                                                    // Assigned is set once a connection has been coupled
                                                    // to a wall, so later walls of the same zone pair
                                                    // are not coupled to it again.
                                                    if (!connection.Assigned)
                                                    {
                                                        // The input name follows the pattern MIX_<adjacent
                                                        // zone>_<this zone>, for example MIX_Z_2_Z_3.
                                                        newline = newline + " : COUPL= INPUT 1*MIX_" + adjZone + "_" + zoneName;
                                                        Lines[index] = newline;
                                                        connection.Assigned = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                index++;
                // Reaching the end of the lines is the normal exit, so every zone section is
                // handled. The "Failed to find zones" exception can only fire when Lines is empty.
                if (index >= Lines.Count)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Inserts four lines per entry two lines below the ventilation header. The VENTILATION
        /// name line comes first, followed by TEMPERATURE, AIRFLOW and HUMIDITY.
        /// </summary>
        public void AddVentilation(List<VentilationInfo> VentilationList)
        {
            var index = 0;
            var finished = false;
            while (!finished)
            {
                if (index >= Lines.Count)
                {
                    throw new Exception("Failed to find ventilation section in the building file.");
                }
                var line = Lines[index];
                if (line.Length > 23)
                {
                    if (line.Substring(0, 24) == "*  V e n t i l a t i o n")
                    {
                        var linecount = 2;
                        foreach (var i in VentilationList)
                        {
                            Lines.Insert(index + linecount, " HUMIDITY=INPUT 1*" + i.h_input);
                            Lines.Insert(index + linecount, " AIRFLOW=INPUT 1*" + i.a_input);
                            Lines.Insert(index + linecount, " TEMPERATURE=INPUT 1*" + i.t_input);
                            // Every entry is inserted at the same position, so entries appear in
                            // reverse list order, as in AddInfiltration.
                            Lines.Insert(index + linecount, "VENTILATION " + i.name);
                        }
                        return;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Writes one GAIN definition for each zone that is not UNCZN. The definitions start two
        /// lines below the gains header, and each is named after pld.nr and the zone's nr.
        /// </summary>
        public void AddGains(float GeneralGains, clsProject project)
        {
            var index = 0;
            var finished = false;
            while (!finished)
            {
                if (index >= Lines.Count)
                {
                    throw new Exception("Failed to add gains in building file.");
                }
                var line = Lines[index];
                if (line.Length > 22)
                {
                    if (line.Substring(0, 23) == "*  O t h e r  G a i n s")
                    {
                        index = index + 2;
                        var newline = Lines[index];
                        foreach (var zone in project.ZoneList)
                        {
                            if (!zone.UNCZN)
                            {
                                // The convective value is GeneralGains times Vol divided by
                                // pld.Delht. GeneralGains 5, Vol 60 and Delht 3 give 100.
                                Lines.Insert(index, " CONVECTIVE=" + (GeneralGains * (zone.Vol / zone.pld.Delht)).ToString(System.Globalization.CultureInfo.InvariantCulture) + " : RADIATIVE=0 : HUMIDITY=0");
                                Lines.Insert(index, "GAIN " + zone.pld.nr + "_" + zone.nr + "_GAIN");
                                // Moving past the two inserted lines keeps the zones in list
                                // order, each GAIN line above its CONVECTIVE line.
                                index = index + 2;
                            }
                        }
                        // Stops the loop after the first matching header, once the increment below
                        // has run.
                        finished = true;
                    }
                }
                index++;
            }
        }
    }
}
