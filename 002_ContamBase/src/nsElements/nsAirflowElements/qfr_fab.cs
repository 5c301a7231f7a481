namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Quadratic law in mass flow: dP = a * F + b * F^2.
    /// </summary>
    public class qfr_fab : typed_afe
    {
        public float a;
        public float b;

        public qfr_fab()
            : base(23, typed_afe.enumAfe_type.QF_FAB)
        {
        }
    }
}
