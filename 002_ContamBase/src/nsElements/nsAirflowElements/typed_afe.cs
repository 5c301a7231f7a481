using ContamBase.nsElements;

namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Base of every airflow and duct element. The type decides the element's key in the
    /// project file (afe_name) and, for duct types, gives it a duct shape and leakage block.
    /// </summary>
    public abstract class typed_afe
    {
        /// <summary>
        /// Element types: the airflow types, the airflow controls, then the duct types.
        /// </summary>
        public enum enumAfe_type
        {
            PL_ORFC, PL_LEAK1, PL_LEAK2, PL_LEAK3, PL_CONN, PL_QCN, PL_FCN, PL_TEST1, PL_TEST2, PL_CRACK, PL_STAIR, PL_SHAFT,
            PL_BDQ, PL_BDF, QF_QAB, QF_FAB, QF_CRACK, QF_TEST2, DR_DOOR, DR_PL2, FN_CMF, FN_CVF, FN_FAN,
            CS_FSP, CS_QSP, CS_PSF, CS_PSQ, SR_JWA,
            DD_DWC, DD_PLR, DD_FCN, DD_QCN, DD_FAN, DD_CMF, DD_CVF, DD_BDQ, DD_BDF, DD_FSP, DD_QSP, DD_PSF, DD_PSQ
        }

        /// <summary>The project file's key for each type, in the order of enumAfe_type.</summary>
        private static readonly string[] afeNames = {
            "plr_orfc", "plr_leak1", "plr_leak2", "plr_leak3", "plr_conn", "plr_qcn", "plr_fcn", "plr_test1", "plr_test2", "plr_crack", "plr_stair", "plr_shaft",
            "plr_bdq", "plr_bdf", "qfr_qab", "qfr_fab", "qfr_crack", "qfr_test2", "dor_door", "dor_pl2", "fan_cmf", "fan_cvf", "fan_fan",
            "csf_fsp", "csf_qsp", "csf_psf", "csf_psq", "srv_jwa",
            "dct_dwc", "dct_plr", "dct_fcn", "dct_qcn", "dct_fan", "dct_cmf", "dct_cvf", "dct_bdq", "dct_bdf", "dct_fsp", "dct_qsp", "dct_psf", "dct_psq" };

        public short icon;
        public enumAfe_type afeType;
        /// <summary>Shape and leakage of a duct element; null for airflow elements.</summary>
        public duct_info dd;

        protected typed_afe(short icon, enumAfe_type type)
        {
            this.icon = icon;
            this.afeType = type;
            if (type >= enumAfe_type.DD_DWC)
                dd = new duct_info();
            Name = "";
            Description = "";
        }

        public string Name { get; set; }
        public string Description { get; set; }

        public string afe_name
        {
            get { return afeNames[(int)afeType]; }
        }

        public ElementName NameElement
        {
            get { return new ElementName(Name); }
        }
    }

    /// <summary>
    /// Shape and leakage data shared by every duct element.
    /// </summary>
    public class duct_info
    {
        /// <summary>The duct shape code of the project file.</summary>
        public enum ductshape
        {
        }

        public float hdia, perim, area, major, minor, Qr, Pr;
        public ductshape shape;
        public short u_hdia, u_perim, u_area, u_major, u_minor, u_Qr, u_Pr;
    }

    /// <summary>
    /// One measured point of a fan curve: flow, pressure rise and revised pressure rise.
    /// </summary>
    public class fan_pt
    {
        public float mF, dP, rP;
        public short u_mf, u_dp, u_rp;
    }
}
