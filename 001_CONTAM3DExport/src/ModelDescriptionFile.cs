/*
 * Writes an FMI 1.0 model description XML file and, alongside it, builds the IDF text lines that
 * the caller receives as the return value. A single counter gives every ScalarVariable a
 * consecutive valueReference from 1, in this order: zone temperature inputs, four weather inputs,
 * named controls of one type, zone-to-zone airflow outputs, ambient-to-zone outputs,
 * zone-to-ambient outputs, then named controls of a second type. Each IDF object that exchanges
 * data with the FMU names the same variable string written to the XML, so the two outputs must be
 * built together. Airflow paths are first collapsed into a symmetric connection matrix, and only
 * that matrix decides which airflow variables and IDF objects appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ContamBase.nsIcons;
using System.IO;
using ContamBase.nsControls;

namespace CONTAM3DExport
{
    class ModelDescriptionFile
    {
        /// <summary>
        /// Overwrites the file at ModelDescriptionFileName and returns the IDF lines without
        /// writing them anywhere. Zones, controls and paths are read from index 1 up to Count
        /// inclusive, so the project lists are treated as 1-based. Every IDF zone name is built as
        /// "level_zone" from pld.nr and nr, for example "2_5" for zone 5 on level 2.
        /// </summary>
        public List<string> CreateModelDescriptionFiles(string ModelDescriptionFileName, ContamBase.clsProject project)
        {
            List<string> strNames = new List<string>();
            // Next valueReference to hand out, incremented right after each ScalarVariable. For
            // example, with two zones that pass the check below, the temperatures get 1 and 2,
            // then AmbientTemp 3, BarometricPressure 4, WindSpeed 5 and WindDirection 6.
            int initialvarcount = 1;

            //create idf part.
            strNames.Add("");
            // The ExternalInterface objects are added once, before any per-zone objects, and they
            // name the FMU file CONTAM_FMU.fmu that every later import object refers to.
            strNames.Add("ExternalInterface,");
            strNames.Add("    FunctionalMockupUnitImport;    !- Name of External Interface");
            strNames.Add("");
            strNames.Add("ExternalInterface:FunctionalMockupUnitImport,");
            strNames.Add("    CONTAM_FMU.fmu,          !- FMU File Name");
            strNames.Add("    0,                       !- FMU Timeout in milli-seconds");
            strNames.Add("    1;                       !- FMU LoggingOn");

            strNames.Add("");
            // Every ZoneMixing, infiltration and ventilation object emitted below names Always1 as
            // its schedule, so this object must stay in the list.
            strNames.Add("Schedule:Constant,");
            strNames.Add("    Always1,                 !- Name");
            strNames.Add("    Any Number,              !- Schedule Type Limits Name");
            strNames.Add("    1;                       !- Hourly Value");


            // The using block disposes the writer, which flushes and closes the file, even if an
            // exception leaves the method early.
            using (StreamWriter sw = new StreamWriter(ModelDescriptionFileName))
            {
                // The writer's default encoding, UTF-8, is the one declared.
                sw.WriteLine(@"<?xml version=""1.0"" encoding=""UTF-8""?>");
                sw.WriteLine("<fmiModelDescription");
                sw.WriteLine(@"  fmiVersion=""1.0""");
                sw.WriteLine(@"  modelName=""CONTAM_FMU""");
                sw.WriteLine(@"  modelIdentifier=""CONTAM_FMU""");
                // The guid is a fixed literal and does not depend on the project, so every
                // generated file carries the same value.
                sw.WriteLine(@"  guid=""{818642F1-D7D4-4DC7-8549-554862454199}""");
                sw.WriteLine(@"  variableNamingConvention=""structured""");
                sw.WriteLine(@"  numberOfContinuousStates=""0""");
                sw.WriteLine(@"  numberOfEventIndicators=""0"">");
                sw.WriteLine("<ModelVariables>");

                // The first pass over the zones runs before the weather variables, so the weather
                // valueReferences shift by one for each zone written here.
                for (int i = 1; i <= project.ZoneList.Count; i++)
                {
                    Zone currentZone = project.ZoneList[i];

                    // Zones flagged SYS_N get neither a temperature variable nor any IDF objects
                    // in this pass.
                    if (!currentZone.SYS_N)
                    {
                        // Argument {0} fills the name and {1} the valueReference. Zone 5 on level
                        // 2 gives the name "ZoneTemplv2zn5".
                        sw.WriteLine(@"  <ScalarVariable name=""{0}"" valueReference=""{1}"" causality=""input"">", "ZoneTemplv" + currentZone.pld.nr.ToString() + "zn" + currentZone.nr.ToString(), initialvarcount.ToString());
                        initialvarcount = initialvarcount + 1;
                        sw.WriteLine("    <Real/>");
                        sw.WriteLine("  </ScalarVariable>");

                        strNames.Add("");
                        strNames.Add("ExternalInterface:FunctionalMockupUnitImport:From:Variable,");
                        // The index key "level_zone" ties the zone's Zone Mean Air Temperature to
                        // the FMU input of the same zone. The FMU Variable Name written a few
                        // lines below has to match the XML name exactly.
                        strNames.Add("    " + currentZone.pld.nr + "_" + currentZone.nr + ",                     !- Output:Variable Index Key Name");
                        strNames.Add("    Zone Mean Air Temperature,  !- Output:Variable Name");
                        strNames.Add("    CONTAM_FMU.fmu,          !- FMU File Name");
                        strNames.Add("    CONTAM_FMU,              !- FMU Instance Name");
                        strNames.Add("    ZoneTemplv" + currentZone.pld.nr + "zn" + currentZone.nr +"; !- FMU Variable Name");



                        strNames.Add("");
                        // A Timestep Output:Variable is also requested for each exported zone
                        // temperature.
                        strNames.Add("Output:Variable,");
                        strNames.Add("    " + currentZone.pld.nr + "_" + currentZone.nr + ",                     !- Key Value");
                        strNames.Add("    Zone Mean Air Temperature,  !- Variable Name");
                        strNames.Add("    Timestep;                !- Reporting Frequency");
                    }
                }
                // The four weather inputs are written on every run, even for a project with no
                // zones, and they always come right after the zone temperatures.
                sw.WriteLine(@"  <ScalarVariable name=""AmbientTemp"" valueReference=""{0}"" causality=""input"">"  , initialvarcount.ToString());
                initialvarcount = initialvarcount + 1;
                sw.WriteLine("    <Real/>");
                sw.WriteLine("  </ScalarVariable>");

                sw.WriteLine(@"  <ScalarVariable name=""BarometricPressure"" valueReference=""{0}"" causality=""input"">", initialvarcount.ToString());
                initialvarcount = initialvarcount + 1;
                sw.WriteLine("    <Real/>");
                sw.WriteLine("  </ScalarVariable>");

                sw.WriteLine(@"  <ScalarVariable name=""WindSpeed"" valueReference=""{0}"" causality=""input"">", initialvarcount.ToString());
                initialvarcount = initialvarcount + 1;
                sw.WriteLine("    <Real/>");
                sw.WriteLine("  </ScalarVariable>");

                sw.WriteLine(@"  <ScalarVariable name=""WindDirection"" valueReference=""{0}"" causality=""input"">", initialvarcount.ToString());
                initialvarcount = initialvarcount + 1;
                sw.WriteLine("    <Real/>");
                sw.WriteLine("  </ScalarVariable>");

                strNames.Add("");
                // Each weather input is fed from the Environment key. The FMU Variable Names here
                // must match the literal XML names written above.
                strNames.Add("ExternalInterface:FunctionalMockupUnitImport:From:Variable,");
                strNames.Add("    Environment,             !- Output:Variable Index Key Name");
                strNames.Add("    Site Outdoor Air Drybulb Temperature,        !- Output:Variable Name");
                strNames.Add("    CONTAM_FMU.fmu,          !- FMU File Name");
                strNames.Add("    CONTAM_FMU,              !- FMU Instance Name");
                strNames.Add("    AmbientTemp;             !- FMU Variable Name");

                strNames.Add("");
                strNames.Add("ExternalInterface:FunctionalMockupUnitImport:From:Variable,");
                strNames.Add("    Environment,             !- Output:Variable Index Key Name");
                strNames.Add("    Site Outdoor Air Barometric Pressure,  !- Output:Variable Name");
                strNames.Add("    CONTAM_FMU.fmu,          !- FMU File Name");
                strNames.Add("    CONTAM_FMU,              !- FMU Instance Name");
                strNames.Add("    BarometricPressure;      !- FMU Variable Name");


                strNames.Add("");
                strNames.Add("ExternalInterface:FunctionalMockupUnitImport:From:Variable,");
                strNames.Add("    Environment,             !- Output:Variable Index Key Name");
                strNames.Add("    Site Wind Speed,         !- Output:Variable Name");
                strNames.Add("    CONTAM_FMU.fmu,          !- FMU File Name");
                strNames.Add("    CONTAM_FMU,              !- FMU Instance Name");
                strNames.Add("    WindSpeed;               !- FMU Variable Name");

                strNames.Add("");
                strNames.Add("ExternalInterface:FunctionalMockupUnitImport:From:Variable,");
                strNames.Add("    Environment,             !- Output:Variable Index Key Name");
                strNames.Add("    Site Wind Direction,     !- Output:Variable Name");
                strNames.Add("    CONTAM_FMU.fmu,          !- FMU File Name");
                strNames.Add("    CONTAM_FMU,              !- FMU Instance Name");
                strNames.Add("    WindDirection;           !- FMU Variable Name");



                // A matching Timestep Output:Variable is requested for each of the four site
                // values.
                strNames.Add("");
                strNames.Add("Output:Variable,");
                strNames.Add("    Environment,             !- Key Value");
                strNames.Add("    Site Outdoor Air Drybulb Temperature,        !- Variable Name");
                strNames.Add("    Timestep;                !- Reporting Frequency");

                strNames.Add("");
                strNames.Add("Output:Variable,");
                strNames.Add("    Environment,             !- Key Value");
                strNames.Add("    Site Outdoor Air Barometric Pressure,  !- Variable Name");
                strNames.Add("    Timestep;                !- Reporting Frequency");

                strNames.Add("");
                strNames.Add("Output:Variable,");
                strNames.Add("    Environment,             !- Key Value");
                strNames.Add("    Site Wind Speed,              !- Variable Name");
                strNames.Add("    Timestep;                !- Reporting Frequency");

                strNames.Add("");
                strNames.Add("Output:Variable,");
                strNames.Add("    Environment,             !- Key Value");
                strNames.Add("    Site Wind Direction,          !- Variable Name");
                strNames.Add("    Timestep;                !- Reporting Frequency");

                // Only CTYPE_2 controls with a non-empty name become inputs, and they get no IDF
                // lines.
                for (int i = 1; i <= project.CtrlList.Count; i++)
                {
                    baseControl control = project.CtrlList[i];
                    if (control.control_type == baseControl.controlType.CTYPE_2 && control.Name.Length > 0)
                    {
                        // SecurityElement.Escape turns characters such as &, < and quotes into XML
                        // entities so the name stays valid inside the attribute. The prefix is
                        // joined with no separator, so a control named "V1" becomes
                        // "ControlInputV1".
                        sw.WriteLine(@"  <ScalarVariable name=""{0}"" valueReference=""{1}"" causality=""input"">", "ControlInput" + System.Security.SecurityElement.Escape(control.Name), initialvarcount.ToString());
                        initialvarcount = initialvarcount + 1;
                        sw.WriteLine("    <Real/>");
                        sw.WriteLine("  </ScalarVariable>");

                    }
                }

                //Start with zone to zone mixing, we have to make sure we have all the flow elements defined in the CONTAM model here.
                //we are making a assumption that only one flow element (mixing) is defined from one zone to another in one direction.


                int[,] PathtoPathMatrix = new int[project.ZoneList.Count + 2, project.ZoneList.Count + 2];
                // The connection matrix has Count + 2 rows and columns. Index 0 is unused,
                // 1..Count are zones and Count + 1 stands for ambient. Paths mark the cells
                // indexed by zone nr, while the loops below read project.ZoneList[i] for row i, so
                // zone nr values are treated as list positions.
                for (int p = 1; p <= project.PathList.Count; p++)
                {
                    ContamBase.nsIcons.Path path = project.PathList[p];
                    int zone1 = path.zn.nr;
                    // A zone number of -1 on either side of a path is moved to the ambient slot
                    // Count + 1.
                    if (zone1 == -1)
                    {
                        zone1 = project.ZoneList.Count + 1; //so to be consistent with ambient 
                    }
                    int zone2 = path.zm.nr;
                    if (zone2 == -1)
                    {
                        zone2 = project.ZoneList.Count + 1; //so to be consistent with ambient 
                    }
                    // Paths flagged AHS_P are left out of the matrix entirely.
                    if (!path.AHS_P)
                    {
                        //assume one and only one flow element per path, otherweise there will be no assigment here in the xml file, this will be a protential problem with this method.
                        switch (path.afe.afeType)
                        {
                            // Every listed element type marks the pair in both directions, so the
                            // matrix is always symmetric. Several paths between the same two zones
                            // collapse into a single mark, so they produce only one variable per
                            // direction.
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.PL_ORFC:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.PL_LEAK1:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.PL_LEAK2:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.PL_LEAK3:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.PL_CONN:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.PL_QCN:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.PL_FCN:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.PL_TEST1:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.PL_TEST2:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.PL_CRACK:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.PL_STAIR:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.PL_SHAFT:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.PL_BDQ:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.PL_BDF:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.QF_QAB:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.QF_FAB:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.QF_CRACK:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.QF_TEST2:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DR_DOOR:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DR_PL2:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.FN_CMF:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.FN_CVF:
                            case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.FN_FAN:
                                //Add to which can be a matrix to store which ail flow element exist
                                PathtoPathMatrix[zone1, zone2] = 1;
                                // Because of this mirror write, a path between zone 3 and ambient
                                // sets both [3, Count+1] and [Count+1, 3]. That zone then gets
                                // both an infiltration and an exfiltration variable below.
                                PathtoPathMatrix[zone2, zone1] = 1;
                                break;
                            default:
                                // Any other element type is reported as a critical error. If
                                // RaiseError returns, the path is simply not marked.
                                ContamBase.clsProject.MessagePasser.RaiseError(ContamBase.Common.A3dException.ErrorSeverity.Critical, "Invalid flow element in path: " + path.nr);
                                break;
                        }


                    }
                }

                // Each counter numbers its own actuator names from 1 (ZoneMixing1, Infiltration1,
                // Exfiltration1) and is independent of the valueReference counter.
                int CountZone2ZoneMixing = 1;
                int CountInfiltration = 1;
                int CountExfiltration = 1;
                // Rows and columns run over zones only. The ambient column is checked after the
                // inner loop, and the ambient row is handled in its own loop further down.
                for (int i = 1; i < project.ZoneList.Count + 1; i++)
                {
                    Zone Zone1 = project.ZoneList[i];
                    for (int j = 1; j < project.ZoneList.Count + 1; j++)
                    {
                        // Since the matrix is symmetric, a connection between zones 1 and 2 is
                        // found twice, at (1,2) and (2,1), which yields one output variable and
                        // one ZoneMixing object for each direction.
                        if (PathtoPathMatrix[i, j] != 0) //found a mixing
                        {
                            Zone Zone2 = project.ZoneList[j];

                            // Column zone Zone2 is written as the source and row zone Zone1 as the
                            // target. For example, i = 1, j = 2 on level 1 gives
                            // "AirflowConnectionlv1zn2tolv1zn1".
                            sw.WriteLine(@"  <ScalarVariable name=""{0}"" valueReference=""{1}"" causality=""output"">", "AirflowConnectionlv" + Zone2.pld.nr + "zn" + Zone2.nr + "tolv" + Zone1.pld.nr + "zn" + Zone1.nr, initialvarcount.ToString());
                            initialvarcount = initialvarcount + 1;
                            sw.WriteLine("    <Real/>");
                            sw.WriteLine("  </ScalarVariable>");

                            strNames.Add("");
                            strNames.Add("ZoneMixing,");
                            // The object name is "source_target", for example "1_2_1_1". Zone Name
                            // is the receiving zone and Source Zone Name is the sending zone.
                            strNames.Add("    " + Zone2.pld.nr + "_" + Zone2.nr + "_" + Zone1.pld.nr + "_" + Zone1.nr + ",                 !- Name");
                            strNames.Add("    "+Zone1.pld.nr+"_"+Zone1.nr+",                     !- Zone Name");
                            strNames.Add("    Always1,                 !- Schedule Name");
                            strNames.Add("    Flow/Zone,               !- Design Flow Rate Calculation Method");
                            strNames.Add("    1.3,                     !- Design Flow Rate {m3/s}");
                            strNames.Add("    ,                        !- Flow Rate per Zone Floor Area {m3/s-m2}");
                            strNames.Add("    ,                        !- Flow Rate per Person {m3/s-person}");
                            strNames.Add("    ,                        !- Air Changes per Hour {1/hr}");
                            strNames.Add("    "+Zone2.pld.nr+"_"+Zone2.nr+";                     !- Source Zone Name");

                            strNames.Add("");
                            strNames.Add("ExternalInterface:FunctionalMockupUnitImport:To:Actuator,");
                            strNames.Add("    ZoneMixing"+CountZone2ZoneMixing+ ",             !- Name");
                            // The actuator finds its component by this unique name, so it must
                            // equal the ZoneMixing name built above character for character.
                            strNames.Add("    "+Zone2.pld.nr+"_"+Zone2.nr+"_"+Zone1.pld.nr+"_"+Zone1.nr+",                 !- Actuated Component Unique Name");
                            strNames.Add("    ZoneMixing,              !- Actuated Component Type");
                            strNames.Add("    Air Exchange Flow Rate,  !- Actuated Component Control Type");
                            strNames.Add("    CONTAM_FMU.fmu,          !- FMU File Name");
                            strNames.Add("    CONTAM_FMU,              !- FMU Instance Name");
                            // The actuated flow rate is read from the same output variable written
                            // to the XML for this zone pair, and it starts at 0.
                            strNames.Add("    AirflowConnectionlv" + Zone2.pld.nr + "zn" + Zone2.nr + "tolv" + Zone1.pld.nr + "zn" + Zone1.nr + ",   !- FMU Variable Name");
                            strNames.Add("    0;                       !- Initial Value");

                            CountZone2ZoneMixing = CountZone2ZoneMixing + 1;
                        }
                    }

                    //infiltration
                    if (PathtoPathMatrix[i, project.ZoneList.Count + 1] != 0) //found a mixing
                    {
                        // A mark in the ambient column means the zone touches ambient, so each
                        // such zone gets at most one infiltration variable, whatever the number of
                        // paths.
                        sw.WriteLine(@"  <ScalarVariable name=""{0}"" valueReference=""{1}"" causality=""output"">", "AirflowConnectionAMBIENTtolv" + Zone1.pld.nr + "zn" + Zone1.nr, initialvarcount.ToString());
                        initialvarcount = initialvarcount + 1;
                        sw.WriteLine("    <Real/>");
                        sw.WriteLine("  </ScalarVariable>");

                        strNames.Add("");
                        strNames.Add("ZoneInfiltration:DesignFlowRate,");
                        strNames.Add("    Infil_" + Zone1.pld.nr + "_" + Zone1.nr + ",               !- Name");
                        strNames.Add("    " + Zone1.pld.nr + "_" + Zone1.nr + ",                     !- Zone or ZoneList Name");
                        strNames.Add("    Always1,                 !- Schedule Name");
                        strNames.Add("    Flow/Zone,               !- Design Flow Rate Calculation Method");
                        strNames.Add("    1.1,                     !- Design Flow Rate {m3/s}");
                        strNames.Add("    ,                        !- Flow per Zone Floor Area {m3/s-m2}");
                        strNames.Add("    ,                        !- Flow per Exterior Surface Area {m3/s-m2}");
                        strNames.Add("    ,                        !- Air Changes per Hour {1/hr}");
                        // Only the constant coefficient is 1 and the temperature and wind
                        // coefficients are 0, so the object's flow has no weather terms.
                        strNames.Add("    1,                       !- Constant Term Coefficient");
                        strNames.Add("    0,                       !- Temperature Term Coefficient");
                        strNames.Add("    0,                       !- Velocity Term Coefficient");
                        strNames.Add("    0;                       !- Velocity Squared Term Coefficient");

                        strNames.Add("");
                        strNames.Add("ExternalInterface:FunctionalMockupUnitImport:To:Actuator,");
                        strNames.Add("    Infiltration" + CountInfiltration.ToString() + ",           !- Name");
                        // The actuator names its component with the INFIL_ prefix, and the FMU
                        // variable it reads is the ambient-to-zone name written above.
                        strNames.Add("    INFIL_" + Zone1.pld.nr + "_" + Zone1.nr + ",               !- Actuated Component Unique Name");
                        strNames.Add("    Zone Infiltration,       !- Actuated Component Type");
                        strNames.Add("    Air Exchange Flow Rate,  !- Actuated Component Control Type");
                        strNames.Add("    CONTAM_FMU.fmu,          !- FMU File Name");
                        strNames.Add("    CONTAM_FMU,              !- FMU Instance Name");
                        strNames.Add("    AirflowConnectionAMBIENTtolv" + Zone1.pld.nr + "zn" + Zone1.nr + ",  !- FMU Variable Name");
                        strNames.Add("    0;                       !- Initial Value");

                        CountInfiltration = CountInfiltration + 1;
                    }
                }

                // Reading the ambient row, which matches the ambient column by symmetry, means
                // every zone that got an infiltration variable also gets an exfiltration variable
                // here.
                int MainZone = project.ZoneList.Count + 1; //i.e ambient
                for (int j = 1; j < project.ZoneList.Count + 1; j++)
                {
                    //Exfiltration
                    if (PathtoPathMatrix[MainZone, j] != 0) //found a mixing
                    {
                        Zone Zone1 = project.ZoneList[j];
                        // Zone 3 on level 1 gives "AirflowConnectionlv1zn3toAMBIENT".
                        sw.WriteLine(@"  <ScalarVariable name=""{0}"" valueReference=""{1}"" causality=""output"">", "AirflowConnectionlv" + Zone1.pld.nr + "zn" + Zone1.nr + "toAMBIENT", initialvarcount.ToString());
                        initialvarcount = initialvarcount + 1;
                        sw.WriteLine("    <Real/>");

                        sw.WriteLine("  </ScalarVariable>");


                        strNames.Add("");
                        // Exfiltration is modeled as an Exhaust ZoneVentilation:DesignFlowRate
                        // with zero fan pressure rise, unit efficiency and only the constant
                        // coefficient set. Its indoor and outdoor temperature bounds span -100 to
                        // 100 C and its maximum wind speed is 40 m/s.
                        strNames.Add("ZoneVentilation:DesignFlowRate,");
                        strNames.Add("    Exfil_" + Zone1.pld.nr + "_" + Zone1.nr + ",               !- Name");
                        strNames.Add("    " + Zone1.pld.nr + "_" + Zone1.nr + ",                     !- Zone or ZoneList Name");
                        strNames.Add("    Always1,                 !- Schedule Name");
                        strNames.Add("    Flow/Zone,               !- Design Flow Rate Calculation Method");
                        strNames.Add("    1.1,                     !- Design Flow Rate {m3/s}");
                        strNames.Add("    ,                        !- Flow per Zone Floor Area {m3/s-m2}");
                        strNames.Add("    ,                        !- Flow Rate per Person {m3/s-person}");
                        strNames.Add("    ,                        !- Air Changes per Hour {1/hr}");
                        strNames.Add("    Exhaust,                 !- Ventilation Type");
                        strNames.Add("    0,                       !- Fan Pressure Rise {Pa}");
                        strNames.Add("    1,                       !- Fan Total Efficiency");
                        strNames.Add("    1,                       !- Constant Term Coefficient");
                        strNames.Add("    0,                       !- Temperature Term Coefficient");
                        strNames.Add("    0,                       !- Velocity Term Coefficient");
                        strNames.Add("    0,                       !- Velocity Squared Term Coefficient");
                        strNames.Add("    -100,                    !- Minimum Indoor Temperature {C}");
                        strNames.Add("    ,                        !- Minimum Indoor Temperature Schedule Name");
                        strNames.Add("    100,                     !- Maximum Indoor Temperature {C}");
                        strNames.Add("    ,                        !- Maximum Indoor Temperature Schedule Name");
                        strNames.Add("    -100,                    !- Delta Temperature {deltaC}");
                        strNames.Add("    ,                        !- Delta Temperature Schedule Name");
                        strNames.Add("    -100,                    !- Minimum Outdoor Temperature {C}");
                        strNames.Add("    ,                        !- Minimum Outdoor Temperature Schedule Name");
                        strNames.Add("    100,                     !- Maximum Outdoor Temperature {C}");
                        strNames.Add("    ,                        !- Maximum Outdoor Temperature Schedule Name");
                        strNames.Add("    40;                      !- Maximum Wind Speed {m/s}");


                        strNames.Add("");
                        strNames.Add("ExternalInterface:FunctionalMockupUnitImport:To:Actuator,");
                        // Exfiltration actuators have their own count and name their component
                        // with the EXFIL_ prefix.
                        strNames.Add("    Exfiltration" + CountExfiltration.ToString() + ",           !- Name");
                        strNames.Add("    EXFIL_" + Zone1.pld.nr + "_" + Zone1.nr + ",               !- Actuated Component Unique Name");
                        strNames.Add("    Zone Ventilation,        !- Actuated Component Type");
                        strNames.Add("    Air Exchange Flow Rate,  !- Actuated Component Control Type");
                        strNames.Add("    CONTAM_FMU.fmu,          !- FMU File Name");
                        strNames.Add("    CONTAM_FMU,              !- FMU Instance Name");
                        strNames.Add("    AirflowConnectionlv" + Zone1.pld.nr + "zn" + Zone1.nr + "toAMBIENT,  !- FMU Variable Name");
                        strNames.Add("    0;                       !- Initial Value");

                        CountExfiltration = CountExfiltration + 1;
                    }
                }

                // CTYPE_6 controls come last, after all airflow outputs. Adding or removing them
                // never shifts any earlier valueReference.
                for (int i = 1; i <= project.CtrlList.Count; i++)
                {
                    baseControl control = project.CtrlList[i];
                    if (control.control_type == baseControl.controlType.CTYPE_6 && control.Name.Length > 0)
                    {
                        // These names use the "ControlInput." prefix with a dot and are escaped
                        // for XML in the same way as the earlier control inputs.
                        sw.WriteLine(@"  <ScalarVariable name=""{0}"" valueReference=""{1}"" causality=""input"">", "ControlInput." + System.Security.SecurityElement.Escape(control.Name), initialvarcount.ToString());
                        initialvarcount = initialvarcount + 1;
                        sw.WriteLine("    <Real/>");
                        sw.WriteLine("  </ScalarVariable>");

                    }
                }


                sw.WriteLine("</ModelVariables>");

                // The Implementation block declares stand-alone co-simulation with the two
                // capability flags. The file then closes the root element, which the opening tag
                // left open across many writes.
                sw.WriteLine("<Implementation>");
                sw.WriteLine("  <CoSimulation_StandAlone>");
                sw.WriteLine("    <Capabilities");
                sw.WriteLine(@"      canNotUseMemoryManagementFunctions=""true""");
                sw.WriteLine(@"      canBeInstantiatedOnlyOncePerProcess=""true""/>");

                sw.WriteLine("  </CoSimulation_StandAlone>");
                sw.WriteLine("</Implementation>");
                sw.WriteLine("</fmiModelDescription>");
            }

            // The returned lines begin with an empty string and separate each object by a blank
            // entry, so joining them with line breaks yields readable IDF text.
            return strNames;
        }
    }
}
