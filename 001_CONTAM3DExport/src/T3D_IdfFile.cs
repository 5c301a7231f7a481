/*
 * Builds an IDF text file for a TRNSYS export. A template file found beside the executing assembly
 * is loaded into a list of lines, zone, wall and window objects are appended to that list, and the
 * list is written to disk. All three methods share IdfLines, so ReadIDF must succeed first,
 * because AddGeom and WriteIDF use the list it creates. Each appended object puts one field on
 * each line, with a "!-" note naming the field.
 */
using ContamBase.nsExtensionMethods;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;

namespace CONTAM3DExport
{
    class T3D_IdfFile
    {
        /// <summary>
        /// Holds the template lines plus the appended objects, in output order; it is null until
        /// ReadIDF reads the template, and calling ReadIDF again replaces it, dropping anything
        /// AddGeom added.
        /// </summary>
        List<string> IdfLines;

        /// <summary>
        /// The return value is inverted: true means failure (the template is missing and an error
        /// box was shown), and false means the template was loaded, so callers stop on true.
        /// </summary>
        public bool ReadIDF()
        {
            // get the path of the executing assembly, which should contain the NewFileTemplate.idf file
            string drctry = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The template name is fixed, so only a file with exactly this name in the assembly's
            // directory is found.
            string tempIdfPath = drctry + Path.DirectorySeparatorChar + "NewFileTemplate.idf";
            if (!File.Exists(tempIdfPath))
            {
                // The box offers only OK, so the returned result carries no choice and is not
                // used.
                var result_mine = MessageBox.Show("The TRNSYS template file (NewFileTemplate.idf) must be in the same directory as this program.", "Export Failed",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                // stop searching!! (its ugly but it makes the broader code easier to read.
                return true;
            }

            // read the file
            using (StreamReader sr_mine = new StreamReader(tempIdfPath))
            {
                string content = sr_mine.ReadToEnd();
                // Splits only on Environment.NewLine, so a template using other line endings keeps
                // them inside its segments; a template ending in a newline yields an empty last
                // element, which WriteIDF writes back as a blank line.
                IdfLines = new List<string>(content.Split(new[] { Environment.NewLine }, StringSplitOptions.None));
            }
            return false;
        }

        // write the file
        public void WriteIDF(string path)
        {
            // Creates or overwrites the file at path, and WriteLine gives every line, including
            // the last, a line ending.
            using (StreamWriter sw = new StreamWriter(path))
            {
                foreach (string line in IdfLines)
                {
                    sw.WriteLine(line);
                }
            }
        }

        /// <summary>
        /// Zones are written in ascending key order of the SortedList, each followed by the
        /// surfaces whose ZoneName equals its Name exactly. A surface that matches no zone name is
        /// never written, and two zones with the same name would each repeat the same surfaces.
        /// Windows follow after all zones, in list order, with no zone check.
        /// </summary>
        public void AddGeom(SortedList<int, IDF_Zone> zones, List<BuildingSurface> surfaces, List<BuildingSurface> windows)
        {
            foreach (IDF_Zone z in zones.Values)
            {
                IdfLines.Add("");
                // In each object every field ends with a comma except the last, which ends with a
                // semicolon to close the object.
                IdfLines.Add("  Zone, ");
                IdfLines.Add("    " + z.Name + ",  !- Name");
                IdfLines.Add("    " + z.DirRelNorth + ",  !- Direction of Relative North {deg}");
                IdfLines.Add("    " + z.XOrigin + ",  !- X Origin {m}");
                IdfLines.Add("    " + z.YOrigin + ",  !- Y Origin {m}");
                IdfLines.Add("    " + z.ZOrigin + ",  !- Z Origin {m}");
                IdfLines.Add("    " + z.Type + ",  !- Type");
                IdfLines.Add("    " + z.Multiplier + ";  !- Multiplier");


                foreach (BuildingSurface bs in surfaces)
                {
                    if (z.Name == bs.ZoneName)
                    {
                        IdfLines.Add("");
                        IdfLines.Add("  BuildingSurface:Detailed,");
                        IdfLines.Add("    " + bs.Name + ",  !- Name");
                        IdfLines.Add("    " + bs.SurfaceType + ",  !- Surface Type");
                        IdfLines.Add("    " + bs.ConstructionName + ",  !- Construction Name");
                        IdfLines.Add("    " + bs.ZoneName + ",  !- Zone Name");
                        IdfLines.Add("    " + bs.OutsideBoundaryCondition + ",  !- Outside Boundary Condition");
                        IdfLines.Add("    " + bs.OutsideBoundaryConditionObject + ",  !- Outside Boundary Condition Object");
                        IdfLines.Add("    " + bs.SunExposure + ",  !- Sun Exposure");
                        IdfLines.Add("    " + bs.WindExposure + ",  !- Wind Exposure");
                        IdfLines.Add("    " + bs.AdditionalSurfaceData + ",  !- TRNSYS 17 - additional surface data");
                        // The vertex count is fixed at 4, so every surface is written as a
                        // four-point polygon from Point1 through Point4, with coordinates
                        // formatted by ToIG6String.
                        IdfLines.Add("  4,  ! Number of Vertices");
                        IdfLines.Add("    " + bs.Point1.X.ToIG6String() + ",  !- Vertex 1 X-coordinate {m}");
                        IdfLines.Add("    " + bs.Point1.Y.ToIG6String() + ",  !- Vertex 1 Y-coordinate {m}");
                        IdfLines.Add("    " + bs.Point1.Z.ToIG6String() + ",  !- Vertex 1 Z-coordinate {m}");
                        IdfLines.Add("    " + bs.Point2.X.ToIG6String() + ",  !- Vertex 2 X-coordinate {m}");
                        IdfLines.Add("    " + bs.Point2.Y.ToIG6String() + ",  !- Vertex 2 Y-coordinate {m}");
                        IdfLines.Add("    " + bs.Point2.Z.ToIG6String() + ",  !- Vertex 2 Z-coordinate {m}");
                        IdfLines.Add("    " + bs.Point3.X.ToIG6String() + ",  !- Vertex 3 X-coordinate {m}");
                        IdfLines.Add("    " + bs.Point3.Y.ToIG6String() + ",  !- Vertex 3 Y-coordinate {m}");
                        IdfLines.Add("    " + bs.Point3.Z.ToIG6String() + ",  !- Vertex 3 Z-coordinate {m}");
                        IdfLines.Add("    " + bs.Point4.X.ToIG6String() + ",  !- Vertex 4 X-coordinate {m}");
                        IdfLines.Add("    " + bs.Point4.Y.ToIG6String() + ",  !- Vertex 4 Y-coordinate {m}");
                        // This semicolon closes the surface object; the vertex fields above it
                        // keep commas.
                        IdfLines.Add("    " + bs.Point4.Z.ToIG6String() + ";  !- Vertex 4 Z-coordinate {m}");
                    }   
                }
            }
            // Only windows may be null; in that case no fenestration objects are added, while
            // surfaces and zones are used without a null check.
            if (windows != null)
            {
                foreach (BuildingSurface bs in windows)
                {
                    IdfLines.Add("");
                    IdfLines.Add("  FenestrationSurface:Detailed,");
                    IdfLines.Add("    " + bs.Name + ",  !- Name");
                    IdfLines.Add("    " + bs.SurfaceType + ",  !- Surface Type");
                    IdfLines.Add("    " + bs.ConstructionName + ",  !- Construction Name");
                    // A window is tied to its host wall by BuildingSurfaceName rather than to a
                    // zone, so that name must match a Name written for a surface above.
                    IdfLines.Add("    " + bs.BuildingSurfaceName + ",  !- Building Surface Name");
                    IdfLines.Add("    " + bs.OutsideBoundaryConditionObject + ",  !- Outside Boundary Condition Object");
                    IdfLines.Add("    " + bs.AdditionalSurfaceData + ",  !- TRNSYS 17 - additional surface data");
                    IdfLines.Add("    " + bs.ShadingControlName + ",  !- Shading Control Name");
                    IdfLines.Add("    " + bs.FrameAndDividerName + ",  !- Frame and Divider Name");
                    IdfLines.Add("    " + bs.Mulitplier + ",  !- Multiplier");
                    IdfLines.Add("  4,  ! Number of Vertices");
                    IdfLines.Add("    " + bs.Point1.X.ToIG6String() + ",  !- Vertex 1 X-coordinate {m}");
                    IdfLines.Add("    " + bs.Point1.Y.ToIG6String() + ",  !- Vertex 1 Y-coordinate {m}");
                    IdfLines.Add("    " + bs.Point1.Z.ToIG6String() + ",  !- Vertex 1 Z-coordinate {m}");
                    IdfLines.Add("    " + bs.Point2.X.ToIG6String() + ",  !- Vertex 2 X-coordinate {m}");
                    IdfLines.Add("    " + bs.Point2.Y.ToIG6String() + ",  !- Vertex 2 Y-coordinate {m}");
                    IdfLines.Add("    " + bs.Point2.Z.ToIG6String() + ",  !- Vertex 2 Z-coordinate {m}");
                    IdfLines.Add("    " + bs.Point3.X.ToIG6String() + ",  !- Vertex 3 X-coordinate {m}");
                    IdfLines.Add("    " + bs.Point3.Y.ToIG6String() + ",  !- Vertex 3 Y-coordinate {m}");
                    IdfLines.Add("    " + bs.Point3.Z.ToIG6String() + ",  !- Vertex 3 Z-coordinate {m}");
                    IdfLines.Add("    " + bs.Point4.X.ToIG6String() + ",  !- Vertex 4 X-coordinate {m}");
                    IdfLines.Add("    " + bs.Point4.Y.ToIG6String() + ",  !- Vertex 4 Y-coordinate {m}");
                    // This semicolon closes the window object, and the next object starts after a
                    // blank line.
                    IdfLines.Add("    " + bs.Point4.Z.ToIG6String() + ";  !- Vertex 4 Z-coordinate {m}");
                }
            }
        }
    }
}
