using System;

namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Two-way power law in mass flow: Cp, xp for dP &gt; 0 and Cn, xn for dP &lt; 0.
    /// </summary>
    public class pl_bdf : pl_bdq
    {
        public pl_bdf(bool duct)
            : base(duct)
        {
            this.afeType = duct ? typed_afe.enumAfe_type.DD_BDF : typed_afe.enumAfe_type.PL_BDF;
        }

        protected override float setLamCoef()
        {
            this.Expt = xp;
            this.Turb = Convert.ToSingle(Cp / Math.Sqrt(RHO));
            return setLamCoefOrifice(this.Turb);
        }
    }
}
