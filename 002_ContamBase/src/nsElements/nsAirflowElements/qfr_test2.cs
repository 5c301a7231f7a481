/*
 * Holds two measured points, (dP1, F1) and (dP2, F2), each value with its unit code, alongside the
 * quadratic coefficients a and b.
 */
namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Quadratic law through two test points.
    /// </summary>
    public class qfr_test2 : typed_afe
    {
        public float a;
        public float b;
        public float dP1;
        public float F1;
        public float dP2;
        public float F2;
        public short u_dP1;
        public short u_F1;
        public short u_dP2;
        public short u_F2;

        public qfr_test2()
            : base(23, typed_afe.enumAfe_type.QF_TEST2)
        {
        }
    }
}
