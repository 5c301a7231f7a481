namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Quadratic law in volume flow: dP = a * Q + b * Q^2.
    /// </summary>
    public class qfr_qab : typed_afe
    {
        public float a;
        public float b;

        public qfr_qab()
            : base(23, typed_afe.enumAfe_type.QF_QAB)
        {
        }
    }
}
