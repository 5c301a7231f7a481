using System;

namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Two-way power law in volume flow: Cp, xp for dP &gt; 0 and Cn, xn for dP &lt; 0.
    /// </summary>
    public class pl_bdq : generic_powerlaw_afe
    {
        public float Cp;
        public float xp;
        public float Cn;
        public float xn;

        public pl_bdq(bool duct)
            : base(23, duct ? typed_afe.enumAfe_type.DD_BDQ : typed_afe.enumAfe_type.PL_BDQ)
        {
        }

        /// <summary>Laminar coefficient, from the positive-direction law.</summary>
        public float Lam
        {
            get { return lam; }
        }

        protected override float setLamCoef()
        {
            this.Expt = xp;
            this.Turb = Convert.ToSingle(Cp * Math.Sqrt(RHO));
            return setLamCoefOrifice(this.Turb);
        }
    }
}
