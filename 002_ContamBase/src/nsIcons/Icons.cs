using ContamBase.nsElements.nsAirflowElements;
using ContamBase.nsLevel;

namespace ContamBase.nsIcons
{
    /// <summary>
    /// Sketch icon codes of the project file.
    /// </summary>
    public enum eIconType
    {
        ZoneStart = 5,
        /// <summary>the two icons a door element's paths are drawn with</summary>
        WindPress1 = 24,
        WindPress2 = 27
    }

    /// <summary>
    /// An icon on a level's sketch: its code, the number of the zone or path it stands for, and
    /// its cell.
    /// </summary>
    public class clsIcon
    {
        public byte icon;
        public int number;
        public short row;
        public short col;

        public clsIcon(byte icon, int number, short row, short col)
        {
            this.icon = icon;
            this.number = number;
            this.row = row;
            this.col = col;
        }
    }

    /// <summary>
    /// A zone; the ambient zone has number -1 and no level.
    /// </summary>
    public class Zone
    {
        /// <summary>Zone flag of the nodes of a simple air-handling system.</summary>
        private const short SystemNodeFlag = 0x08;
        /// <summary>Zone flag of an unconditioned zone.</summary>
        private const short UnconditionedFlag = 0x10;

        public int nr;
        public string Name;
        public ILevel pld;
        public float Vol;
        /// <summary>Initial temperature (K).</summary>
        public float T0;
        public short flags;

        public bool SYS_N
        {
            get { return (flags & SystemNodeFlag) != 0; }
        }

        public bool UNCZN
        {
            get { return (flags & UnconditionedFlag) != 0; }
        }
    }

    /// <summary>
    /// A simple air-handling system.
    /// </summary>
    public class AHS
    {
        public int nr;
    }

    /// <summary>
    /// An airflow path from zone zn to zone zm through the element afe; the paths of a simple
    /// air-handling system have no element.
    /// </summary>
    public class Path
    {
        /// <summary>Supply or return point of a simple air-handling system.</summary>
        private const short AhsPointFlag = 0x08;
        /// <summary>Every path of a simple air-handling system: supply and return points,
        /// recirculation, outdoor air and exhaust.</summary>
        private const short AhsPathFlags = 0x08 | 0x10 | 0x20 | 0x40;

        public int nr;
        public short flags;
        public Zone zn;
        public Zone zm;
        public typed_afe afe;
        public AHS ahs;
        /// <summary>Height of the path above its level (m).</summary>
        public float relHt;

        public bool AHS_S
        {
            get { return (flags & AhsPointFlag) != 0; }
        }

        public bool AHS_P
        {
            get { return (flags & AhsPathFlags) != 0; }
        }
    }

    /// <summary>
    /// A duct junction or terminal in zone zn.
    /// </summary>
    public class Junction
    {
        /// <summary>Junction types; every type above JUNCTION is a terminal.</summary>
        public enum jct_type
        {
            JUNCTION
        }

        public int nr;
        public jct_type jtype;
        public Zone zn;
        public short colorflg;
    }

    /// <summary>
    /// A duct segment from junction jn to junction jm through the duct element dfe.
    /// </summary>
    public class Duct
    {
        public Junction jn;
        public Junction jm;
        public typed_afe dfe;
    }
}
