/*
 * Stores a fan element's fixed mass flow and the unit code it is given in.
 */
namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Constant mass flow fan.
    /// </summary>
    public class fn_cmf : typed_afe
    {
        public float Flow;
        public short u_Flow;

        /// <summary>
        /// Duct true picks DD_CMF, so the base constructor also creates the duct block dd.
        /// </summary>
        public fn_cmf(bool duct)
            : base(23, duct ? typed_afe.enumAfe_type.DD_CMF : typed_afe.enumAfe_type.FN_CMF)
        {
        }
    }
}
