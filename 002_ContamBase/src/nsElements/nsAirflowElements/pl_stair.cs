namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Stairwell between two levels, with or without treads.
    /// </summary>
    public class pl_stair : generic_powerlaw_afe
    {
        public float Ht;
        public float Area;
        public float peo;
        public bool Tread;
        public short u_Ht;
        public short u_Area;

        public pl_stair()
            : base(23, typed_afe.enumAfe_type.PL_STAIR)
        {
        }
    }
}
