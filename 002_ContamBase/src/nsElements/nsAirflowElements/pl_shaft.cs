/*
 * Holds a shaft's height, cross-section area, perimeter and roughness, each with a unit code; it
 * keeps the default orifice setLamCoef, so Turb stands as set.
 */
namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Shaft between two levels.
    /// </summary>
    public class pl_shaft : generic_powerlaw_afe
    {
        public float Ht;
        public float Area;
        public float Perim;
        public float Rough;
        public short u_Ht;
        public short u_Area;
        public short u_Perim;
        public short u_Rough;

        public pl_shaft()
            : base(23, typed_afe.enumAfe_type.PL_SHAFT)
        {
        }
    }
}
