/*
 * Couples a CONTAM project with TRNSYS by writing a coupled building (.b17) file, a coupled deck
 * (.dck) file, and a proforma (.tmf) with a variable exchange (.vef) file. Picking a project reads
 * it into ctmProject, which the generators then walk to build Type 98 input and output names from
 * zones, paths, junctions, ducts and controls. Those names go to b17Reader, DeckReader or
 * Proforma. The generators share state through fields: VarsList collects exchange lines only after
 * CreateVEFandTMF_Button_Click creates it, and GenerateT98Outputs fills the AHS, terminal and leak
 * lists that CreateVentilationInfo reads. LabelDuctSystems must run before terminal and leak
 * outputs are built, since they copy each junction's colorflg as a duct system number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using ContamBase.nsIcons;
using System.Windows.Interop;
using TextRenderer = System.Windows.Forms.TextRenderer;
using TextFormatFlags = System.Windows.Forms.TextFormatFlags;
using Microsoft.Win32;
using System.IO;
using ContamBase;
using Path = ContamBase.nsIcons.Path;

namespace Type56_98Coupler
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		#region Member Variables
		/// <summary>
		/// Device-pixel scale factors from the window's TransformToDevice matrix (1.0 at 96 DPI,
		/// 1.5 at 144 DPI). They stay 0 until the Loaded handler runs.
		/// </summary>
		private double dpiX;
		private double dpiY;

		private string prjFilePath;
		private string b17FilePath;
		private string b17CoupledPath;
		private string deckFilePath;
		private List<string> T98InputNames;
		private List<string> T98AllOutputNames;
		/// <summary>
		/// Filled through out parameters by GenerateT98Outputs and read afterwards by
		/// CreateVentilationInfo, so they hold whatever the last output generation produced.
		/// </summary>
		private List<AHSOutput> T98AHSOutputs;
		private List<DuctOutput> T98TermOutputs;
		private List<DuctOutput> T98LeakOutputs;
		private List<string> T56Inputs;
		private string ProformaPath;
		private string VarsPath;
		private string coupledDeckPath;
		/// <summary>
		/// Read as soon as a project file is chosen and reused by every generator.
		/// SaveDeckButton_Click reads it again only if it is still null.
		/// </summary>
		private ContamBase.clsProject ctmProject;

		private MainWindowViewModel ViewModel;
		/// <summary>
		/// Null until CreateVEFandTMF_Button_Click creates it. Generators append input lines
		/// whenever it is non-null, and append output lines only when their DoVars argument is also
		/// true. Once created, it is never set back to null.
		/// </summary>
		private List<string> VarsList;
		#endregion

		#region Constructors
		public MainWindow()
		{
			this.InitializeComponent();
			ViewModel = new MainWindowViewModel();
			this.DataContext = ViewModel;
			// GetDPI needs the window's HwndSource, which PresentationSource.FromVisual only
			// returns once the window has a presentation source, so the work waits for Loaded.
			this.Loaded += new RoutedEventHandler(MainWindow_Loaded);

			string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
			// Appends the executing assembly version to the title set in XAML.
			this.Title += " " + version;
		}
		#endregion

		#region Event Handlers
		private void MainWindow_Loaded(object sender, RoutedEventArgs e)
		{
			this.GetDPI();
		}

		private void GetDPI()
		{
			HwndSource hwndSource = PresentationSource.FromVisual(this) as HwndSource;
			Matrix transformMatrix = hwndSource.CompositionTarget.TransformToDevice;

			this.dpiX = transformMatrix.M11;
			this.dpiY = transformMatrix.M22;
		}
		#endregion

		#region Private Methods
		private string CompactPath(string Path, double width, double height)
		{
			System.Drawing.Size proposedSize = new System.Drawing.Size((int)width, (int)height);
			// WPF font sizes are in 1/96-inch units and GDI+ fonts here are in points (1/72 inch),
			// so 16 becomes 12.
			float fontSize = (float)(FontSize * .75);
			System.Drawing.Font textBlockFont = new System.Drawing.Font(FontFamily.ToString(), fontSize);
			// The box is scaled from device-independent units to device pixels; at a 1.5 factor, a
			// 200-unit-wide block becomes 300 pixels.
			proposedSize.Width = (int)(proposedSize.Width * dpiX);
			proposedSize.Height = (int)(proposedSize.Height * dpiY);
			// With ModifyString, MeasureText can overwrite the string's own characters with the
			// ellipsized text. A fresh copy keeps the caller's Path intact.
			string compactPath = new string(Path.ToCharArray());
			TextFormatFlags flags = TextFormatFlags.ModifyString | TextFormatFlags.PathEllipsis;

			TextRenderer.MeasureText(compactPath, textBlockFont, proposedSize, flags);
			textBlockFont.Dispose();

			// The shortened text ends at a NUL inside the buffer, and anything after it is
			// leftover from the longer original, so it is cut off.
			int index = compactPath.IndexOf("\0");

			if (index >= 0)
			{
				compactPath = compactPath.Substring(0, index);
			}

			return compactPath;
		}

		private void PrjFileButton_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog OpenPrjDlg = new OpenFileDialog();
			OpenPrjDlg.Filter = "CONTAM Project Files (*.prj)|*.prj";

			bool? Response = OpenPrjDlg.ShowDialog();

			if (Response == true)
			{
				// Besides showing the path, this reads the project at once, so later handlers
				// depend on a project having been selected here.
				this.prjFilePath = OpenPrjDlg.FileName;

				this.PrjFileTextBlock.Text = this.CompactPath(prjFilePath, PrjFileTextBlock.ActualWidth, PrjFileTextBlock.ActualHeight);
				this.PrjFileTextBlock.ToolTip = prjFilePath;

				this.ctmProject = new ContamBase.clsProject(new clsConfiguration());
				this.ctmProject.prjRead(prjFilePath, false);

				// The default proforma and exchange paths sit beside the project: dir/house.prj
				// gives dir/house.tmf and dir/house.vef. Either can be changed by its Change
				// button.
				this.ProformaPath = System.IO.Path.ChangeExtension(prjFilePath, ".tmf");

				this.ProformaFileTextBlock.Text = CompactPath(ProformaPath, ProformaFileTextBlock.ActualWidth, ProformaFileTextBlock.ActualHeight);
				this.ProformaFileTextBlock.ToolTip = ProformaPath;

				this.VarsPath = System.IO.Path.ChangeExtension(prjFilePath, ".vef");

				this.VarsFileTextBlock.Text = CompactPath(VarsPath, VarsFileTextBlock.ActualWidth, VarsFileTextBlock.ActualHeight);
				this.VarsFileTextBlock.ToolTip = VarsPath;
			}
		}

		private void B17Button_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog OpenB17Dlg = new OpenFileDialog();
			OpenB17Dlg.Filter = "Trnsys Building Files (*.b17)|*.b17";

			bool? Response = OpenB17Dlg.ShowDialog();

			if (Response == true)
			{
				b17FilePath = OpenB17Dlg.FileName;
				B17FileTextBlock.Text = CompactPath(b17FilePath, B17FileTextBlock.ActualWidth, B17FileTextBlock.ActualHeight);
				B17FileTextBlock.ToolTip = b17FilePath;

				// The default output is named after the input, e.g. house.b17 becomes
				// house_coupled.b17 in the same folder.
				this.b17CoupledPath = this.CreateNewCoupledFilePath(b17FilePath);

				this.B17CoupledFileTextBlock.Text = CompactPath(this.b17CoupledPath, this.B17CoupledFileTextBlock.ActualWidth, this.B17CoupledFileTextBlock.ActualHeight);
				this.B17CoupledFileTextBlock.ToolTip = this.b17CoupledPath;
			}
		}
		private void ChangeB17Button_Click(object sender, RoutedEventArgs e)
		{
			SaveFileDialog SaveB17Dlg = new SaveFileDialog();
			SaveB17Dlg.Filter = "Trnsys Building Files (*.b17)|*.b17";
			// The save dialog starts from the current coupled path, so cancelling leaves it
			// unchanged.
			SaveB17Dlg.FileName = this.b17CoupledPath;
			
			bool? Response = SaveB17Dlg.ShowDialog();

			if (Response == true)
			{
				this.b17CoupledPath = SaveB17Dlg.FileName;

				this.B17CoupledFileTextBlock.Text = this.CompactPath(b17CoupledPath, B17CoupledFileTextBlock.ActualWidth, B17CoupledFileTextBlock.ActualHeight);
				this.B17CoupledFileTextBlock.ToolTip = b17CoupledPath;
			}
		}

		private void ChangeProformaButton_Click(object sender, RoutedEventArgs e)
		{
			SaveFileDialog SaveTmfDlg = new SaveFileDialog();
			SaveTmfDlg.Filter = "TRNSYS Proforma Files (*.tmf)|*.tmf";
			SaveTmfDlg.FileName = this.ProformaPath;

			bool? Response = SaveTmfDlg.ShowDialog();

			if (Response == true)
			{
				this.ProformaPath = SaveTmfDlg.FileName;

				this.ProformaFileTextBlock.Text = this.CompactPath(ProformaPath, ProformaFileTextBlock.ActualWidth, ProformaFileTextBlock.ActualHeight);
				this.ProformaFileTextBlock.ToolTip = ProformaPath;
			}
		}

		private void ChangeVarsButton_Click(object sender, RoutedEventArgs e)
		{
			SaveFileDialog SaveVarsDlg = new SaveFileDialog();
			SaveVarsDlg.Filter = "Variable Exchange Files (*.vef)|*.vef";
			SaveVarsDlg.FileName = this.VarsPath;

			bool? Response = SaveVarsDlg.ShowDialog();

			if (Response == true)
			{
				this.VarsPath = SaveVarsDlg.FileName;

				this.VarsFileTextBlock.Text = this.CompactPath(VarsPath, VarsFileTextBlock.ActualWidth, VarsFileTextBlock.ActualHeight);
				this.VarsFileTextBlock.ToolTip = VarsPath;
			}
		}
		#endregion

		#region Deck File Related Stuff
		private List<bool> LabelDuctSystems()
		{
			// Labels each connected group of junctions with a duct system number counting up from
			// 1. The returned list has one entry per system, and callers use its Count as the
			// number of duct systems. For example, junctions 1 and 2 joined by a duct get 1, and a
			// lone junction 3 gets 2.
			List<bool> systemActive = new List<bool>();

			//Zero everything
			short dsn = 1;
			for (int i = 1; i <= this.ctmProject.JctList.Count; i++)
				this.ctmProject.JctList[i].colorflg = 0;

			// A junction still at 0 after earlier searches is not reachable from any labelled one,
			// so it starts a new system. Lists here are indexed from 1 to Count.
			for (int i = 1; i <= this.ctmProject.JctList.Count; i++)
			{
				Junction jct = this.ctmProject.JctList[i];

				if (jct.colorflg == 0)
				{
					jct.colorflg = dsn;
					systemActive.Add(SearchJunction(jct, dsn));
					dsn++;
				}
			}

			return systemActive;
		}

		/// <summary>
		/// Depth-first flood fill: it scans every duct and follows ducts touching jct at either end
		/// (jn or jm) into still-unlabelled neighbours, giving them the same number. Marking a
		/// neighbour before recursing stops loops. Recursion depth grows with the length of a
		/// junction chain, and each call scans the whole duct list.
		/// </summary>
		private bool SearchJunction(Junction jct, short DuctSystemNumber)
		{
			bool active = false;

			for (int i = 1; i <= this.ctmProject.DuctList.Count; i++)
			{
				Duct dct = this.ctmProject.DuctList[i];

				if (dct.jn == jct)
				{
					if (dct.jm.colorflg == 0)
					{
						dct.jm.colorflg = DuctSystemNumber;
						bool newActive = SearchJunction(dct.jm, DuctSystemNumber);
						active = newActive ? true : active;
					}
				}
				if (dct.jm == jct)
				{
					if (dct.jn.colorflg == 0)
					{
						dct.jn.colorflg = DuctSystemNumber;
						bool newActive = SearchJunction(dct.jn, DuctSystemNumber);
						active = newActive ? true : active;
					}
				}
			}

			return active;
		}

		private List<string> GenerateType98ControlInputs()
		{
			List<string> outputNames = new List<string>();

			for (int i = 1; i <= this.ctmProject.CtrlList.Count; i++)
			{
				ContamBase.nsControls.baseControl ctrl = this.ctmProject.CtrlList[i];
				if (ctrl.control_type == ContamBase.nsControls.baseControl.controlType.CTYPE_2)
				{
					if (ctrl.Name.Length > 0 && ctrl.Name != "<none>")
					{
						outputNames.Add("CTRL_I_" + ctrl.Name);

						if (VarsList != null)
						{
							VarsList.Add("I CTRL_I_" + ctrl.Name + " cti " + ctrl.Name);
						}
					}
				}
			}

			return outputNames;
		}
		private List<string> GenerateType98ZoneInputs()
		{
			List<string> outputNames = new List<string>();

			for (int i = 1; i <= this.ctmProject.ZoneList.Count; i++)
			{
				Zone zn = this.ctmProject.ZoneList[i];

				// Names follow TAIR_<zone pld number>_<zone number>, e.g. zone 3 with pld number 1
				// gives TAIR_1_3.
				outputNames.Add("TAIR_" + zn.pld.nr + "_" + zn.nr);

				if (VarsList != null)
				{
					VarsList.Add("I TAIR_" + zn.pld.nr + "_" + zn.nr + " zti " + zn.pld.nr + " " + zn.Name);
				}
			}

			// The four weather inputs always follow the zone temperatures in this fixed order.
			outputNames.Add("WTH_AmbientTemp");
			if (VarsList != null)
			{
				VarsList.Add("I WTH_AmbientTemp wat");
			}
			outputNames.Add("WTH_BarometricPressure");
			if (VarsList != null)
			{
				VarsList.Add("I WTH_BarometricPressure wbp");
			}
			outputNames.Add("WTH_WindSpeed");
			if (VarsList != null)
			{
				VarsList.Add("I WTH_WindSpeed wws");
			}
			outputNames.Add("WTH_WindDirection");
			if (VarsList != null)
			{
				VarsList.Add("I WTH_WindDirection wwd");
			}

			return outputNames;
		}

		private List<string> GenerateType98PathOutputs(out List<AirConnection> Connections, bool DoVars)
		{
			List<string> outputNames = new List<string>();
			Connections = new List<AirConnection>();

			// Rows and columns 1..Count stand for zones by their nr, and Count+1 stands for
			// ambient (nr -1); index 0 is unused. This relies on each zone's nr equalling its
			// position in ZoneList, since ZoneList[i] is read back by matrix index.
			int[,] connectionMatrix = new int[this.ctmProject.ZoneList.Count + 2, this.ctmProject.ZoneList.Count + 2];

			for (int i = 1; i <= this.ctmProject.PathList.Count; i++)
			{
				Path pth = this.ctmProject.PathList[i];

				int zn = pth.zn.nr;
				if (zn == -1) zn = this.ctmProject.ZoneList.Count + 1;

				int zm = pth.zm.nr;
				if (zm == -1) zm = this.ctmProject.ZoneList.Count + 1;

				//Ignore AHS supply, it gets accounted for elsewhere
				if (!pth.AHS_P)
				{
					// Both directions are marked, so each non-AHS path gives two MIX flows, and
					// any number of paths between the same pair still gives only one mark.
					connectionMatrix[zm, zn] = 1;
					connectionMatrix[zn, zm] = 1;
				}
			}

			// Output order is, for each zone j: the MIX flows into j, then its INFIL; all EXFIL
			// names come last. Example: two zones on pld 1, a path 1-2 and a path 2-ambient give
			// MIX_1_2_1_1, MIX_1_1_1_2, INFIL_1_2, EXFIL_1_2.
			for (int j = 1; j < this.ctmProject.ZoneList.Count + 1; j++)
			{
				Zone zoneN = this.ctmProject.ZoneList[j];

				for (int i = 1; i < this.ctmProject.ZoneList.Count + 1; i++)
				{
					if (connectionMatrix[j, i] != 0)
					{
						Zone zoneM = this.ctmProject.ZoneList[i];

						// The first pair is the source zone (column i) and the second the target
						// zone (row j), matching conn1's From and To.
						outputNames.Add("MIX_" + zoneM.pld.nr + "_" + zoneM.nr + "_" + zoneN.pld.nr + "_" + zoneN.nr);

						if (VarsList != null)
						{
							if (DoVars)
							{
								VarsList.Add("O MIX_" + zoneM.pld.nr + "_" + zoneM.nr + "_" + zoneN.pld.nr + "_" + zoneN.nr + " mix " + zoneM.pld.nr + " " + zoneM.Name + " " + zoneN.pld.nr + " " + zoneN.Name);
							}
						}
						AirConnection conn1 = new AirConnection();
						conn1.FromZoneName = zoneM.pld.nr + "_" + zoneM.nr;
						conn1.ToZoneName = zoneN.pld.nr + "_" + zoneN.nr;
						Connections.Add(conn1);

					}
				}
				// The matrix is symmetric, so every zone with an INFIL output also gets an EXFIL
				// output in the loop below.
				if (connectionMatrix[j, this.ctmProject.ZoneList.Count + 1] != 0)
				{
					outputNames.Add("INFIL_" + zoneN.pld.nr + "_" + zoneN.nr);

					if (VarsList != null)
					{
						if (DoVars)
						{
							VarsList.Add("O INFIL_" + zoneN.pld.nr + "_" + zoneN.nr + " inf " + zoneN.pld.nr + " " + zoneN.Name);
						}
					}

					AirConnection outConn = new AirConnection();
					outConn.FromZoneName = "AMBIENT";
					outConn.ToZoneName = zoneN.pld.nr + "_" + zoneN.nr;
					Connections.Add(outConn);
				}
			}

			int k = this.ctmProject.ZoneList.Count + 1;
			for (int i = 1; i < this.ctmProject.ZoneList.Count + 1; i++)
			{
				if (connectionMatrix[k, i] != 0)
				{
					Zone zoneM = this.ctmProject.ZoneList[i];

					outputNames.Add("EXFIL_" + zoneM.pld.nr + "_" + zoneM.nr);

					if (VarsList != null)
					{
						if (DoVars)
						{
							VarsList.Add("O EXFIL_" + zoneM.pld.nr + "_" + zoneM.nr + " exf " + zoneM.pld.nr + " " + zoneM.Name);
						}
					}

					AirConnection inConn = new AirConnection();
					inConn.FromZoneName = zoneM.pld.nr + "_" + zoneM.nr;
					inConn.ToZoneName = "AMBIENT";
					Connections.Add(inConn);
				}
			}

			return outputNames;
		}

		private List<string> GenerateType98AHSOutputs(out List<AHSOutput> ahsOutputs, bool DoVars)
		{
			ahsOutputs = new List<AHSOutput>();
			List<string> outputNames = new List<string>();

			for (int i = 1; i <= this.ctmProject.PathList.Count; i++)
			{
				Path pth = this.ctmProject.PathList[i];

				// A path yields a supply output only when AHS_P, AHS_S and its zn's SYS_N are all
				// set. The name uses the path number, and the zone is the path's zm side.
				if (pth.AHS_P && pth.AHS_S && pth.zn.SYS_N)
				{
					AHSOutput out1 = new AHSOutput();
					out1.Name = "AHS_supply_" + pth.nr;
					// The AHS number is later turned into the AHS_<n>_Humidity and AHS_<n>_Temp
					// inputs that AddType56AHSInputs declares.
					out1.AHSNumber = pth.ahs.nr;
					out1.zoneName = pth.zm.pld.nr + "_" + pth.zm.nr;
					ahsOutputs.Add(out1);

					outputNames.Add(out1.Name);

					if (VarsList != null)
					{
						if (DoVars)
						{
							VarsList.Add("O AHS_supply_" + pth.nr + " sup " + pth.nr);
						}
					}
				}
			}

			return outputNames;
		}

		private List<string> GenerateType98TermOutputs(out List<DuctOutput> TermOutputs, bool DoVars)
		{
			List<string> outputNames = new List<string>();
			TermOutputs = new List<DuctOutput>();

			for (int i = 1; i <= this.ctmProject.JctList.Count; i++)
			{
				Junction jct = this.ctmProject.JctList[i];

				// Relies on enum order: any junction type above JUNCTION counts as a terminal.
				if (jct.jtype > Junction.jct_type.JUNCTION)
				{
					string zoneName;
					// Terminals in ambient (zone nr -1) get "0_AMBT" in the name, which
					// GenerateT56Inputs filters on, and ZoneNumber -1, which makes
					// CreateVentilationInfo skip them.
					if (jct.zn.nr == -1)
					{
						zoneName = "0_AMBT";
					}
					else
					{
						zoneName = jct.zn.pld.nr + "_" + jct.zn.nr;
					}

					DuctOutput out1 = new DuctOutput();
					out1.Name = "TERM_" + jct.nr + "_" + zoneName;
					// colorflg is the duct system number from LabelDuctSystems, and it is later
					// paired with the DSYS_<n> inputs.
					out1.DuctSysNumber = jct.colorflg;
					out1.ZoneNumber = jct.zn.nr;
					if (jct.zn.nr == -1)
					{
						out1.zoneName = "Ambt";
					}
					else
					{
						out1.zoneName = jct.zn.pld.nr + "_" + jct.zn.nr;
					}

					TermOutputs.Add(out1);

					outputNames.Add(out1.Name);

					if (VarsList != null)
					{
						if (DoVars)
						{
							if (jct.zn.nr == -1)
							{
								VarsList.Add("O TERM_" + jct.nr + "_0_AMBT trm " + jct.nr);
							}
							else
							{
								VarsList.Add("O TERM_" + jct.nr + "_" + jct.zn.pld.nr + "_" + jct.zn.nr + " trm " + jct.nr);
							}
						}
					}
				}
			}

			return outputNames;
		}

		private List<string> GenerateType98LeakOutputs(out List<DuctOutput> LeakOutputs, bool DoVars)
		{
			List<string> outputNames = new List<string>();
			LeakOutputs = new List<DuctOutput>();

			// The junctions touching a duct with Qr above zero. colorflg keeps the duct system
			// numbers that LabelDuctSystems set.
			HashSet<Junction> leakyJunctions = new HashSet<Junction>();

			for (int i = 1; i <= this.ctmProject.DuctList.Count; i++)
			{
				ContamBase.nsElements.nsAirflowElements.duct_info dInfo = null;

				Duct dct = this.ctmProject.DuctList[i];
				// Each duct element class keeps its duct data in its own dd field, so the element
				// is cast according to afeType to reach it. The four set-point types share the
				// cs_afe base.
				switch (dct.dfe.afeType)
				{
					case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DD_DWC:
						ContamBase.nsElements.nsAirflowElements.dd_dwc df1 = (ContamBase.nsElements.nsAirflowElements.dd_dwc)dct.dfe;
						dInfo = df1.dd;
						break;
					case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DD_PLR:
						ContamBase.nsElements.nsAirflowElements.pl_orfc df2 = (ContamBase.nsElements.nsAirflowElements.pl_orfc)dct.dfe;
						dInfo = df2.dd;
						break;
					case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DD_FCN:
						ContamBase.nsElements.nsAirflowElements.pl_fcn df3 = (ContamBase.nsElements.nsAirflowElements.pl_fcn)dct.dfe;
						dInfo = df3.dd;
						break;
					case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DD_QCN:
						ContamBase.nsElements.nsAirflowElements.pl_qcn df4 = (ContamBase.nsElements.nsAirflowElements.pl_qcn)dct.dfe;
						dInfo = df4.dd;
						break;
					case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DD_FAN:
						ContamBase.nsElements.nsAirflowElements.fn_fan df5 = (ContamBase.nsElements.nsAirflowElements.fn_fan)dct.dfe;
						dInfo = df5.dd;
						break;
					case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DD_CMF:
						ContamBase.nsElements.nsAirflowElements.fn_cmf df6 = (ContamBase.nsElements.nsAirflowElements.fn_cmf)dct.dfe;
						dInfo = df6.dd;
						break;
					case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DD_CVF:
						ContamBase.nsElements.nsAirflowElements.fn_cvf df7 = (ContamBase.nsElements.nsAirflowElements.fn_cvf)dct.dfe;
						dInfo = df7.dd;
						break;
					case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DD_BDQ:
						ContamBase.nsElements.nsAirflowElements.pl_bdq df8 = (ContamBase.nsElements.nsAirflowElements.pl_bdq)dct.dfe;
						dInfo = df8.dd;
						break;
					case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DD_BDF:
						ContamBase.nsElements.nsAirflowElements.pl_bdf df9 = (ContamBase.nsElements.nsAirflowElements.pl_bdf)dct.dfe;
						dInfo = df9.dd;
						break;
					case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DD_FSP:
					case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DD_QSP:
					case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DD_PSF:
					case ContamBase.nsElements.nsAirflowElements.typed_afe.enumAfe_type.DD_PSQ:
						ContamBase.nsElements.nsAirflowElements.cs_afe df10 = (ContamBase.nsElements.nsAirflowElements.cs_afe)dct.dfe;
						dInfo = df10.dd;
						break;
					default:
						clsProject.MessagePasser.RaiseError(3, "Invalid duct type: " + dct.dfe.afeType.ToString());
						break;
				}

				if (dInfo.Qr > 0)
				{
					leakyJunctions.Add(dct.jm);
					leakyJunctions.Add(dct.jn);
				}
			}

			for (int i = 1; i <= this.ctmProject.JctList.Count; i++)
			{
				Junction jct = this.ctmProject.JctList[i];

				// Only plain junctions on a duct with flow above zero produce leak outputs. Their
				// DuctSysNumber is the system LabelDuctSystems gave the junction.
				if ((jct.jtype == Junction.jct_type.JUNCTION) && leakyJunctions.Contains(jct))
				{
					DuctOutput out1 = new DuctOutput();
					out1.Name = "LEAK_" + jct.nr + "_" + jct.zn.pld.nr + "_" + jct.zn.nr;
					out1.DuctSysNumber = jct.colorflg;
					out1.zoneName = jct.zn.pld.nr + "_" + jct.zn.nr;
					out1.ZoneNumber = jct.zn.nr;
					LeakOutputs.Add(out1);

					outputNames.Add(out1.Name);

					if (VarsList != null)
					{
						if (DoVars)
						{
							VarsList.Add("O LEAK_" + jct.nr + "_" + jct.zn.pld.nr + "_" + jct.zn.nr + " dlk " + jct.nr + " " + jct.zn.pld.nr + " " + jct.zn.Name);
						}
					}
				}
			}



			return outputNames;
		}

		/// <summary>
		/// Zone and weather inputs always come first, and control inputs come after them only when
		/// asked for.
		/// </summary>
		private List<string> GenerateT98Inputs(bool IncludeControls)
		{
			List<string> names = new List<string>();

			names.AddRange(this.GenerateType98ZoneInputs());

			if (IncludeControls)
			{
				names.AddRange(this.GenerateType98ControlInputs());
			}

			return names;
		}

		private List<string> GenerateType98ControlOutputs(bool DoVars)
		{
			List<string> outputNames = new List<string>();

			for (int i = 1; i <= this.ctmProject.CtrlList.Count; i++)
			{
				ContamBase.nsControls.baseControl ctrl = this.ctmProject.CtrlList[i];
				// Only CTYPE_6 controls become Type 98 outputs, named CTRL_O_<name>.
				if (ctrl.control_type == ContamBase.nsControls.baseControl.controlType.CTYPE_6)
				{
					if (ctrl.Name.Length > 0 && ctrl.Name != "<none>")
					{
						outputNames.Add("CTRL_O_" + ctrl.Name);
						if (VarsList != null)
						{
							if (DoVars)
							{
								VarsList.Add("O CTRL_O_" + ctrl.Name + " cto " + ctrl.Name);
							}
						}
					}
				}
			}

			return outputNames;
		}

		/// <summary>
		/// The parameter shadows the field of the same name. The result keeps the Type 98 output
		/// order, then appends the AHS and duct system inputs.
		/// </summary>
		private List<string> GenerateT56Inputs(List<string> T98AllOutputNames, int NumberOfDuctSystems)
		{
			List<string> names = new List<string>();

			//Don't want the ambient connections here
			foreach(string outputName in T98AllOutputNames)
			{
				// Drops exfiltration and ambient terminal flows, which have no zone to feed in the
				// building model; MIX, INFIL, AHS, TERM, LEAK and CTRL_O names pass through.
				if (outputName.IndexOf("EXFIL_") == -1 && outputName.IndexOf("_0_AMBT") == -1)
				{
					names.Add(outputName);
				}
			}

			names.AddRange(this.AddType56AHSInputs());
			names.AddRange(this.AddType56DuctSystemInputs(NumberOfDuctSystems));

			return names;
		}

		/// <summary>
		/// Layout: a header line, then the line count, then one line per VarsList entry, so the
		/// count always matches the lines that follow.
		/// </summary>
		private void WriteVarsFile()
		{
			using (StreamWriter SW = new StreamWriter(this.VarsPath))
			{
				SW.WriteLine("VariableExchangeFile 1.0 type98 0");
				SW.WriteLine(this.VarsList.Count);

				foreach (string varLine in this.VarsList)
				{
					SW.WriteLine(varLine);
				}
			}
		}

		private List<string> GenerateT98Outputs(out List<AirConnection> Connections, bool IncludeControlOutputs, bool DoVars)
		{
			List<string> names = new List<string>();

			// Call order sets output order: paths, AHS supply, terminals, leaks, then controls.
			// The AHS, terminal and leak lists are stored in fields for later use by
			// CreateVentilationInfo.
			names.AddRange(this.GenerateType98PathOutputs(out Connections, DoVars));
			names.AddRange(this.GenerateType98AHSOutputs(out this.T98AHSOutputs, DoVars));
			// Terminals and leaks copy colorflg as their duct system number from LabelDuctSystems.
			names.AddRange(this.GenerateType98TermOutputs(out this.T98TermOutputs, DoVars));
			names.AddRange(this.GenerateType98LeakOutputs(out this.T98LeakOutputs, DoVars));
			if (IncludeControlOutputs)
			{
				names.AddRange(this.GenerateType98ControlOutputs(DoVars));
			}



			return names;
		}


		private List<string> AddType56AHSInputs()
		{
			List<string> names = new List<string>();

			// AHS numbers are taken as 1..Count, matching pth.ahs.nr. Only an AHS feeding at least
			// one path with AHS_S and a SYS_N zone gets its humidity and temperature pair.
			for (int i = 1; i <= this.ctmProject.AhsList.Count; i++)
			{
				//Make sure it's active, to avoid the "Cmf1" steps
				bool active = false;
				for (int j = 1; j <= this.ctmProject.PathList.Count; j++)
				{
					Path pth = this.ctmProject.PathList[j];
					if ((pth.AHS_S) && (pth.zn.SYS_N) && (pth.ahs.nr == i))
					{
						active = true;
						break;
					}
				}

				if (active)
				{
					names.Add("AHS_" + i.ToString() + "_Humidity");
					names.Add("AHS_" + i.ToString() + "_Temp");
				}
			}

			return names;
		}

		private List<string> AddType56DuctSystemInputs(int NumberOfDuctSystems)
		{
			List<string> names = new List<string>();

			// One humidity and temperature pair per duct system, e.g. 2 systems give
			// DSYS_1_Humidity, DSYS_1_Temp, DSYS_2_Humidity, DSYS_2_Temp. These names must match
			// those CreateVentilationInfo builds from DuctSysNumber.
			for (int i = 1; i <= NumberOfDuctSystems; i++)
			{
				names.Add("DSYS_" + i.ToString() + "_Humidity");
				names.Add("DSYS_" + i.ToString() + "_Temp");
			}

			return names;
		}
		#endregion

		#region Public Methods
		private void UpdateB17FileButton_Click(object sender, RoutedEventArgs e)
		{
			//Check for prerequisites
			if (prjFilePath == null || prjFilePath.Length == 0)
			{
				MessageBox.Show("A CONTAM project file must be selected before proceeding.");
				return;
			}

			if (b17FilePath == null || b17FilePath.Length == 0)
			{
				MessageBox.Show("A B17 file must be selected before proceeding.");
				return;
			}

			// The view model is validated only when general gains are enabled, since its gain
			// value is used only then.
			if (ViewModel.UseGeneralGains == true && !ViewModel.IsValid())
			{
				MessageBox.Show(ViewModel.GetErrorMessage());
				return;
			}

			List<AirConnection> Connections;
			// Must run before GenerateT98Outputs so terminals and leaks copy fresh duct system
			// numbers. Its Count sets how many DSYS inputs are declared.
			List<bool> junctionSystemLabels = this.LabelDuctSystems();

			this.T98InputNames = this.GenerateT98Inputs(true); //For Variable definition file
			// Control outputs are excluded, and DoVars is false so no output lines go into
			// VarsList.
			this.T98AllOutputNames = this.GenerateT98Outputs(out Connections, false, false);
			this.T56Inputs = this.GenerateT56Inputs(this.T98AllOutputNames, junctionSystemLabels.Count);

			List<b17Reader.InfiltrationInfo> infiltrationInfo = this.CreateInfiltrationInfo(Connections);

			// Uses the lists that the GenerateT98Outputs call above just stored in fields.
			List<b17Reader.VentilationInfo> ventilationInfo = this.CreateVentilationInfo(this.T98AHSOutputs, this.T98TermOutputs, this.T98LeakOutputs);

			b17Reader b17Rdr = new b17Reader();
			b17Rdr.ReadFile(this.b17FilePath);

			//Add General Gains
			if (ViewModel.UseGeneralGains)
			{
				double gain;
				// The gain from the view model is converted with HeatGainsConverter from common SI
				// in the ToDisplay direction before being passed on as a float.
				gain = ContamBase.nsUnits.HeatGainsConverter.UnitConvert((double)ViewModel.GeneralGains, (short)ContamBase.nsUnits.nsUNIT_SET.usCOMMON_SI, ContamBase.nsUnits.UnitDirection.ToDisplay);
				b17Rdr.AddGains((float)gain, this.ctmProject);
			}
			b17Rdr.AddInfiltration(infiltrationInfo);
			b17Rdr.AddVentilation(ventilationInfo);
			b17Rdr.AddZoneData(Connections, infiltrationInfo, ventilationInfo, this.ctmProject, ViewModel.UseGeneralGains);
			b17Rdr.AddInputs(this.T56Inputs);
			b17Rdr.WriteFile(this.b17CoupledPath);

			MessageBox.Show("B17 File Created");
		}

		private void DeckButton_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog OpenDeckDlg = new OpenFileDialog();
			OpenDeckDlg.Filter = "Trnsys Deck Files (*.dck)|*.dck";

			bool? Response = OpenDeckDlg.ShowDialog();

			if (Response == true)
			{
				deckFilePath = OpenDeckDlg.FileName;
				DeckFileTextBlock.Text = CompactPath(deckFilePath, DeckFileTextBlock.ActualWidth, DeckFileTextBlock.ActualHeight);
				DeckFileTextBlock.ToolTip = deckFilePath;

				this.coupledDeckPath = this.CreateNewCoupledFilePath(deckFilePath);

				this.NewDeckFileTextBlock.Text = CompactPath(this.coupledDeckPath, this.NewDeckFileTextBlock.ActualWidth, this.NewDeckFileTextBlock.ActualHeight);
				this.NewDeckFileTextBlock.ToolTip = this.coupledDeckPath;
			}
		}

		private void ChangeDeckButton_Click(object sender, RoutedEventArgs e)
		{
			SaveFileDialog SaveDeckDlg = new SaveFileDialog();
			SaveDeckDlg.Filter = "Trnsys Deck Files (*.dck)|*.dck";
			SaveDeckDlg.FileName = this.coupledDeckPath;

			bool? Response = SaveDeckDlg.ShowDialog();

			if (Response == true)
			{
				this.coupledDeckPath = SaveDeckDlg.FileName;

				this.NewDeckFileTextBlock.Text = this.CompactPath(coupledDeckPath, NewDeckFileTextBlock.ActualWidth, NewDeckFileTextBlock.ActualHeight);
				this.NewDeckFileTextBlock.ToolTip = this.coupledDeckPath;
			}
		}

		private void SaveDeckButton_Click(object sender, RoutedEventArgs e)
		{
			DeckReader deckRdr = new DeckReader();

			if (deckFilePath == null || deckFilePath.Length == 0)
			{
				MessageBox.Show("A deck file must be given.");
				return;
			}
			if (prjFilePath == null || prjFilePath.Length == 0)
			{
				MessageBox.Show("The CONTAM project file must be selected first.");
				return;
			}
			// Lets a deck be coupled without the project having been read in this window's flow,
			// labelling duct systems so colorflg is set before terminals and leaks are generated.
			if (this.ctmProject == null)
			{
				this.ctmProject = new ContamBase.clsProject(new clsConfiguration());
				this.ctmProject.prjRead(prjFilePath, false);
				this.LabelDuctSystems();
			}

			try
			{
				List<AirConnection> Connections;
				// Neither outputs nor inputs include controls here, and no exchange lines are
				// requested.
				this.T98AllOutputNames = this.GenerateT98Outputs(out Connections, false, false);

				this.T98InputNames = this.GenerateT98Inputs(false);

				deckRdr.CoupleDeckFile(deckFilePath, this.T98InputNames, this.T98AllOutputNames, coupledDeckPath, this.ctmProject);

				MessageBox.Show("Deck file created.");
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message);
			}
		}
		#endregion

		#region useful tools
		private string CreateNewCoupledFilePath(string FilePath)
		{
			string fileName = System.IO.Path.GetFileNameWithoutExtension(FilePath);
			fileName += "_coupled";

			string directory = System.IO.Path.GetDirectoryName(FilePath);

			string extension = System.IO.Path.GetExtension(FilePath);

			// E.g. dir/house.dck becomes dir/house_coupled.dck.
			return directory + System.IO.Path.DirectorySeparatorChar + fileName + extension;
		}

		/// <summary>
		/// Builds one ventilation record per AHS supply, zone terminal and zone leak. a_input is
		/// the Type 98 flow name, and the humidity and temperature inputs name the Type 56 inputs
		/// added by AddType56AHSInputs or AddType56DuctSystemInputs, so both name formats must stay
		/// in step.
		/// </summary>
		private List<b17Reader.VentilationInfo> CreateVentilationInfo(List<AHSOutput> AHSOutputs, List<DuctOutput> TermOutputs, List<DuctOutput> LeakOutputs)
		{
			List<b17Reader.VentilationInfo> ventilationInfo = new List<b17Reader.VentilationInfo>();

			foreach(AHSOutput ahsOut in AHSOutputs)
			{
				b17Reader.VentilationInfo vent = new b17Reader.VentilationInfo();

				// E.g. AHS_supply_7 becomes AHS_AHSVent_7.
				string name = ahsOut.Name.Replace("supply", "AHSVent");
				vent.name = name;
				vent.zoneName = ahsOut.zoneName;
				vent.a_input = ahsOut.Name;
				vent.h_input = "AHS_" + ahsOut.AHSNumber.ToString() + "_Humidity";
				vent.t_input = "AHS_" + ahsOut.AHSNumber.ToString() + "_Temp";

				ventilationInfo.Add(vent);
			}
			foreach (DuctOutput termOut in TermOutputs)
			{
				// Ambient terminals have ZoneNumber -1 and are left out, since they have no
				// building zone.
				if (termOut.ZoneNumber >= 1)
				{
					b17Reader.VentilationInfo vent = new b17Reader.VentilationInfo();

					string name = termOut.Name.Replace("TERM", "DuctVent");
					vent.name = name;
					vent.zoneName = termOut.zoneName;
					vent.a_input = termOut.Name;
					vent.h_input = "DSYS_" + termOut.DuctSysNumber.ToString() + "_Humidity";
					vent.t_input = "DSYS_" + termOut.DuctSysNumber.ToString() + "_Temp";

					ventilationInfo.Add(vent);
				}
			}

			foreach (DuctOutput leakOut in LeakOutputs)
			{
				if (leakOut.ZoneNumber >= 1)
				{
					b17Reader.VentilationInfo vent = new b17Reader.VentilationInfo();

					// E.g. LEAK_5_1_2 becomes Vent_5_1_2.
					string name = leakOut.Name.Replace("LEAK", "Vent");
					vent.name = name;
					vent.zoneName = leakOut.zoneName;
					vent.a_input = leakOut.Name;
					vent.h_input = "DSYS_" + leakOut.DuctSysNumber.ToString() + "_Humidity";
					vent.t_input = "DSYS_" + leakOut.DuctSysNumber.ToString() + "_Temp";

					ventilationInfo.Add(vent);
				}
			}


			return ventilationInfo;
		}

		private List<b17Reader.InfiltrationInfo> CreateInfiltrationInfo(List<AirConnection> Connections)
		{
			List<b17Reader.InfiltrationInfo> infiltrationInfo = new List<b17Reader.InfiltrationInfo>();

			foreach (AirConnection connection in Connections)
			{
				// Only ambient-to-zone connections become infiltration. A target of 1_2 gives
				// input INFIL_1_2, matching the path output name, and name 1_2INF.
				if (connection.FromZoneName == "AMBIENT")
				{
					b17Reader.InfiltrationInfo info = new b17Reader.InfiltrationInfo();
					info.input = "INFIL_" + connection.ToZoneName;
					info.name = connection.ToZoneName + "INF";
					infiltrationInfo.Add(info);
				}
			}

			return infiltrationInfo;
		}
		#endregion

		private void CreateVEFandTMF_Button_Click(object sender, RoutedEventArgs e)
		{
			//Check for prerequisites
			if (prjFilePath == null || prjFilePath.Length == 0)
			{
				MessageBox.Show("A CONTAM project file must be selected before proceeding.");
				return;
			}

			// A fresh list per run, so exchange lines from earlier runs are not written again.
			this.VarsList = new List<string>();

			this.T98InputNames = this.GenerateT98Inputs(true); //For Variable Exchange file
			List<AirConnection> Connections;
			// Here both control outputs and exchange lines are included, unlike in the b17 and
			// deck handlers.
			this.T98AllOutputNames = this.GenerateT98Outputs(out Connections, true, true);

			Proforma prform = new Proforma();
			prform.CreateProforma(this.ProformaPath, this.T98AllOutputNames, this.T98InputNames);
			// The proforma is written before the exchange file, both from the names just
			// generated.
			this.WriteVarsFile();

			MessageBox.Show("Files Created");
		}
		#region Useful Classes
		/// <summary>
		/// FromZoneName and ToZoneName hold "&lt;pld number&gt;_&lt;zone number&gt;" or "AMBIENT".
		/// Assigned starts false.
		/// </summary>
		public class AirConnection
		{
			public bool Assigned;
			public string FromZoneName;
			public string ToZoneName;

			public AirConnection()
			{
				this.Assigned = false;
			}
		}

		public class AHSOutput
		{
			public string Name;
			public int AHSNumber;
			public string zoneName;
		}

		/// <summary>
		/// ZoneNumber is -1 and zoneName is "Ambt" for terminals in ambient. DuctSysNumber is the
		/// junction's colorflg.
		/// </summary>
		public class DuctOutput
		{
			public string Name;
			public int ZoneNumber;
			public int DuctSysNumber;
			public string zoneName;
		}
		#endregion
	}
}
