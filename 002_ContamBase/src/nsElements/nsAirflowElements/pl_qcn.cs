using System;

namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Power law in volume flow: Q = Turb * dP^Expt (m3/s).
    /// </summary>
    public class pl_qcn : generic_powerlaw_afe
    {
        public pl_qcn(bool duct)
            : base(23, duct ? typed_afe.enumAfe_type.DD_QCN : typed_afe.enumAfe_type.PL_QCN)
        {
        }

        protected override float setLamCoef()
        {
            return setLamCoefOrifice(Convert.ToSingle(this.Turb * Math.Sqrt(RHO)));
        }
    }
}
