using System;

namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Orifice of a given area and discharge coefficient; as a duct element it has no
    /// transition Reynolds number of its own.
    /// </summary>
    public class pl_orfc : generic_powerlaw_afe
    {
        public float Area;
        public float Dia;
        public float Coef;
        public float Re;
        public short u_Area;
        public short u_Dia;

        public pl_orfc(bool duct)
            : base(23, duct ? typed_afe.enumAfe_type.DD_PLR : typed_afe.enumAfe_type.PL_ORFC)
        {
            Coef = 0.6f;
            Re = 30f;
        }

        protected override float setLamCoef()
        {
            this.Turb = Convert.ToSingle(SQRT2 * (double)this.Coef * (double)this.Area);
            return this.setLamCoef(this.Turb, this.Expt, this.Area, this.Dia, this.Re, (short)1, this.Name);
        }
    }
}
