using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using ContamBase.IDF;
using ContamBase.nsUnits;
using ContamBase.nsViewModel;
using Xunit;

namespace ContamBase.Tests
{
    public class ProgramSupportTests
    {
        [Fact]
        public void UnitConvertersGoBothWays()
        {
            Assert.Equal(1, LengthConverter.UnitConvert(0.3048, 1, UnitDirection.ToDisplay), 9);
            Assert.Equal(0.0254, LengthConverter.UnitConvert(1, 3, UnitDirection.ToArchive), 9);
            Assert.Equal(0.0069444, Leak3Converter.UnitConvert(1, 1, UnitDirection.ToArchive), 7);
            Assert.Equal(5, Leak3Converter.UnitConvert(0.0005, 2, UnitDirection.ToDisplay), 9);
            Assert.Equal(3.6, HeatGainsConverter.UnitConvert(1, (short)nsUNIT_SET.usCOMMON_SI, UnitDirection.ToDisplay), 9);
            Assert.Equal(3.15459, HeatGainsConverter.UnitConvert(1, 1, UnitDirection.ToArchive), 5);
        }

        private class AreaViewModel : ValidatedViewModel
        {
            public string Width { get; set; }
            public string Depth { get; set; }

            protected override string ValidateProperty(string PropertyName)
            {
                double value;
                string text = PropertyName == "Width" ? Width : Depth;
                return double.TryParse(text, out value) ? null : PropertyName + " is not a number.";
            }
        }

        [Fact]
        public void ViewModelIsValidOnlyWhenEveryPropertyIs()
        {
            var model = new AreaViewModel() { Width = "2", Depth = "deep" };
            System.ComponentModel.IDataErrorInfo errors = model;

            Assert.False(model.IsValid());
            Assert.Equal("Depth is not a number.", model.GetErrorMessage());
            Assert.Null(errors["Width"]);
            Assert.Equal("Depth is not a number.", errors["Depth"]);

            model.Depth = "3";
            Assert.True(model.IsValid());
            Assert.Null(errors["Depth"]);
        }

        [Fact]
        public void IdfReaderGivesEachObjectsClassAndFieldsAndClosesItsStream()
        {
            string text = "! a data file\nVersion, 9.4;\n\nConstruction,\n  EXT_WALL,   ! name\n  Brick,\n  Insulation;  ! layers\n" +
                "Material, Brick, Rough, 0.1;\nConstruction, GLASS, Pane;\n";
            var stream = new MemoryStream(Encoding.UTF8.GetBytes(text));
            var objects = new IDFReader(new StreamReader(stream)).ReadIDFFile();

            Assert.Equal(new[] { "Version", "Construction", "Material", "Construction" }, objects.Select(o => o.Name).ToArray());
            Assert.Equal(new[] { "EXT_WALL", "Brick", "Insulation" }, objects[1].Fields.ToArray());
            Assert.Equal(new[] { "GLASS", "Pane" }, objects[3].Fields.ToArray());
            Assert.Throws<ObjectDisposedException>(() => stream.ReadByte());
        }

        [Fact]
        public void ZipHoldsTheFileAtTheRootAndTheFolderUnderItsRelativePaths()
        {
            string folder = Path.Combine(Path.GetTempPath(), "zipfolder");
            Directory.CreateDirectory(Path.Combine(folder, "binaries", "win32"));
            File.WriteAllText(Path.Combine(folder, "binaries", "win32", "model.dll"), "dll");
            string file = Path.Combine(Path.GetTempPath(), "modelDescription.xml");
            File.WriteAllText(file, "<xml/>");
            string zip = Path.Combine(Path.GetTempPath(), "model.zip");

            var zipFile = new ContamBase.nsZip.ZipFile();
            zipFile.CreateNewZipFile(zip);
            zipFile.AddFileToZipFile(zip, file);
            zipFile.AddFileToZipFile(zip, folder);

            using (ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(zip))
                Assert.Equal(new[] { "binaries/win32/model.dll", "modelDescription.xml" }, archive.Entries.Select(e => e.FullName).OrderBy(n => n).ToArray());
        }
    }
}
