/*
 * Plain data holders: AFNode and LinkNode pair a type and number fixed at construction with public
 * flags that stay writable, and AllCurrentData groups result lists and a concentration matrix for
 * callers to fill.
 */
using System;
using System.Collections.Generic;

namespace ContamBase
{
    public class AFNode
    {
        private nodeType myType;
        private int myNumber;
        public bool Checked;
        public bool GroupAverage;
        public nodeType Type
        {
            get { return myType; }
        }

        public int Number
        {
            get { return myNumber; }
        }

        public AFNode(nodeType type, int number)
        {
            myType = type;
            myNumber = number;
        }


    }

    public class LinkNode
    {
        private linkType myType;
        private int myNumber;
        public bool Checked;
        public linkType Type
        {
            get { return myType; }
        }

        public int Number
        {
            get { return myNumber; }
        }

        public LinkNode(linkType type, int number)
        {
            myType = type;
            myNumber = number;
        }


    }
    public class AllCurrentData
    {
        public WRES_DAT wdat;
        public List<ZRES_DAT> zdat;
        public List<FRES_DAT> fdat;
        public float[,] Concentrations;
        /// <summary>
        /// The constructor sets nothing, so all four fields start null until a caller assigns them.
        /// </summary>
        public AllCurrentData()
        {
        }
    }
}
