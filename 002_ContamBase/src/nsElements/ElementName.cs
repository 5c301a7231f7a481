/*
 * Wraps a name string so it can serve as a sorted-list key: ordering and equality both defer to
 * BaseElement.CompareNames, and a result of 0 counts as equal. Both are explicit interface
 * implementations, so they apply only when called through IComparable or IEquatable, and a null
 * argument throws NullReferenceException when its name is read.
 */
using System;

namespace ContamBase.nsElements
{
	public class ElementName : IComparable<ElementName>, IEquatable<ElementName>
	{
		#region members
		public string name;
		#endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="newName">new name</param>
		public ElementName(string newName)
		{
			name = newName;
		}

        #region IComparable<ElementName> Members
        int IComparable<ElementName>.CompareTo(ElementName NameToCompare)
        {
        	return BaseElement.CompareNames(this.name, NameToCompare.name);
        }
        #endregion

        #region IEquatable<ElementName> Members
        bool IEquatable<ElementName>.Equals(ElementName nameToCompare)
        {
            return BaseElement.CompareNames(this.name, nameToCompare.name) == 0;
        }
        #endregion
	}
}
