using ContamBase.nsIcons;
using ContamBase.nsLevel;

namespace ContamBase
{
    /// <summary>
    /// The sketch of one level as arrays of [row, col] cells: the icon in each cell (Sketch), the
    /// number of the zone or path it stands for (Paths), the walls (Walls) and the zone each cell
    /// lies in (Zones).
    /// </summary>
    public class SketchArraysClass
    {
        private const byte WallEW = 11, WallNS = 12, FirstCorner = 14, LastCorner = 22;
        /// <summary>Zones value of a wall cell and of a cell outside every zone.</summary>
        private const int WallCell = -3, Outside = -1;

        private readonly clsProject project;
        public ILevel CurrentLevel;
        public byte[,] Sketch;
        public int[,] Paths;
        public byte[,] Walls;
        public int[,] Zones;

        public SketchArraysClass(clsProject project)
        {
            this.project = project;
        }

        /// <summary>
        /// Fills the arrays for a level. The project file holds only the wall corners and
        /// junctions; the straight runs between them are rebuilt here, east-west runs as 11 and
        /// north-south runs as 12, across the path icons that sit on them.
        /// </summary>
        public void SetLevel(ILevel level)
        {
            int rows = project.Height, cols = project.Width;
            CurrentLevel = level;
            Sketch = new byte[rows, cols];
            Paths = new int[rows, cols];
            Walls = new byte[rows, cols];
            Zones = new int[rows, cols];
            foreach (clsIcon icon in ((Level)level).Icons)
            {
                Sketch[icon.row, icon.col] = icon.icon;
                Paths[icon.row, icon.col] = icon.number;
                if (IsCorner(icon.icon))
                    Walls[icon.row, icon.col] = icon.icon;
            }
            for (int row = 0; row < rows; row++)
                for (int col = 0; col < cols; col++)
                    if (IsCorner(Walls[row, col]))
                    {
                        if (LeavesEast(Walls[row, col]))
                            for (int c = col + 1; c < cols && !IsCorner(Walls[row, c]); c++)
                                Walls[row, c] = WallEW;
                        if (LeavesSouth(Walls[row, col]))
                            for (int r = row + 1; r < rows && !IsCorner(Walls[r, col]); r++)
                                Walls[r, col] = WallNS;
                    }
            for (int row = 0; row < rows; row++)
                for (int col = 0; col < cols; col++)
                    Zones[row, col] = Walls[row, col] != 0 ? WallCell : Outside;
            for (int row = 0; row < rows; row++)
                for (int col = 0; col < cols; col++)
                    if (Sketch[row, col] == (byte)eIconType.ZoneStart && Zones[row, col] == Outside)
                        FillZone(row, col, Paths[row, col]);
        }

        private static bool IsCorner(byte code)
        {
            return code >= FirstCorner && code <= LastCorner;
        }

        /// <summary>ES, NE, NES, ESW, WNE and NESW leave their cell to the east.</summary>
        private static bool LeavesEast(byte code)
        {
            return code == 14 || code == 17 || code == 18 || code == 19 || code == 21 || code == 22;
        }

        /// <summary>ES, SW, NES, ESW, SWN and NESW leave their cell to the south.</summary>
        private static bool LeavesSouth(byte code)
        {
            return code == 14 || code == 15 || code == 18 || code == 19 || code == 20 || code == 22;
        }

        /// <summary>Gives every cell reached from (row, col) without crossing a wall the zone number.</summary>
        private void FillZone(int row, int col, int zone)
        {
            var cells = new System.Collections.Generic.Stack<int[]>();
            cells.Push(new[] { row, col });
            while (cells.Count > 0)
            {
                int[] cell = cells.Pop();
                int r = cell[0], c = cell[1];
                if (r < 0 || c < 0 || r >= project.Height || c >= project.Width || Zones[r, c] != Outside)
                    continue;
                Zones[r, c] = zone;
                cells.Push(new[] { r + 1, c });
                cells.Push(new[] { r - 1, c });
                cells.Push(new[] { r, c + 1 });
                cells.Push(new[] { r, c - 1 });
            }
        }
    }
}
