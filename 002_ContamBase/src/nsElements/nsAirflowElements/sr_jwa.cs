namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Self-regulating vent: F0 at regulating pressure P0, with reverse flow fraction f.
    /// </summary>
    public class sr_jwa : typed_afe
    {
        public float F0;
        public float P0;
        public float f;
        public short u_F0;
        public short u_P0;

        public sr_jwa()
            : base(23, typed_afe.enumAfe_type.SR_JWA)
        {
        }
    }
}
