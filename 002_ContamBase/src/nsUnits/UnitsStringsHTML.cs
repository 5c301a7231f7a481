/*
 * Supplies the unit labels of each unit category as HTML-ready text, using character entities for
 * superscript two and three, micro and degree, so the labels display correctly only when rendered
 * as HTML. Every property builds a new array on each read and the class keeps no state, so callers
 * may change a returned array freely. GetByType selects one of these lists by UnitTypes value.
 * Related lists repeat their shared entries in the same relative order and add extra entries.
 */
namespace ContamBase.nsUnits
{
    public class UnitsStringsHTML
    {
       /// <summary>
       /// Five reciprocal time units; each is one divided by a duration, so these label rates
       /// rather than times.
       /// </summary>
       public string[] TimeConstant { get { return new [] {
            "1/s",
            "1/min",
            "1/h",
            "1/dy",
            "1/yr"
       }; } }
       public string[] Speed { get { return new [] {
            "m/s",
            "fpm",
            "cm/s",
            "mph",
            "m/h",
            "km/h",
            "knots"
        }; } }
       /// <summary>
       /// Area per time units; the squared suffix comes from the superscript-two entity.
       /// </summary>
       public string[] MolecularDiffusion { get { return new [] {
            "m&sup2;/s",
            "ft&sup2;/s",
            "cm&sup2;/s",
            "ft&sup2;/h"
        }; } }
       public string[] SpecificHeat { get { return new [] {
            "J/kgK",
            "Btu/lbF",
            "kJ/kgK"
        }; } }
       /// <summary>
       /// Seven length labels in the order m, ft, cm, in, mm, dm, micro-metre; Area and Volume list
       /// the same base units in this order, so the i-th entry of all three shares its base unit.
       /// </summary>
       public string[] Length { get { return new [] {
            "m",
            "ft",
            "cm",
            "in",
            "mm",
            "dm",
            "&micro;m"
        }; } }
       public string[] Time { get { return new [] {
            "s",
            "min",
            "h"
        }; } }
       /// <summary>
       /// Kilogram, pound and gram; Mass2 and Mass3 start with these same three in the same order,
       /// Mass2 appending a count entry at index 3 and Mass3 further appending Bq and pCi at
       /// indices 4 and 5.
       /// </summary>
       public string[] Mass { get { return new [] {
            "kg",
            "lb",
            "g"
        }; } }
       /// <summary>
       /// The two absolute scales come first, then Celsius and Fahrenheit, whose degree sign is an
       /// HTML entity; K and R need none.
       /// </summary>
       public string[] Temperature { get { return new [] { 
            "K",
            "R",
            "&deg;C",
            "&deg;F"
        }; } }
       /// <summary>
       /// Pressure labels written with underscores, e.g. in_H2O, while PressureDifference spells
       /// its inch-of-water entry as in. H2O, so the same unit has different text in the two lists.
       /// </summary>
       public string[] Pressure { get { return new [] {
            "Pa",
            "in_H2O",
            "kPa",
            "in_Hg",
            "atm",
            "psi",
            "mm_Hg"
        }; } }
       /// <summary>
       /// Length units squared, index for index with Length, e.g. index 1 is ft in Length and ft
       /// squared here.
       /// </summary>
       public string[] Area { get { return new [] {
            "m&sup2;",
            "ft&sup2;",
            "cm&sup2;",
            "in&sup2;",
            "mm&sup2;",
            "dm&sup2;",
            "&micro;m&sup2;"
        }; } }
       /// <summary>
       /// Length units cubed, again index for index with Length and Area, e.g. index 6 is the
       /// micro-metre in all three.
       /// </summary>
       public string[] Volume { get { return new [] {
            "m&sup3;",
            "ft&sup3;",
            "cm&sup3;",
            "in&sup3;",
            "mm&sup3;",
            "dm&sup3;",
            "&micro;m&sup3;"
        }; } }
       /// <summary>
       /// Nine mass and volume flow labels; FlowPerArea repeats these in the same order, each
       /// divided by an area, so index i in both refers to the same flow unit.
       /// </summary>
       public string[] Flow { get { return new [] {
            "kg/s",
            "scfm",
            "sL/s",
            "sm&sup3;/s",
            "sm&sup3;/h",
            "lb/s",
            "sft&sup3;/h",
            "sL/min",
            "kg/h"
        }; } }
       /// <summary>
       /// Each entry is the Flow entry at the same index with a per-area suffix: scfm, lb/s and
       /// sft3/h get per square foot, the others per square metre.
       /// </summary>
       public string[] FlowPerArea { get { return new [] {
            "kg/s/m&sup2;",
            "scfm/ft&sup2;",
            "sL/s/m&sup2;",
            "sm&sup3;/s/m&sup2;",
            "sm&sup3;/h/m&sup2;",
            "lb/s/ft&sup2;",
            "sft&sup3;/h/ft&sup2;",
            "sL/min/m&sup2;",
            "kg/h/m&sup2;"
        }; } }
       public string[] Density { get { return new [] {
            "kg/m&sup3;",
            "lb/ft&sup3;",
            "g/cm&sup3;"
        }; } }
       /// <summary>
       /// 39 labels built as twelve quantity units per second, then the same twelve per minute and
       /// per hour, then three count rates; e.g. index 14 is Bq/min, twelve plus two.
       /// </summary>
       public string[] ConSS { get { return new [] {
            "kg/s",
            "lb/s",
            "Bq/s",
            "pCi/s",
            "g/s",
            "mg/s",
            "&micro;g/s",
            "ng/s",
            "m&sup3;/s",
            "L/s",
            "mL/s",
            "&micro;L/s",
            "kg/min",
            "lb/min",
            "Bq/min",
            "pCi/min",
            "g/min",
            "mg/min",
            "&micro;g/min",
            "ng/min",
            "m&sup3;/min",
            "L/min",
            "mL/min",
            "&micro;L/min",
            "kg/h",
            "lb/h",
            "Bq/h",
            "pCi/h",
            "g/h",
            "mg/h",
            "&micro;g/h",
            "ng/h",
            "m&sup3;/h",
            "L/h",
            "mL/h",
            "&micro;L/h",
            "#/s",
            "#/min",
            "#/h"
        }; } }
       /// <summary>
       /// The ConSS layout without Bq and pCi: ten units per time base plus three count rates, 33
       /// entries; positions differ from ConSS after index 1, e.g. g/s is index 2 here and 4 there.
       /// </summary>
       public string[] DepFlow { get { return new [] {
            "kg/s",
            "lb/s",
            "g/s",
            "mg/s",
            "&micro;g/s",
            "ng/s",
            "m&sup3;/s",
            "L/s",
            "mL/s",
            "&micro;L/s",
            "kg/min",
            "lb/min",
            "g/min",
            "mg/min",
            "&micro;g/min",
            "ng/min",
            "m&sup3;/min",
            "L/min",
            "mL/min",
            "&micro;L/min",
            "kg/h",
            "lb/h",
            "g/h",
            "mg/h",
            "&micro;g/h",
            "ng/h",
            "m&sup3;/h",
            "L/h",
            "mL/h",
            "&micro;L/h",
            "#/s",
            "#/min",
            "#/h"
        }; } }
       public string[] PressureDifference { get { return new [] {
            "Pa",
            "in. H2O"
        }; } }
       public string[] VolumeFlow { get { return new [] {
            "m&sup3;/s",
            "cfm",
            "L/s",
            "L/min",
            "m&sup3;/h",
            "ft&sup3;/h"
        }; } }
       public string[] DuctLeakage { get { return new [] {
            "L/s/m&sup2;",
            "cfm/100ft&sup2;"
        }; } }
       /// <summary>
       /// Area per area labels in three unit pairs; Leak2 uses the same numerators m2, in2 and cm2
       /// in the same order, but per length.
       /// </summary>
       public string[] Leak3 { get { return new [] {
            "m&sup2;/m&sup2;",
            "in&sup2;/ft&sup2;",
            "cm&sup2;/m&sup2;"
        }; } }
       /// <summary>
       /// Matches Leak3 position for position, e.g. index 1 is in2/ft here and in2/ft2 there.
       /// </summary>
       public string[] Leak2 { get { return new [] {
            "m&sup2;/m",
            "in&sup2;/ft",
            "cm&sup2;/m"
        }; } }
       public string[] Mass2 { get { return new [] {
            "kg",
            "lb",
            "g",
            "#"
        }; } }
       public string[] Mass3 { get { return new [] {
            "kg",
            "lb",
            "g",
            "#",
            "Bq",
            "pCi"
        }; } }
       /// <summary>
       /// 42 labels: ratio and mass concentrations, then volume-based ones, then six count
       /// concentrations at the end; ConcentrationM equals this list without those final six, so
       /// indices 0 to 35 match between the two.
       /// </summary>
       public string[] ConcentrationMP { get { return new [] {
            "kg/kg",
            "ppm",
            "ppb",
            "kg/m&sup3;",
            "lb/lb",
            "lb/ft&sup3;",
            "g/kg",
            "g/m&sup3;",
            "g/lb",
            "g/ft&sup3;",
            "mg/kg",
            "mg/m&sup3;",
            "mg/lb",
            "mg/ft&sup3;",
            "&micro;g/kg",
            "&micro;g/m&sup3;",
            "&micro;g/lb",
            "&micro;g/ft&sup3;",
            "ng/kg",
            "ng/m&sup3;",
            "ng/lb",
            "ng/ft&sup3;",
            "m&sup3;/kg",
            "m&sup3;/m&sup3;",
            "ft&sup3;/lb",
            "ft&sup3;/ft&sup3;",
            "L/kg",
            "L/m&sup3;",
            "L/lb",
            "L/ft&sup3;",
            "mL/kg",
            "mL/m&sup3;",
            "mL/lb",
            "&micro;L/kg",
            "&micro;L/m&sup3;",
            "&micro;L/lb",
            "#/kg",
            "#/m&sup3;",
            "#/lb",
            "#/ft&sup3;",
            "#/L",
            "#/cm&sup3;"
        }; } }
       /// <summary>
       /// 46 labels: ConcentrationMP with four activity concentrations inserted after ppb, which
       /// shifts every later entry by four; e.g. kg/m3 is index 3 in ConcentrationMP but 7 here.
       /// </summary>
       public string[] ConcentrationMDP { get { return new [] {
            "kg/kg",
            "ppm",
            "ppb",
            "Bq/kg",
            "Bq/m&sup3;",
            "pCi/lb",
            "pCi/L",
            "kg/m&sup3;",
            "lb/lb",
            "lb/ft&sup3;",
            "g/kg",
            "g/m&sup3;",
            "g/lb",
            "g/ft&sup3;",
            "mg/kg",
            "mg/m&sup3;",
            "mg/lb",
            "mg/ft&sup3;",
            "&micro;g/kg",
            "&micro;g/m&sup3;",
            "&micro;g/lb",
            "&micro;g/ft&sup3;",
            "ng/kg",
            "ng/m&sup3;",
            "ng/lb",
            "ng/ft&sup3;",
            "m&sup3;/kg",
            "m&sup3;/m&sup3;",
            "ft&sup3;/lb",
            "ft&sup3;/ft&sup3;",
            "L/kg",
            "L/m&sup3;",
            "L/lb",
            "L/ft&sup3;",
            "mL/kg",
            "mL/m&sup3;",
            "mL/lb",
            "&micro;L/kg",
            "&micro;L/m&sup3;",
            "&micro;L/lb",
            "#/kg",
            "#/m&sup3;",
            "#/lb",
            "#/ft&sup3;",
            "#/L",
            "#/cm&sup3;"
         }; } }
        /// <summary>
        /// The first 40 entries of ConcentrationMDP, dropping its six count labels; indices 0 to 39
        /// agree with ConcentrationMDP.
        /// </summary>
        public string[] ConcentrationMD { get { return new[] { "kg/kg", "ppm", "ppb", "Bq/kg", "Bq/m&sup3;", "pCi/lb", "pCi/L", "kg/m&sup3;", "lb/lb", "lb/ft&sup3;", "g/kg", "g/m&sup3;", "g/lb", "g/ft&sup3;", "mg/kg", "mg/m&sup3;", "mg/lb", "mg/ft&sup3;", "&micro;g/kg", "&micro;g/m&sup3;", "&micro;g/lb", "&micro;g/ft&sup3;", "ng/kg", "ng/m&sup3;", "ng/lb", "ng/ft&sup3;", "m&sup3;/kg", "m&sup3;/m&sup3;", "ft&sup3;/lb", "ft&sup3;/ft&sup3;", "L/kg", "L/m&sup3;", "L/lb", "L/ft&sup3;", "mL/kg", "mL/m&sup3;", "mL/lb", "&micro;L/kg", "&micro;L/m&sup3;", "&micro;L/lb" }; } }
       public string[] ConcentrationM { get { return new []  {
            "kg/kg",
            "ppm",
            "ppb",
            "kg/m&sup3;",
            "lb/lb",
            "lb/ft&sup3;",
            "g/kg",
            "g/m&sup3;",
            "g/lb",
            "g/ft&sup3;",
            "mg/kg",
            "mg/m&sup3;",
            "mg/lb",
            "mg/ft&sup3;",
            "&micro;g/kg",
            "&micro;g/m&sup3;",
            "&micro;g/lb",
            "&micro;g/ft&sup3;",
            "ng/kg",
            "ng/m&sup3;",
            "ng/lb",
            "ng/ft&sup3;",
            "m&sup3;/kg",
            "m&sup3;/m&sup3;",
            "ft&sup3;/lb",
            "ft&sup3;/ft&sup3;",
            "L/kg",
            "L/m&sup3;",
            "L/lb",
            "L/ft&sup3;",
            "mL/kg",
            "mL/m&sup3;",
            "mL/lb",
            "&micro;L/kg",
            "&micro;L/m&sup3;",
            "&micro;L/lb"
        }; } }
        /// <summary>
        /// 26 labels without ppm, ppb or volume-based entries: mass concentrations from kg down to
        /// ng, then the six count concentrations.
        /// </summary>
        public string[] ConcentrationP { get { return new [] {
            "kg/kg",
            "kg/m&sup3;",
            "lb/lb",
            "lb/ft&sup3;",
            "g/kg",
            "g/m&sup3;",
            "g/lb",
            "g/ft&sup3;",
            "mg/kg",
            "mg/m&sup3;",
            "mg/lb",
            "mg/ft&sup3;",
            "&micro;g/kg",
            "&micro;g/m&sup3;",
            "&micro;g/lb",
            "&micro;g/ft&sup3;",
            "ng/kg",
            "ng/m&sup3;",
            "ng/lb",
            "ng/ft&sup3;",
            "#/kg",
            "#/m&sup3;",
            "#/lb",
            "#/ft&sup3;",
            "#/L",
            "#/cm&sup3;"
        }; } }
      /// <summary>
      /// The first 20 entries of ConcentrationP, its mass concentrations without the count entries,
      /// so indices 0 to 19 match.
      /// </summary>
      public string[] ConcentrationN { get { return new [] {
            "kg/kg",
            "kg/m&sup3;",
            "lb/lb",
            "lb/ft&sup3;",
            "g/kg",
            "g/m&sup3;",
            "g/lb",
            "g/ft&sup3;",
            "mg/kg",
            "mg/m&sup3;",
            "mg/lb",
            "mg/ft&sup3;",
            "&micro;g/kg",
            "&micro;g/m&sup3;",
            "&micro;g/lb",
            "&micro;g/ft&sup3;",
            "ng/kg",
            "ng/m&sup3;",
            "ng/lb",
            "ng/ft&sup3;"
       }; } }
      public string[] Energy { get { return new [] {
        "W",
        "BTU"
      }; } }
      /// <summary>
      /// The last label joins kJ/h and the area with a literal non-ASCII dot character rather than
      /// an HTML entity, so the output encoding must carry that character.
      /// </summary>
      public string[] HeatGains { get { return new [] {"W/m&sup2;",  "BTU/h/ft&sup2;", "W/ft&sup2;", "kJ/h∙m&sup2;"}; } }






        /// <summary>
        /// Maps a unit category to its label array through a switch, so each call reads the
        /// matching property and returns a new array; some enum names differ from the property
        /// names, e.g. Mol_Diff returns MolecularDiffusion and ConcSS returns ConSS.
        /// </summary>
        public string[] GetByType(UnitTypes UnitType)
        {
            switch (UnitType)
            {
                case UnitTypes.Area: return Area;
                case UnitTypes.Concentration_M: return ConcentrationM;
                case UnitTypes.Concentration_MD: return ConcentrationMD;
                case UnitTypes.Concentration_MDP: return ConcentrationMDP;
                case UnitTypes.Concentration_MP: return ConcentrationMP;
                case UnitTypes.Concentration_N: return ConcentrationN;
                case UnitTypes.Concentration_P: return ConcentrationP;
                case UnitTypes.ConcSS: return ConSS;
                case UnitTypes.Density: return Density;
                case UnitTypes.DepFlow: return DepFlow;
                case UnitTypes.Duct_Leak: return DuctLeakage;
                case UnitTypes.Energy: return Energy;
                case UnitTypes.Flow: return Flow;
                case UnitTypes.FlowPerArea: return FlowPerArea;
                case UnitTypes.HeatGains: return HeatGains;
                case UnitTypes.Leak2: return Leak2;
                case UnitTypes.Leak3: return Leak3;
                case UnitTypes.Length: return Length;
                case UnitTypes.Mass: return Mass;
                case UnitTypes.Mass2: return Mass2;
                case UnitTypes.Mass3: return Mass3;
                case UnitTypes.Mol_Diff: return MolecularDiffusion;
                case UnitTypes.Pressure: return Pressure;
                case UnitTypes.Pressure_Diff: return PressureDifference;
                case UnitTypes.Spec_Heat: return SpecificHeat;
                case UnitTypes.Speed: return Speed;
                case UnitTypes.Temperature: return Temperature;
                case UnitTypes.Time: return Time;
                case UnitTypes.Time_Constant: return TimeConstant;
                case UnitTypes.Vol_Flow: return VolumeFlow;
                case UnitTypes.Volume: return Volume;
                // Any UnitTypes value without a case, including values cast from unlisted
                // integers, yields null, so callers must check before indexing.
                default: return null;
            }
        }
    }
}
