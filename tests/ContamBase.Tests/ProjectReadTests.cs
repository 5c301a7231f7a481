using System.IO;
using Path = ContamBase.nsIcons.Path;
using ContamBase;
using ContamBase.nsControls;
using ContamBase.nsElements.nsAirflowElements;
using ContamBase.nsIcons;
using Xunit;

namespace ContamBase.Tests
{
    public class ProjectReadTests
    {
        internal static clsProject Read(string file, bool keepIcons = true)
        {
            var project = new clsProject(new clsConfiguration());
            Assert.False(project.prjRead(System.IO.Path.Combine("data", file), keepIcons));
            return project;
        }

        [Fact]
        public void ProjectFileGivesTheBuildingModel()
        {
            clsProject project = Read("building32.prj");

            Assert.Equal(8, project.Height);
            Assert.Equal(12, project.Width);
            Assert.Equal(0.5f, project.scale_factor);
            Assert.Equal(7, project.origin_row);
            Assert.Equal(1, project.origin_col);
            Assert.Equal(0, project.invert_y_axis);

            var ground = project.levels.Bottom;
            Assert.Equal(1, ground.nr);
            Assert.Equal(3f, ground.LevelAbove.Refht);
            Assert.Equal(3f, ground.LevelAbove.Delht);
            Assert.Same(ground, ground.LevelAbove.LevelBelow);
            Assert.Null(ground.LevelAbove.LevelAbove);

            Assert.Equal(5, project.ZoneList.Count);
            Zone z2 = project.ZoneList[2];
            Assert.Equal("Z2", z2.Name);
            Assert.Equal(36f, z2.Vol);
            Assert.Equal(294.15f, z2.T0);
            Assert.Same(ground.LevelAbove, project.ZoneList[3].pld);
            Assert.False(z2.SYS_N);
            Assert.False(z2.UNCZN);
            Assert.True(project.ZoneList[3].UNCZN);
            Assert.True(project.ZoneList[4].SYS_N);
            Assert.False(project.ZoneList[4].UNCZN);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(project.ZoneList, z => z.nr)));

            // Paths name their zones (ambient is -1) and their element by its place in the file.
            Path window = project.PathList[1];
            Assert.Equal(-1, window.zn.nr);
            Assert.Same(project.ZoneList[1], window.zm);
            Assert.Equal("Wind_Window", window.afe.Name);
            Assert.Equal(typed_afe.enumAfe_type.DR_DOOR, window.afe.afeType);
            Assert.Equal(0.9f, window.relHt);
            Assert.Equal("crack", project.PathList[3].afe.Name);
            Assert.False(window.AHS_P);

            Path supply = project.PathList[4];
            Assert.True(supply.AHS_S);
            Assert.True(supply.AHS_P);
            Assert.Null(supply.afe);
            Assert.Equal(1, supply.ahs.nr);
            Path outdoorAir = project.PathList[7];
            Assert.False(outdoorAir.AHS_S);
            Assert.True(outdoorAir.AHS_P);
            Assert.Same(project.PathList[8].zm, outdoorAir.zn);
            Assert.Equal(1, project.AhsList.Count);

            // Ducts join the junction objects of the junction list.
            Assert.Equal(3, project.JctList.Count);
            Assert.True(project.JctList[1].jtype > Junction.jct_type.JUNCTION);
            Assert.Equal(Junction.jct_type.JUNCTION, project.JctList[2].jtype);
            Assert.Equal(-1, project.JctList[3].zn.nr);
            Duct second = project.DuctList[2];
            Assert.Same(project.JctList[2], second.jn);
            Assert.Same(project.JctList[3], second.jm);
            Assert.Equal(typed_afe.enumAfe_type.DD_PLR, second.dfe.afeType);
            Assert.Equal(0.0002f, second.dfe.dd.Qr);

            Assert.Equal(baseControl.controlType.CTYPE_2, project.CtrlList[1].control_type);
            Assert.Equal("demand_ctrl", project.CtrlList[1].Name);
            Assert.Equal(baseControl.controlType.CTYPE_6, project.CtrlList[2].control_type);
            Assert.Equal("override_ctrl", project.CtrlList[2].Name);
        }

        [Fact]
        public void SketchArraysRebuildWallsAndZonesOfEachLevel()
        {
            clsProject project = Read("building32.prj");
            project.UseSkecthArrays(true);
            var arrays = project.SketchArrays;

            arrays.SetLevel(project.levels.Bottom);
            Assert.Equal(19, arrays.Walls[1, 6]);
            Assert.Equal(11, arrays.Walls[1, 4]);
            Assert.Equal(11, arrays.Walls[1, 8]);    // east-west run under a path icon
            Assert.Equal(23, arrays.Sketch[1, 8]);
            Assert.Equal(12, arrays.Walls[3, 2]);    // north-south run under the window
            Assert.Equal(24, arrays.Sketch[3, 2]);
            Assert.Equal(1, arrays.Paths[3, 2]);
            Assert.Equal(12, arrays.Walls[3, 6]);
            Assert.Equal(0, arrays.Walls[3, 11]);
            Assert.Equal(1, arrays.Zones[2, 3]);
            Assert.Equal(1, arrays.Zones[4, 5]);
            Assert.Equal(2, arrays.Zones[3, 9]);
            Assert.Equal(-3, arrays.Zones[3, 6]);
            Assert.Equal(-1, arrays.Zones[0, 0]);
            Assert.Equal(-1, arrays.Zones[6, 4]);
            Assert.Equal(-1, arrays.Zones[3, 11]);

            arrays.SetLevel(project.levels.Bottom.LevelAbove);
            Assert.Same(project.levels.Bottom.LevelAbove, arrays.CurrentLevel);
            Assert.Equal(3, arrays.Zones[3, 4]);
            Assert.Equal(-3, arrays.Zones[3, 6]);
            Assert.Equal(-1, arrays.Zones[3, 8]);
            Assert.Equal(0, arrays.Walls[1, 8]);
        }

        [Fact]
        public void FilesThatAreNoProjectOrAreCutShortAreNotRead()
        {
            var project = new clsProject(new clsConfiguration());
            Assert.True(project.prjRead(System.IO.Path.Combine("data", "missing.prj"), false));

            string notAProject = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "notaproject.prj");
            File.WriteAllText(notAProject, "Some text\nthat is no project\n");
            Assert.True(new clsProject(new clsConfiguration()).prjRead(notAProject, false));

            string[] lines = File.ReadAllLines(System.IO.Path.Combine("data", "building32.prj"));
            string cut = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cut.prj");
            File.WriteAllLines(cut, System.Linq.Enumerable.Take(lines, lines.Length / 2));
            Assert.True(new clsProject(new clsConfiguration()).prjRead(cut, false));

            File.WriteAllText(notAProject, "ContamW 3.3 0\ntitle\n");
            Assert.True(new clsProject(new clsConfiguration()).prjRead(notAProject, false));
        }
    }
}
