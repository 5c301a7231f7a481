/*
 * Converts a project's per-level sketch grids into building surfaces, windows and zones for export
 * as either a T3D or an OpenStudio (OS) model. ProcessCTMprj runs the steps in a fixed order.
 * First, a grid scan builds zones, wall surfaces and the windows on them. Second, a pass per level
 * cuts each zone into rectangles for ceilings, floors, ground slabs and roofs. Third, surfaces
 * whose zone equals their outside-boundary object are dropped. Last, for OS only, coincident
 * "Surface" faces are paired by name. Grid cells become coordinates through origin_row,
 * origin_col, invert_y_axis and CellMultiplier, and every surface and window takes its name from
 * one running counter; results are left in the public Surfaces, Windows and IDFZones fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections;
using System.Windows.Controls;
using ContamBase;
using ContamBase.nsIcons;
using ContamBase.nsElements.nsAirflowElements;
using ContamBase.nsLevel;

namespace CONTAM3DExport
{
    /// <summary>
    /// Holds one project plus the export options set by the caller; the lists filled by the last
    /// ProcessCTMprj call stay in the public fields until the next call rebuilds them.
    /// </summary>
    class ProcessProject
    {
        /// <summary>
        /// Wall icon codes as they appear in the Walls sketch array. WallES, WallSW, WallNES,
        /// WallESW, WallSWN and WallNESW start a southward run in the vertical pass. WallES,
        /// WallNE, WallNES, WallESW, WallWNE and WallNESW start an eastward run. WallEW and WallNS
        /// are only the straight cells followed inside a run.
        /// </summary>
        private const int WallEW = 11;
        private const int WallNS = 12;
        private const int WallES = 14;
        private const int WallSW = 15;
        private const int WallNE = 17;
        private const int WallNES = 18;
        private const int WallESW = 19;
        private const int WallSWN = 20;
        private const int WallWNE = 21;
        private const int WallNESW = 22;

        /// <summary>
        /// Source project; the processing passes repeatedly call SetLevel on its SketchArrays, so
        /// that shared state points at whatever level was loaded last.
        /// </summary>
        private clsProject project;
        /// <summary>
        /// Walls, floors, ceilings and roofs of every zone; windows are kept apart in Windows and
        /// refer to their parent wall by name.
        /// </summary>
        public List<BuildingSurface> Surfaces;
        /// <summary>
        /// Exported zones keyed by the zone number stored at each ZoneStart cell, kept sorted by
        /// that number; SortedList.Add throws if the same number is met twice.
        /// </summary>
        public SortedList<int, IDF_Zone> IDFZones;
        /// <summary>
        /// Window surfaces collected while walls are built; each one names the wall surface it sits
        /// on through BuildingSurfaceName.
        /// </summary>
        public List<BuildingSurface> Windows;
        /// <summary>
        /// Shared name counter for walls, windows and horizontal surfaces. It is pre-incremented,
        /// so the first name is "1". It is never reset, so a second ProcessCTMprj call continues
        /// the numbering.
        /// </summary>
        private int surfcount=0;
        /// <summary>
        /// Read only in the OS branches; when true, the Alt*Construction strings below replace the
        /// built-in construction names, and T3D output ignores them all.
        /// </summary>
        public bool UseAltConstructions;
        public string AltCeilingConstruction;
        public string AltRoofConstruction;
        public string AltFloorConstruction;
        public string AltIntWallConstruction;
        public string AltExtWallConstruction;
        public string AltGroundFloorConstruction;
        public string AltExtFloorConstruction;

        /// <summary>
        /// Only stores the project; no processing happens until ProcessCTMprj is called.
        /// </summary>
        public ProcessProject(clsProject prj)
        {
            project = prj;
        }

        /// <summary>
        /// Order matters: CreateWallsZonesAndWindows allocates Surfaces, Windows and IDFZones, so
        /// it must run first, because CreateFloorsAndCeilings only appends to Surfaces. Phantom
        /// removal runs before matching, so SurfaceMatch pairs only the surfaces that remain.
        /// </summary>
        public void ProcessCTMprj(IDFType IDFType)
        {
            CreateWallsZonesAndWindows(IDFType);
            CreateFloorsAndCeilings(IDFType);
            RemovePhantomSurfaces();
            if (IDFType == IDFType.OS)
            {   //Add surface matching, required by OpenStudio. It does not remove the unmatched surface.
                SurfaceMatch();
            }
        }
        /// <summary>
        /// Pairs OS interior surfaces that have the same four corners by writing each one's name
        /// into the other's OutsideBoundaryConditionObject; surfaces that find no partner keep
        /// their empty object.
        /// </summary>
        private void SurfaceMatch()
        {
            // Only surfaces marked "Surface" by the OS branches take part; T3D surfaces use "Zone"
            // and are never collected here.
            List<BuildingSurface> MatchSurfs = new List<BuildingSurface>();


            foreach (BuildingSurface Surface in Surfaces)
            {
                if (Surface.OutsideBoundaryCondition == "Surface")
                {
                    MatchSurfs.Add(Surface);
                }
            }

            // Compares every pair, so the cost grows with the square of the count. The two length
            // checks let a surface be paired at most once, and the first matching partner in list
            // order wins. They also assume the object is a non-null string, since Length is read
            // directly.
            foreach (BuildingSurface Surface in MatchSurfs)
            {
                foreach (BuildingSurface TestSurf in MatchSurfs)
                {
                    if ((Surface.OutsideBoundaryConditionObject.Length == 0) &&
                        (TestSurf.OutsideBoundaryConditionObject.Length == 0) &&
                        Surface != TestSurf && DoSurfacesMatch(Surface, TestSurf))
                    {
                        // The link is written both ways at once, so the partner fails the
                        // empty-object check and is skipped later in both loops.
                        Surface.OutsideBoundaryConditionObject = TestSurf.Name;
                        TestSurf.OutsideBoundaryConditionObject = Surface.Name;
                    }
                }
            }
        }

        /// <summary>
        /// True when each of the four corners of s1 coincides with some corner of s2, in any order.
        /// The two faces of one wall list the same corners in opposite orders, and so do a ceiling
        /// below and the floor above it, so such pairs match.
        /// </summary>
        private bool DoSurfacesMatch(BuildingSurface s1, BuildingSurface s2)
        {
            bool C1=false;
            bool C2=false;
            bool C3=false;
            bool C4=false;

            if (ArePointsEqual(s1.Point1, s2.Point1)) { C1 = true; }
            else if (ArePointsEqual(s1.Point1, s2.Point2)) { C1 = true; }
            else if (ArePointsEqual(s1.Point1, s2.Point3)) { C1 = true; }
            else if (ArePointsEqual(s1.Point1, s2.Point4)) { C1 = true; }

            if (ArePointsEqual(s1.Point2, s2.Point1)) { C2 = true; }
            else if (ArePointsEqual(s1.Point2, s2.Point2)) { C2 = true; }
            else if (ArePointsEqual(s1.Point2, s2.Point3)) { C2 = true; }
            else if (ArePointsEqual(s1.Point2, s2.Point4)) { C2 = true; }

            if (ArePointsEqual(s1.Point3, s2.Point1)) { C3 = true; }
            else if (ArePointsEqual(s1.Point3, s2.Point2)) { C3 = true; }
            else if (ArePointsEqual(s1.Point3, s2.Point3)) { C3 = true; }
            else if (ArePointsEqual(s1.Point3, s2.Point4)) { C3 = true; }

            if (ArePointsEqual(s1.Point4, s2.Point1)) { C4 = true; }
            else if (ArePointsEqual(s1.Point4, s2.Point2)) { C4 = true; }
            else if (ArePointsEqual(s1.Point4, s2.Point3)) { C4 = true; }
            else if (ArePointsEqual(s1.Point4, s2.Point4)) { C4 = true; }

            // All four flags must be set; a shared edge or a single shared corner is not enough.
            if (C1 && C2 && C3 && C4)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Uses exact double comparison. It works for paired faces because both faces compute each
        /// corner with the same expression from the same grid numbers.
        /// </summary>
        private bool ArePointsEqual(ZonePoint p1, ZonePoint p2)
        {
            if (p1.X==p2.X && p1.Y==p2.Y && p1.Z==p2.Z)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Scale from grid cells to model units, applied to every wall, floor and window position;
        /// window width and height come from the airflow element and are not multiplied.
        /// </summary>
        public double CellMultiplier=1;

        /// <summary>
        /// Builds the zones, the vertical and horizontal wall surfaces and their windows in one
        /// bottom-up pass over all levels. Each wall run becomes one surface per side that has a
        /// zone value other than -1.
        /// </summary>
        private void CreateWallsZonesAndWindows(IDFType IDFType)
        {
            // Fresh lists on every call, so any earlier export results are dropped here.
            Surfaces = new List<BuildingSurface>();
            Windows = new List<BuildingSurface>();
            IDFZones = new SortedList<int, IDF_Zone>();
            // Levels are walked from Bottom through LevelAbove until null, so every level is
            // visited once, lowest first.
            for (ILevel CurrentLevel = project.levels.Bottom; CurrentLevel != null; CurrentLevel = CurrentLevel.LevelAbove)
            {
                // The arrays read next belong to whatever level SketchArrays was last set to, so
                // SetLevel must come before they are fetched.
                project.SketchArrays.SetLevel(CurrentLevel);
                int[,] ZonesArray = project.SketchArrays.Zones;
                int[,] UpperArray;
                byte[,] WallsArray = project.SketchArrays.Walls;
                byte[,] SketchArray = project.SketchArrays.Sketch;
                // The Paths array gives the zone number at a ZoneStart cell, and the path number
                // at a path icon cell.
                UpperArray = project.SketchArrays.Paths;
                // Starting at row and column 1 keeps the row-1 and col-1 reads in range. The row+1
                // and col+1 reads require that no starting wall sits on the last row or column.
                for (int row = 1; row < project.Height; row++)
                {
                    //loop through all the grid and process the wall icons in vertical orientation first
                    for (int col = 1; col < project.Width; col++)
                    {
                        // A zone is created only where the sketch shows a ZoneStart icon that
                        // carries a positive zone number.
                        if (SketchArray[row, col] == (int)eIconType.ZoneStart && UpperArray[row, col] > 0)
                        {//Add this zone to the interior zones
                            IDF_Zone z = null; ;
                            Zone CZone = project.ZoneList[UpperArray[row, col]];
                            // The name "<pld.nr>_<nr>" is the key every surface uses in ZoneName
                            // and in T3D boundary objects, so all zone references must be built
                            // the same way.
                            z= new IDF_Zone(CZone.pld.nr + "_" + CZone.nr, IDFType);
                            // Keyed by the grid zone number; a second ZoneStart cell with the same
                            // number throws.
                            IDFZones.Add(UpperArray[row, col], z);
                        }

                        //Check to see if the wall is one of 6 that back up to another wall. If so follow the wall down to the end and add it as an entire wall segment
                        if (WallsArray[row, col] == WallES || WallsArray[row, col] == WallSW ||
                            WallsArray[row, col] == WallNES || WallsArray[row, col] == WallESW ||
                            WallsArray[row, col] == WallSWN || WallsArray[row, col] == WallNESW)
                        {



                            // Copies of the start cell; FollowWallSouth moves trow down to the
                            // cell that ends the run, while row keeps the top end.
                            int trow = row, tcol = col;
                            // This local list hides the Windows field for the rest of this block,
                            // which is why the field is reached through this.Windows.
                            List<clsIcon> Windows = FollowWallSouth(ref trow, ref tcol, WallsArray, SketchArray, UpperArray);

                            // Both sides are sampled one row below the wall's start cell: EastZone
                            // from the column to the left (col-1) and WestZone from the column to
                            // the right (col+1). A value of -1 means no surface on that side.
                            int EastZone = ZonesArray[row + 1, col - 1];
                            int WestZone = ZonesArray[row + 1, col + 1];

                            if (EastZone != -1)                                     //Create a surface on the east side of the wall
                            {
                                // Surface on the EastZone side, that is, the col-1 side of the
                                // wall line.
                                BuildingSurface s1 = new BuildingSurface(BuildingSurface.eSurfaceType.Wall);
                                s1.Name = (++surfcount).ToString();
                                s1.SurfaceType = "Wall";
                                s1.ZoneName = project.ZoneList[EastZone].pld.nr + "_" + project.ZoneList[EastZone].nr;
                                // Example, invert_y_axis set, origin (0,0), multiplier 1, col 5,
                                // row 2, trow 6, Refht 0, Delht 3. The corners are (5,6,3),
                                // (5,2,3), (5,2,0) and (5,6,0).
                                if (project.invert_y_axis != 0)
                                {
                                    s1.Point1 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(trow - project.origin_row) * CellMultiplier, CurrentLevel.Refht + CurrentLevel.Delht);
                                    s1.Point2 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(row - project.origin_row) * CellMultiplier, CurrentLevel.Refht + CurrentLevel.Delht);
                                    s1.Point3 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(row - project.origin_row) * CellMultiplier, CurrentLevel.Refht);
                                    s1.Point4 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(trow - project.origin_row) * CellMultiplier, CurrentLevel.Refht);
                                }
                                else
                                {
                                    // Without inversion, y is origin_row minus the row. For
                                    // example, origin_row 10 with row 2 and trow 6 gives y values
                                    // 8 and 4. The corners here are (5,4,3), (5,4,0), (5,8,0) and
                                    // (5,8,3).
                                    s1.Point1 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(project.origin_row - trow) * CellMultiplier, CurrentLevel.Refht + CurrentLevel.Delht);
                                    s1.Point2 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(project.origin_row - trow) * CellMultiplier, CurrentLevel.Refht);
                                    s1.Point3 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(project.origin_row - row) * CellMultiplier, CurrentLevel.Refht);
                                    s1.Point4 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(project.origin_row - row) * CellMultiplier, CurrentLevel.Refht + CurrentLevel.Delht);
                                }

                                // A positive WestZone means another zone lies behind the wall, so
                                // the face is interior; any other value not already excluded (not
                                // -1) makes it an outdoor wall.
                                if (WestZone > 0)
                                {
                                    // T3D names the neighbouring zone directly. OS sets only
                                    // "Surface" and leaves the object to be filled with the
                                    // partner surface name by SurfaceMatch.
                                    if (IDFType == IDFType.T3D)
                                    {
                                        s1.ConstructionName = "ADJ_WALL";
                                        s1.OutsideBoundaryCondition = "Zone";
                                        Zone WZone = project.ZoneList[WestZone];
                                        s1.OutsideBoundaryConditionObject = WZone.pld.nr + "_" + WZone.nr;
                                    }
                                    else
                                    {
                                        if (UseAltConstructions)
                                        {
                                            s1.ConstructionName = AltIntWallConstruction;
                                        }
                                        else
                                        {
                                            s1.ConstructionName = "000_Interior Wall";
                                        }
                                        s1.OutsideBoundaryCondition = "Surface";
                                    }
                                    // Interior faces get neither sun nor wind exposure; only the
                                    // outdoor branch below sets them exposed.
                                    s1.SunExposure = "NoSun";
                                    s1.WindExposure = "NoWind";
                                }
                                else
                                {
                                    if (IDFType == IDFType.T3D)
                                    {
                                        s1.ConstructionName = "EXT_WALL";
                                    }
                                    else if (UseAltConstructions)
                                    {
                                        s1.ConstructionName = AltExtWallConstruction;
                                    }
                                    else
                                    {
                                        s1.ConstructionName = "2009-LowEnergyCase_ExtWall_SteelFrame_ClimateZone 4-8";
                                    }
                                    s1.OutsideBoundaryCondition = "Outdoors";
                                    s1.SunExposure = "SunExposed";
                                    s1.WindExposure = "WindExposed";
                                }
                                // Every window found along the run is placed on this face, using
                                // direction 2, which lays the window along y.
                                foreach (clsIcon i in Windows)
                                {
                                    this.Windows.Add(AddWindow(i, CurrentLevel.Refht, 2, s1.Name,IDFType));
                                }
                                Surfaces.Add(s1);
                            }
                            if (WestZone != -1)                                     //Create a surface on the west side of the wall
                            {
                                // Surface on the WestZone side; same corners as the east face,
                                // listed in the opposite order, so the two faces have opposite
                                // normals.
                                BuildingSurface s1 = new BuildingSurface(BuildingSurface.eSurfaceType.Wall);
                                s1.Name = (++surfcount).ToString();
                                s1.SurfaceType = "Wall";
                                s1.ZoneName = project.ZoneList[WestZone].pld.nr + "_" + project.ZoneList[WestZone].nr;
                                if (project.invert_y_axis != 0)
                                {
                                    // With the numbers from the east-side example, the corners are
                                    // (5,2,3), (5,6,3), (5,6,0) and (5,2,0): the east face's
                                    // corners in reversed circulation.
                                    s1.Point1 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(row - project.origin_row) * CellMultiplier, CurrentLevel.Refht + CurrentLevel.Delht);
                                    s1.Point2 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(trow - project.origin_row) * CellMultiplier, CurrentLevel.Refht + CurrentLevel.Delht);
                                    s1.Point3 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(trow - project.origin_row) * CellMultiplier, CurrentLevel.Refht);
                                    s1.Point4 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(row - project.origin_row) * CellMultiplier, CurrentLevel.Refht);
                                }
                                else
                                {
                                    s1.Point1 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(project.origin_row - row) * CellMultiplier, CurrentLevel.Refht + CurrentLevel.Delht);
                                    s1.Point2 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(project.origin_row - row) * CellMultiplier, CurrentLevel.Refht);
                                    s1.Point3 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(project.origin_row - trow) * CellMultiplier, CurrentLevel.Refht);
                                    s1.Point4 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(project.origin_row - trow) * CellMultiplier, CurrentLevel.Refht + CurrentLevel.Delht);
                                }
                                // Mirror of the east-side rule: a positive EastZone behind this
                                // face makes it interior.
                                if (EastZone > 0)
                                {
                                    if (IDFType == IDFType.T3D)
                                    {
                                        s1.ConstructionName = "ADJ_WALL";
                                        s1.OutsideBoundaryCondition = "Zone";
                                        Zone EZone = project.ZoneList[EastZone];
                                        s1.OutsideBoundaryConditionObject = EZone.pld.nr + "_" + EZone.nr;
                                    }
                                    else
                                    {
                                        if (UseAltConstructions)
                                        {
                                            s1.ConstructionName = AltIntWallConstruction;
                                        }
                                        else
                                        {
                                            s1.ConstructionName = "000_Interior Wall";
                                        }
                                        s1.OutsideBoundaryCondition = "Surface";
                                    }
                                    s1.SunExposure = "NoSun";
                                    s1.WindExposure = "NoWind";
                                }
                                else
                                {
                                    if (IDFType == IDFType.T3D)
                                    {
                                        s1.ConstructionName = "EXT_WALL";
                                    }
                                    else if (UseAltConstructions)
                                    {
                                        s1.ConstructionName = AltExtWallConstruction;
                                    }
                                    else
                                    {
                                        s1.ConstructionName = "2009-LowEnergyCase_ExtWall_SteelFrame_ClimateZone 4-8";
                                    }
                                    s1.OutsideBoundaryCondition = "Outdoors";
                                    s1.SunExposure = "SunExposed";
                                    s1.WindExposure = "WindExposed";
                                }
                                // Windows on the west face use direction 4, which is direction 2
                                // with the window's corners traversed in the other order along y.
                                foreach (clsIcon i in Windows)
                                {
                                    this.Windows.Add(AddWindow(i, CurrentLevel.Refht, 4, s1.Name, IDFType));
                                }
                                Surfaces.Add(s1);
                            }
                        }
                        // Horizontal pass on the same cell: a wall icon with an eastern branch
                        // starts a run followed to the right. A cell can start both a vertical and
                        // a horizontal run.
                        if (WallsArray[row, col] == WallES || WallsArray[row, col] == WallNE ||
                            WallsArray[row, col] == WallNES || WallsArray[row, col] == WallESW ||
                            WallsArray[row, col] == WallWNE || WallsArray[row, col] == WallNESW)
                        {   //Horizontal Walls from zone left side first
                            // FollowWallEast moves tcol to the cell that ends the run; col keeps
                            // the left end.
                            int trow = row, tcol = col;
                            List<clsIcon> Windows = FollowWallEast(ref trow, ref tcol, WallsArray, SketchArray,UpperArray);

                            // The north side is sampled one row above and the south side one row
                            // below, both one column right of the start cell; -1 again means no
                            // surface on that side.
                            int NorthZone = ZonesArray[row - 1, col + 1];
                            int SouthZone = ZonesArray[row + 1, col + 1];

                            if (NorthZone != -1)                                     //Create a surface on the NorthZone side of the wall
                            {
                                BuildingSurface s2 = new BuildingSurface(BuildingSurface.eSurfaceType.Wall);
                                s2.Name = (++surfcount).ToString();
                                s2.SurfaceType = "Wall";
                                s2.ZoneName = project.ZoneList[NorthZone].pld.nr + "_" + project.ZoneList[NorthZone].nr;
                                // Example, invert_y_axis set, origin (0,0), multiplier 1, col 3,
                                // tcol 9, row 4, Refht 0, Delht 3. The corners are (3,4,3),
                                // (9,4,3), (9,4,0) and (3,4,0).
                                if (project.invert_y_axis != 0)
                                {
                                    s2.Point1 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(row - project.origin_row) * CellMultiplier, CurrentLevel.Refht + CurrentLevel.Delht);
                                    s2.Point2 = new ZonePoint((double)(tcol - project.origin_col) * CellMultiplier, (double)(row - project.origin_row) * CellMultiplier, CurrentLevel.Refht + CurrentLevel.Delht);
                                    s2.Point3 = new ZonePoint((double)(tcol - project.origin_col) * CellMultiplier, (double)(row - project.origin_row) * CellMultiplier, CurrentLevel.Refht);
                                    s2.Point4 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(row - project.origin_row) * CellMultiplier, CurrentLevel.Refht);
                                }
                                else
                                {
                                    s2.Point1 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(project.origin_row - row) * CellMultiplier, CurrentLevel.Refht + CurrentLevel.Delht);
                                    s2.Point2 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(project.origin_row - row) * CellMultiplier, CurrentLevel.Refht);
                                    s2.Point3 = new ZonePoint((double)(tcol - project.origin_col) * CellMultiplier, (double)(project.origin_row - row) * CellMultiplier, CurrentLevel.Refht);
                                    s2.Point4 = new ZonePoint((double)(tcol - project.origin_col) * CellMultiplier, (double)(project.origin_row - row) * CellMultiplier, CurrentLevel.Refht + CurrentLevel.Delht);
                                }

                                // A positive SouthZone behind the wall makes the north face
                                // interior; otherwise it is an outdoor wall.
                                if (SouthZone > 0)
                                {
                                    if (IDFType == IDFType.T3D)
                                    {
                                        s2.ConstructionName = "ADJ_WALL";
                                        s2.OutsideBoundaryCondition = "Zone";
                                        Zone SZone = project.ZoneList[SouthZone];
                                        s2.OutsideBoundaryConditionObject = SZone.pld.nr + "_" + SZone.nr;
                                    }
                                    else
                                    {
                                        if (UseAltConstructions)
                                        {
                                            s2.ConstructionName = AltIntWallConstruction;
                                        }
                                        else
                                        {
                                            s2.ConstructionName = "000_Interior Wall";
                                        }
                                        s2.OutsideBoundaryCondition = "Surface";
                                    }
                                    s2.SunExposure = "NoSun";
                                    s2.WindExposure = "NoWind";
                                }
                                else
                                {
                                    if (IDFType == IDFType.T3D)
                                    {
                                        s2.ConstructionName = "EXT_WALL";
                                    }
                                    else if (UseAltConstructions)
                                    {
                                        s2.ConstructionName = AltExtWallConstruction;
                                    }
                                    else
                                    {
                                        s2.ConstructionName = "2009-LowEnergyCase_ExtWall_SteelFrame_ClimateZone 4-8";
                                    }
                                    s2.OutsideBoundaryCondition = "Outdoors";
                                    s2.SunExposure = "SunExposed";
                                    s2.WindExposure = "WindExposed";
                                }
                                // North-face windows use direction 1, which lays the window along
                                // x.
                                foreach (clsIcon i in Windows)
                                {
                                    this.Windows.Add(AddWindow(i, CurrentLevel.Refht, 1, s2.Name, IDFType));
                                }
                                Surfaces.Add(s2);
                            }
                            if (SouthZone != -1)                                     //Create a surface on the SouthZone side of the wall
                            {
                                // South face: same corners as the north face but in the opposite
                                // order, so the normals point away from each other.
                                BuildingSurface s2 = new BuildingSurface(BuildingSurface.eSurfaceType.Wall);
                                s2.Name = (++surfcount).ToString();
                                s2.SurfaceType = "Wall";
                                s2.ZoneName = project.ZoneList[SouthZone].pld.nr + "_" + project.ZoneList[SouthZone].nr;
                                if (project.invert_y_axis != 0)
                                {
                                    s2.Point1 = new ZonePoint((double)(tcol - project.origin_col) * CellMultiplier, (double)(row - project.origin_row) * CellMultiplier, CurrentLevel.Refht + CurrentLevel.Delht);
                                    s2.Point2 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(row - project.origin_row) * CellMultiplier, CurrentLevel.Refht + CurrentLevel.Delht);
                                    s2.Point3 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(row - project.origin_row) * CellMultiplier, CurrentLevel.Refht);
                                    s2.Point4 = new ZonePoint((double)(tcol - project.origin_col) * CellMultiplier, (double)(row - project.origin_row) * CellMultiplier, CurrentLevel.Refht);
                                }
                                else
                                {
                                    s2.Point1 = new ZonePoint((double)(tcol - project.origin_col) * CellMultiplier, (double)(project.origin_row - row) * CellMultiplier, CurrentLevel.Refht + CurrentLevel.Delht);
                                    s2.Point2 = new ZonePoint((double)(tcol - project.origin_col) * CellMultiplier, (double)(project.origin_row - row) * CellMultiplier, CurrentLevel.Refht);
                                    s2.Point3 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(project.origin_row - row) * CellMultiplier, CurrentLevel.Refht);
                                    s2.Point4 = new ZonePoint((double)(col - project.origin_col) * CellMultiplier, (double)(project.origin_row - row) * CellMultiplier, CurrentLevel.Refht + CurrentLevel.Delht);
                                }
                                // A positive NorthZone behind the wall makes the south face
                                // interior.
                                if (NorthZone > 0)
                                {
                                    if (IDFType == IDFType.T3D)
                                    {
                                        s2.ConstructionName = "ADJ_WALL";
                                        s2.OutsideBoundaryCondition = "Zone";
                                        Zone NZone = project.ZoneList[NorthZone];
                                        s2.OutsideBoundaryConditionObject = NZone.pld.nr + "_" + NZone.nr;
                                    }
                                    else
                                    {
                                        if (UseAltConstructions)
                                        {
                                            s2.ConstructionName = AltIntWallConstruction;
                                        }
                                        else
                                        {
                                            s2.ConstructionName = "000_Interior Wall";
                                        }
                                        s2.OutsideBoundaryCondition = "Surface";
                                    }
                                    s2.SunExposure = "NoSun";
                                    s2.WindExposure = "NoWind";
                                }
                                else
                                {
                                    if (IDFType == IDFType.T3D)
                                    {
                                        s2.ConstructionName = "EXT_WALL";
                                    }
                                    else if (UseAltConstructions)
                                    {
                                        s2.ConstructionName = AltExtWallConstruction;
                                    }
                                    else
                                    {
                                        s2.ConstructionName = "2009-LowEnergyCase_ExtWall_SteelFrame_ClimateZone 4-8";
                                    }
                                    s2.OutsideBoundaryCondition = "Outdoors";
                                    s2.SunExposure = "SunExposed";
                                    s2.WindExposure = "WindExposed";
                                }
                                // South-face windows use direction 3, which is direction 1 with
                                // the x order reversed.
                                foreach (clsIcon i in Windows)
                                {
                                    this.Windows.Add(AddWindow(i, CurrentLevel.Refht, 3, s2.Name, IDFType));
                                }
                                Surfaces.Add(s2);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one window rectangle centred on the icon's grid position along the wall. It spans
        /// the element's width horizontally and runs from LevelBottom plus the path's relHt up by
        /// the element's height. Dir selects the axis and the corner order.
        /// </summary>
        BuildingSurface AddWindow(clsIcon Icon, float LevelBottom, int Dir, string surfName,IDFType IDFType)
        {
            BuildingSurface s = new BuildingSurface(BuildingSurface.eSurfaceType.Window);
            // The icon number is a path number, so the path and its airflow element supply the
            // relative height, width and height.
            Path p = project.PathList[Icon.number];
            ContamBase.nsElements.nsAirflowElements.typed_afe afe = p.afe;
            float wd, ht;
            double x,y,z,xc,yc;
            // Only DR_DOOR and DR_PL2 elements provide width and height here; any other type
            // throws, which stops the whole export.
            if (afe.afeType == ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DR_DOOR)
            {
                
                ContamBase.nsElements.nsAirflowElements.dr_door d = (ContamBase.nsElements.nsAirflowElements.dr_door)afe;
                wd = d.wd;
                ht = d.ht;
            }
            else if (afe.afeType == ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DR_PL2)
            {
                ContamBase.nsElements.nsAirflowElements.dr_pl2 d = (ContamBase.nsElements.nsAirflowElements.dr_pl2)afe;
                wd = d.wd;
                ht = d.ht;
            }
            else throw new Exception("Airflow Element given is not a two-way element.");
            // Windows share the surface counter, so a window's name never equals a wall's or
            // floor's name.
            s.Name = (++surfcount).ToString();
            s.SurfaceType = "Window";
            if (IDFType == IDFType.T3D)
            {
                s.ConstructionName = "EXT_WINDOW1";
            }
            else
            {
                s.ConstructionName = "SINGLE PANE HW WINDOW";
                // Property name used as it stands on BuildingSurface; only the OS output sets it.
                s.Mulitplier = "1";
            }
            // Links the window to the wall surface it was created for. A window on an interior
            // wall is created twice, once for each face.
            s.BuildingSurfaceName = surfName;
            // The centre uses the same grid-to-model mapping as the walls, including the y
            // inversion, so the window lies in its wall's plane.
            xc = CellMultiplier * (double)(Icon.col - project.origin_col);
            yc = project.invert_y_axis != 0 ? (double)(Icon.row - project.origin_row) * CellMultiplier : (double)(project.origin_row - Icon.row) * CellMultiplier;
            // Example, Dir 1 without inversion: xc 5, yc 4, wd 2, ht 1.5, LevelBottom 0, relHt 1.
            // The corners are P1 (4,4,2.5), P2 (4,4,1), P3 (6,4,1) and P4 (6,4,2.5).
            switch (Dir)
            {
                case 1:
                    x = xc - wd / 2;
                    y = yc;
                    z = LevelBottom + p.relHt + ht;
                    s.Point1 = new ZonePoint(x, y, z);
                    z = LevelBottom + p.relHt;
                    // With the y axis inverted, the second and fourth corners swap, giving P1
                    // (4,4,2.5), P4 (4,4,1), P3 (6,4,1) and P2 (6,4,2.5), which reverses the
                    // circulation to follow the mirrored walls.
                    if (project.invert_y_axis != 0) 
                        s.Point4 = new ZonePoint(x, y, z);
                    else
                        s.Point2 = new ZonePoint(x, y, z);
                    x = xc + wd / 2;
                    s.Point3 = new ZonePoint(x, y, z);
                    z = LevelBottom + p.relHt + ht;
                    if (project.invert_y_axis != 0)
                        s.Point2 = new ZonePoint(x, y, z);
                    else
                        s.Point4 = new ZonePoint(x, y, z);
                    break;
                // Example, Dir 2: xc 5, yc 4, wd 2, ht 1.5, LevelBottom 0, relHt 1. The corners
                // are (5,3,2.5), (5,3,1), (5,5,1) and (5,5,2.5). No swap is made for inversion in
                // this case.
                case 2:
                    x = xc;
                    y = yc - wd / 2;
                    z = LevelBottom + p.relHt + ht;
                    s.Point1 = new ZonePoint(x, y, z);
                    z = LevelBottom + p.relHt;
                    s.Point2 = new ZonePoint(x, y, z);
                    y = yc + wd / 2;
                    s.Point3 = new ZonePoint(x, y, z);
                    z = LevelBottom + p.relHt + ht;
                    s.Point4 = new ZonePoint(x, y, z);
                    break;
                // Same as direction 1 with the starting x at the right, so the corner order is
                // reversed.
                case 3:
                    x = xc + wd / 2;
                    y = yc;
                    z = LevelBottom + p.relHt + ht;
                    s.Point1 = new ZonePoint(x, y, z);
                    z = LevelBottom + p.relHt;
                    if (project.invert_y_axis != 0)
                        s.Point4 = new ZonePoint(x, y, z);
                    else
                        s.Point2 = new ZonePoint(x, y, z);
                    x = xc - wd / 2;
                    s.Point3 = new ZonePoint(x, y, z);
                    z = LevelBottom + p.relHt + ht;
                    if (project.invert_y_axis != 0)
                        s.Point2 = new ZonePoint(x, y, z);
                    else
                        s.Point4 = new ZonePoint(x, y, z);
                    break;
                // Same as direction 2 but starting at the larger y.
                case 4:
                    x = xc;
                    y = yc + wd / 2;
                    z = LevelBottom + p.relHt + ht;
                    s.Point1 = new ZonePoint(x, y, z);
                    z = LevelBottom + p.relHt;
                    s.Point2 = new ZonePoint(x, y, z);
                    y = yc - wd / 2;
                    s.Point3 = new ZonePoint(x, y, z);
                    z = LevelBottom + p.relHt + ht;
                    s.Point4 = new ZonePoint(x, y, z);
                    break;
            }
            // A Dir value outside 1 to 4 returns the window with no corners set.
            return s;
        }
        /// <summary>
        /// True for any code from WallEW to WallNESW inclusive, which also covers values in that
        /// range that have no named constant.
        /// </summary>
        bool IsWall(int IconType)
        {
            if (IconType >= WallEW && IconType <= WallNESW)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Walks right from the starting wall cell. It stops on the first cell that is not WallEW
        /// and leaves col there, so the caller gets the run's end through the ref parameter. It
        /// collects window icons on every cell it steps onto.
        /// </summary>
        List<clsIcon> FollowWallEast(ref int row, ref int col, byte[,] Walls, byte[,] Sketch, int[,] Paths)
        {
            List<clsIcon> windows = new List<clsIcon>();
            // The first step is unconditional, so a run is always at least one cell long. The cell
            // right after the start is checked even if it ends the run.
            col++;
            // Without Sketch and Paths arrays, the run is still followed but no windows are
            // collected.
            if (Sketch != null && Paths != null && CheckCell(Sketch[row, col], Paths[row, col]))
                windows.Add(new clsIcon(Sketch[row, col], Paths[row, col], (short)row, (short)col));
            // Example: start WallES at col 3, WallEW at cols 4 to 8, a different code at col 9.
            // The loop stops with col 9, and cols 4 to 9 were all checked for windows. The walk
            // needs a non-WallEW cell before the array edge.
            while (Walls[row, col] == WallEW)
            {
                col++;
                if (Sketch != null && Paths != null && CheckCell(Sketch[row, col], Paths[row, col]))
                    windows.Add(new clsIcon(Sketch[row, col], Paths[row, col], (short)row, (short)col));
            }
            return windows;
        }
        /// <summary>
        /// Vertical counterpart of FollowWallEast. It walks down while cells are WallNS, leaves row
        /// on the ending cell and checks each visited cell for window icons.
        /// </summary>
        List<clsIcon> FollowWallSouth(ref int row, ref int col, byte[,] Walls, byte[,] Sketch, int[,] Paths)
        {
            List<clsIcon> windows = new List<clsIcon>();
            row++;
            if (Sketch != null && Paths != null && CheckCell(Sketch[row, col], Paths[row, col]))
                windows.Add(new clsIcon(Sketch[row, col], Paths[row, col], (short)row, (short)col));
            // The walk needs a non-WallNS cell before the bottom edge of the array.
            while (Walls[row, col] == WallNS)
            {
                row++;
                if (Sketch != null && Paths != null && CheckCell(Sketch[row, col], Paths[row, col]))
                    windows.Add(new clsIcon(Sketch[row, col], Paths[row, col], (short)row, (short)col));
            }
            return windows;
        }
        /// <summary>
        /// A cell counts as a window only if its icon is a wind-pressure path and its airflow
        /// element's name contains "wind" in any case. Its type must also lie in the enum range
        /// from DR_DOOR to DR_PL2. AddWindow accepts only those two end types.
        /// </summary>
        bool CheckCell(int icon, int number)
        {
            if (icon == (int)eIconType.WindPress1 || icon == (int)eIconType.WindPress2)
            {
                // For wind-pressure icons, the Paths value at the cell is a path number, used to
                // fetch the airflow element.
                Path p = project.PathList[number];
                ContamBase.nsElements.nsAirflowElements.typed_afe afe = p.afe;
                if (afe.Name.ToLower().IndexOf("wind") >= 0 &&
                    (int)afe.afeType >= (int)ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DR_DOOR &&
                    (int)afe.afeType <= (int)ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DR_PL2)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Selects the output flavour. T3D gets fixed construction names and zone-to-zone boundary
        /// objects; OS gets OS construction names, "Surface" boundaries and the later SurfaceMatch
        /// pass.
        /// </summary>
        public enum IDFType
        {
            T3D,
            OS
        };
        public enum enuDirection
        {
            North,
            South,
            East,
            West
        };
        /// <summary>
        /// Role of a horizontal rectangle. Ceiling sits on top of a lower-level zone (and turns
        /// into a roof when nothing is above it), floor covers an upper level's zone over the one
        /// below, ground is used for the bottom level, and roof for the top level.
        /// </summary>
        enum HorizontalSurfaceType
        {
            ceiling,
            roof,
            floor,
            ground
        };
        public enum enuWallSide
        {
            Below,
            Left,
            Right,
            Above
        };

        /// <summary>
        /// For each level, snapshots the zone grids of the levels below, this and above, then emits
        /// every horizontal surface that level needs. These are ceilings of the zones below, floors
        /// or ground slabs of this level, and roofs when no level is above.
        /// </summary>
        private void CreateFloorsAndCeilings(IDFType IDFType)
        {

            for (ILevel CurrentLevel = project.levels.Bottom; CurrentLevel != null; CurrentLevel = CurrentLevel.LevelAbove)
            {
                int[,] ZonesBelow, ZonesThis, ZonesAbove;
                // The bottom level has no level below, so ZonesBelow stays null, which selects the
                // ground branch further down.
                if (CurrentLevel.LevelBelow != null)
                {
                    if (project.SketchArrays.CurrentLevel != CurrentLevel.LevelBelow)
                        project.SketchArrays.SetLevel(CurrentLevel.LevelBelow);
                    // Clone gives an independent copy, so the snapshot stays valid whatever later
                    // SetLevel calls do to SketchArrays.Zones.
                    ZonesBelow = (int[,])project.SketchArrays.Zones.Clone();
                }
                else
                    ZonesBelow = null;
                // This level is always loaded, even if the previous step already did so.
                project.SketchArrays.SetLevel(CurrentLevel);
                ZonesThis = (int[,])project.SketchArrays.Zones.Clone();
                if (CurrentLevel.LevelAbove != null)
                {
                    project.SketchArrays.SetLevel(CurrentLevel.LevelAbove);
                    ZonesAbove = (int[,])project.SketchArrays.Zones.Clone();
                }
                else
                    ZonesAbove = null;
                int[,] ZonesArray;
                // The ceiling grid starts from the lower level's zones and takes walls from this
                // level too, so each rectangle lies under a single zone here. ZonesThis is passed
                // as the zones above and Refht, the base of this level, as the height.
                if (ZonesBelow != null)
                {
                    ZonesArray = MergeZonesArrays(ZonesBelow, ZonesThis);
                    ProccessHorizontalSurfaces(ZonesArray, HorizontalSurfaceType.ceiling, IDFType, null, ZonesThis,CurrentLevel, CurrentLevel.Refht );
                }
                // The floor grid is the mirror: this level's zones with the lower level's walls
                // added. Because both grids carry the union of the two levels' walls, a ceiling
                // and the floor above it get the same rectangle corners, which SurfaceMatch needs.
                if (ZonesBelow != null)
                {
                    ZonesArray = MergeZonesArrays(ZonesThis, ZonesBelow);
                    ProccessHorizontalSurfaces(ZonesArray, HorizontalSurfaceType.floor,IDFType, ZonesBelow, ZonesThis, CurrentLevel, CurrentLevel.Refht );
                }
                else
                {
                    // The bottom level needs no merging; its zones become ground slabs at its own
                    // Refht.
                    ZonesArray = ZonesThis;
                    ProccessHorizontalSurfaces(ZonesArray, HorizontalSurfaceType.ground, IDFType, null,ZonesThis, CurrentLevel, CurrentLevel.Refht );
                }
                // Only the top level gets roofs, placed at Refht + Delht, the top of the level.
                if (ZonesAbove == null)
                {
                    ZonesArray = ZonesThis;
                    ProccessHorizontalSurfaces(ZonesArray, HorizontalSurfaceType.roof, IDFType, ZonesBelow, null, CurrentLevel, CurrentLevel.Refht + CurrentLevel.Delht);
                }
            }
        }

        /// <summary>
        /// Covers every positive zone cell of ZonesArray with rectangles and adds one horizontal
        /// surface per rectangle. Each rectangle is grown right and then down until a -3 cell. Its
        /// corners are pushed out one cell on every side so its edges lie on the wall lines used by
        /// the wall surfaces.
        /// </summary>
        private void ProccessHorizontalSurfaces(int[,] ZonesArray, HorizontalSurfaceType SurfaceType, IDFType IDFType, int[,] ZonesBelow, int[,] ZonesAbove, ILevel CurrentLevel, double height)
        {
            byte[,] XTable = null;
            int col2, row2;
            // Fresh zeroed marker grid for every call; 1 means the cell is already claimed by a
            // rectangle or its border.
            XTable = new byte[project.Height,project.Width ];
            for (int row = 1; row < project.Height; row++)
            {
                //Loop through all the zone top left grid to find top left corner
                for (int col = 1; col < project.Width; col++)
                {
                    // A rectangle starts at the first unclaimed positive cell in row-major order,
                    // which is its top-left cell.
                    if (ZonesArray[row, col] > 0 && XTable[row, col] == 0)
                    {
                        col2 = col;
                        // Grows right until a -3 cell or a cell already claimed by an earlier
                        // rectangle. The grid must have a -3 cell before its right edge.
                        while (ZonesArray[row, col2] != -3 && XTable[row, col2] != 1)
                        {   //Mark across the top section of this zone
                            XTable[row, col2] = 1;
                            col2++;
                        }
                        // Steps back from the stopping cell, so col2 is the last zone cell of the
                        // top row.
                        col2--;
                        // Claims the non-wall cells of the row above, from one column left to one
                        // column right of the span, so border cells cannot start another
                        // rectangle.
                        for (int tc = col - 1; tc <= col2 + 1; tc++)
                            if (ZonesArray[row - 1, tc] != -3)
                                XTable[row - 1, tc] = 1;
                        // Adds rows below while every cell from col to col2 is free of -3. For
                        // example, if any of those cells in row 6 is -3, growth stops and row2
                        // ends at 5. A -3 row must exist before the bottom edge.
                        row2 = row + 1;
                        bool gotnull = false;
                        while (!gotnull)
                        {	//Mark the row below until we hit the bottom of the zone or bottom of array
                            for (int tc = col; tc <= col2; tc++)
                                if (ZonesArray[row2, tc] == -3)
                                {
                                    gotnull = true;
                                    break;
                                }
                            if (!gotnull)
                            {
                                for (int tc = col; tc <= col2; tc++)
                                    XTable[row2, tc] = 1;
                                row2++;
                            }
                            else
                                row2--;

                        }
                        // Claims the non-wall border cells below, right and left of the finished
                        // block. Together with the top border, this rings the rectangle.
                        for (int tc = col - 1; tc <= col2 + 1; tc++)
                            if (ZonesArray[row2 + 1, tc] != -3)
                                XTable[row2 + 1, tc] = 1;
                        for (int tr = row; tr <= row2; tr++)
                            if (ZonesArray[tr, col2 + 1] != -3)
                                XTable[tr, col2 + 1] = 1;
                        for (int tr = row; tr <= row2; tr++)
                            if (ZonesArray[tr, col - 1] != -3)
                                XTable[tr, col - 1] = 1;
                        // Every horizontal surface starts as an IntFloor and is then given its
                        // real role, construction and boundary by the case below.
                        BuildingSurface FLR = new BuildingSurface(BuildingSurface.eSurfaceType.IntFloor);
                        FLR.Name = (++surfcount).ToString();
                        Zone zone;
                        switch (SurfaceType)
                        {
                            // Example, invert_y_axis set, origin (0,0), multiplier 1, zone cells
                            // rows 3 to 5 and cols 4 to 7. Then row 3, row2 5, col 4, col2 7, and
                            // the corners are (3,6), (3,2), (8,2) and (8,6). The floor above lists
                            // the same corners as (3,2), (3,6), (8,6) and (8,2).
                            case HorizontalSurfaceType.ceiling:
                                if (project.invert_y_axis != 0)
                                {
                                    FLR.Point1 = new ZonePoint((double)(col - project.origin_col - 1) * CellMultiplier, (double)(row2 + 1 - project.origin_row) * CellMultiplier, height);
                                    FLR.Point2 = new ZonePoint((double)(col - 1 - project.origin_col) * CellMultiplier, (double)(row - 1 - project.origin_row) * CellMultiplier, height);
                                    FLR.Point3 = new ZonePoint((double)(col2 - project.origin_col + 1) * CellMultiplier, (double)(row - 1 - project.origin_row) * CellMultiplier, height);
                                    FLR.Point4 = new ZonePoint((double)(col2 - project.origin_col + 1) * CellMultiplier, (double)(row2 + 1 - project.origin_row) * CellMultiplier, height);
                                }
                                else
                                {
                                    FLR.Point4 = new ZonePoint((double)(col - 1 - project.origin_col) * CellMultiplier, (double)(project.origin_row - (row-1)) * CellMultiplier, height);
                                    FLR.Point3 = new ZonePoint((double)(col2 - project.origin_col + 1) * CellMultiplier, (double)(project.origin_row - (row - 1)) * CellMultiplier, height);
                                    FLR.Point2 = new ZonePoint((double)(col2 - project.origin_col + 1) * CellMultiplier, (double)(project.origin_row - (row2 + 1)) * CellMultiplier, height);
                                    FLR.Point1 = new ZonePoint((double)(col - project.origin_col - 1) * CellMultiplier, (double)(project.origin_row - (row2 + 1)) * CellMultiplier, height);
                                }
                                // The zone above is sampled only at the top-left cell. This relies
                                // on the merged walls keeping the rectangle under a single upper
                                // zone; no upper zone there turns the ceiling into a roof.
                                if (ZonesAbove != null && ZonesAbove[row, col] > 0)
                                {
                                    // T3D links the upper zone by name, while OS marks the ceiling
                                    // "Surface" and leaves the partner name to SurfaceMatch.
                                    if (IDFType == IDFType.T3D)
                                    {
                                        FLR.ConstructionName = "ADJ_CEILING";
                                        FLR.OutsideBoundaryCondition = "Zone";
                                        zone = project.ZoneList[ZonesAbove[row, col]];
                                        FLR.OutsideBoundaryConditionObject = zone.pld.nr + "_" + zone.nr;
                                    }
                                    else
                                    {
                                        if (UseAltConstructions)
                                        {
                                            FLR.ConstructionName = AltCeilingConstruction;
                                        }
                                        else
                                        {
                                            FLR.ConstructionName = "000_Interior Ceiling";
                                        }
                                        FLR.OutsideBoundaryCondition = "Surface";
                                    }
                                    FLR.SurfType = BuildingSurface.eSurfaceType.Ceiling;
                                    FLR.SunExposure = "NoSun";
                                    FLR.SurfaceType = "Ceiling";
                                    FLR.WindExposure = "NoWind";
                                    FLR.row = row;      //Save these for possible use in calculating ceiling height
                                    FLR.col = col;
                                }
                                else
                                {
                                    if (IDFType == IDFType.T3D)
                                    {
                                        FLR.ConstructionName = "EXT_ROOF";
                                    }
                                    else if (UseAltConstructions)
                                    {
                                        FLR.ConstructionName = AltRoofConstruction;
                                    }
                                    else
                                    {
                                        FLR.ConstructionName = "2009-LowEnergyCase_ExtRoof_IEAD_ClimateZone 2-5";
                                    }
                                    FLR.OutsideBoundaryCondition = "Outdoors";
                                    FLR.SunExposure = "SunExposed";
                                    FLR.SurfaceType = "Roof";
                                    FLR.WindExposure = "WindExposed";
                                }
                                break;
                            // Corners are listed in the opposite order to the ceiling case, so a
                            // floor and the ceiling under it have opposite normals.
                            case HorizontalSurfaceType.floor:
                                if (project.invert_y_axis != 0)
                                {
                                    FLR.Point1 = new ZonePoint((double)(col - 1 - project.origin_col) * CellMultiplier, (double)(row - 1 - project.origin_row) * CellMultiplier, height);
                                    FLR.Point2 = new ZonePoint((double)(col - 1 - project.origin_col) * CellMultiplier, (double)(row2 + 1 - project.origin_row) * CellMultiplier, height);
                                    FLR.Point3 = new ZonePoint((double)(col2 + 1 - project.origin_col) * CellMultiplier, (double)(row2 + 1 - project.origin_row) * CellMultiplier, height);
                                    FLR.Point4 = new ZonePoint((double)(col2 + 1 - project.origin_col) * CellMultiplier, (double)(row - 1 - project.origin_row) * CellMultiplier, height);
                                }
                                else
                                {
                                    FLR.Point1 = new ZonePoint((double)(col - 1 - project.origin_col) * CellMultiplier, (double)(project.origin_row - (row - 1)) * CellMultiplier, height);
                                    FLR.Point2 = new ZonePoint((double)(col2 + 1 - project.origin_col) * CellMultiplier, (double)(project.origin_row - (row - 1)) * CellMultiplier, height);
                                    FLR.Point3 = new ZonePoint((double)(col2 + 1 - project.origin_col) * CellMultiplier, (double)(project.origin_row - (row2 + 1)) * CellMultiplier, height);
                                    FLR.Point4 = new ZonePoint((double)(col - 1 - project.origin_col) * CellMultiplier, (double)(project.origin_row - (row2 + 1)) * CellMultiplier, height);
                                }
                                // The lower zone is read at the rectangle's top-left cell;
                                // ZonesBelow is never null here, since the floor case is used only
                                // when a level exists below.
                                if (ZonesBelow[row, col] > 0)
                                {
                                    if (IDFType == IDFType.T3D)
                                    {
                                        FLR.ConstructionName = "ADJ_CEILING";
                                        FLR.OutsideBoundaryCondition = "Zone";
                                        zone = project.ZoneList[ZonesBelow[row, col]];
                                        FLR.OutsideBoundaryConditionObject = zone.pld.nr + "_" + zone.nr;
                                    }
                                    else
                                    {
                                        if (UseAltConstructions)
                                        {
                                            FLR.ConstructionName = AltFloorConstruction;
                                        }
                                        else
                                        {
                                            FLR.ConstructionName = "000_Interior Floor";
                                        }
                                        FLR.OutsideBoundaryCondition = "Surface";
                                    }
                                    FLR.SurfType = BuildingSurface.eSurfaceType.IntFloor;
                                    FLR.SunExposure = "NoSun";
                                    FLR.SurfaceType = "Floor";    //must be floor instead of 'IntFloor'
                                    FLR.WindExposure = "NoWind";
                                }
                                else if (CurrentLevel.Refht <= 0)
                                {
                                    // When no zone lies below and the level's base is at or below
                                    // zero, the floor is treated as a ground slab; otherwise it is
                                    // a floor exposed to outdoor air.
                                    if (IDFType == IDFType.T3D)
                                    {
                                        FLR.ConstructionName = "GROUND_FLOOR";
                                        // T3D ground floors carry a fixed boundary string in place
                                        // of a zone name.
                                        FLR.OutsideBoundaryConditionObject = "BOUNDARY=INPUT 1*TGROUND";
                                    }
                                    else if (UseAltConstructions)
                                    {
                                        FLR.ConstructionName = AltGroundFloorConstruction;
                                    }
                                    else
                                    {
                                        FLR.ConstructionName = "000_ExtSlabCarpet_4in_ClimateZone 1-8";
                                    }
                                    FLR.SurfType = BuildingSurface.eSurfaceType.GroundFloor;
                                    FLR.OutsideBoundaryCondition = "Ground";
                                    FLR.SunExposure = "NoSun";
                                    FLR.SurfaceType = "Floor";    //must be floor instead of 'IntFloor'
                                    FLR.WindExposure = "NoWind";
                                }
                                else
                                {
                                    // A floor above open air: outdoor boundary with sun and wind
                                    // exposure.
                                    if (IDFType == IDFType.T3D)
                                    {
                                        FLR.ConstructionName = "EXT_FLOOR";
                                    }
                                    else if (UseAltConstructions)
                                    {
                                        FLR.ConstructionName = AltExtFloorConstruction;
                                    }
                                    else
                                    {
                                        FLR.ConstructionName = "000_ExtSlabCarpet_4in_ClimateZone 1-8";
                                    }
                                    FLR.SurfType = BuildingSurface.eSurfaceType.ExtFloor;
                                    FLR.OutsideBoundaryCondition = "Outdoors";
                                    FLR.SunExposure = "SunExposed";
                                    FLR.SurfaceType = "Floor";    //must be floor instead of 'IntFloor'
                                    FLR.WindExposure = "WindExposed";
                                }
                                break;
                            // Same corner order as the floor case; used only for the bottom level,
                            // whose floors always touch the ground.
                            case HorizontalSurfaceType.ground:
                                if (project.invert_y_axis != 0)
                                {
                                    FLR.Point1 = new ZonePoint((double)(col - 1 - project.origin_col) * CellMultiplier, (double)(row - 1 - project.origin_row) * CellMultiplier, height);
                                    FLR.Point2 = new ZonePoint((double)(col - 1 - project.origin_col) * CellMultiplier, (double)(row2 + 1 - project.origin_row) * CellMultiplier, height);
                                    FLR.Point3 = new ZonePoint((double)(col2 + 1 - project.origin_col) * CellMultiplier, (double)(row2 + 1 - project.origin_row) * CellMultiplier, height);
                                    FLR.Point4 = new ZonePoint((double)(col2 + 1 - project.origin_col) * CellMultiplier, (double)(row - 1 - project.origin_row) * CellMultiplier, height);
                                }
                                else
                                {
                                    FLR.Point1 = new ZonePoint((double)(col - 1 - project.origin_col) * CellMultiplier, (double)(project.origin_row - (row-1)) * CellMultiplier, height);
                                    FLR.Point2 = new ZonePoint((double)(col2 + 1 - project.origin_col) * CellMultiplier, (double)(project.origin_row - (row - 1)) * CellMultiplier, height);
                                    FLR.Point3 = new ZonePoint((double)(col2 + 1 - project.origin_col) * CellMultiplier, (double)(project.origin_row - (row2 + 1)) * CellMultiplier, height);
                                    FLR.Point4 = new ZonePoint((double)(col - 1 - project.origin_col) * CellMultiplier, (double)(project.origin_row - (row2 + 1)) * CellMultiplier, height);
                                }
                                if (IDFType == IDFType.T3D)
                                {
                                    FLR.ConstructionName = "GROUND_FLOOR";
                                    FLR.OutsideBoundaryConditionObject = "BOUNDARY=INPUT 1*TGROUND";
                                }
                                else if (UseAltConstructions)
                                {
                                    FLR.ConstructionName = AltGroundFloorConstruction;
                                }
                                else
                                {
                                    FLR.ConstructionName = "000_ExtSlabCarpet_4in_ClimateZone 1-8";
                                }
                                FLR.SurfType = BuildingSurface.eSurfaceType.GroundFloor;
                                FLR.OutsideBoundaryCondition = "Ground";
                                FLR.SunExposure = "NoSun";
                                FLR.SurfaceType = "Floor";    //must be floor 
                                FLR.WindExposure = "NoWind";
                                break;
                            // The roof takes its construction from the same settings as a ceiling
                            // with nothing above it; only the corner order below differs from the
                            // ceiling case.
                            case HorizontalSurfaceType.roof:
                                if (IDFType == IDFType.T3D)
                                {
                                    FLR.ConstructionName = "EXT_ROOF";
                                }
                                else if (UseAltConstructions)
                                {
                                    FLR.ConstructionName = AltRoofConstruction;
                                }
                                else
                                {
                                    FLR.ConstructionName = "2009-LowEnergyCase_ExtRoof_IEAD_ClimateZone 2-5";
                                }
                                FLR.OutsideBoundaryCondition = "Outdoors";
                                FLR.SunExposure = "SunExposed";
                                FLR.SurfaceType = "Roof";
                                FLR.WindExposure = "WindExposed";
                                // Example, invert_y_axis set, with the ceiling example's
                                // rectangle. The corners are P1 (3,6), P2 (3,2), P3 (8,2) and P4
                                // (8,6), the same order as that ceiling, at the level's top
                                // height.
                                if (project.invert_y_axis != 0)
                                {
                                    FLR.Point4 = new ZonePoint((double)(col2 + 1 - project.origin_col) * CellMultiplier, (double)(row2 + 1 - project.origin_row) * CellMultiplier, height);
                                    FLR.Point3 = new ZonePoint((double)(col2 + 1 - project.origin_col) * CellMultiplier, (double)(row - 1 - project.origin_row) * CellMultiplier, height);
                                    FLR.Point2 = new ZonePoint((double)(col - 1 - project.origin_col) * CellMultiplier, (double)(row - 1 - project.origin_row) * CellMultiplier, height);
                                    FLR.Point1 = new ZonePoint((double)(col - 1 - project.origin_col) * CellMultiplier, (double)(row2 + 1 - project.origin_row) * CellMultiplier, height);
                                }
                                else
                                {
                                    FLR.Point4 = new ZonePoint((double)(col - 1 - project.origin_col) * CellMultiplier, (double)(project.origin_row - (row - 1)) * CellMultiplier, height);
                                    FLR.Point3 = new ZonePoint((double)(col2 + 1 - project.origin_col) * CellMultiplier, (double)(project.origin_row - (row - 1)) * CellMultiplier, height);
                                    FLR.Point2 = new ZonePoint((double)(col2 + 1 - project.origin_col) * CellMultiplier, (double)(project.origin_row - (row2 + 1)) * CellMultiplier, height);
                                    FLR.Point1 = new ZonePoint((double)(col - 1 - project.origin_col) * CellMultiplier, (double)(project.origin_row - (row2 + 1)) * CellMultiplier, height);
                                }
                                break;
                        }
                        // The owner zone comes from the grid that was cut into rectangles. For
                        // ceilings that grid holds the lower level's zones, so the ceiling belongs
                        // to the zone below; the other cases belong to a zone on this level.
                        Zone z = project.ZoneList[ZonesArray[row, col]];
                        FLR.ZoneName = z.pld.nr + "_" + z.nr;
                        Surfaces.Add(FLR);
                    }
                }
            }
            
        }
        /// <summary>
        /// Merge two zone arrays, copying the walls of the second array onto a copy of the first,
        /// and return the new array.
        /// </summary>
        private int[,] MergeZonesArrays(int[,] ZonesToKeep, int[,] ZonesToCopy)
        {
            // The copy leaves ZonesToKeep untouched. Only -3 wall cells are carried over, so zone
            // numbers always come from the first array. Both arrays must have the same size.
            int[,] ZonesArray = (int[,])ZonesToKeep.Clone();
            for (int r = 0; r < ZonesArray.GetLength(0); r++)
                for (int c = 0; c < ZonesArray.GetLength(1); c++)
                    if (ZonesToCopy[r, c] == -3)
                        ZonesArray[r, c] = -3;
            return ZonesArray;
        }

        /// <summary>
        /// Drops surfaces whose own zone name equals their outside-boundary object. For example, a
        /// T3D wall with the same zone on both sides names that zone twice and is dropped.
        /// </summary>
        private void RemovePhantomSurfaces()
        {
            List<BuildingSurface> surfaces = new List<BuildingSurface>();
            foreach (BuildingSurface s in Surfaces)
            {
                if (s.ZoneName == s.OutsideBoundaryConditionObject)
                    surfaces.Add(s);
            }
            // Removal is done in a second loop because a List cannot be changed while a foreach is
            // enumerating it.
            foreach (BuildingSurface s in surfaces)
                Surfaces.Remove(s);
        }

    }
}
