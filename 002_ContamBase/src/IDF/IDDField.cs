/*
 * Public fields with no behaviour or checks, describing one field definition: texts such as field,
 * note, units and type, numeric limits and a default, boolean flags, and two string lists that
 * stay null until a caller assigns them.
 */
using System.Collections.Generic;

namespace ContamBase.IDF
{
    public class IDDField
    { 
        public string field;
        public string note;
        public bool requiredfield;
        public string beginextensible;
        public string units;
        public string ipunits;
        public string unitsBasedOnField;
        public double minimum;
        public double minimumgt;
        public double maximum;
        public double maximumgt;
        public double fielddefault;
        public bool deprecated;
        public bool autosizable;
        public bool autocalculatable;
        public string type;
        public bool retaincase;
        public List<string> key;
        public List<string> objectlist;
        public string reference;
    }
}
