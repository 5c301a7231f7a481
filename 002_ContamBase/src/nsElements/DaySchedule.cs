/*
 * Holds one schedule as data points keyed by their Time, with name-based ordering and deep
 * copying, plus a comparer that orders strings by character code. The constructor seeds two
 * starting points. CopySchedule builds its result through that same constructor, then copies the
 * scalar settings and a Copy of each point. Copy returns that result typed as IBaseElement.
 */
using System;
using System.Collections.Generic;

namespace ContamBase.nsElements
{
     public class DaySchedule:BaseElement, IDaySchedule, IBaseElement, IComparable<IBaseElement>,
         IComparable<IDaySchedule>
    {
        short shapeIndicator;
        /// <summary>
        /// Each point is stored under its own Time; ScheduleDataPoints hands out this same list, so
        /// edits through it change the schedule itself.
        /// </summary>
        SortedElementList<int, ScheduleDataPoint> scheduleDataPoints;
        ScheduleUnitTypes utyp;
        short ucnv;

       public DaySchedule(ScheduleUnitTypes unitType)
            : base(ElementGroup.DaySchedule)
        {
            ShapeIndicator = 0;
            scheduleDataPoints = new SortedElementList<int, ScheduleDataPoint>();
            ucnv = 0;
            this.utyp = unitType;

            // Seeds two points, built with 0 and 86400 as first argument and 0 as second, each
            // keyed by its own Time, so a new schedule already holds two entries.
            ScheduleDataPoint newDataPoint = new ScheduleDataPoint(0, 0, utyp);
            this.ScheduleDataPoints.Add( newDataPoint.Time, newDataPoint);
            newDataPoint = new ScheduleDataPoint(86400, 0, utyp);
            this.ScheduleDataPoints.Add( newDataPoint.Time, newDataPoint);
        }
       public short ShapeIndicator
       {
           get{return shapeIndicator;}
           set { shapeIndicator = value;}
       }
        public SortedElementList<int,ScheduleDataPoint> ScheduleDataPoints
        {
            get{return scheduleDataPoints;}
        }
        public ScheduleUnitTypes UnitType
        {
            get{return this.utyp;}
        }

        public short Units
        {
            get {return this.ucnv;}
            set {this.ucnv = value;}
        }
        /// <summary>
        /// Both explicit CompareTo implementations delegate to the same name comparison, so sorting
        /// as IDaySchedule or as IBaseElement gives one order; a null argument throws when its Name
        /// is read.
        /// </summary>
        int IComparable<IDaySchedule>.CompareTo(IDaySchedule dys)
        {
            return BaseElement.CompareNames(this.Name, dys.Name);
        }
        int IComparable<IBaseElement>.CompareTo(IBaseElement dys)
        {
            return BaseElement.CompareNames(this.Name, dys.Name);
        }
        /// <summary>
        /// Starts from an empty list, so the result holds only a Copy of each of this schedule's
        /// points, keyed by Time, and this schedule is left untouched.
        /// </summary>
        public SortedElementList<int, ScheduleDataPoint> CopyDataPoints()
        {
            SortedElementList<int, ScheduleDataPoint> newList = new SortedElementList< int, ScheduleDataPoint>();
            ScheduleDataPoint sdp;
            foreach (ScheduleDataPoint dp in this.ScheduleDataPoints)
            {
                sdp = dp.Copy();
                newList.Add( sdp.Time, sdp );
            }
            return newList;
        }

        public IBaseElement Copy()
        {
            return CopySchedule();
        }
        public DaySchedule CopySchedule()
        {
            // The new schedule's constructor has already added its two seed points before the loop
            // below adds copies of this schedule's points under their own Time keys.
            DaySchedule newSchedule = new DaySchedule(this.utyp);
            newSchedule.Description = this.Description;
            newSchedule.Name = this.Name;
            newSchedule.ShapeIndicator = this.ShapeIndicator;
            newSchedule.ucnv = this.ucnv;

            ScheduleDataPoint sdp;
           
            foreach ( ScheduleDataPoint dp in this.ScheduleDataPoints)
            {
                sdp = dp.Copy();
                newSchedule.ScheduleDataPoints.Add( sdp.Time, sdp);
            }

            return newSchedule;
        }
    }
    public class BaseElementComparer: IComparer<string>
    {
       /// <summary>
       /// Ordinal ordering by UTF-16 code unit: the first differing character decides, so "Zeta"
       /// sorts before "alpha" (90 &lt; 97). If one string is a prefix of the other, the shorter
       /// comes first, e.g. "ab" before "abc". A null argument throws on reading Length.
       /// </summary>
       int IComparer<string>.Compare(string x, string y)
       {
           int minLength;
           if (x.Length > y.Length)
           {
               minLength = y.Length;
           }
           else
           {
               minLength = x.Length;
           }
           //test for alfabetical order
           for (int i = 0; i < minLength; i++)
           {
               if (Convert.ToInt32(x[i]) > Convert.ToInt32(y[i]))
               {
                   return 1;
               }
               if (Convert.ToInt32(x[i]) < Convert.ToInt32(y[i]))
               {
                   return -1;
               }
           }

           //strings match to minLenght, check for greater length
           if (x.Length == y.Length)
           {
               return 0;
           }
           else
           {
               if (x.Length > y.Length)
               {
                   return 1;
               }
               else
               {
                   return -1;
               }
           }
       }
    }
}
