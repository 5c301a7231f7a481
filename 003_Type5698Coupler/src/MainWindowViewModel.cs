/*
 * Edits a heat-gains value that is kept in GeneralGains in archive units and shown as
 * GeneralGainsString in the display units chosen by GainsUnits. HeatGainsConverter converts the
 * value in each direction.
 */
using System;
using ContamBase.nsViewModel;
using ContamBase.nsUnits;

namespace Type56_98Coupler
{
    class MainWindowViewModel:ValidatedViewModel
    {
        public MainWindowViewModel()
        {
            // The setter also renders GeneralGainsString from GeneralGains, which starts at 0.
            GainsUnits = 3;
            GeneralGainsString = NumberFormater.Format(HeatGainsConverter.UnitConvert(GeneralGains, GainsUnits, UnitDirection.ToDisplay));

            UseGeneralGains = false;
        }

        bool useGeneralGains;
        public bool UseGeneralGains
        {
            get { return useGeneralGains; }
            set
            {
                useGeneralGains = value;
                OnPropertyChanged("UseGeneralGains");
            }
        }

        /// <summary>
        /// A plain field, so updates to it raise no change notification.
        /// </summary>
        public float GeneralGains = 0;

        string generalGainsString;
        public string GeneralGainsString
        {
            get
            {
                return generalGainsString;
            }
            set
            {
                generalGainsString = value;
                OnPropertyChanged("GeneralGainsString");
            }
        }

        short gainsUnits;
        public short GainsUnits
        {
            get
            {
                return gainsUnits;
            }
            set
            {
                gainsUnits = value;
                OnPropertyChanged("GainsUnits");
                // Changing units re-renders the stored value, not the text the user typed.
                GeneralGainsString = NumberFormater.Format(HeatGainsConverter.UnitConvert(GeneralGains, GainsUnits, UnitDirection.ToDisplay));
            }
        }

        protected override string ValidateProperty(string PropertyName)
        {
            switch (PropertyName)
            {
                case "GeneralGainsString":
                    double gains;
                    try
                    {
                        gains = Convert.ToDouble(GeneralGainsString);
                    }
                    catch
                    {
                        return "The value given is not a valid number.";
                    }
                    GeneralGains = (float)HeatGainsConverter.UnitConvert(gains, GainsUnits, UnitDirection.ToArchive);
                    break;
            }
            return null;
        }


    }

}
