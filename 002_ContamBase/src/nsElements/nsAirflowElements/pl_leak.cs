/*
 * Leakage airflow element described by a flow coefficient, a reference pressure, an exponent and
 * an area. setLamCoef derives the turbulent coefficient Turb from these and passes it, with the
 * square root of the area, to the base class overload, which returns the laminar coefficient. Copy
 * starts from a fresh default instance and overwrites its fields with this one's values.
 */
using System;
using ContamBase;
using ContamBase.nsExtensionMethods;

namespace ContamBase.nsElements.nsAirflowElements
{
    public class pl_leak : generic_powerlaw_afe
    {
        public float Coef;
        public float Pres;
        public short u_Pres;
        public float Area;
        public short u_Area;

        public pl_leak() : base(23, typed_afe.enumAfe_type.PL_LEAK1)
        { 
            this.Area  = 0.0f;
            this.Pres  = 10.0f;
            this.u_Pres  = (short) 1;
            this.Expt = 0.65f;
            this.Coef = 0.6f;
            this.u_Area = (short) 2; 
        }

        protected override float setLamCoef()
        {
            // Turb = SQRT2 · Coef · Area · Pres^(0.5 − Expt). With the default Pres of 10 and Expt
            // of 0.65 the power term is 10^−0.15 ≈ 0.708, and the default Area of 0 makes Turb 0.
            this.Turb = Convert.ToSingle(SQRT2 * (double)this.Coef * (double)this.Area * Math.Pow((double)this.Pres, 0.5 - (double)this.Expt));
            float num = Convert.ToSingle(Math.Sqrt((double)this.Area));
            return this.setLamCoef(this.Turb, this.Expt, this.Area, num, 30f, (short)1, this.Name);
        }

        public pl_leak Copy()
        {
            return new pl_leak()
            {
                Area = this.Area   ,
                u_Area = this.u_Area,
                Coef = this.Coef,
                Description = this.Description,
                Expt = this.Expt,
                icon = this.icon,
                Name = this.Name,
                Pres = this.Pres,
                u_Pres = this.u_Pres,
                Turb = this.Turb
            };
        }
    }
}
