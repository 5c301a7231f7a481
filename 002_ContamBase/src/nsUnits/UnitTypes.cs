namespace ContamBase.nsUnits
{
    /// <summary>
    /// Kinds of quantity; UnitsStringsHTML.GetByType gives each kind's unit labels.
    /// </summary>
    public enum UnitTypes
    {
        Area, Concentration_M, Concentration_MD, Concentration_MDP, Concentration_MP, Concentration_N, Concentration_P,
        ConcSS, Density, DepFlow, Duct_Leak, Energy, Flow, FlowPerArea, HeatGains, Leak2, Leak3, Length, Mass, Mass2,
        Mass3, Mol_Diff, Pressure, Pressure_Diff, Spec_Heat, Speed, Temperature, Time, Time_Constant, Vol_Flow, Volume
    }

    public static class SpeciesUtilities
    {
        /// <summary>
        /// The code, in the unit list of kind to, of the unit that has code units in the list of
        /// kind from; 0, the list's first unit, when the list of kind to lacks it.
        /// </summary>
        public static short ConvertConcUnits(UnitTypes from, UnitTypes to, short units)
        {
            UnitsStringsHTML labels = new UnitsStringsHTML();
            string[] fromLabels = labels.GetByType(from);
            if (units < 0 || units >= fromLabels.Length)
                return 0;
            int index = System.Array.IndexOf(labels.GetByType(to), fromLabels[units]);
            return (short)(index < 0 ? 0 : index);
        }
    }
}
