using System;
using System.IO;
using ContamBase;
using ContamBase.nsElements.nsAirflowElements;
using ContamBase.nsLibraries;
using Xunit;

namespace ContamBase.Tests
{
    public class FlowElementLibraryTests
    {
        internal static clsBribemexReader Reader(string text)
        {
            return new clsBribemexReader(new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(text))), true);
        }

        private static string Save(clsFlowElementLibrary library)
        {
            using (var memory = new MemoryStream())
            {
                using (var writer = new StreamWriter(memory) { NewLine = "\n" })
                    library.afelmt_save(writer);
                return System.Text.Encoding.UTF8.GetString(memory.ToArray());
            }
        }

        [Fact]
        public void EveryElementTypeReadAndSavedGivesBackTheFileWithLamRecomputed()
        {
            string text = File.ReadAllText(Path.Combine("data", "elements.txt")).Replace("\r\n", "\n");
            var reader = Reader(text);
            var flow = new clsFlowElementLibrary(false);
            var duct = new clsFlowElementLibrary(true);
            flow.afelmt_read(reader);
            duct.afelmt_read(reader);

            Assert.Equal(28, flow.NumberOfFlowElements);
            Assert.Equal(13, duct.NumberOfFlowElements);
            Assert.Equal(text, Save(flow) + Save(duct));

            // Laminar coefficients seen in real project files.
            Assert.Equal(2.93534e-08, ((generic_powerlaw_afe)flow.GetFeByName("a02_leak1")).lam, 1e-12);
            Assert.Equal(1.63401e-07, ((generic_powerlaw_afe)flow.GetFeByName("a06_qcn")).lam, 1e-12);
            Assert.Equal(0.000650407, ((generic_powerlaw_afe)flow.GetFeByName("a17_window")).lam, 1e-9);
            Assert.Equal(0.0234146, ((generic_powerlaw_afe)flow.GetFeByName("a18_door")).lam, 1e-7);
            Assert.Equal(0.141421, ((generic_powerlaw_afe)flow.GetFeByName("a17_window")).Turb, 6);
        }

        [Fact]
        public void PowerLawCoefficientsFollowTheElementData()
        {
            var leak = new pl_leak() { Area = 0.0005f, Name = "leak" };
            float lam = leak.lam;
            // Turb = sqrt(2) * Cd * A * dP^(0.5 - n) with Cd 0.6, dP 10 Pa, n 0.65.
            Assert.Equal(0.000300356, leak.Turb, 9);
            Assert.Equal(2.93534e-08, lam, 1e-12);

            var test2 = new pl_test2() { Name = "test2" };
            lam = test2.lam;
            Assert.Equal(Math.Log(0.029 / 0.019) / Math.Log(10.0 / 4.0), test2.Expt, 5);
            // The fitted law passes through both test points: F = sqrt(rho) * Turb * dP^n.
            Assert.Equal(0.019, Math.Sqrt(1.2041) * test2.Turb * Math.Pow(4, test2.Expt), 5);
            Assert.Equal(0.029, Math.Sqrt(1.2041) * test2.Turb * Math.Pow(10, test2.Expt), 5);
            Assert.True(lam > 0);

            // No area, no flow: the laminar coefficient is 0, not a number that is none.
            Assert.Equal(0f, new pl_leak().lam);
        }

        [Fact]
        public void ElementsAreNumberedInOrdinalNameOrder()
        {
            var library = new clsFlowElementLibrary(false);
            library.afelmt_read(Reader("3 ! flow elements:\n1 23 plr_qcn b\n\n 0 1 0.5\n2 23 plr_qcn B\n\n 0 2 0.5\n3 23 plr_qcn a\n\n 0 3 0.5\n-999\n"));
            // Upper case sorts before lower case: B, a, b.
            Assert.Equal(1, library.GetFeNumberByName("B"));
            Assert.Equal(2, library.GetFeNumberByName("a"));
            Assert.Equal(3, library.GetFeNumberByName("b"));
            Assert.Equal(3f, ((generic_powerlaw_afe)library.GetFeByNumber(2)).Turb);
        }
    }
}
