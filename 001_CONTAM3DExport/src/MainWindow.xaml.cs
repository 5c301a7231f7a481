/*
 * Main window of a tool that reads a CONTAM .prj project and exports its geometry either as a
 * TRNSYS3D IDF or as an EnergyPlus IDF, optionally packaging a CONTAM FMU beside the EnergyPlus
 * file. A project must first be loaded through the select button; both save handlers refuse to run
 * while the project field is null. Each save builds a ProcessProject from that project, runs its
 * conversion, then fills an IDF file object from the resulting zones, surfaces and windows and
 * writes it. The view model holds the scale factor, export options and construction choices, which
 * the IDF selection handler fills from a user-chosen IDF.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace CONTAM3DExport
{
    using ContamBase;
    using ContamBase.IDF;
    using ContamBase.nsZip;

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Layout passed to the DWM call; four fields in the order left, right, top, bottom,
        /// matching the native margins structure.
        /// </summary>
        public struct MARGINS
        {
            public int cxLeftWidth;      // width of left border that retains its size
            public int cxRightWidth;     // width of right border that retains its size
            public int cyTopHeight;      // height of top border that retains its size
            public int cyBottomHeight;   // height of bottom border that retains its size
        };

        /// <summary>
        /// Null until a project reads successfully, and reset to null on a failed read, so it
        /// doubles as the "project loaded" flag for the save handlers.
        /// </summary>
        private clsProject project = null;

        /// <summary>
        /// Base name of the chosen project used to suggest output names, e.g. house.prj gives
        /// house_T3D.idf or house_EP.idf.
        /// </summary>
        private string idfDefault;

        private MainWindowViewModel vm;

        /// <summary>
        /// Returns an HRESULT; zero means success, which the Loaded handler relies on.
        /// </summary>
        [DllImport("DwmApi.dll", EntryPoint = "DwmExtendFrameIntoClientArea")]
        public static extern int DwmExtendFrameIntoClientArea(IntPtr hwnd, ref MARGINS pMarInset);

        public MainWindow()
        {
            InitializeComponent();

            Loaded += MainWindow_Loaded;

            vm = new MainWindowViewModel();
            this.DataContext = vm;
        }

        /// <summary>
        /// Tries to extend the DWM glass frame over the whole client area; on any failure the
        /// window keeps its original background.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Window window = (Window)sender;

            // Kept so the background can be restored if the native call is unavailable or reports
            // an error.
            var originalBackground = window.Background;
            window.Background = System.Windows.Media.Brushes.Transparent;
            try
            {
                //make this window background transparent
                IntPtr hwnd = new WindowInteropHelper(window).Handle;
                HwndSource mainWindowSrc = HwndSource.FromHwnd(hwnd);
                // A fully transparent composition background lets the glass frame show through the
                // client area.
                mainWindowSrc.CompositionTarget.BackgroundColor = System.Windows.Media.Color.FromArgb(0, 0, 0, 0);

                Graphics.FromHwnd(hwnd).Dispose();
                MARGINS mar = new MARGINS();
                // Setting every margin to -1 extends the frame across the entire window rather
                // than a border strip.
                mar.cxLeftWidth = -1;
                mar.cxRightWidth = -1;
                mar.cyTopHeight = -1;
                mar.cyBottomHeight = -1;
                int result = DwmExtendFrameIntoClientArea(mainWindowSrc.Handle, ref mar);
                // Any nonzero HRESULT means the frame was not extended, so the opaque background
                // comes back.
                if (result != 0)
                    window.Background = originalBackground;
            }
            catch (DllNotFoundException)
            {
                window.Background = originalBackground;
            }
        }

        private void SelectButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "CONTAM project Files (*.prj)|*.prj";
            if ((bool)openFileDialog.ShowDialog())
            {
                idfDefault = Path.GetFileNameWithoutExtension(openFileDialog.FileName);
                project = new clsProject(new clsConfiguration());
                // prjRead reports failure by returning true, so the true branch is the error path.
                if (project.prjRead(openFileDialog.FileName, true))
                {
                    MessageBox.Show("PrjRead failed.");
                    project = null;
                }
                else
                {
                    // The scale factor is shown as text in the view model; the save handlers later
                    // read it back as ScaleFactor after validation.
                    vm.ScaleFactorString = project.scale_factor.ToString();
                    project.UseSkecthArrays(true);
                }

            }
        }

        private void SaveT3DButton_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            if (project == null)
            {
                MessageBox.Show("A CONTAM project must be selected first.");
                return;
            }
            if (!vm.IsValid())
            {
                MessageBox.Show(vm.GetErrorMessage());
                return;
            }

            // A fresh processor is built per export, so settings from a previous export do not
            // carry over.
            var pp = new ProcessProject(project);
            pp.CellMultiplier = vm.ScaleFactor;

            saveFileDialog.Filter = "Trnsys3D IDF Files (*.idf)|*.idf";
            saveFileDialog.FileName = idfDefault + "_T3D.idf";
            if ((bool)saveFileDialog.ShowDialog())
            {
                pp.ProcessCTMprj(ProcessProject.IDFType.T3D);

                T3D_IdfFile idfFile = new T3D_IdfFile();
                // ReadIDF returning true is treated as failure and aborts the export silently,
                // with nothing written.
                if (idfFile.ReadIDF() == true)
                    return;
                idfFile.AddGeom(pp.IDFZones, pp.Surfaces, pp.Windows);
                idfFile.WriteIDF(saveFileDialog.FileName);

                MessageBox.Show("Export Complete");
            }
        }

        private void SaveIDFButton_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            if (project == null)
            {
                MessageBox.Show("A CONTAM project must be selected first.");
                return;
            }
            if (!vm.IsValid())
            {
                MessageBox.Show(vm.GetErrorMessage());
                return;
            }

            var pp = new ProcessProject(project);
            pp.CellMultiplier = vm.ScaleFactor;
            saveFileDialog.Filter = "Energy Plus IDF Files (*.idf)|*.idf";
            // When a user IDF was chosen, the dialog suggests that file's own path as the output
            // name.
            if (vm.IDFFilePath != null && vm.IDFFilePath.Length > 0)
                saveFileDialog.FileName = vm.IDFFilePath;
            else
                saveFileDialog.FileName = idfDefault + "_EP.idf";

            if ((bool)saveFileDialog.ShowDialog())
            {
                // Alternate constructions must be set before ProcessCTMprj runs, since that call
                // produces the surfaces the IDF is built from.
                if (vm.UserIDF == true)
                {
                    pp.UseAltConstructions = true;
                    pp.AltCeilingConstruction = vm.CeilingsConstructions;
                    pp.AltExtFloorConstruction = vm.ExteriorFloorsConstructions;
                    pp.AltExtWallConstruction = vm.ExtWallsConstruction;
                    pp.AltFloorConstruction = vm.FloorsConstructions;
                    pp.AltGroundFloorConstruction = vm.GroundFloorsConstructions;
                    pp.AltIntWallConstruction = vm.IntWallsConstruction;
                    pp.AltRoofConstruction = vm.RoofsConstructions;
                }
                pp.ProcessCTMprj(ProcessProject.IDFType.OS);

                EP_IdfFile idfFile = new EP_IdfFile();
                // A user IDF that fails to read stops the export; otherwise the bundled
                // OSTemplate.idf next to the executable serves as the base file.
                if (vm.UserIDF == true)
                {
                    if (idfFile.ReadIDF(vm.IDFFilePath) == true)
                        return;
                }
                else
                {
                    string executablePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    idfFile.ReadIDF(executablePath + Path.DirectorySeparatorChar + "OSTemplate.idf");
                }

                // The view model itself is passed so the IDF object can read the export options it
                // holds.
                idfFile.CreateZonesAndSurfacesIDFData(pp.IDFZones, pp.Surfaces, vm, pp.Windows, vm.ExportAirflowNetwork);
                if (vm.ExportCoupledBuilding == true)
                {
                    List<string> contAirNames = new List<string>();
                    // The FMU is written into the same folder as the chosen IDF; a null result,
                    // when the .air file is missing, still lets the IDF be written without the
                    // extra lines.
                    contAirNames = CreateFMU(Path.GetDirectoryName(saveFileDialog.FileName));
                    if (contAirNames != null && contAirNames.Count > 0)
                        idfFile.AddLines(contAirNames);
                }
                idfFile.WriteIDF(saveFileDialog.FileName);

                MessageBox.Show("Export Complete");
            }
        }

        /// <summary>
        /// Builds CONTAM_FMU.fmu in workingpath and returns the list produced while writing the
        /// model description, which the caller appends to the IDF.
        /// </summary>
        private List<string> CreateFMU(string workingpath)
        {
            // The .air file must sit beside the project with the same base name, e.g.
            // C:\p\house.prj needs C:\p\house.air.
            string airPath = Path.ChangeExtension(project.PrjPath, ".air");
            if (File.Exists(airPath) == false)
            {
                System.Windows.MessageBox.Show("Cannot create the CONTAM fmu since the .air was not found with the project.");
                return null;
            }

            ModelDescriptionFile mdf = new ModelDescriptionFile();
            // The model description is written loose into the output folder first, zipped, then
            // deleted.
            string modelDescPath = workingpath + "\\modelDescription.xml";
            List<string> contamAirList = new List<string>();
            contamAirList = mdf.CreateModelDescriptionFiles(modelDescPath, project);

            string zipFilePath = workingpath + "\\CONTAM_FMU.zip";

            // create a directory structures and put the required files
            // put the binaries in the fmu
            // The staging folder is a new one in the system's temporary folder, so that deleting it
            // at the end removes nothing of the user's.
            string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "\\";
            // Executables and data go under binaries\win32 inside the staging folder, the folder
            // layout the FMU archive takes on.
            string directoryPath = tempPath + "binaries\\win32\\";
            Directory.CreateDirectory(directoryPath);
            // always copy over the dll incase we change it.
            string startPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar + "CONTAM_FMU.dll";
            string filePath = directoryPath + "CONTAM_FMU.dll";
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            File.Copy(startPath, filePath);

            // copy the lib
            startPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar + "CONTAM_FMU.lib";
            filePath = directoryPath + "CONTAM_FMU.lib";
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            File.Copy(startPath, filePath);

            // copy the exe
            startPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar + "ContamX3.exe";
            filePath = directoryPath + "ContamX3.exe";
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            File.Copy(startPath, filePath);

            // copy the project
            filePath = directoryPath + "contam.prj";
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            File.Copy(project.PrjPath, filePath);

            // copy the nat. ventilation file
            filePath = directoryPath + "contam.air";
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            File.Copy(airPath, filePath);

            // zip up the working directory.
            System.Threading.Thread.Sleep(3000);

            ZipFile zipFile = new ZipFile();
            zipFile.CreateNewZipFile(zipFilePath);

            // The archive receives modelDescription.xml and the staging folder as two separate
            // additions.
            zipFile.AddFileToZipFile(zipFilePath, modelDescPath);
            System.Threading.Thread.Sleep(2000);

            zipFile.AddFileToZipFile(zipFilePath, tempPath);

            //change the extension to .fmu, and remove extra files
            string fmuPath = Path.ChangeExtension(zipFilePath, ".fmu");
            if (File.Exists(fmuPath))
            {
                File.Delete(fmuPath);
            }

            System.Threading.Thread.Sleep(2000);
            File.Move(zipFilePath, fmuPath);
            File.Delete(modelDescPath);
            // Removing the loose modelDescription.xml leaves only the .fmu in the output folder; the
            // staging folder goes too.
            Directory.Delete(tempPath, true);
            return contamAirList;
        }

        /// <summary>
        /// Remembers the chosen IDF path in the view model and offers its Construction objects as
        /// the choices for every surface category.
        /// </summary>
        private void SelectIDFButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "IDF Files (*.idf)|*.idf";
            if ((bool)openFileDialog.ShowDialog())
            {
                vm.IDFFilePath = openFileDialog.FileName;
                var IDFFile = new StreamReader(vm.IDFFilePath);
                var br = new IDFReader(IDFFile);
                var idfObjectList = br.ReadIDFFile();

                vm.Constructions = GetConstructions(idfObjectList);
                if (vm.Constructions != null && vm.Constructions.Count > 0)
                {
                    // Chained assignment gives all seven surface categories the first construction
                    // found; with no constructions the previous selections stay as they were.
                    vm.CeilingsConstructions = vm.RoofsConstructions = vm.FloorsConstructions =
                    vm.IntWallsConstruction = vm.ExtWallsConstruction = vm.GroundFloorsConstructions =
                    vm.ExteriorFloorsConstructions = vm.Constructions[0];
                }



            }
        }

        /// <summary>
        /// Collects the first field of every object whose name is exactly "Construction", in file
        /// order; returns an empty collection when none match.
        /// </summary>
        private ObservableCollection<string> GetConstructions(IList<IDFObject> IDFObjectList)
        {
            ObservableCollection<string> returnVal = new ObservableCollection<string>();

            foreach (IDFObject idfObject in IDFObjectList)
            {
                if (idfObject.Name == "Construction")
                    returnVal.Add(idfObject.Fields[0]);
            }
            return returnVal;
        }
    }
}
