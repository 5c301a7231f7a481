using System.Collections.Generic;

namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Fan given by its performance polynomial and measured points; Turb and Expt describe the
    /// flow through it when it is off.
    /// </summary>
    public class fn_fan : generic_powerlaw_afe
    {
        public float rdens;
        public float fdf;
        public float sop;
        public float off;
        public float[] fpc = new float[4];
        public float Sarea;
        public short u_Sarea;
        public List<fan_pt> Points = new List<fan_pt>();

        public fn_fan(bool duct)
            : base(23, duct ? typed_afe.enumAfe_type.DD_FAN : typed_afe.enumAfe_type.FN_FAN)
        {
        }
    }
}
