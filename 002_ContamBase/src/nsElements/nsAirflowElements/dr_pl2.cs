namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Doorway of height ht and width wd described by two power laws, dH above and below its
    /// midpoint.
    /// </summary>
    public class dr_pl2 : dr_door
    {
        public float dH;

        public dr_pl2()
        {
            this.afeType = typed_afe.enumAfe_type.DR_PL2;
        }
    }
}
