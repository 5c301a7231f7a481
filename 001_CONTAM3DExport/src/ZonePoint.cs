/*
 * Holds a point's X, Y and Z coordinates plus a list of icons, which the constructor starts out
 * empty.
 */
using System.Collections.Generic;
using ContamBase.nsIcons;

namespace CONTAM3DExport
{
    class ZonePoint
    {
        public double X;
        public double Y;
        public double Z;
        public List<clsIcon> Paths;
        public ZonePoint(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
            Paths = new List<clsIcon>();
        }
    }
}
