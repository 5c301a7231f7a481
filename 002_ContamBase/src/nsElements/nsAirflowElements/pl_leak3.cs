namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Leakage element whose area is given per unit area.
    /// </summary>
    public class pl_leak3 : pl_leak
    {
        public pl_leak3()
        {
            this.afeType = typed_afe.enumAfe_type.PL_LEAK3;
        }
    }
}
