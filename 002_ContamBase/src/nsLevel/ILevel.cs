using System.Collections.Generic;
using ContamBase.nsIcons;

namespace ContamBase.nsLevel
{
    /// <summary>
    /// A level of the building: its number, its height above the bottom level and its own height.
    /// </summary>
    public interface ILevel
    {
        int nr { get; }
        float Refht { get; }
        float Delht { get; }
        ILevel LevelAbove { get; }
        ILevel LevelBelow { get; }
    }

    /// <summary>
    /// A level as the project file gives it, with the icons sketched on it.
    /// </summary>
    public class Level : ILevel
    {
        /// <summary>The level's icons; empty unless the project keeps them for the sketch arrays.</summary>
        public readonly List<clsIcon> Icons = new List<clsIcon>();
        internal Level above, below;

        public Level(int nr, float refht, float delht)
        {
            this.nr = nr;
            Refht = refht;
            Delht = delht;
        }

        public int nr { get; private set; }
        public float Refht { get; private set; }
        public float Delht { get; private set; }

        public ILevel LevelAbove
        {
            get { return above; }
        }

        public ILevel LevelBelow
        {
            get { return below; }
        }
    }

    /// <summary>
    /// The levels of a project from the bottom up.
    /// </summary>
    public class LevelList
    {
        public ILevel Bottom;
        private readonly List<Level> levels = new List<Level>();

        /// <summary>Puts a level on top of the others.</summary>
        public void Add(Level level)
        {
            if (levels.Count > 0)
            {
                level.below = levels[levels.Count - 1];
                level.below.above = level;
            }
            else
                Bottom = level;
            levels.Add(level);
        }

        /// <summary>The level numbered nr in the file; null when there is none.</summary>
        public Level this[int nr]
        {
            get { return nr >= 1 && nr <= levels.Count ? levels[nr - 1] : null; }
        }
    }
}
