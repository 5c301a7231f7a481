namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Duct segment with Darcy-Weisbach friction and roughness rough.
    /// </summary>
    public class dd_dwc : typed_afe
    {
        public float rough;
        public short u_rough;

        public dd_dwc()
            : base(23, typed_afe.enumAfe_type.DD_DWC)
        {
        }

        /// <summary>
        /// Laminar flow coefficient per unit length: fully developed laminar flow (friction factor
        /// 64/Re) gives F = rho * hdia^2 * area / (32 * mu) * dP.
        /// </summary>
        public float lam
        {
            get { return dd.hdia * dd.hdia * dd.area / 32f; }
        }
    }
}
