/*
 * Loads one section of a project file, a counted list of airflow elements or of duct elements,
 * into typed element objects, and writes such a section back out in the same layout. afelmt_read
 * walks the section through the shared reader. It reads a count, then for each element a header
 * line, a description line and type-specific value lines, and for duct kinds a trailing shape and
 * leakage block read by dfedat_read. A -999 terminator closes the section. Each element goes into
 * FeList, keyed by name, and into FileOrder by file position. afelmt_save writes FeList back, with
 * dfedat_save mirroring dfedat_read, and the lookup methods number elements by their position in
 * FeList.
 */
using ContamBase.nsElements;
using ContamBase.nsElements.nsAirflowElements;
using ContamBase.nsExtensionMethods;
using System;
using System.IO;

namespace ContamBase.nsLibraries {
    /// <summary>
    /// Holds one element library. The lookups and the save numbering all use FeList's key order,
    /// while FileOrder keeps the numbering the file had when it was read. The two can differ,
    /// because FeList orders by name and AddFE and GetFE change its contents without touching
    /// FileOrder.
    /// </summary>
    public class clsFlowElementLibrary {
        /// <summary>
        /// Elements keyed by ElementName. The order of its Values is what GetFeByNumber,
        /// GetFeNumberByName and afelmt_save treat as element numbers 1 to Count. Entries whose
        /// type builds no element are never stored here.
        /// </summary>
        private SortedElementList<ElementName, typed_afe> FeList;
        /// <summary>
        /// The elements read, in file order: entry i is the element numbered i + 1 in the file, or
        /// null where its type yields no element. Paths and ducts name their element this way.
        /// </summary>
        public readonly System.Collections.Generic.List<typed_afe> FileOrder = new System.Collections.Generic.List<typed_afe>();



        /// <summary>
        /// Chooses the section label used in read error messages and the header text that
        /// afelmt_save writes. It does not limit which element types afelmt_read accepts, since the
        /// switch handles plain and dct_ tokens in either mode.
        /// </summary>
        private bool cduct_lib;
        /// <summary>
        /// Creates a Flow Element Library
        /// </summary>
        /// <param name="duct_lib">Bool: T --&gt; Duct Library, F --&gt; Flow Library</param>
        public clsFlowElementLibrary(bool duct_lib) {
            // Starts empty; only afelmt_read and AddFE add to it.
            FeList = new SortedElementList<ElementName, typed_afe>();
            // Set once here; nothing else in the class assigns it, so a library stays a duct or
            // flow library for its whole life.
            cduct_lib = duct_lib;
        }

        /// <summary>
        /// Reads the duct block that follows every dct_ element and every duct control element. The
        /// block is one line of eight values followed by one line of eight short codes, the first
        /// of which is the shape. Results go into the duct_info the caller passes, normally the
        /// element's own dd, and nothing is returned.
        /// </summary>
        private void dfedat_read(clsBribemexReader FileReader, duct_info pdd) {
            // Used only as the section name passed to the reader for its error reports on these
            // fields.
            string section = "duct shape and leakage data";
            // Each of the two lines of the block begins with a firstwordnextline read, and the
            // values after it on that line are taken with nextword, the same pattern the element
            // cases use.
            pdd.hdia = FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "hydraulic diameter", section);
            pdd.perim = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "perimeter", section);
            pdd.area = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "cross sectional area", section);
            pdd.major = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "major dimension of rectangular or oval duct", section);
            pdd.minor = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "minor dimension of rectangular or oval duct", section);
            // The sixth value is read only to move past it and is dropped. dfedat_save writes 0 in
            // this slot so that the line still has eight fields.
            FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "duct segment surface area", section);
            pdd.Qr = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "duct leakage rate at Pr", section);
            pdd.Pr = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "dPstatic for leakage rate", section);
            // The first code on the second line is cast straight to the ductshape enum. A C# enum
            // cast does not check the number, so a code outside the defined members is stored as
            // an unnamed enum value.
            pdd.shape = (duct_info.ductshape)(FileReader.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "duct shape", section));
            // The other seven shorts are unit codes, paired in order with the seven stored values
            // of the first line; dfedat_save writes them back in that same order.
            pdd.u_hdia = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "hydraulic diameter units", section);
            pdd.u_perim = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "perimeter units", section);
            pdd.u_area = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "cross sectional area units", section);
            pdd.u_major = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "major dimension of rectangular or oval duct units", section);
            pdd.u_minor = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "minor dimension of rectangular or oval duct units", section);
            pdd.u_Qr = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "duct leakage rate at Pr units", section);
            pdd.u_Pr = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "dPstatic for leakage rate units", section);
        }

        /// <summary>
        /// Reads the element library
        /// </summary>
        /// <param name="FileReader">clsBribemexReader at correct location</param>
        public void afelmt_read(clsBribemexReader FileReader) {
            // Reset to null at the top of each pass, so a type that builds nothing (sup_afe or an
            // unknown token) adds null to FileOrder and nothing to FeList.
            typed_afe elt;
            // count is the declared number of elements, num is the 1-based number expected next,
            // and fileNum is the number actually found in the file.
            int count, num, fileNum;
            short icon;
            string section;

            // The label only changes error text; parsing below is identical for both library
            // kinds.
            if (!cduct_lib) { section = "air flow element data"; } else { section = "duct flow element data"; }



            // count is read once, in the loop initialiser, before num starts at 1. A count of zero
            // or less skips the loop entirely and goes straight to the -999 check.
            for (count = FileReader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "number of flow elements", section), num = 1; num <= count; num++) {
                elt = null;
                // Elements must appear numbered 1, 2, 3 and so on in sequence; on the third pass
                // the file must give 3 here.
                fileNum = FileReader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline, "flow element number", section);
                // A mismatch is reported with the expected number, not the one read. If RaiseError
                // returns, reading carries on and the element still takes position num in
                // FileOrder.
                if (fileNum != num)
                    clsProject.MessagePasser.RaiseError(2, "Element number mis-match: " + num.ToString());

                // The rest of the header line holds the icon code, the type token and the element
                // name, each taken with nextword.
                icon = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "flow element icon", section);
                string et;
                string en;

                // en is the type token that selects a case below; it must equal a case label
                // exactly, including letter case, or it falls to the default error.
                en = FileReader.ReadString(clsBribemexReader.ReadTypes.nextword);
                //the next bit is a hack to get around a 'feature' of ContamW (4 tho) that selects the wrong door and pleanum leakage icons along with the right ones
                if ((en == "dor_door" || en == "dor_pl2") && icon == 23)
                    icon = 24;
                else if ((en == "dor_door" || en == "dor_pl2") && icon == 25)
                    icon = 27;

                // et becomes the element's Name, from which its FeList key comes.
                et = FileReader.ReadString(clsBribemexReader.ReadTypes.nextword);
                // The whole next line is the free-text description, so it may contain spaces; it
                // is stored unchanged and written back on its own line by afelmt_save.
                string ed = FileReader.ReadString(clsBribemexReader.ReadTypes.allofnextline);
                // Each case builds the matching element, reads its fields in exact file order and
                // leaves it in elt. The reads must stay in step with the WriteLine field order of
                // the matching afelmt_save case, or a saved file will not read back.
                switch (en) {
                    case "plr_orfc":

                        // Passes false where the dct_plr case builds the same class with true.
                        pl_orfc orifice = new pl_orfc(false);
                        // The laminar coefficient is read and thrown away in this and most of the
                        // following cases; afelmt_save writes the element's own lam value in that
                        // slot instead.
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        orifice.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        orifice.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        orifice.Area = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "actual area", section);
                        orifice.Dia = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "hydraulic diameter", section);
                        orifice.Coef = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "flow coefficient", section);
                        // The plain orifice carries this Reynolds value, but the dct_plr layout
                        // has no such field, so the two orifice layouts differ by one value.
                        orifice.Re = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "laminar/turbulet transition Reynolds number", section);
                        orifice.u_Area = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "actual area units", section);
                        // Dia is recomputed from Area, replacing the hydraulic diameter read just
                        // above. For Area = 0.5, Dia = sqrt(1.27324 × 0.5) = sqrt(0.63662) ≈
                        // 0.798. afelmt_save later writes this computed value.
                        orifice.Dia = Convert.ToSingle(Math.Sqrt(1.27324 * orifice.Area));
                        // The unit code still comes from the file, even though Dia itself was
                        // derived from Area.
                        orifice.u_Dia = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "hydraulic diameter units", section);

                        elt = orifice;
                        break;
                    case "plr_leak1":
                        // The three leak cases share one line: laminar, turbulent, exponent,
                        // coefficient, pressure, three area values (per item, per length, per
                        // area), then three area unit codes and a pressure unit code. Each case
                        // keeps only the area and unit matching its kind and reads past the other
                        // two.
                        pl_leak leak1 = new pl_leak();
                        float areaPerItem;
                        short areaPerItemUnits;
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        leak1.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        leak1.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        leak1.Coef = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "flow coefficient", section);
                        leak1.Pres = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure drop", section);
                        // plr_leak1 keeps the first of the three area values.
                        areaPerItem = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "leakage area per item", section);
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "leakage area per unit length", section);
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "leakage area per unit area", section);
                        // The first of the three area unit codes belongs to the kept per-item
                        // area.
                        areaPerItemUnits = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "leakage area per item units", section);
                        FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "leakage area per unit length units", section);
                        FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "leakage area per unit area units", section);
                        leak1.u_Pres = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "pressure drop units", section);
                        // The kept area fills the element's single Area field. afelmt_save later
                        // writes zeros for the two dropped areas and repeats u_Area in all three
                        // unit slots.
                        leak1.Area = areaPerItem;
                        leak1.u_Area = areaPerItemUnits;

                        elt = leak1;
                        break;
                    case "plr_leak2":
                        pl_leak2 leak2 = new pl_leak2();
                        float areaPerLength;
                        short areaPerLengthUnits;
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        leak2.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        leak2.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        leak2.Coef = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "flow coefficient", section);
                        leak2.Pres = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure drop", section);
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "leakage area per item", section);
                        // plr_leak2 keeps the second, per-length value.
                        areaPerLength = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "leakage area per unit length", section);
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "leakage area per unit area", section);
                        FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "leakage area per item units", section);
                        // The second of the three area unit codes is the one that matches the kept
                        // value.
                        areaPerLengthUnits = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "leakage area per unit length units", section);
                        FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "leakage area per unit area units", section);
                        leak2.u_Pres = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "pressure drop units", section);
                        // Stored in the same Area and u_Area fields the other leak types use;
                        // afelmt_save puts it back in the second slot.
                        leak2.Area = areaPerLength;
                        leak2.u_Area = areaPerLengthUnits;

                        elt = leak2;
                        break;
                    case "plr_leak3":
                        pl_leak3 leak3 = new pl_leak3();
                        float areaPerArea;
                        short areaPerAreaUnits;
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        leak3.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        leak3.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        leak3.Coef = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "flow coefficient", section);
                        leak3.Pres = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure drop", section);
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "leakage area per item", section);
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "leakage area per unit length", section);
                        // plr_leak3 keeps the third, per-area value.
                        areaPerArea = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "leakage area per unit area", section);
                        FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "leakage area per item units", section);
                        FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "leakage area per unit length units", section);
                        // The third area unit code matches the kept value.
                        areaPerAreaUnits = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "leakage area per unit area units", section);
                        leak3.u_Pres = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "pressure drop units", section);
                        // Stored in Area; afelmt_save writes it back in the third slot.
                        leak3.Area = areaPerArea;
                        leak3.u_Area = areaPerAreaUnits;

                        elt = leak3;
                        break;

                    case "plr_conn":
                        pl_conn conn = new pl_conn();
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        conn.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        conn.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        // The connection element has an area and coefficient but, unlike the
                        // orifice, no diameter or Reynolds value.
                        conn.Area = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "actual area", section);
                        conn.Coef = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "flow coefficient", section);
                        conn.u_Area = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "actual area units", section);

                        elt = conn;
                        break;

                    case "plr_crack":
                        pl_crack crack = new pl_crack();
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        crack.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        crack.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        // Length and width are read first, and their two unit codes follow in the
                        // same order.
                        crack.Length = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "crack length", section);
                        crack.Width = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "crack width", section);
                        crack.u_l = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "crack length units", section);
                        crack.u_w = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "crack width units", section);

                        elt = crack;
                        break;

                    case "plr_test1":
                        pl_test1 test1 = new pl_test1();
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        test1.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        test1.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        // A single measured pair, pressure drop then flow, followed by their unit
                        // codes in the same order.
                        test1.dP = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure drop", section);
                        test1.Flow = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "flow rate", section);
                        test1.u_dP = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "pressure drop units", section);
                        test1.u_Flow = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "flow rate units", section);

                        elt = test1;
                        break;

                    case "plr_test2":
                        pl_test2 test2 = new pl_test2();
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        test2.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        test2.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        // Two measured points, all four values first and then their four unit
                        // codes in the same order; afelmt_save writes them back in that order.
                        test2.dP1 = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure drop 1", section);
                        test2.F1 = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "flow rate 1", section);
                        test2.dP2 = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure drop 2", section);
                        test2.F2 = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "flow rate 2", section);
                        test2.u_dP1 = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "pressure drop 1 units", section);
                        test2.u_F1 = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "flow rate 1 units", section);
                        test2.u_dP2 = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "pressure drop 2 units", section);
                        test2.u_F2 = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "flow rate 2 units", section);

                        elt = test2;
                        break;

                    case "plr_stair":
                        pl_stair stair = new pl_stair();
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        stair.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        stair.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        // Height and area have unit codes at the end of the line; the people
                        // density and tread flag do not.
                        stair.Ht = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "distance between levels", section);
                        stair.Area = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "cross-sectional area", section);
                        stair.peo = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "density of people", section);
                        // Read as a float and turned into a bool: 0 gives false and any other
                        // value gives true. afelmt_save writes it back as 1 or 0 through
                        // Convert.ToInt32.
                        stair.Tread = (FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section) == 0) ? false : true;
                        stair.u_Ht = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "distance between levels units", section);
                        stair.u_Area = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "cross-sectional area units", section);

                        elt = stair;
                        break;

                    case "plr_shaft":

                        pl_shaft shaft = new pl_shaft();
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        shaft.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        shaft.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        // Four dimensional values, each with its own unit code after them in the
                        // same order.
                        shaft.Ht = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "distance between levels", section);
                        shaft.Area = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "cross-sectional area", section);
                        shaft.Perim = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "perimeter", section);
                        shaft.Rough = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "roughness", section);
                        shaft.u_Ht = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "distance between levels units", section);
                        shaft.u_Area = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "cross-sectional area units", section);
                        shaft.u_Perim = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "perimeter units", section);
                        shaft.u_Rough = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "roughness units", section);

                        elt = shaft;
                        break;

                    case "plr_qcn":
                        // Only the three coefficients are kept, so the whole element fits on one
                        // line.
                        pl_qcn qcn = new pl_qcn(false);
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        qcn.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        qcn.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);

                        elt = qcn;
                        break;

                    case "plr_fcn":
                        // Same one-line layout as plr_qcn, built as a different class.
                        pl_fcn fcn = new pl_fcn(false);
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        fcn.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        fcn.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);

                        elt = fcn;

                        break;

                    case "qfr_qab":
                        qfr_qab qab = new qfr_qab();
                        // The qfr_ types have no laminar value; coefficient A starts their line.
                        qab.a = FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "Coefficient A", section);
                        qab.b = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Coefficient B", section);

                        elt = qab;
                        break;

                    case "qfr_fab":
                        qfr_fab fab = new qfr_fab();
                        fab.a = FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "Coefficient A", section);
                        fab.b = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Coefficient B", section);

                        elt = fab;
                        break;

                    case "qfr_crack":
                        qfr_crack qfrCrack = new qfr_crack();
                        qfrCrack.a = FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "Coefficient A", section);
                        qfrCrack.b = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Coefficient B", section);
                        // Length, width and depth each have a unit code; nbends does not.
                        qfrCrack.Length = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "crack length", section);
                        qfrCrack.Width = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "crack width", section);
                        qfrCrack.Depth = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "crack depth", section);
                        // nbends is kept as the float that was read and is written back without
                        // ToIG6String formatting.
                        qfrCrack.nbends = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "number of bends", section);

                        qfrCrack.u_l = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "crack length units", section);
                        qfrCrack.u_w = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "crack width units", section);
                        qfrCrack.u_d = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "crack depth units", section);

                        elt = qfrCrack;
                        break;

                    case "qfr_test2":
                        qfr_test2 qfrTest2 = new qfr_test2();
                        qfrTest2.a = FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "Coefficient A", section);
                        qfrTest2.b = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Coefficient B", section);
                        // The two test points and their four unit codes follow the same order as
                        // plr_test2, but after the A and B coefficients.
                        qfrTest2.dP1 = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "point 1 pressure drop", section);
                        qfrTest2.F1 = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "point 1 flow rate", section);
                        qfrTest2.dP2 = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "point 2 pressure drop", section);
                        qfrTest2.F2 = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "point 2 flow rate", section);
                        qfrTest2.u_dP1 = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "point 1 pressure drop units", section);
                        qfrTest2.u_F1 = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "point 1 flow rate units", section);
                        qfrTest2.u_dP2 = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "point 2 pressure drop units", section);
                        qfrTest2.u_F2 = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "point 2 flow rate units", section);

                        elt = qfrTest2;
                        break;

                    case "dor_door":
                        dr_door door = new dr_door();
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        door.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        door.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        // Four values follow the coefficients, and only three of them get unit
                        // codes.
                        door.dTmin = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "minimum temperature difference for two-way flow", section);
                        door.ht = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "height of doorway", section);
                        door.wd = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "width of doorway", section);
                        door.cd = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "discharge coefficient", section);
                        // The three unit codes are for the temperature difference, the height and
                        // the width; the discharge coefficient has none.
                        door.u_t = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "minimum temperature difference for two-way flow units", section);
                        door.u_h = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "height of doorway units", section);
                        door.u_w = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "width of doorway units", section);

                        elt = door;
                        break;
                    case "dor_pl2":
                        dr_pl2 doorPl2 = new dr_pl2();
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        doorPl2.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        doorPl2.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        // dH replaces the temperature difference used by dor_door, and the line
                        // has two unit codes instead of three.
                        doorPl2.dH = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "distance above | below midpoint", section);
                        doorPl2.ht = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "height of doorway", section);
                        doorPl2.wd = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "width of doorway", section);
                        doorPl2.cd = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "discharge coefficient", section);
                        // Only height and width have unit codes in this layout; dH and cd have
                        // none.
                        doorPl2.u_h = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "height of doorway units", section);
                        doorPl2.u_w = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "width of doorway units", section);
                        elt = doorPl2;
                        break;

                    case "plr_bdq":
                        pl_bdq bdq = new pl_bdq(false);
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        // These elements keep separate coefficient and exponent pairs, Cp with xp
                        // and Cn with xn, for the two signs of dP named in the read labels; no
                        // unit codes follow.
                        bdq.Cp = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient ( dP > 0 )", section);
                        bdq.xp = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent ( dP > 0 )", section);
                        bdq.Cn = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient ( dP < 0 )", section);
                        bdq.xn = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent ( dP < 0 )", section);
                        elt = bdq;
                        break;
                    case "plr_bdf":
                        // Same five-value layout as plr_bdq, built as a different class.
                        pl_bdf bdf = new pl_bdf(false);
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        bdf.Cp = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient ( dP > 0 )", section);
                        bdf.xp = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent ( dP > 0 )", section);
                        bdf.Cn = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient ( dP < 0 )", section);
                        bdf.xn = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent ( dP < 0 )", section);

                        elt = bdf;
                        break;

                    case "srv_jwa":
                        sr_jwa jwa = new sr_jwa();
                        // Three values and then two unit codes; the reverse flow fraction f has no
                        // unit code.
                        jwa.F0 = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Max flow rate", section);
                        jwa.P0 = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Regulating pressure", section);
                        jwa.f = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Reverse flow fraction", section);
                        jwa.u_F0 = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "Max flow rate units", section);
                        jwa.u_P0 = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "Regulating pressure units", section);
                        elt = jwa;
                        break;

                    case "fan_cmf":
                        fn_cmf cmf = new fn_cmf(false);
                        // fan_cmf and fan_cvf share this two-field layout, a flow and its unit
                        // code, and differ only in the class built.
                        cmf.Flow = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "design flow rate", section);
                        cmf.u_Flow = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "design flow rate units", section);
                        elt = cmf;
                        break;

                    case "fan_cvf":
                        fn_cvf cvf = new fn_cvf(false);
                        cvf.Flow = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "design flow rate", section);
                        cvf.u_Flow = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "design flow rate units", section);
                        elt = cvf;
                        break;

                    case "fan_fan":
                        // A fan spans two fixed lines plus one line per data point. The first line
                        // holds coefficients and fan limits, and the second holds four polynomial
                        // coefficients, the point count and the shut-off area. Each point line
                        // holds a measured flow, a pressure rise and a revised pressure rise, each
                        // followed by its unit code.
                        fn_fan fan = new fn_fan(false);
                        int pointCount;
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        fan.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        fan.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        fan.rdens = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "reference fluid density", section);
                        fan.fdf = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "free delivery flow", section);
                        fan.sop = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "shut-off pressure", section);
                        fan.off = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "fan is off if (RPM/rated RPM) < off", section);
                        // fpc is indexed 0 to 3, so the element's array must already have at least
                        // four entries when the constructor returns.
                        fan.fpc[0] = FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "fan performance polynomial coefficient", section);
                        fan.fpc[1] = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "fan performance polynomial coefficient", section);
                        fan.fpc[2] = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "fan performance polynomial coefficient", section);
                        fan.fpc[3] = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "fan performance polynomial coefficient", section);
                        // The point count sits in the middle of the line, between the polynomial
                        // coefficients and the shut-off area, so it is read before the points it
                        // counts. afelmt_save writes Points.Count in the same slot.
                        pointCount = FileReader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "number of points", section);
                        fan.Sarea = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "shut-off orifice area", section);
                        fan.u_Sarea = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "shut-off orifice area units", section);
                        // A count of zero or less adds no points. Add relies on the constructor
                        // having created the Points list.
                        for (int p = 0; p < pointCount; p++) {
                            fan_pt point = new fan_pt();
                            point.mF = FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "measured flow rate", section);
                            point.u_mf = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "measured flow rate units", section);
                            point.dP = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "measured pressure rise", section);
                            point.u_dp = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "measured pressure rise units", section);
                            point.rP = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "revised pressure rise", section);
                            point.u_rp = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "revised pressure rise units", section);
                            fan.Points.Add(point);
                        }
                        elt = fan;
                        break;

                    case "dct_dwc":
                        dd_dwc dwc = new dd_dwc();
                        // Roughness comes before the laminar value on this line. The laminar value
                        // is dropped here, and afelmt_save writes lam in its slot.
                        dwc.rough = FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "roughness dimension", section);
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "laminar flow coefficient", section);
                        dwc.u_rough = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "roughness dimension units", section);
                        // Every dct_ case ends by reading the duct block into the element's dd,
                        // after all of the element's own fields.
                        dfedat_read(FileReader, dwc.dd);

                        elt = dwc;
                        break;

                    case "dct_plr":
                        // Same class as plr_orfc, built with true.
                        pl_orfc ductOrifice = new pl_orfc(true);
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        ductOrifice.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        ductOrifice.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        ductOrifice.Area = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "actual area", section);
                        // The hydraulic diameter is read and dropped; Dia is computed from Area
                        // just below, as in plr_orfc.
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "hydraulic diameter", section);
                        ductOrifice.Coef = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "flow coefficient", section);
                        ductOrifice.u_Area = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "actual area units", section);
                        // Same derivation as for plr_orfc: Area = 2 gives sqrt(2.54648) ≈ 1.596.
                        ductOrifice.Dia = Convert.ToSingle(Math.Sqrt(1.27324 * ductOrifice.Area));
                        ductOrifice.u_Dia = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "hydraulic diameter", section);
                        dfedat_read(FileReader, ductOrifice.dd);

                        elt = ductOrifice;
                        break;

                    case "dct_fcn":
                        // Same class as plr_fcn, built with true; after the three coefficients
                        // comes the duct block.
                        pl_fcn ductFcn = new pl_fcn(true);
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        ductFcn.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        ductFcn.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        dfedat_read(FileReader, ductFcn.dd);

                        elt = ductFcn;
                        break;

                    case "dct_qcn":
                        // Same class as plr_qcn, built with true, followed by the duct block.
                        pl_qcn ductQcn = new pl_qcn(true);
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        ductQcn.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        ductQcn.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        dfedat_read(FileReader, ductQcn.dd);

                        elt = ductQcn;
                        break;

                    case "dct_fan":
                        // Same field layout as fan_fan, with the duct block read after the last
                        // point line.
                        fn_fan ductFan = new fn_fan(true);
                        int ductPointCount;
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        ductFan.Turb = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient", section);
                        ductFan.Expt = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent", section);
                        ductFan.rdens = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "reference fluid density", section);
                        ductFan.fdf = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "free delivery flow", section);
                        ductFan.sop = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "shut-off pressure", section);
                        ductFan.off = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "fan is off if (RPM/rated RPM) < off", section);
                        ductFan.fpc[0] = FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "fan performance polynomial coefficient", section);
                        ductFan.fpc[1] = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "fan performance polynomial coefficient", section);
                        ductFan.fpc[2] = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "fan performance polynomial coefficient", section);
                        ductFan.fpc[3] = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "fan performance polynomial coefficient", section);
                        ductPointCount = FileReader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "number of points", section);
                        ductFan.Sarea = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "shut-off orifice area", section);
                        ductFan.u_Sarea = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "shut-off orifice area units", section);
                        // Points is replaced with a new empty list before any points are added to
                        // it.
                        ductFan.Points = new System.Collections.Generic.List<fan_pt>();
                        for (int p = 0; p < ductPointCount; p++) {
                            fan_pt point = new fan_pt();
                            point.mF = FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "measured flow rate", section);
                            point.u_mf = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "measured flow rate units", section);
                            point.dP = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "measured pressure rise", section);
                            point.u_dp = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "measured pressure rise units", section);
                            point.rP = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "revised pressure rise", section);
                            point.u_rp = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "revised pressure rise units", section);
                            ductFan.Points.Add(point);
                        }

                        // The duct block comes after all point lines, so the point count must be
                        // right for this read to start on the correct line.
                        dfedat_read(FileReader, ductFan.dd);

                        elt = ductFan;
                        break;

                    case "dct_cmf":
                        fn_cmf ductCmf = new fn_cmf(true);
                        // Design flow and unit as in fan_cmf, then the duct block.
                        ductCmf.Flow = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "design flow rate", section);
                        ductCmf.u_Flow = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "design flow rate units", section);
                        dfedat_read(FileReader, ductCmf.dd);

                        elt = ductCmf;
                        break;

                    case "dct_cvf":
                        fn_cvf ductCvf = new fn_cvf(true);
                        // Design flow and unit as in fan_cvf, then the duct block.
                        ductCvf.Flow = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "design flow rate", section);
                        ductCvf.u_Flow = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "design flow rate units", section);
                        dfedat_read(FileReader, ductCvf.dd);

                        elt = ductCvf;
                        break;

                    case "dct_bdq":
                        // Same five values as plr_bdq, then the duct block.
                        pl_bdq ductBdq = new pl_bdq(true);
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        ductBdq.Cp = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient ( dP > 0 )", section);
                        ductBdq.xp = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent ( dP > 0 )", section);
                        ductBdq.Cn = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient ( dP < 0 )", section);
                        ductBdq.xn = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent ( dP < 0 )", section);
                        dfedat_read(FileReader, ductBdq.dd);

                        elt = ductBdq;
                        break;

                    case "dct_bdf":
                        // Same five values as plr_bdf, then the duct block.
                        pl_bdf ductBdf = new pl_bdf(true);
                        FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "laminar flow coefficient", section);
                        ductBdf.Cp = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient ( dP > 0 )", section);
                        ductBdf.xp = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent ( dP > 0 )", section);
                        ductBdf.Cn = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "turbulent flow coefficient ( dP < 0 )", section);
                        ductBdf.xn = FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "pressure exponent ( dP < 0 )", section);
                        dfedat_read(FileReader, ductBdf.dd);

                        elt = ductBdf;
                        break;

                    // All eight control tokens share one layout. The inner switch maps each token
                    // to a control type and to whether a duct block follows the points.
                    case "csf_fsp":
                    case "csf_qsp":
                    case "csf_psf":
                    case "csf_psq":
                    case "dct_fsp":
                    case "dct_qsp":
                    case "dct_psf":
                    case "dct_psq":
                        bool isDuct;
                        cs_afe.enumControl_type controlType;
                        int controlPoints;
                        switch (en) { //I know I'm using a case statement to implement what should be a simple bool test, but I want to retain the ability to implement more control types, and this does it nicely
                            case "csf_fsp":
                                isDuct = false;
                                controlType = cs_afe.enumControl_type.FSP;
                                break;
                            case "csf_qsp":
                                isDuct = false;
                                controlType = cs_afe.enumControl_type.QSP;
                                break;
                            case "csf_psf":
                                isDuct = false;
                                controlType = cs_afe.enumControl_type.PSF;
                                break;
                            case "csf_psq":
                                isDuct = false;
                                controlType = cs_afe.enumControl_type.PSQ;
                                break;
                            case "dct_fsp":
                                isDuct = true;
                                controlType = cs_afe.enumControl_type.FSP;
                                break;
                            case "dct_qsp":
                                isDuct = true;
                                controlType = cs_afe.enumControl_type.QSP;
                                break;
                            case "dct_psf":
                                isDuct = true;
                                controlType = cs_afe.enumControl_type.PSF;
                                break;
                            case "dct_psq":
                                isDuct = true;
                                controlType = cs_afe.enumControl_type.PSQ;
                                break;
                            default:
                                isDuct = false;
                                controlType = cs_afe.enumControl_type.FSP;
                                break;
                        }

                        // Built from the control type and duct flag chosen above, so one class
                        // serves all eight tokens.
                        cs_afe control = new cs_afe(controlType, isDuct);
                        // The number of X/Y pairs is read as a short, followed by the two unit
                        // codes that apply to every X and every Y.
                        controlPoints = FileReader.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "number of points", section);
                        control.u_x = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "X units", section);
                        control.u_y = FileReader.ReadShort(clsBribemexReader.ReadTypes.nextword, "Y units", section);
                        // Each pair sits on its own line, and X and Y are filled together, so both
                        // lists end with the same count. afelmt_save relies on this when it
                        // indexes Y by X's count.
                        for (int p = 0; p < controlPoints; p++) {
                            control.X.Add(FileReader.ReadSingle(clsBribemexReader.ReadTypes.firstwordnextline, "X value", section));
                            control.Y.Add(FileReader.ReadSingle(clsBribemexReader.ReadTypes.nextword, "Y value", section));
                        }
                        // Only the dct_ control tokens have a duct block after their points.
                        if (isDuct) {
                            dfedat_read(FileReader, control.dd);
                        }
                        elt = control;
                        break;

                    // sup_afe builds no element: elt stays null, no further fields are read for
                    // this entry, and only a null goes into FileOrder.
                    case "sup_afe":
                        break;

                    default:
                        // An unknown token is reported. elt stays null, so nothing goes into
                        // FeList and no type-specific fields are read for it.
                        clsProject.MessagePasser.RaiseError(2, "Invalid element type: " + en);
                        break;

                }

                // Header values go only onto real elements. Name is set before the element is
                // added under its NameElement key.
                if (elt != null) {
                    elt.icon = icon;
                    elt.Name = et;
                    elt.Description = ed;
                    FeList.Add(elt.NameElement, elt);
                }
                // Added whether or not elt is null, so FileOrder index i always matches file
                // element number i + 1, even when some entries yield no element.
                FileOrder.Add(elt);
            }

            // After the last element the section must end with -999, and any other value is
            // reported. The section label here is fixed and does not follow cduct_lib.
            if (FileReader.ReadShort(clsBribemexReader.ReadTypes.firstwordnextline, "end of section indicator", "flow element data") != -999) {
                clsProject.MessagePasser.RaiseError(2, "PRJ read error; see LOG file");
            }
        }

        /// <summary>
        /// Writes the element library
        /// </summary>
        /// <param name="SWriter">StreamWriter at the correct location in the file</param>
        public void afelmt_save(StreamWriter SWriter) {

            // The header count is FeList.Count, so entries that produced no element on read are
            // not counted, and the element numbers written below run from 1 to Count without gaps.
            if (cduct_lib) {
                SWriter.WriteLine("{0} ! duct elements:", FeList.Count.ToString());
            } else {
                SWriter.WriteLine("{0} ! flow elements:", FeList.Count.ToString());
            }

            typed_afe elt;
            // Elements are written in FeList's key order, each numbered i + 1. This is the
            // numbering that GetFeByNumber and GetFeNumberByName use, and it need not match the
            // numbers the file had when it was read.
            for (int i = 0; i < FeList.Count; i++) {
                elt = FeList.Values[i];


                // Name and Environment.NewLine form one argument, so the header line ends after
                // the name and the description goes on the next line, as afelmt_read expects. With
                // i = 2, icon 24, afe_name dor_door, name D1 and description front, it writes "3
                // 24 dor_door D1" and then "front".
                SWriter.WriteLine("{0} {1} {2} {3}{4}", (i + 1), elt.icon, elt.afe_name, elt.Name + Environment.NewLine, elt.Description);
                // Branches on afeType rather than on a token, so each case must write fields in
                // the order the matching afelmt_read case reads them.
                switch (elt.afeType) {
                    case typed_afe.enumAfe_type.PL_ORFC:

                        pl_orfc orifice = (pl_orfc)elt;

                        // lam fills the slot whose file value was dropped on read, and Dia is the
                        // value computed from Area, not the one in the file.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7} {8}", orifice.lam.ToIG6String(), orifice.Turb.ToIG6String(), orifice.Expt.ToIG6String(),
                            orifice.Area.ToIG6String(), orifice.Dia.ToIG6String(), orifice.Coef.ToIG6String(), orifice.Re.ToIG6String(), orifice.u_Area, orifice.u_Dia);

                        break;

                    case typed_afe.enumAfe_type.PL_LEAK1:

                        pl_leak leak1 = (pl_leak)elt;

                        // Only Area is stored, so the per-length and per-area slots get zeros and
                        // u_Area fills all three area unit slots. When read back, plr_leak1 again
                        // keeps only the first area and the first unit.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11}", leak1.lam.ToIG6String(), leak1.Turb.ToIG6String(),
                            leak1.Expt.ToIG6String(), leak1.Coef.ToIG6String(), leak1.Pres.ToIG6String(), leak1.Area.ToIG6String(), (0f).ToIG6String(), (0f).ToIG6String(),
                            leak1.u_Area, leak1.u_Area, leak1.u_Area, leak1.u_Pres);
                        break;

                    case typed_afe.enumAfe_type.PL_LEAK2:

                        pl_leak2 leak2 = (pl_leak2)elt;

                        // Area goes in the second, per-length slot, which plr_leak2 keeps on read;
                        // the other two area slots are zeros.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11}", leak2.lam.ToIG6String(), leak2.Turb.ToIG6String(), leak2.Expt.ToIG6String(),
                            leak2.Coef.ToIG6String(), leak2.Pres.ToIG6String(), (0f).ToIG6String(), leak2.Area.ToIG6String(), (0f).ToIG6String(), leak2.u_Area, leak2.u_Area, leak2.u_Area, leak2.u_Pres);
                        break;

                    case typed_afe.enumAfe_type.PL_LEAK3:

                        pl_leak3 leak3 = (pl_leak3)elt;

                        // Area goes in the third, per-area slot, which plr_leak3 keeps on read.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11}", leak3.lam.ToIG6String(), leak3.Turb.ToIG6String(), leak3.Expt.ToIG6String(),
                            leak3.Coef.ToIG6String(), leak3.Pres.ToIG6String(), (0f).ToIG6String(), (0f).ToIG6String(), leak3.Area.ToIG6String(), leak3.u_Area, leak3.u_Area, leak3.u_Area, leak3.u_Pres);
                        break;

                    case typed_afe.enumAfe_type.PL_CONN:

                        pl_conn conn = (pl_conn)elt;

                        // Same order as the plr_conn read: three coefficients, area, flow
                        // coefficient, then the one unit code.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5}", conn.lam.ToIG6String(), conn.Turb.ToIG6String(), conn.Expt.ToIG6String(), conn.Area.ToIG6String(), conn.Coef.ToIG6String(),
                            conn.u_Area);
                        break;

                    case typed_afe.enumAfe_type.PL_QCN:

                        pl_qcn qcn = (pl_qcn)elt;

                        // One line of three values, matching the plr_qcn read.
                        SWriter.WriteLine(" {0} {1} {2}", qcn.lam.ToIG6String(), qcn.Turb.ToIG6String(), qcn.Expt.ToIG6String());
                        break;

                    case typed_afe.enumAfe_type.PL_FCN:

                        pl_fcn fcn = (pl_fcn)elt;

                        SWriter.WriteLine(" {0} {1} {2}", fcn.lam.ToIG6String(), fcn.Turb.ToIG6String(), fcn.Expt.ToIG6String());

                        break;

                    case typed_afe.enumAfe_type.PL_TEST1:

                        pl_test1 test1 = (pl_test1)elt;

                        // Values first, then their two unit codes, in plr_test1 read order.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6}", test1.lam.ToIG6String(), test1.Turb.ToIG6String(), test1.Expt.ToIG6String(),
                            test1.dP.ToIG6String(), test1.Flow.ToIG6String(), test1.u_dP, test1.u_Flow);
                        break;

                    case typed_afe.enumAfe_type.PL_TEST2:

                        pl_test2 test2 = (pl_test2)elt;

                        // Four values and then four unit codes, in the same order plr_test2 reads
                        // them.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10}", test2.lam.ToIG6String(), test2.Turb.ToIG6String(), test2.Expt.ToIG6String(),
                            test2.dP1.ToIG6String(), test2.F1.ToIG6String(), test2.dP2.ToIG6String(), test2.F2.ToIG6String(), test2.u_dP1, test2.u_F1, test2.u_dP2, test2.u_F2);
                        break;

                    case typed_afe.enumAfe_type.PL_CRACK:

                        pl_crack crack = (pl_crack)elt;

                        // Length and width, then their unit codes in the same order.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6}", crack.lam.ToIG6String(), crack.Turb.ToIG6String(), crack.Expt.ToIG6String(),
                            crack.Length.ToIG6String(), crack.Width.ToIG6String(), crack.u_l, crack.u_w);

                        break;

                    case typed_afe.enumAfe_type.PL_STAIR:

                        pl_stair stair = (pl_stair)elt;

                        // Tread is written as 1 or 0 by Convert.ToInt32, and afelmt_read turns any
                        // non-zero value back into true.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7} {8}", stair.lam.ToIG6String(), stair.Turb.ToIG6String(), stair.Expt.ToIG6String(),
                            stair.Ht.ToIG6String(), stair.Area.ToIG6String(), stair.peo.ToIG6String(), Convert.ToInt32(stair.Tread), stair.u_Ht, stair.u_Area);

                        break;

                    case typed_afe.enumAfe_type.PL_SHAFT:
                        pl_shaft shaft = (pl_shaft)elt;

                        // Four dimensional values followed by four unit codes, matching the
                        // plr_shaft read.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10}", shaft.lam.ToIG6String(), shaft.Turb.ToIG6String(), shaft.Expt.ToIG6String(),
                            shaft.Ht.ToIG6String(), shaft.Area.ToIG6String(), shaft.Perim.ToIG6String(), shaft.Rough.ToIG6String(), shaft.u_Ht, shaft.u_Area, shaft.u_Perim, shaft.u_Rough);

                        break;

                    case typed_afe.enumAfe_type.QF_QAB:

                        qfr_qab qab = (qfr_qab)elt;

                        // The qfr_ forms have no laminar slot; their line starts with coefficient
                        // A.
                        SWriter.WriteLine(" {0} {1}", qab.a.ToIG6String(), qab.b.ToIG6String());
                        break;

                    case typed_afe.enumAfe_type.QF_FAB:

                        qfr_fab fab = (qfr_fab)elt;

                        SWriter.WriteLine(" {0} {1}", fab.a.ToIG6String(), fab.b.ToIG6String());
                        break;

                    case typed_afe.enumAfe_type.QF_CRACK:

                        qfr_crack qfrCrack = (qfr_crack)elt;

                        // nbends is passed as a plain float, so it uses the writer's default
                        // formatting rather than ToIG6String.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7} {8}", qfrCrack.a.ToIG6String(), qfrCrack.b.ToIG6String(), qfrCrack.Length.ToIG6String(),
                            qfrCrack.Width.ToIG6String(), qfrCrack.Depth.ToIG6String(), qfrCrack.nbends, qfrCrack.u_l, qfrCrack.u_w, qfrCrack.u_d);
                        break;

                    case typed_afe.enumAfe_type.QF_TEST2:

                        qfr_test2 qfrTest2 = (qfr_test2)elt;

                        // Coefficients, then the two test points, then four unit codes, matching
                        // the qfr_test2 read.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", qfrTest2.a.ToIG6String(), qfrTest2.b.ToIG6String(), qfrTest2.dP1.ToIG6String(),
                            qfrTest2.F1.ToIG6String(), qfrTest2.dP2.ToIG6String(), qfrTest2.F2.ToIG6String(), qfrTest2.u_dP1, qfrTest2.u_F1, qfrTest2.u_dP2, qfrTest2.u_F2);
                        break;

                    case typed_afe.enumAfe_type.DR_DOOR:

                        dr_door door = (dr_door)elt;

                        // Three unit codes at the end, for temperature difference, height and
                        // width.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", door.lam.ToIG6String(), door.Turb.ToIG6String(), door.Expt.ToIG6String(),
                            door.dTmin.ToIG6String(), door.ht.ToIG6String(), door.wd.ToIG6String(), door.cd.ToIG6String(), door.u_t, door.u_h, door.u_w);

                        break;

                    case typed_afe.enumAfe_type.DR_PL2:

                        dr_pl2 doorPl2 = (dr_pl2)elt;

                        // Only two unit codes, for height and width, matching the dor_pl2 read.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7} {8}", doorPl2.lam.ToIG6String(), doorPl2.Turb.ToIG6String(), doorPl2.Expt.ToIG6String(),
                            doorPl2.dH.ToIG6String(), doorPl2.ht.ToIG6String(), doorPl2.wd.ToIG6String(), doorPl2.cd.ToIG6String(), doorPl2.u_h, doorPl2.u_w);
                        break;

                    case typed_afe.enumAfe_type.PL_BDQ:

                        pl_bdq bdq = (pl_bdq)elt;

                        // These classes expose the laminar value as Lam rather than lam.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4}", bdq.Lam.ToIG6String(), bdq.Cp.ToIG6String(), bdq.xp.ToIG6String(), bdq.Cn.ToIG6String(), bdq.xn.ToIG6String());
                        break;

                    case typed_afe.enumAfe_type.PL_BDF:
                        pl_bdf bdf = (pl_bdf)elt;

                        SWriter.WriteLine(" {0} {1} {2} {3} {4}", bdf.Lam.ToIG6String(), bdf.Cp.ToIG6String(), bdf.xp.ToIG6String(), bdf.Cn.ToIG6String(), bdf.xn.ToIG6String());
                        break;

                    case typed_afe.enumAfe_type.SR_JWA:

                        sr_jwa jwa = (sr_jwa)elt;

                        // Three values, then unit codes for F0 and P0 only.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4}", jwa.F0.ToIG6String(), jwa.P0.ToIG6String(), jwa.f.ToIG6String(), jwa.u_F0, jwa.u_P0);
                        break;

                    case typed_afe.enumAfe_type.FN_CMF:
                        fn_cmf cmf = (fn_cmf)elt;

                        // One value and its unit code, as read for fan_cmf.
                        SWriter.WriteLine(" {0} {1}", cmf.Flow.ToIG6String(), cmf.u_Flow);
                        break;

                    case typed_afe.enumAfe_type.FN_CVF:
                        fn_cvf cvf = (fn_cvf)elt;

                        // One value and its unit code, as read for fan_cvf.
                        SWriter.WriteLine(" {0} {1}", cvf.Flow.ToIG6String(), cvf.u_Flow);
                        break;

                    case typed_afe.enumAfe_type.FN_FAN:
                        fn_fan fan = (fn_fan)elt;

                        // Two lines as in the read: coefficients and limits first, then polynomial
                        // coefficients with Points.Count in the count slot and the shut-off area.
                        // One indented line per point follows.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6}", fan.lam.ToIG6String(), fan.Turb.ToIG6String(), fan.Expt.ToIG6String(), fan.rdens.ToIG6String(), fan.fdf.ToIG6String(), fan.sop.ToIG6String(), fan.off.ToIG6String());
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6}", fan.fpc[0].ToIG6String(), fan.fpc[1].ToIG6String(), fan.fpc[2].ToIG6String(), fan.fpc[3].ToIG6String(), fan.Points.Count, fan.Sarea.ToIG6String(), fan.u_Sarea);
                        for (int p = 0; p < fan.Points.Count; p++) {
                            fan_pt point = fan.Points[p];
                            SWriter.WriteLine("  {0} {1} {2} {3} {4} {5}", point.mF.ToIG6String(), point.u_mf, point.dP.ToIG6String(), point.u_dp, point.rP.ToIG6String(), point.u_rp);
                        }
                        break;

                    case typed_afe.enumAfe_type.DD_DWC:
                        dd_dwc dwc = (dd_dwc)elt;
                        // Roughness first, then lam in the slot dropped on read, then the
                        // roughness unit code; the duct block follows.
                        SWriter.WriteLine(" {0} {1} {2}", dwc.rough.ToIG6String(), dwc.lam.ToIG6String(), dwc.u_rough);
                        dfedat_save(dwc.dd, SWriter);

                        break;

                    case typed_afe.enumAfe_type.DD_PLR:
                        pl_orfc ductOrifice = (pl_orfc)elt;
                        // Eight fields with no Reynolds value, matching the dct_plr read layout.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7}", ductOrifice.lam.ToIG6String(), ductOrifice.Turb.ToIG6String(), ductOrifice.Expt.ToIG6String(),
                            ductOrifice.Area.ToIG6String(), ductOrifice.Dia.ToIG6String(), ductOrifice.Coef.ToIG6String(), ductOrifice.u_Area, ductOrifice.u_Dia);
                        dfedat_save(ductOrifice.dd, SWriter);

                        break;

                    case typed_afe.enumAfe_type.DD_FCN:
                        pl_fcn ductFcn = (pl_fcn)elt;
                        // The three coefficients, then the duct block.
                        SWriter.WriteLine(" {0} {1} {2}", ductFcn.lam.ToIG6String(), ductFcn.Turb.ToIG6String(), ductFcn.Expt.ToIG6String());
                        dfedat_save(ductFcn.dd, SWriter);

                        break;

                    case typed_afe.enumAfe_type.DD_QCN:
                        pl_qcn ductQcn = (pl_qcn)elt;
                        SWriter.WriteLine(" {0} {1} {2}", ductQcn.lam.ToIG6String(), ductQcn.Turb.ToIG6String(), ductQcn.Expt.ToIG6String());
                        dfedat_save(ductQcn.dd, SWriter);

                        break;

                    case typed_afe.enumAfe_type.DD_FAN:
                        fn_fan ductFan = (fn_fan)elt;
                        // Same lines as the plain fan case, then the duct block after the last
                        // point.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6}", ductFan.lam.ToIG6String(), ductFan.Turb.ToIG6String(), ductFan.Expt.ToIG6String(), ductFan.rdens.ToIG6String(), ductFan.fdf.ToIG6String(), ductFan.sop.ToIG6String(), ductFan.off.ToIG6String());
                        SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6}", ductFan.fpc[0].ToIG6String(), ductFan.fpc[1].ToIG6String(), ductFan.fpc[2].ToIG6String(), ductFan.fpc[3].ToIG6String(), ductFan.Points.Count, ductFan.Sarea.ToIG6String(), ductFan.u_Sarea);
                        for (int p = 0; p < ductFan.Points.Count; p++) {
                            fan_pt point = ductFan.Points[p];
                            SWriter.WriteLine("  {0} {1} {2} {3} {4} {5}", point.mF.ToIG6String(), point.u_mf, point.dP.ToIG6String(), point.u_dp, point.rP.ToIG6String(), point.u_rp);
                        }
                        dfedat_save(ductFan.dd, SWriter);

                        break;

                    case typed_afe.enumAfe_type.DD_CMF:
                        fn_cmf ductCmf = (fn_cmf)elt;
                        // Flow and unit code, then the duct block.
                        SWriter.WriteLine(" {0} {1}", ductCmf.Flow.ToIG6String(), ductCmf.u_Flow);
                        dfedat_save(ductCmf.dd, SWriter);

                        break;

                    case typed_afe.enumAfe_type.DD_CVF:
                        fn_cvf ductCvf = (fn_cvf)elt;
                        SWriter.WriteLine(" {0} {1}", ductCvf.Flow.ToIG6String(), ductCvf.u_Flow);
                        dfedat_save(ductCvf.dd, SWriter);

                        break;

                    case typed_afe.enumAfe_type.DD_BDF:
                        pl_bdf ductBdf = (pl_bdf)elt;
                        // Five values with Lam first, then the duct block.
                        SWriter.WriteLine(" {0} {1} {2} {3} {4}", ductBdf.Lam.ToIG6String(), ductBdf.Cp.ToIG6String(), ductBdf.xp.ToIG6String(), ductBdf.Cn.ToIG6String(), ductBdf.xn.ToIG6String());
                        dfedat_save(ductBdf.dd, SWriter);

                        break;

                    case typed_afe.enumAfe_type.DD_BDQ:
                        pl_bdq ductBdq = (pl_bdq)elt;
                        SWriter.WriteLine(" {0} {1} {2} {3} {4}", ductBdq.Lam.ToIG6String(), ductBdq.Cp.ToIG6String(), ductBdq.xp.ToIG6String(), ductBdq.Cn.ToIG6String(), ductBdq.xn.ToIG6String());
                        dfedat_save(ductBdq.dd, SWriter);

                        break;

                    // The four plain control kinds share one writer: a line with the pair count
                    // and the two unit codes, then one indented X Y line per pair. Y is indexed by
                    // X's count, so Y must be at least as long as X.
                    case typed_afe.enumAfe_type.CS_FSP:
                    case typed_afe.enumAfe_type.CS_QSP:
                    case typed_afe.enumAfe_type.CS_PSF:
                    case typed_afe.enumAfe_type.CS_PSQ:
                        cs_afe control = (cs_afe)elt;
                        SWriter.WriteLine(" {0} {1} {2}", control.X.Count, control.u_x, control.u_y);
                        for (int p = 0; p < control.X.Count; p++) {
                            SWriter.WriteLine("  {0} {1}", control.X[p].ToIG6String(), control.Y[p].ToIG6String());
                        }
                        break;

                    // Same as the plain control kinds, followed by the duct block.
                    case typed_afe.enumAfe_type.DD_FSP:
                    case typed_afe.enumAfe_type.DD_QSP:
                    case typed_afe.enumAfe_type.DD_PSF:
                    case typed_afe.enumAfe_type.DD_PSQ:
                        cs_afe ductControl = (cs_afe)elt;
                        SWriter.WriteLine(" {0} {1} {2}", ductControl.X.Count, ductControl.u_x, ductControl.u_y);
                        for (int p = 0; p < ductControl.X.Count; p++) {
                            SWriter.WriteLine("  {0} {1}", ductControl.X[p].ToIG6String(), ductControl.Y[p].ToIG6String());
                        }
                        dfedat_save(ductControl.dd, SWriter);

                        break;

                    // An afeType with no case here is reported, and only its header and
                    // description lines have been written.
                    default:
                        clsProject.MessagePasser.RaiseError(2, "Invalid element type " + ((int)(elt.afeType)).ToString());
                        break;

                }
            }
            // Closes the section with the -999 marker that afelmt_read checks for.
            SWriter.WriteLine("{0}", (-999).ToString());
        }

        /// <summary>
        /// Writes the two duct-block lines in the order dfedat_read reads them.
        /// </summary>
        private void dfedat_save(duct_info dd, StreamWriter SWriter) {

            // The sixth slot holds a literal 0 because dfedat_read reads this value and drops it.
            SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7}", dd.hdia.ToIG6String(), dd.perim.ToIG6String(), dd.area.ToIG6String(),
                dd.major.ToIG6String(), dd.minor.ToIG6String(), (0f).ToIG6String(), dd.Qr.ToIG6String(), dd.Pr.ToIG6String());
            // shape is cast back to int, so the enum is written as the number that dfedat_read
            // casts from.
            SWriter.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7}", (int)dd.shape, dd.u_hdia, dd.u_perim, dd.u_area,
                dd.u_major, dd.u_minor, dd.u_Qr, dd.u_Pr);

        }

        /// <summary>
        /// Returns the number of FE's in the library
        /// </summary>
        public int NumberOfFlowElements {
            // Counts only elements in FeList; entries left null on read are not included, so this
            // can be smaller than FileOrder.Count.
            get { return FeList.Count; }
        }
        /// <summary>
        /// Returns the FE with the specified number (1 based index)
        /// </summary>
        /// <param name="number">Number of flow element to return</param>
        /// <returns></returns>
        public typed_afe GetFeByNumber(int number) {

            // number is 1-based over FeList's key order, and number - 1 maps 1 to the first value.
            // No range check is made here, so 0 or a number above the count goes straight to
            // Values.
            return FeList.Values[number - 1];
        }
        /// <summary>
        /// Returns the FE object with the specified name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public typed_afe GetFeByName(string name) {
            // Looks up by a new ElementName built from the string, so matching follows the
            // equality and ordering ElementName defines.
            return FeList[new ElementName(name)];
        }
        /// <summary> Returns the 1-based index of FE with the specified name </summary>
        public int GetFeNumberByName(string name) {
            // Turns IndexOfKey's 0-based position into 1-based numbering. If IndexOfKey returns -1
            // for a name that is absent, the result is 0.
            return FeList.IndexOfKey(new ElementName(name)) + 1;
        }
        /// <summary>
        /// Adds FE to list
        /// </summary>
        /// <param name="fe"></param>
        public void AddFE(typed_afe fe) {
            // An element with the same name is removed first, so the new one replaces it instead
            // of appearing twice. FileOrder is not touched, so an added element has no file
            // number.
            if (FeList.ContainsName(fe.NameElement))
                FeList.Remove(fe.NameElement);
            FeList.Add(fe.NameElement, fe);
        }

        /// <summary>
        /// Gets and removes fe
        /// </summary>
        public typed_afe GetFE(string name) {
            // Reads the element before removing it; each step builds its own ElementName from the
            // same string.
            typed_afe t = FeList[new ElementName(name)];
            // Removal moves every later element's number down by one, because numbers are
            // positions in FeList.
            FeList.Remove(new ElementName(name));
            return t;
        }
    }

}
