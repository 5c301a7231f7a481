/*
 * Writes a fixed-layout text file describing a coupling routine to the given path, one value per
 * line. Fields are positional: blank lines come from WriteLine() with no argument and count like
 * any other, so adding or removing one shifts every later field. Only a few lines depend on the
 * arguments: the variable count, one block per input and output name, and the two counts near the
 * end.
 */
using System.IO;

namespace Type56_98Coupler
{
    /// <summary>
    /// Holds no state; each call writes a complete file.
    /// </summary>
    class Proforma
    {
        public void CreateProforma(string path, System.Collections.Generic.List<string> OutputNames, System.Collections.Generic.List<string> InputNames)
        {
            // StreamWriter creates the file or truncates an existing one, and the using block
            // flushes and closes it even if a write throws.
            using(StreamWriter sw = new StreamWriter(path))
            {
                // Everything up to the variable count is constant text.
                sw.WriteLine("#ESI!");
                sw.WriteLine("3.0");
                sw.WriteLine("TRNSYS to CONTAM coupling routine");
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("1");
                sw.WriteLine();
                sw.WriteLine("1");
                sw.WriteLine("18");
                sw.WriteLine("October 08, 2010");
                sw.WriteLine();
                sw.WriteLine("July 21, 2015");
                sw.WriteLine("1");
                sw.WriteLine();
                sw.WriteLine("noowner");
                sw.WriteLine("__");
                sw.WriteLine("__");
                sw.WriteLine("__");
                sw.WriteLine("1");
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine("0");
                sw.WriteLine("0");
                sw.WriteLine("0");
                sw.WriteLine("0");
                sw.WriteLine("0");
                sw.WriteLine("__");
                sw.WriteLine("__");
                sw.WriteLine("__");
                sw.WriteLine("1");
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine("__");
                sw.WriteLine("__");
                sw.WriteLine("__");
                sw.WriteLine("__");
                sw.WriteLine("0");
                sw.WriteLine("0");
                sw.WriteLine("__");
                sw.WriteLine();
                sw.WriteLine("__");
                sw.WriteLine("__");
                sw.WriteLine("__");
                // This is the number of variable blocks that follow: one per input and one per
                // output, plus the two parameter blocks. For example, 3 inputs and 4 outputs give
                // 9, and the value must stay in step with the blocks actually written.
                sw.WriteLine(InputNames.Count + OutputNames.Count + 2);

                // Each variable is a 15-line block led by its name. Input and output blocks differ
                // only in the seventh line, which is 1 for inputs and 2 for outputs.
                foreach (string str in InputNames)
                {
                    sw.WriteLine(str);
                    sw.WriteLine("SN");
                    sw.WriteLine("1");
                    sw.WriteLine();
                    sw.WriteLine("simple");
                    sw.WriteLine("real");
                    sw.WriteLine("1");
                    sw.WriteLine("+");
                    sw.WriteLine("-Inf");
                    sw.WriteLine("+Inf");
                    sw.WriteLine("[ ; ]");
                    sw.WriteLine("0");
                    sw.WriteLine("0");
                    sw.WriteLine("-");
                    sw.WriteLine("dimensionless");
                }
                // Output blocks follow all input blocks, and each list is written in its own
                // order.
                foreach (string str in OutputNames)
                {
                    sw.WriteLine(str);
                    sw.WriteLine("SN");
                    sw.WriteLine("1");
                    sw.WriteLine();
                    sw.WriteLine("simple");
                    sw.WriteLine("real");
                    sw.WriteLine("2");
                    sw.WriteLine("+");
                    sw.WriteLine("-Inf");
                    sw.WriteLine("+Inf");
                    sw.WriteLine("[ ; ]");
                    sw.WriteLine("0");
                    sw.WriteLine("0");
                    sw.WriteLine("-");
                    sw.WriteLine("dimensionless");
                }
                // The two parameter blocks share the 15-line shape but are integer, have 3 in the
                // seventh line, and hold 40 and 41 where variable blocks hold 0.
                sw.WriteLine("VefFileNumber");
                    sw.WriteLine("SN");
                    sw.WriteLine("1");
                    sw.WriteLine();
                    sw.WriteLine("simple");
                    sw.WriteLine("integer");
                    sw.WriteLine("3");
                    sw.WriteLine("+");
                    sw.WriteLine("-Inf");
                    sw.WriteLine("+Inf");
                    sw.WriteLine("[ ; ]");
                    // Apart from their names, 40 here and 41 below are the only values that tell
                    // the two parameter blocks apart.
                    sw.WriteLine("40");
                    sw.WriteLine("0");
                    sw.WriteLine("-");
                    sw.WriteLine("Dimensionless");
                sw.WriteLine("ProjectFileNumber");
                    sw.WriteLine("SN");
                    sw.WriteLine("1");
                    sw.WriteLine();
                    sw.WriteLine("simple");
                    sw.WriteLine("integer");
                    sw.WriteLine("3");
                    sw.WriteLine("+");
                    sw.WriteLine("-Inf");
                    sw.WriteLine("+Inf");
                    sw.WriteLine("[ ; ]");
                    sw.WriteLine("41");
                    sw.WriteLine("0");
                    sw.WriteLine("-");
                    sw.WriteLine("Dimensionless");
                // Lines from here until the input count near the end are constant.
                sw.WriteLine("0");
                sw.WriteLine("0");
                sw.WriteLine("0");
                sw.WriteLine("0");
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine("*** trnModel specific properties ***");
                sw.WriteLine("1");
                sw.WriteLine("98");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine("6");
                sw.WriteLine();
                // The two file entries name ProjectFileNumber and VefFileNumber with the same text
                // as the parameter blocks above, so renaming a parameter means changing both
                // places.
                sw.WriteLine("CONTAM .prj File");
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine("ProjectFileNumber");
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine("CONTAM .vef File");
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine("VefFileNumber");
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("0");
                sw.WriteLine("0");
                // The file ends with four seven-line groups of the form a, b, 0, blank, blank, 1,
                // 100. In order, (a, b) is (0, inputs minus one), (0, outputs minus one), (0, 1)
                // and (-1, -1).
                sw.WriteLine("0");
                // With 4 inputs this writes 3, and an empty list writes -1.
                sw.WriteLine(InputNames.Count - 1);
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("1");
                sw.WriteLine("100");
                sw.WriteLine("0");
                // The same rule applies to outputs, so 2 outputs write 1.
                sw.WriteLine(OutputNames.Count - 1);
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("1");
                sw.WriteLine("100");
                sw.WriteLine("0");
                sw.WriteLine("1");
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("1");
                sw.WriteLine("100");
                sw.WriteLine("-1");
                sw.WriteLine("-1");
                sw.WriteLine("0");
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("1");
                sw.WriteLine("100");
            }
        }
    }
}
