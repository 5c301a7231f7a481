using System.Collections.Generic;

namespace ContamBase.nsElements.nsAirflowElements
{
    /// <summary>
    /// Element given by a cubic spline through the points (X, Y).
    /// </summary>
    public class cs_afe : typed_afe
    {
        /// <summary>The four spline kinds, in the order of their element types.</summary>
        public enum enumControl_type
        {
            FSP, QSP, PSF, PSQ
        }

        public short u_x;
        public short u_y;
        public List<float> X = new List<float>();
        public List<float> Y = new List<float>();

        public cs_afe(enumControl_type controlType, bool duct)
            : base(23, (duct ? typed_afe.enumAfe_type.DD_FSP : typed_afe.enumAfe_type.CS_FSP) + (int)controlType)
        {
        }
    }
}
