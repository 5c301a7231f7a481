using System;

namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Power law through one test point: Flow (kg/s) at pressure drop dP.
    /// </summary>
    public class pl_test1 : generic_powerlaw_afe
    {
        public float dP;
        public float Flow;
        public short u_dP;
        public short u_Flow;

        public pl_test1()
            : base(23, typed_afe.enumAfe_type.PL_TEST1)
        {
        }

        protected override float setLamCoef()
        {
            this.Turb = Convert.ToSingle(Flow / (Math.Sqrt(RHO) * Math.Pow((double)dP, (double)this.Expt)));
            return setLamCoefOrifice(this.Turb);
        }
    }
}
