namespace ContamBase.nsElements.nsFilterElements
{
    public enum FilterElementType
    {
        Simple_Gaseous
    }

    /// <summary>
    /// A filter element of one type, with the size and density of its medium.
    /// </summary>
    public class TypedFilterElement
    {
        public FilterElementType FilterType;
        public string Name;
        public string Description;
        public float Area;
        public float Depth;
        public float Density;
        public short u_ad;
        public short u_dens;

        public TypedFilterElement(FilterElementType filterType)
        {
            FilterType = filterType;
        }

        public TypedFilterElement(string name, string description, FilterElementType filterType, float area, float depth, float density, short u_ad, short u_dens)
            : this(filterType)
        {
            Name = name;
            Description = description;
            Area = area;
            Depth = depth;
            Density = density;
            this.u_ad = u_ad;
            this.u_dens = u_dens;
        }
    }

    /// <summary>
    /// The data a gaseous filter holds for one species.
    /// </summary>
    public class GaseousFilterSpeciesData
    {
        public string SpeciesName;

        public GaseousFilterSpeciesData Copy()
        {
            return new GaseousFilterSpeciesData() { SpeciesName = this.SpeciesName };
        }
    }
}
