/*
 * Tests check how the text reader skips comments and blank lines, how each read type takes its
 * value, and how a word that doesn't parse is reported while reading goes on. Two more tests check
 * that copying a day schedule or a gaseous filter gives the copy its own point and species
 * objects, so changing the copy leaves the source alone.
 */
using ContamBase;
using ContamBase.nsElements;
using Xunit;

namespace ContamBase.Tests
{
    public class ReaderAndScheduleTests
    {
        [Fact]
        public void ReaderPassesOverCommentsAndBlankLines()
        {
            // A line starting with "!" and a blank line are skipped, and "! a trailing comment" is
            // dropped from a word read.
            var reader = FlowElementLibraryTests.Reader("! a comment line\n\n  5 6 ! a trailing comment\n\n! another\n7 rest of  line\nwhole next line ! kept\n8 9\n  10\n");
            Assert.Equal(5, reader.ReadInteger(clsBribemexReader.ReadTypes.nextword));
            // Reading the first word of the next line leaves out the 6 still on the current line.
            Assert.Equal(7, reader.ReadInteger(clsBribemexReader.ReadTypes.firstwordnextline));
            Assert.Equal("rest of  line", reader.ReadString(clsBribemexReader.ReadTypes.restofthisline));
            // A whole-line read keeps "! kept", so comment removal applies to word reads only.
            Assert.Equal("whole next line ! kept", reader.ReadString(clsBribemexReader.ReadTypes.allofnextline));
            Assert.Equal(8, reader.ReadShort(clsBribemexReader.ReadTypes.nextword));
            Assert.Equal(9f, reader.ReadSingle(clsBribemexReader.ReadTypes.nextword));
            Assert.Equal(10, reader.ReadInteger(clsBribemexReader.ReadTypes.nextword));
            // Once the text is used up, a word read as a string gives the empty string.
            Assert.Equal("", reader.ReadString(clsBribemexReader.ReadTypes.nextword));
        }

        [Fact]
        public void ReaderRaisesAnErrorNamingTheValueAndSectionOfAWordThatDoesNotParse()
        {
            var reader = FlowElementLibraryTests.Reader("12x 3\n");
            // The message list is shared and static, so the new message is found at the count
            // taken before the read.
            int before = clsProject.MessagePasser.Messages.Count;
            // "12x" fails to parse, so the read gives 0.
            Assert.Equal(0, reader.ReadInteger(clsBribemexReader.ReadTypes.nextword, "number of zones", "zones section"));
            string message = clsProject.MessagePasser.Messages[before];
            Assert.Contains("12x", message);
            Assert.Contains("number of zones", message);
            Assert.Contains("zones section", message);
            Assert.Equal(3, reader.ReadInteger(clsBribemexReader.ReadTypes.nextword));
        }

        [Fact]
        public void ScheduleCopyHoldsItsOwnCopiesOfThePoints()
        {
            var schedule = new DaySchedule(default(ScheduleUnitTypes)) { Name = "day", Description = "a day" };
            schedule.ScheduleDataPoints.Add(3600, new ScheduleDataPoint(3600, 1f, default(ScheduleUnitTypes)));

            DaySchedule copy = schedule.CopySchedule();
            copy.ScheduleDataPoints[3600].Value = 2f;

            Assert.Equal("day", copy.Name);
            Assert.Equal("a day", copy.Description);
            // The copy holds three points: the added one plus points at 0 and 86400 seconds.
            Assert.Equal(3, copy.ScheduleDataPoints.Count);
            Assert.Equal(new[] { 0, 3600, 86400 }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(copy.ScheduleDataPoints, p => p.Time)));
            Assert.Equal(1f, schedule.ScheduleDataPoints[3600].Value);
        }

        [Fact]
        public void GaseousFilterCopyHoldsItsOwnSpeciesData()
        {
            var filter = new ContamBase.nsElements.nsFilterElements.GaseousFilterElement() { Name = "carbon" };
            var data = new ContamBase.nsElements.nsFilterElements.GaseousFilterSpeciesData() { SpeciesName = "CO2" };
            filter.AllSpeciesData.Add(new ElementName("CO2"), data);

            var copy = filter.Copy();

            Assert.Equal("CO2", copy.AllSpeciesData.Values[0].SpeciesName);
            Assert.NotSame(data, copy.AllSpeciesData.Values[0]);
        }
    }
}
