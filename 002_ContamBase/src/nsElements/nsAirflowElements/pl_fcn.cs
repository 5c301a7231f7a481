using System;

namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Power law in mass flow: F = Turb * dP^Expt (kg/s).
    /// </summary>
    public class pl_fcn : generic_powerlaw_afe
    {
        public pl_fcn(bool duct)
            : base(23, duct ? typed_afe.enumAfe_type.DD_FCN : typed_afe.enumAfe_type.PL_FCN)
        {
        }

        protected override float setLamCoef()
        {
            return setLamCoefOrifice(Convert.ToSingle(this.Turb / Math.Sqrt(RHO)));
        }
    }
}
