using System;
using System.Linq;
using System.IO;
using System.Collections.ObjectModel;

using ContamBase;
using ContamBase.nsUnits;
using ContamBase.nsViewModel;

namespace CONTAM3DExport
{
    /// <summary>
    /// Holds the export options for the main window. Each numeric value is a string the user edits,
    /// a units code, and a double that is updated only when its string passes validation.
    /// </summary>
    class MainWindowViewModel : ValidatedViewModel
    {
        #region Properties

        #region Public
        private double scaleFactor;
        /// <summary>
        /// Gets the scale factor between CONTAM and EnergyPlus distances.
        /// </summary>
        public double ScaleFactor { get { return scaleFactor; } }

        private string scaleFactorString;
        /// <summary>
        /// Gets and sets the scale factor between CONTAM and EnergyPlus distances.
        /// </summary>
        public string ScaleFactorString
        {
            get { return scaleFactorString; }
            set
            {
                scaleFactorString = value;
                OnPropertyChanged("ScaleFactorString");
            }
        }

        private short scaleFactorUnits;
        /// <summary>
        /// Gets and sets the units for the scale factor.
        /// </summary>
        public short ScaleFactorUnits
        {
            get { return scaleFactorUnits; }
            set
            {
                scaleFactorUnits = value;
                OnPropertyChanged("ScaleFactorUnits");
                // Rewrites the displayed string in the new units from the stored value. The stored
                // value itself never changes when only the units change.
                this.ScaleFactorString = NumberFormater.Format(LengthConverter.UnitConvert(scaleFactor, ScaleFactorUnits, UnitDirection.ToDisplay));
            }
        }

        private bool useBasicTemplate;
        /// <summary>
        /// Gets and sets whether or not to use the basic template.
        /// </summary>
        public bool UseBasicTemplate
        {
            get { return useBasicTemplate; }
            set
            {
                useBasicTemplate = value;
                OnPropertyChanged("UseBasicTemplate");
                // The basic template and the user file exclude each other. The setter that clears
                // the other flag ends its own recursion, because it sets false, so the flag check
                // stops it.
                if (useBasicTemplate)
                    UserIDF = false;
            }
        }

        private bool userIDF;
        /// <summary>
        /// Gets and sets whether or not to use a user entered IDF file.
        /// </summary>
        public bool UserIDF
        {
            get { return userIDF; }
            set
            {
                userIDF = value;
                OnPropertyChanged("UserIDF");
                if (UserIDF)
                    UseBasicTemplate = false;
            }
        }

        private string iDFFilename;
        /// <summary>
        /// Gets and sets the name of the IDF file.
        /// </summary>
        public string IDFFilename
        {
            get { return iDFFilename; }
            set
            {
                iDFFilename = value;
                OnPropertyChanged("IDFFilename");
            }
        }

        private string iDFFilePath;
        /// <summary>
        /// Gets and sets the path to the IDF file.
        /// </summary>
        public string IDFFilePath
        {
            get { return iDFFilePath; }
            set
            {
                iDFFilePath = value;
                OnPropertyChanged("IDFFilePath");
                // Keeps the file name in step with the path. Only the path setter should be used
                // to change it.
                IDFFilename = Path.GetFileName(iDFFilePath);
            }
        }

        private ObservableCollection<string> constructions;
        /// <summary>
        /// Gets and sets a list of construction names, used when reading construction names from the idf file
        /// </summary>
        public ObservableCollection<string> Constructions
        {
            get { return constructions; }
            set
            {
                constructions = value;
                OnPropertyChanged("Constructions");
            }
        }

        private string extWallsConstruction;
        /// <summary>
        /// Gets and sets the name of the CONTAM exterior wall construction
        /// </summary>
        public string ExtWallsConstruction
        {
            get { return extWallsConstruction; }
            set
            {
                extWallsConstruction = value;
                OnPropertyChanged("ExtWallsConstruction");
            }
        }

        private string intWallsConstruction;
        /// <summary>
        /// Gets and sets the name of the CONTAM interior wall construction
        /// </summary>
        public string IntWallsConstruction
        {
            get { return intWallsConstruction; }
            set
            {
                intWallsConstruction = value;
                OnPropertyChanged("IntWallsConstruction");
            }
        }

        private string floorsConstructions;
        /// <summary>
        /// Gets and sets the name of the floors construction
        /// </summary>
        public string FloorsConstructions
        {
            get { return floorsConstructions; }
            set
            {
                floorsConstructions = value;
                OnPropertyChanged("FloorsConstructions");
            }
        }

        private string ceilingsConstructions;
        /// <summary>
        /// Gets and sets the name of the ceilings construction
        /// </summary>
        public string CeilingsConstructions
        {
            get { return ceilingsConstructions; }
            set
            {
                ceilingsConstructions = value;
                OnPropertyChanged("CeilingsConstructions");
            }
        }

        private string roofsConstructions;
        /// <summary>
        /// Gets and sets the name of the roofs construction
        /// </summary>
        public string RoofsConstructions
        {
            get { return roofsConstructions; }
            set
            {
                roofsConstructions = value;
                OnPropertyChanged("RoofsConstructions");
            }
        }

        private string groundFloorsConstructions;
        /// <summary>
        /// Gets and sets the name of the ground floors construction
        /// </summary>
        public string GroundFloorsConstructions
        {
            get { return groundFloorsConstructions; }
            set
            {
                groundFloorsConstructions = value;
                OnPropertyChanged("GroundFloorsConstructions");
            }
        }

        private string exteriorFloorsConstructions;
        /// <summary>
        /// Gets and sets the name of the exterior floors construction
        /// </summary>
        public string ExteriorFloorsConstructions
        {
            get { return exteriorFloorsConstructions; }
            set
            {
                exteriorFloorsConstructions = value;
                OnPropertyChanged("ExteriorFloorsConstructions");
            }
        }

        #region Airflow Network Properties

        private double extWallsELA;
        /// <summary>
        /// Gets the External Walls ELA value
        /// </summary>
        public double ExtWallsELA { get { return extWallsELA; } }

        private string extWallsELAString;
        /// <summary>
        /// Gets and sets the External Walls ELA value
        /// </summary>
        public string ExtWallsELAString
        {
            get { return extWallsELAString; }
            set
            {
                extWallsELAString = value;
                OnPropertyChanged("ExtWallsELAString");
            }
        }

        private short extWallsELAUnits;
        /// <summary>
        /// Gets and sets the units for the External Walls ELA value
        /// </summary>
        public short ExtWallsELAUnits
        {
            get { return extWallsELAUnits; }
            set
            {
                extWallsELAUnits = value;
                OnPropertyChanged("ExtWallsELAUnits");
                this.ExtWallsELAString = NumberFormater.Format(Leak3Converter.UnitConvert(ExtWallsELA, ExtWallsELAUnits, UnitDirection.ToDisplay));
            }
        }

        private double intWallsELA;
        /// <summary>
        /// Gets the Internal Walls ELA value
        /// </summary>
        public double IntWallsELA { get { return intWallsELA; } }

        private string intWallsELAString;
        /// <summary>
        /// Gets and sets the Internal Walls ELA value
        /// </summary>
        public string IntWallsELAString
        {
            get { return intWallsELAString; }
            set
            {
                intWallsELAString = value;
                OnPropertyChanged("IntWallsELAString");
            }
        }

        private short intWallsELAUnits;
        /// <summary>
        /// Gets and sets the units for the Internal Walls ELA value
        /// </summary>
        public short IntWallsELAUnits
        {
            get { return intWallsELAUnits; }
            set
            {
                intWallsELAUnits = value;
                OnPropertyChanged("IntWallsELAUnits");
                this.IntWallsELAString = NumberFormater.Format(Leak3Converter.UnitConvert(IntWallsELA, IntWallsELAUnits, UnitDirection.ToDisplay));
            }
        }

        private double roofsELA;
        /// <summary>
        /// Gets the Roofs ELA value
        /// </summary>
        public double RoofsELA { get { return roofsELA; } }

        private string roofsELAString;
        /// <summary>
        /// Gets and sets the Roofs ELA value
        /// </summary>
        public string RoofsELAString
        {
            get { return roofsELAString; }
            set
            {
                roofsELAString = value;
                OnPropertyChanged("RoofsELAString");
            }
        }

        private short roofsELAUnits;
        /// <summary>
        /// Gets and sets the units for the Roofs ELA value
        /// </summary>
        public short RoofsELAUnits
        {
            get { return roofsELAUnits; }
            set
            {
                roofsELAUnits = value;
                OnPropertyChanged("RoofsELAUnits");
                this.RoofsELAString = NumberFormater.Format(Leak3Converter.UnitConvert(RoofsELA, RoofsELAUnits, UnitDirection.ToDisplay));
            }
        }

        private double floorCeilsELA;
        /// <summary>
        /// Gets the Floors and Ceilings ELA value
        /// </summary>
        public double FloorCeilsELA { get { return floorCeilsELA; } }

        private string floorCeilsELAString;
        /// <summary>
        /// Gets and sets the Floors and Ceilings ELA value
        /// </summary>
        public string FloorCeilsELAString
        {
            get { return floorCeilsELAString; }
            set
            {
                floorCeilsELAString = value;
                OnPropertyChanged("FloorCeilsELAString");
            }
        }

        private short floorCeilsELAUnits;
        /// <summary>
        /// Gets and sets the units for the Floors and Ceilings ELA value
        /// </summary>
        public short FloorCeilsELAUnits
        {
            get { return floorCeilsELAUnits; }
            set
            {
                floorCeilsELAUnits = value;
                OnPropertyChanged("FloorCeilsELAUnits");
                this.FloorCeilsELAString = NumberFormater.Format(Leak3Converter.UnitConvert(FloorCeilsELA, FloorCeilsELAUnits, UnitDirection.ToDisplay));
            }
        }

        #endregion

        private bool exportAirflowNetwork;
        /// <summary>
        /// Gets and sets whether or not to export the airflow network
        /// </summary>
        public bool ExportAirflowNetwork
        {
            get { return exportAirflowNetwork; }
            set
            {
                exportAirflowNetwork = value;
                OnPropertyChanged("ExportAirflowNetwork");
                // The three export modes exclude each other. Setting one to true clears the other
                // two. Setting one to false does not turn any other mode on, so all three can end
                // up false.
                if (ExportAirflowNetwork)
                {
                    this.ExportBuildingOnly = false;
                    this.ExportCoupledBuilding = false;
                }
            }
        }

        private bool exportBuildingOnly;
        /// <summary>
        /// Gets and sets whether or not to export the building only
        /// </summary>
        public bool ExportBuildingOnly
        {
            get { return exportBuildingOnly; }
            set
            {
                exportBuildingOnly = value;
                OnPropertyChanged("ExportBuildingOnly");
                if (ExportBuildingOnly)
                {
                    this.ExportAirflowNetwork = false;
                    this.ExportCoupledBuilding = false;
                }
            }
        }
        
        private bool exportCoupledBuilding;
        public bool ExportCoupledBuilding
        {
            get { return exportCoupledBuilding; }
            set
            {
                exportCoupledBuilding = value;
                OnPropertyChanged("ExportCoupledBuilding");
                if (ExportCoupledBuilding)
                {
                    this.ExportAirflowNetwork = false;
                    this.ExportBuildingOnly = false;
                }
            }
        }

        #endregion
        #endregion

        #region Constructor
        public MainWindowViewModel()
        {
            scaleFactor = 1;

            // The default leakage values are set on the backing fields, so the unit setters'
            // display refresh does not run here. The strings are built below instead.
            roofsELA = .000001;
            roofsELAUnits = 2;

            floorCeilsELA = .0005;
            floorCeilsELAUnits = 2;

            intWallsELA = .0005;
            intWallsELAUnits = 2;

            extWallsELA = .0005;
            extWallsELAUnits = 2;

            // ExportBuildingOnly is set to true first. The two false assignments after it leave it
            // unchanged.
            this.ExportBuildingOnly = true;
            this.ExportCoupledBuilding = false;
            this.ExportAirflowNetwork = false;

            this.ScaleFactorString = NumberFormater.Format(LengthConverter.UnitConvert(scaleFactor, ScaleFactorUnits, UnitDirection.ToDisplay));
            this.ExtWallsELAString = NumberFormater.Format(Leak3Converter.UnitConvert(extWallsELA, ExtWallsELAUnits, UnitDirection.ToDisplay));
            this.IntWallsELAString = NumberFormater.Format(Leak3Converter.UnitConvert(intWallsELA, IntWallsELAUnits, UnitDirection.ToDisplay));
            this.RoofsELAString = NumberFormater.Format(Leak3Converter.UnitConvert(roofsELA, RoofsELAUnits, UnitDirection.ToDisplay));
            this.FloorCeilsELAString = NumberFormater.Format(Leak3Converter.UnitConvert(floorCeilsELA, FloorCeilsELAUnits, UnitDirection.ToDisplay));

            this.UseBasicTemplate = true;
        }
        #endregion

        #region Error Checking
        /// <summary>
        /// Returns an error message, or null when the value is valid. A valid value is parsed,
        /// turned into internal units and stored. On failure the last good value is kept.
        /// </summary>
        protected override string ValidateProperty(string PropertyName)
        {
            double value, result;

            switch (PropertyName)
            {
                #region String to Double
                case "ScaleFactorString":
                    try
                    {
                        value = Convert.ToDouble(this.ScaleFactorString);
                    }
                    catch
                    {
                        return "The scale factor given is not a valid number.";
                    }

                    result = LengthConverter.UnitConvert(value, ScaleFactorUnits, UnitDirection.ToArchive);
                    // Zero and negative values are rejected, because a zero or negative scale or
                    // leakage value would make surfaces or leakage areas invalid.
                    if (result <= 0)
                        return "The scale factor must be greater than zero.";
                    this.scaleFactor = result;
                    break;
                #endregion

                #region String to double and error checking for Airflow Network only
                case "ExtWallsELAString":
                    try
                    {
                        value = Convert.ToDouble(this.ExtWallsELAString);
                    }
                    catch
                    {
                        return "The Exterior Walls ELA given is not a valid number.";
                    }

                    result = Leak3Converter.UnitConvert(value, ExtWallsELAUnits, UnitDirection.ToArchive);
                    if (result <= 0)
                        return "The Exterior Walls ELA must be greater than zero.";
                    this.extWallsELA = result;
                    break;

                case "IntWallsELAString":
                    try
                    {
                        value = Convert.ToDouble(this.IntWallsELAString);
                    }
                    catch
                    {
                        return "The Interior Walls ELA given is not a valid number.";
                    }

                    result = Leak3Converter.UnitConvert(value, IntWallsELAUnits, UnitDirection.ToArchive);
                    if (result <= 0)
                        return "The Interior Walls ELA must be greater than zero.";
                    this.intWallsELA = result;
                    break;

                case "RoofsELAString":
                    try
                    {
                        value = Convert.ToDouble(this.RoofsELAString);
                    }
                    catch
                    {
                        return "The Roofs ELA given is not a valid number.";
                    }

                    result = Leak3Converter.UnitConvert(value, RoofsELAUnits, UnitDirection.ToArchive);
                    if (result <= 0)
                        return "The Roofs ELA must be greater than zero.";
                    this.roofsELA = result;
                    break;

                case "FloorCeilsELAString":
                    try
                    {
                        value = Convert.ToDouble(this.FloorCeilsELAString);
                    }
                    catch
                    {
                        return "The Floors and Ceilings ELA given is not a valid number.";
                    }

                    result = Leak3Converter.UnitConvert(value, FloorCeilsELAUnits, UnitDirection.ToArchive);
                    if (result <= 0)
                        return "The Floors and Ceilings ELA must be greater than zero.";
                    this.floorCeilsELA = result;
                    break;
                #endregion

                default:
                    break;
           }
            return null;
       }
        #endregion
    }
}
