/*
 * Loads an IDF template as raw text lines, appends generated zone, surface, airflow-network and
 * window objects to it, and writes the lines back out. ReadIDF must succeed first, because it
 * creates the line list that every other method appends to or writes. Generated text always goes
 * after the template, which is never altered. Text from CreateZonesAndSurfacesIDFData and AddLines
 * lands in the order the calls are made. Nothing here parses the template; the text is only split
 * into lines and joined again.
 */
using System.Collections.Generic;
using System.Windows;
using System.IO;

using ContamBase.nsExtensionMethods;

namespace CONTAM3DExport
{
    class EP_IdfFile
    {
        /// <summary>
        /// Null until ReadIDF succeeds; each element is one template line, and generated lines are
        /// appended after them.
        /// </summary>
        private List<string> IdfLines;

        /// <summary>
        /// Reads an .idf file into the class
        /// </summary>
        /// <returns>True on error, False on success</returns>
        public bool ReadIDF(string filename)
        {
            // A missing file is reported with a message box and the true error result, and
            // IdfLines stays unset.
            if (!File.Exists(filename))
            {
                MessageBox.Show("The EnergyPlus template file (OSTemplate.idf) must be in the same directory as this program.", "Export Failed", MessageBoxButton.OK, MessageBoxImage.Error);
                return true;
            }

            using (StreamReader sr = new StreamReader(filename))
            {
                string inp = sr.ReadToEnd();
                // Splitting on the platform newline keeps line breaks out of the elements. A final
                // newline in the file yields a trailing empty element, which WriteIDF writes back
                // as a blank line.
                IdfLines = new List<string>(inp.Split(new string[] { System.Environment.NewLine }, System.StringSplitOptions.None));
            }

            return false;
        }

        public void WriteIDF(string path)
        {
            // The StreamWriter constructor creates or overwrites the file at path; each element is
            // written followed by the platform newline.
            using (StreamWriter sw = new StreamWriter(path))
            {
                foreach (string inputline in IdfLines)
                {
                    sw.WriteLine(inputline);
                }
            }
        }

        /// <summary>
        /// Zones go out in ascending key order of the sorted list. Each zone is followed by its
        /// airflow zone object (when requested) and then its surfaces, matched by exact ZoneName
        /// equality. A surface whose zone name matches no zone is never written, and one matching
        /// two zones is written twice. Windows follow after all zones, unfiltered. Output collects
        /// in a local list and is appended only at the end, so an exception from an unknown surface
        /// type or a failed area calculation leaves IdfLines unchanged.
        /// </summary>
        public void CreateZonesAndSurfacesIDFData(SortedList<int, IDF_Zone> zones, List<BuildingSurface> surfaces, MainWindowViewModel ViewModel, List<BuildingSurface> windows, bool ExportAirflowNetwork)
        {
            List<string> linelist = new List<string>();

            foreach (IDF_Zone zone in zones.Values)
            {
                linelist.Add("");
                linelist.Add("Zone, ");
                linelist.Add("  " + zone.Name + ",  ! Name");
                linelist.Add("  " + zone.DirRelNorth + ",  ! Direction of Relative North {deg}");
                linelist.Add("  " + zone.XOrigin + ",  ! X Origin {m}");
                linelist.Add("  " + zone.YOrigin + ",  ! Y Origin {m}");
                linelist.Add("  " + zone.ZOrigin + ",  ! Z Origin {m}");
                linelist.Add("  " + zone.Type + ",  ! Type");
                linelist.Add("  " + zone.Multiplier + ",  ! Multiplier");
                linelist.Add("  " + zone.CeilingHeight + ",  ! Ceiling Height {m}");
                linelist.Add("  " + zone.Volume + ",  ! Volume {m3}");
                linelist.Add("  " + zone.FloorArea + ",  ! Floor Area {m2}");
                linelist.Add("  " + zone.ZoneInsideConvectionAlgorithm + ",  ! Zone Inside Convection Algorithm");
                // The semicolon after the last field closes the Zone object; every earlier field
                // ends with a comma.
                linelist.Add("  " + zone.ZoneOutsideConvectionAlgorithm + ";  ! Zone Outside Convection Algorithm");

                // When airflow export is on, each zone also gets an AirflowNetwork zone object
                // right after its Zone object.
                if (ExportAirflowNetwork)
                {
                    linelist.Add("");
                    linelist.Add("AirflowNetwork:MultiZone:Zone, ");
                    linelist.Add("  " + zone.Name + ",  ! Zone Name");
                    // Every setting of this object is fixed text; only the zone name varies.
                    linelist.Add("NoVent,                  !- Ventilation Control Mode");
                    linelist.Add("    ,                        !- Ventilation Control Zone Temperature Setpoint Schedule Name");
                    linelist.Add("1.0,                     !- Minimum Venting Open Factor {dimensionless}");
                    linelist.Add("0.0,                     !- Indoor and Outdoor Temperature Difference Lower Limit For Maximum Venting Open Factor {deltaC}");
                    linelist.Add("100.0,                   !- Indoor and Outdoor Temperature Difference Upper Limit for Minimun Venting Open Factor {deltaC}");
                    linelist.Add("0.0,                     !- Indoor and Outdoor Enthalpy Difference Lower Limit For Maximum Venting Open Factor {deltaJ/kg}");
                    linelist.Add("300000.0;                !- Indoor and Outdoor Enthalpy Difference Upper Limit for Minimun Venting Open Factor {deltaJ/kg}");
                }

                foreach (BuildingSurface Surface in surfaces)
                {
                    if (zone.Name == Surface.ZoneName)
                    {
                        linelist.Add("");
                        linelist.Add("BuildingSurface:Detailed,");
                        linelist.Add("  " + Surface.Name + ",  ! Name");
                        linelist.Add("  " + Surface.SurfaceType + ",  ! Surface Type");
                        linelist.Add("  " + Surface.ConstructionName + ",  ! Construction Name");
                        linelist.Add("  " + Surface.ZoneName + ",  ! Zone Name");
                        linelist.Add("  " + Surface.OutsideBoundaryCondition + ",  ! Outside Boundary Condition");
                        linelist.Add("  " + Surface.OutsideBoundaryConditionObject + ",  ! Outside Boundary Condition Object");
                        linelist.Add("  " + Surface.SunExposure + ",  ! Sun Exposure");
                        linelist.Add("  " + Surface.WindExposure + ",  ! Wind Exposure");
                        linelist.Add("  " + Surface.ViewFactorToGround + ",  ! View Factor to Ground");
                        // The vertex count is fixed at 4 because BuildingSurface carries exactly
                        // four corners.
                        linelist.Add("  4,  ! Number of Vertices");
                        linelist.Add("    " + Surface.Point1.X.ToIG6String() + ",  !- Vertex 1 X-coordinate {m}");
                        linelist.Add("    " + Surface.Point1.Y.ToIG6String() + ",  !- Vertex 1 Y-coordinate {m}");
                        linelist.Add("    " + Surface.Point1.Z.ToIG6String() + ",  !- Vertex 1 Z-coordinate {m}");
                        linelist.Add("    " + Surface.Point2.X.ToIG6String() + ",  !- Vertex 2 X-coordinate {m}");
                        linelist.Add("    " + Surface.Point2.Y.ToIG6String() + ",  !- Vertex 2 Y-coordinate {m}");
                        linelist.Add("    " + Surface.Point2.Z.ToIG6String() + ",  !- Vertex 2 Z-coordinate {m}");
                        linelist.Add("    " + Surface.Point3.X.ToIG6String() + ",  !- Vertex 3 X-coordinate {m}");
                        linelist.Add("    " + Surface.Point3.Y.ToIG6String() + ",  !- Vertex 3 Y-coordinate {m}");
                        linelist.Add("    " + Surface.Point3.Z.ToIG6String() + ",  !- Vertex 3 Z-coordinate {m}");
                        linelist.Add("    " + Surface.Point4.X.ToIG6String() + ",  !- Vertex 4 X-coordinate {m}");
                        linelist.Add("    " + Surface.Point4.Y.ToIG6String() + ",  !- Vertex 4 Y-coordinate {m}");
                        linelist.Add("    " + Surface.Point4.Z.ToIG6String() + ";  !- Vertex 4 Z-coordinate {m}");

                        if (ExportAirflowNetwork)
                        {
                            // A surface is skipped only when it is both a Floor and on Ground; a
                            // Floor with any other boundary still gets leakage.
                            if ((Surface.SurfaceType != "Floor") || (Surface.OutsideBoundaryCondition != "Ground")) // Skip ground floors
                            {
                                double ELA,
                                componentELA;
                                // The view model's ELA values are leakage per unit area. Any type
                                // outside these four, including a null SurfaceType, reaches
                                // default and throws, aborting the whole call.
                                switch (Surface.SurfaceType)
                                {
                                    case "Floor":
                                    case "Ceiling":
                                        ELA = ViewModel.FloorCeilsELA;
                                        break;
                                    case "Roof":
                                        ELA = ViewModel.RoofsELA;
                                        break;
                                    case "Wall":
                                        if (Surface.OutsideBoundaryCondition == "Outdoors")
                                            ELA = ViewModel.ExtWallsELA;
                                        else
                                            ELA = ViewModel.IntWallsELA;
                                        break;
                                    default:
                                        throw new System.Exception("Unknown Surface Type");
                                }

                                linelist.Add("  AirflowNetwork:MultiZone:Surface,");
                                linelist.Add("    " + Surface.Name + ",         !- Surface Name");
                                // The same Surface.Name + "-ela" name is given to the leakage
                                // object below, which links the two objects.
                                linelist.Add("    " + Surface.Name + "-ela,                        !- Leakage Component Name");
                                linelist.Add("    ,                        !- External Node Name");
                                linelist.Add("    1.0;                     !- Window/Door Opening Factor, or Crack Factor {dimensionless}");

                                // Area is computed only here, so it is set only for surfaces
                                // exported with leakage; the call throws for corners that fit no
                                // axis plane or that give zero area.
                                Surface.ComputeSurfaceArea();
                                // For example, an outdoor wall of 3 m by 4 m has area 12; with
                                // ExtWallsELA at the view model's default 0.0005, componentELA =
                                // 12 * 0.0005 = 0.006.
                                componentELA = Surface.Area * ELA;

                                linelist.Add("AirflowNetwork:MultiZone:Surface:EffectiveLeakageArea,");
                                linelist.Add("    " + Surface.Name + "-ela,                    !- Name");
                                // Invariant culture keeps a '.' decimal point whatever the machine
                                // locale, so the output is 0.006 rather than 0,006.
                                linelist.Add("    " + componentELA.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",                        !- Effective Leakage Area {m2}");
                                linelist.Add("    1,                       !- Discharge Coefficient {dimensionless}");
                                linelist.Add("    4,                       !- Reference Pressure Difference {Pa}");
                                linelist.Add("    0.65;                    !- Air Mass Flow Exponent {dimensionless}");
                            }
                        }
                    }
                }
            }

            // A null windows list is allowed and only skips fenestration output. Windows are not
            // matched to zones; each names its host surface through BuildingSurfaceName.
            if (windows != null)
            {
                foreach (BuildingSurface window in windows)
                {
                    linelist.Add("");
                    linelist.Add("  FenestrationSurface:Detailed,");
                    linelist.Add("    " + window.Name + ",  !- Name");
                    linelist.Add("    " + window.SurfaceType + ",  !- Surface Type");
                    linelist.Add("    " + window.ConstructionName + ",  !- Construction Name");
                    linelist.Add("    " + window.BuildingSurfaceName + ",  !- Building Surface Name");
                    linelist.Add("    " + window.OutsideBoundaryConditionObject + ",  !- Outside Boundary Condition Object");
                    linelist.Add("    " + window.ViewFactorToGround + ",  !- View Factor to Ground");
                    linelist.Add("    " + window.ShadingControlName + ",  !- Shading Control Name");
                    linelist.Add("    " + window.FrameAndDividerName + ",  !- Frame and Divider Name");
                    linelist.Add("    " + window.Mulitplier + ",  !- Multiplier");
                    linelist.Add("  4,  ! Number of Vertices");
                    linelist.Add("    " + window.Point1.X.ToIG6String() + ",  !- Vertex 1 X-coordinate {m}");
                    linelist.Add("    " + window.Point1.Y.ToIG6String() + ",  !- Vertex 1 Y-coordinate {m}");
                    linelist.Add("    " + window.Point1.Z.ToIG6String() + ",  !- Vertex 1 Z-coordinate {m}");
                    linelist.Add("    " + window.Point2.X.ToIG6String() + ",  !- Vertex 2 X-coordinate {m}");
                    linelist.Add("    " + window.Point2.Y.ToIG6String() + ",  !- Vertex 2 Y-coordinate {m}");
                    linelist.Add("    " + window.Point2.Z.ToIG6String() + ",  !- Vertex 2 Z-coordinate {m}");
                    linelist.Add("    " + window.Point3.X.ToIG6String() + ",  !- Vertex 3 X-coordinate {m}");
                    linelist.Add("    " + window.Point3.Y.ToIG6String() + ",  !- Vertex 3 Y-coordinate {m}");
                    linelist.Add("    " + window.Point3.Z.ToIG6String() + ",  !- Vertex 3 Z-coordinate {m}");
                    linelist.Add("    " + window.Point4.X.ToIG6String() + ",  !- Vertex 4 X-coordinate {m}");
                    linelist.Add("    " + window.Point4.Y.ToIG6String() + ",  !- Vertex 4 Y-coordinate {m}");
                    linelist.Add("    " + window.Point4.Z.ToIG6String() + ";  !- Vertex 4 Z-coordinate {m}");
                }
            }

            IdfLines.AddRange(linelist);
        }

        /// <summary>
        /// Appends lines the caller built after everything already in the list, so calling it
        /// before or after CreateZonesAndSurfacesIDFData sets where they land in the file. It needs
        /// ReadIDF to have created the list first.
        /// </summary>
        public void AddLines(List<string> Lines)
        {
            IdfLines.AddRange(Lines);
        }
    }
}
