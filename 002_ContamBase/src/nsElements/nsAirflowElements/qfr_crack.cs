namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Quadratic law for a crack of given length, width and depth with a number of bends.
    /// </summary>
    public class qfr_crack : typed_afe
    {
        public float a;
        public float b;
        public float Length;
        public float Width;
        public float Depth;
        public float nbends;
        public short u_l;
        public short u_w;
        public short u_d;

        public qfr_crack()
            : base(23, typed_afe.enumAfe_type.QF_CRACK)
        {
        }
    }
}
