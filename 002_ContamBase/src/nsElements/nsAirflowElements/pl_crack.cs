namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Crack of a given length and width.
    /// </summary>
    public class pl_crack : generic_powerlaw_afe
    {
        public float Length;
        public float Width;
        public short u_l;
        public short u_w;

        public pl_crack()
            : base(23, typed_afe.enumAfe_type.PL_CRACK)
        {
        }
    }
}
