/*
 * Power-law airflow element defined by two measured points: flow F1 at dP1 and flow F2 at dP2.
 * setLamCoef fits the exponent and turbulent coefficient to those points and passes them to the
 * base class overload. Any Expt set beforehand is therefore overwritten. Copy clones the fields
 * into a fresh instance.
 */
using System;
using ContamBase;
using ContamBase.nsExtensionMethods;

namespace ContamBase.nsElements.nsAirflowElements
{
    public class pl_test2 : generic_powerlaw_afe
    {
        public float dP1;
        public float F1;
        public float dP2;
        public float F2;
        public short u_dP1;
        public short u_F1;
        public short u_dP2;
        public short u_F2;

        public pl_test2()
            : base(23, typed_afe.enumAfe_type.PL_TEST2)
        {
            dP1 = 4.0f;
            F1 = 0.019f;
            dP2 = 10f;
            F2 = 0.029f;
            this.Expt = 0.5f;
        }
        protected override float setLamCoef()
        {
            // The exponent is the slope of the two points on log-log axes. The defaults give
            // ln(0.029/0.019)/ln(10/4) ≈ 0.423/0.916 ≈ 0.46. Equal dP1 and dP2 divide by ln(1) =
            // 0, which yields infinity or NaN rather than an exception.
            this.Expt = Convert.ToSingle(Math.Log((double)(F2 / F1)) / Math.Log((double)(dP2 / dP1)));
            // This makes the curve pass through point 1. With the defaults, Turb ≈ 0.019 / (1.0973
            // · 4^0.46) ≈ 0.0091.
            this.Turb = Convert.ToSingle(F1 / (1.0973149538040161 * Math.Pow((double)dP1, (double)this.Expt)));
            float num1 = Convert.ToSingle(this.Turb / 0.8485281229019165);
            float num2 = Convert.ToSingle(Math.Sqrt((double)num1));
            return this.setLamCoef(this.Turb, this.Expt, num1, num2, 30f, (short)1, this.Name);
        }

        public pl_test2 Copy()
        {
            return new pl_test2()
            {
                Description = this.Description,
                dP1 = this.dP1,
                dP2 = this.dP2,
                Expt = this.Expt,
                F1 = this.F1,
                F2 = this.F2,
                u_dP1 = this.u_dP1,
                u_dP2 = this.u_dP2,
                u_F1 = this.u_F1,
                u_F2 = this.u_F2,
                icon = this.icon,
                Name = this.Name,
                Turb = this.Turb
            };
        }
    }
}
