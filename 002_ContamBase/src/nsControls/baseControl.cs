namespace ContamBase.nsControls
{
    /// <summary>
    /// A control node of the project.
    /// </summary>
    public class baseControl
    {
        /// <summary>
        /// Control types, numbered by their place in the project file's type list: CTYPE_0 sns,
        /// 1 sch, 2 set, 3 cvf, 4 dvf, 5 log, 6 pas, 7 mod, 8 hys, 9 abs, 10 bin, 11 dls, 12 dlx,
        /// 13 int, 14 rav, 15 inv, 16 and, 17 or, 18 xor, 19 add, 20 sub, 21 mul, 22 div, 23 sum,
        /// 24 avg, 25 max, 26 min, 27 lls, 28 uls, 29 lbs, 30 ubs, 31 llc, 32 ulc, 33 pc1,
        /// 34 pi1, 35 sup, 37 sph (36 is never used).
        /// </summary>
        public enum controlType
        {
            CTYPE_0, CTYPE_1, CTYPE_2, CTYPE_3, CTYPE_4, CTYPE_5, CTYPE_6, CTYPE_7, CTYPE_8, CTYPE_9,
            CTYPE_10, CTYPE_11, CTYPE_12, CTYPE_13, CTYPE_14, CTYPE_15, CTYPE_16, CTYPE_17, CTYPE_18, CTYPE_19,
            CTYPE_20, CTYPE_21, CTYPE_22, CTYPE_23, CTYPE_24, CTYPE_25, CTYPE_26, CTYPE_27, CTYPE_28, CTYPE_29,
            CTYPE_30, CTYPE_31, CTYPE_32, CTYPE_33, CTYPE_34, CTYPE_35, CTYPE_36, CTYPE_37
        }

        private static readonly string[] typeNames = { "sns", "sch", "set", "cvf", "dvf", "log", "pas", "mod", "hys", "abs",
            "bin", "dls", "dlx", "int", "rav", "inv", "and", "or", "xor", "add", "sub", "mul", "div", "sum", "avg", "max", "min",
            "lls", "uls", "lbs", "ubs", "llc", "ulc", "pc1", "pi1", "sup", "sns", "sph" };

        public int nr;
        public controlType control_type;
        public string Name;

        /// <summary>A control of the type the project file names with typeName.</summary>
        public baseControl(int nr, string typeName, string name)
        {
            this.nr = nr;
            control_type = (controlType)System.Array.IndexOf(typeNames, typeName);
            Name = name;
        }
    }
}
