using System;

namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Element whose turbulent flow follows F = Turb * sqrt(rho) * dP^Expt (F in kg/s). Its
    /// laminar coefficient is computed, not stored: it makes the laminar flow F = lam * rho * dP / mu
    /// equal the turbulent flow at the transition Reynolds number.
    /// </summary>
    public abstract class generic_powerlaw_afe : typed_afe
    {
        public const double SQRT2 = 1.4142135623730951;
        /// <summary>Density (kg/m3) and viscosity (kg/(m s)) of air at standard conditions.</summary>
        protected const double RHO = 1.2041;
        protected const double MU = 1.81625e-5;

        public float Expt;
        public float Turb;

        protected generic_powerlaw_afe(short icon, enumAfe_type type)
            : base(icon, type)
        {
            Expt = 0.5f;
        }

        /// <summary>Laminar flow coefficient, computed from the element's data.</summary>
        public float lam
        {
            get { return setLamCoef(); }
        }

        /// <summary>
        /// Sets Turb from the element's data and returns the laminar coefficient. By default Turb
        /// stands as it is and the element is taken as an orifice with discharge coefficient 0.6.
        /// </summary>
        protected virtual float setLamCoef()
        {
            return setLamCoefOrifice(this.Turb);
        }

        /// <summary>
        /// Laminar coefficient of an orifice with discharge coefficient 0.6 whose turbulent
        /// coefficient is turb; its length scale is the square root of its area.
        /// </summary>
        protected float setLamCoefOrifice(float turb)
        {
            float area = Convert.ToSingle(turb / (0.6 * SQRT2));
            return this.setLamCoef(turb, this.Expt, area, Convert.ToSingle(Math.Sqrt(area)), 30f, (short)1, this.Name);
        }

        /// <summary>
        /// Laminar coefficient that makes laminar and turbulent flow equal at Reynolds number re:
        /// F = re * mu * area / length, dP = (F / (turb * sqrt(rho)))^(1 / expt),
        /// lam = mu * F / (rho * dP). Data that give no positive dP give 0.
        /// </summary>
        /// <param name="units">unit code of the flow; the result is always in SI units</param>
        /// <param name="name">element name</param>
        protected float setLamCoef(float turb, float expt, float area, float length, float re, short units, string name)
        {
            double flow = re * MU * area / length;
            double dP = Math.Pow(flow / (turb * Math.Sqrt(RHO)), 1.0 / expt);
            if (!(dP > 0) || double.IsInfinity(dP))
                return 0f;
            return Convert.ToSingle(MU * flow / (RHO * dP));
        }
    }
}
