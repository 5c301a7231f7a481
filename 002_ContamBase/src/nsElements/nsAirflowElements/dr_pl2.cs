using System;

namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Doorway of height ht and width wd described by two power laws, dH above and below its
    /// midpoint.
    /// </summary>
    public class dr_pl2 : generic_powerlaw_afe
    {
        public float dH;
        public float ht;
        public float wd;
        public float cd;
        public short u_h;
        public short u_w;

        public dr_pl2()
            : base(24, typed_afe.enumAfe_type.DR_PL2)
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
