/*
 * Holds a product species, a source species and a coefficient for one reaction.
 */
namespace ContamBase.nsElements
{
    public class ReactionData
    {
        public ISpecies product;
        public ISpecies source;
        public float ReactionCoefficient;

        public ReactionData(ISpecies Product, ISpecies Source, float Coefficient)
        {
            this.product = Product;
            this.source = Source;
            this.ReactionCoefficient = Coefficient;
        }
        private ReactionData()
        {
            //blank to prevent construction with out product and source
        }
        /// <summary>
        /// Copy goes through the private constructor, so the new object shares the same product and
        /// source ISpecies objects rather than copies of them.
        /// </summary>
        public ReactionData Copy()
        {
            return new ReactionData() { product = this.product, ReactionCoefficient = this.ReactionCoefficient, source = this.source };
        }
    }
}
