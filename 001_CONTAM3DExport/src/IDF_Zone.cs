/*
 * Holds one zone's fields as ready-to-write text, which EP_IdfFile copies field by field into a
 * Zone object.
 */
namespace CONTAM3DExport
{
    class IDF_Zone
    {
        public string Name;
        public string DirRelNorth;
        public string XOrigin;
        public string YOrigin;
        public string ZOrigin;
        public string Type;
        public string Multiplier;
        public string CeilingHeight;
        public string Volume;
        public string FloorArea;
        public string ZoneInsideConvectionAlgorithm;
        public string ZoneOutsideConvectionAlgorithm;

        public IDF_Zone(string name, ProcessProject.IDFType zonetype)
        {
            Name = name;

            // The OS type gets decimal origins and a multiplier of 1; any other type gets "-0"/"0"
            // and an empty Multiplier, written as a blank field.
            if (zonetype == ProcessProject.IDFType.OS)
            {
                DirRelNorth = "0.0";
                XOrigin = "0.0";
                YOrigin = "0.0";
                ZOrigin = "0.0";
                Multiplier = "1";
            }
            else
            {
                DirRelNorth = "-0";
                XOrigin = "0";
                YOrigin = "0";
                ZOrigin = "0";
                Multiplier = "";
            }

            // The remaining fields start empty rather than null and are written as blank fields
            // until a caller sets them.
            Type = "";
            CeilingHeight = "";
            Volume = "";
            FloorArea = "";
            ZoneInsideConvectionAlgorithm = "";
            ZoneOutsideConvectionAlgorithm = "";
        }
    }
}
