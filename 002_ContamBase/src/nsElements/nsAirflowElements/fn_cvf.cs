/*
 * Stores a fan element's fixed volume flow and the unit code it is given in.
 */
namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Constant volume flow fan.
    /// </summary>
    public class fn_cvf : typed_afe
    {
        public float Flow;
        public short u_Flow;

        /// <summary>
        /// Duct true picks DD_CVF, whose afe_name is dct_cvf, and gives the element a duct block
        /// dd.
        /// </summary>
        public fn_cvf(bool duct)
            : base(23, duct ? typed_afe.enumAfe_type.DD_CVF : typed_afe.enumAfe_type.FN_CVF)
        {
        }
    }
}
