/*
 * Holds one four-cornered surface of a zone as the text fields of an EnergyPlus surface object,
 * plus its corner points, and can compute its area. The area computation first finds which
 * coordinate plane all four corners lie in, then multiplies two edge lengths measured in that
 * plane. Both steps throw when the corners fit no axis-aligned plane or give zero area. EP_IdfFile
 * writes the text fields and corners, and calls the area computation only when airflow leakage is
 * exported.
 */
using System;

namespace CONTAM3DExport
{
    class BuildingSurface
    {
        private enum planes { xy, yz, xz };
        public enum eSurfaceType { Wall, IntFloor, ExtFloor, Ceiling, GroundFloor, Window };

        public string Name;
        /// <summary>
        /// Text type written to the file and switched on by the exporter (Floor, Ceiling, Roof,
        /// Wall); it is kept apart from SurfType, which only the constructor sets.
        /// </summary>
        public string SurfaceType;
        public string ConstructionName;
        public string ZoneName;
        public string OutsideBoundaryCondition;
        public string OutsideBoundaryConditionObject;

        public string SunExposure;
        public string WindExposure;
        /// <summary>
        /// Fields given "" here and fields left null both come out as blank fields, since C# string
        /// concatenation treats null as empty.
        /// </summary>
        public string ViewFactorToGround = "";
        public string AdditionalSurfaceData = "";
        public string BuildingSurfaceName = "";
        public string FrameAndDividerName = "";
        public string Mulitplier = "";
        public string ShadingControlName = "";

        public ZonePoint Point1, Point2, Point3, Point4;
        public int row, col;
        public eSurfaceType SurfType;

        public double Area;

        public BuildingSurface(eSurfaceType stype)
        {
            SurfType = stype;
            OutsideBoundaryConditionObject = "";
        }

        /// <summary>
        /// Treats the surface as an axis-aligned rectangle and takes the lengths of its edges
        /// Point1-Point2 and Point2-Point3, each from both coordinates of its plane, so the corners
        /// may go round in either order: a wall in the xz plane with Point1 (0,0,3), Point2
        /// (0,0,0), Point3 (4,0,0) gives 3 * 4 = 12, and with Point2 (4,0,3), Point3 (4,0,0) too.
        /// </summary>
        public void ComputeSurfaceArea()
        {
            planes i_plane = FindSurfacePlane();
            double base_len, height, depth, width;

            switch (i_plane)
            {
                case planes.xy:
                    base_len = Math.Abs(Point2.X - Point1.X) + Math.Abs(Point2.Y - Point1.Y);
                    height = Math.Abs(Point3.X - Point2.X) + Math.Abs(Point3.Y - Point2.Y);
                    Area = base_len * height;
                    break;
                case planes.xz:
                    base_len = Math.Abs(Point2.X - Point1.X) + Math.Abs(Point2.Z - Point1.Z);
                    height = Math.Abs(Point3.X - Point2.X) + Math.Abs(Point3.Z - Point2.Z);
                    Area = base_len * height;
                    break;
                case planes.yz:
                    depth = Math.Abs(Point2.Z - Point1.Z) + Math.Abs(Point2.Y - Point1.Y);
                    width = Math.Abs(Point3.Y - Point2.Y) + Math.Abs(Point3.Z - Point2.Z);
                    Area = depth * width;
                    break;
            }

            // A zero product means at least one edge has no length, for example when two
            // consecutive corners repeat; Area is left at 0 when this throws.
            if (Area == 0)
            {
                throw new Exception("Area = 0");
            }
        }

        private planes FindSurfacePlane()
        {
            bool isXY = true, isYZ = true, isXZ = true;

            // Comparing consecutive corners chains the equality, so a flag stays true only if that
            // coordinate is exactly the same at all four corners, with no tolerance.
            if (Point1.X != Point2.X)
            {
                isYZ = false;
            }
            if (Point2.X != Point3.X)
            {
                isYZ = false;
            }
            if (Point3.X != Point4.X)
            {
                isYZ = false;
            }

            if (Point1.Y != Point2.Y)
            {
                isXZ = false;
            }
            if (Point2.Y != Point3.Y)
            {
                isXZ = false;
            }
            if (Point3.Y != Point4.Y)
            {
                isXZ = false;
            }

            if (Point1.Z != Point2.Z)
            {
                isXY = false;
            }
            if (Point2.Z != Point3.Z)
            {
                isXY = false;
            }
            if (Point3.Z != Point4.Z)
            {
                isXY = false;
            }


            // The order of the checks settles ties: corners that share both Z and Y (all on one
            // x-line) report xy. A roof sloped off every axis matches no plane and throws.
            if (isXY)
                return planes.xy;
            else if (isXZ)
                return planes.xz;
            else if (isYZ)
                return planes.yz;
            else
                throw new Exception("No Plane found for Surface");
        }
    }
}
