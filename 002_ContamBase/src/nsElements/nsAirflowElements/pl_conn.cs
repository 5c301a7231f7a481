/*
 * Turns a connection's area and discharge coefficient into its power-law coefficients.
 */
using System;

namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Connection of a given area and discharge coefficient.
    /// </summary>
    public class pl_conn : generic_powerlaw_afe
    {
        public float Area;
        public float Coef;
        public short u_Area;

        public pl_conn()
            : base(23, typed_afe.enumAfe_type.PL_CONN)
        {
            Coef = 0.6f;
        }

        protected override float setLamCoef()
        {
            this.Turb = Convert.ToSingle(SQRT2 * (double)this.Coef * (double)this.Area);
            // The length scale is the square root of Area; for example, Area 1 and Coef 0.6 give
            // Turb about 0.849 and length 1.
            return this.setLamCoef(this.Turb, this.Expt, this.Area, Convert.ToSingle(Math.Sqrt((double)this.Area)), 30f, (short)1, this.Name);
        }
    }
}
