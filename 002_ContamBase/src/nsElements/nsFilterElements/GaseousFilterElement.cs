/*
 * Gaseous filter element whose per-species data is kept in a SortedElementList keyed by
 * ElementName; both constructors start that list empty. Copy builds a new element through the
 * parameterless constructor and gives it its own copy of each species entry. It then carries over
 * the area, density, depth, description and name.
 */
namespace ContamBase.nsElements.nsFilterElements
{
	public class GaseousFilterElement : TypedFilterElement
	{
		public SortedElementList<ElementName, GaseousFilterSpeciesData> AllSpeciesData;
		public GaseousFilterElement() : base(FilterElementType.Simple_Gaseous) { AllSpeciesData = new SortedElementList<ElementName, GaseousFilterSpeciesData>(); }
		public GaseousFilterElement(string name, string description, float area, float depth, float density, short u_ad, short u_dens) : base(name, description, FilterElementType.Simple_Gaseous, area, depth, density, u_ad, u_dens) { AllSpeciesData = new SortedElementList<ElementName, GaseousFilterSpeciesData>(); }
		public GaseousFilterElement Copy()
		{
			GaseousFilterElement NewObject = new GaseousFilterElement();
			foreach (GaseousFilterSpeciesData filtData in this.AllSpeciesData)
			{
				// The new element gets its own copy of each species' data.
				GaseousFilterSpeciesData speciesCopy = filtData.Copy();
				// The key is built from the copied entry's SpeciesName, so the new list is ordered
				// by that name as ElementName compares it.
				NewObject.AllSpeciesData.Add(new ElementName(speciesCopy.SpeciesName), speciesCopy); 
			}

			NewObject.Area = this.Area;
			NewObject.Density = this.Density;
			NewObject.Depth = this.Depth;
			NewObject.Description = this.Description;
			NewObject.Name = this.Name;

			return NewObject;
		}
	}
}
