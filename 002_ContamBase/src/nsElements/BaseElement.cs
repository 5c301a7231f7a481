using System.Collections.Generic;

namespace ContamBase.nsElements
{
    /// <summary>
    /// The group an element belongs to.
    /// </summary>
    public enum ElementGroup
    {
        DaySchedule
    }

    /// <summary>
    /// Unit kinds a schedule's values are given in.
    /// </summary>
    public enum ScheduleUnitTypes
    {
    }

    public interface IBaseElement
    {
        string Name { get; }
    }

    public interface IDaySchedule : IBaseElement
    {
    }

    public interface ISpecies
    {
    }

    /// <summary>
    /// A named element of one group. Names are ordered with BaseElementComparer, so the order is
    /// ordinal and case-sensitive.
    /// </summary>
    public abstract class BaseElement : IBaseElement
    {
        private static readonly IComparer<string> nameComparer = new BaseElementComparer();
        public ElementGroup Group;

        protected BaseElement(ElementGroup group)
        {
            Group = group;
            Name = "";
            Description = "";
        }

        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Compares two element names; 0 means the names are the same.
        /// </summary>
        public static int CompareNames(string name1, string name2)
        {
            return nameComparer.Compare(name1, name2);
        }
    }

    /// <summary>
    /// One point of a day schedule: a time in seconds since midnight and the value from then on.
    /// </summary>
    public class ScheduleDataPoint
    {
        public int Time;
        public float Value;
        public ScheduleUnitTypes UnitType;

        public ScheduleDataPoint(int time, float value, ScheduleUnitTypes unitType)
        {
            Time = time;
            Value = value;
            UnitType = unitType;
        }

        public ScheduleDataPoint Copy()
        {
            return new ScheduleDataPoint(Time, Value, UnitType);
        }
    }
}
