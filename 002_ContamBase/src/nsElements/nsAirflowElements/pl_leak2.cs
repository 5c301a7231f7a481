namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Leakage element whose area is given per unit length.
    /// </summary>
    public class pl_leak2 : pl_leak
    {
        public pl_leak2()
        {
            this.afeType = typed_afe.enumAfe_type.PL_LEAK2;
        }
    }
}
