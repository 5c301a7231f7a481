using System;

namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Doorway of height ht and width wd, with two-way flow above the temperature difference
    /// dTmin.
    /// </summary>
    public class dr_door : generic_powerlaw_afe
    {
        public float dTmin;
        public float ht;
        public float wd;
        public float cd;
        public short u_t;
        public short u_h;
        public short u_w;

        public dr_door()
            : base(24, typed_afe.enumAfe_type.DR_DOOR)
        {
        }

        /// <summary>
        /// The doorway is an orifice of area ht * wd whose length scale is its hydraulic diameter.
        /// </summary>
        protected override float setLamCoef()
        {
            this.Turb = Convert.ToSingle(SQRT2 * (double)cd * (double)ht * (double)wd);
            return this.setLamCoef(this.Turb, this.Expt, ht * wd, 2f * ht * wd / (ht + wd), 30f, (short)1, this.Name);
        }
    }
}
