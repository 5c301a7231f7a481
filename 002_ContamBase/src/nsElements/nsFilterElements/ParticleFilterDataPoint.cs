/*
 * Pairs a particle diameter with an efficiency and orders points by diameter alone, so a
 * collection of them can be sorted along diameter.
 */
using System;

namespace ContamBase.nsElements.nsFilterElements
{
    public class ParticleFilterDataPoint : IComparable<ParticleFilterDataPoint>
    {
        public float ParticleDiameter;
        public float Efficiency;

        /// <param name="Particle_Diameter">diamater in micron units</param>
        public ParticleFilterDataPoint(float Particle_Diameter, short u_diam, float efficiency)
        {
                ParticleDiameter = Particle_Diameter;
                Efficiency = efficiency;
       }
        private ParticleFilterDataPoint()
        {}


        /// <summary>
        /// Efficiency is ignored, so two points with equal diameters compare as 0 whatever their
        /// efficiencies; e.g. 0.3 against 1.0 gives -1.
        /// </summary>
        int IComparable<ParticleFilterDataPoint>.CompareTo(ParticleFilterDataPoint dpt)
        {
            if (this.ParticleDiameter == dpt.ParticleDiameter)
            {
                return 0;
            }
            else
            {
                if (this.ParticleDiameter > dpt.ParticleDiameter)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Uses the private constructor to set both fields directly.
        /// </summary>
        public ParticleFilterDataPoint Copy()
        {
            return new ParticleFilterDataPoint() { Efficiency=this.Efficiency, ParticleDiameter=this.ParticleDiameter};
        }
    }

}
