/*
 * A sorted table of parse cells for the CYK parser, keyed by an interval encoded with
 * Service.pair(x, y) and holding one int array per interval. Each array entry is itself a pair:
 * its Y part is a grammar symbol and its X part is the split point that getIntervalMiddle returns.
 * The lowercase helpers wrap SortedList calls, and the CYK reference supplies symbol names for
 * toString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    [Serializable]
    public class Matrix : SortedList
    {

        CYK cyk;

        public Matrix(CYK cyk)
        {
            this.cyk = cyk;
        }

        public bool contains(int x, int y, int symbol)
        {
            // A missing interval reads as null through get, so contains returns false instead of
            // throwing.
            int[] cell = get(Service.pair(x, y));
            if (cell == null)
            {
                return false;
            }
            foreach (int cellContent in cell)
            {
                if (Service.Y(cellContent) == symbol)
                    return true;
            }
            return false;

        }

        /// <summary>
        /// Returns -1 when the interval has no cell; otherwise index must be below the cell's
        /// length.
        /// </summary>
        public int getSymbol(int interval, int index)
        {
            int[] cell = get(interval);
            if (cell == null)
            {
                return -1;
            }
            return Service.Y(cell[index]);
        }

        public int getIntervalMiddle(int interval, int index)
        {
            int[] cell = get(interval);
            if (cell == null)
            {
                return -1;
            }
            return Service.X(cell[index]);
        }

        public string toString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (int el in GetKeyList())
            {
                int x = Service.X(el);
                int y = Service.Y(el);
                sb.Append("[" + x + "," + y + ")");

                int[] cell = get(Service.pair(x, y));
                if (cell == null)
                {
                    throw new Exception("no value corresponding to the key [" + x + "," + y + ")");
                }
                int i = 0;
                foreach (int cellContent in cell)
                {
                    // At most five symbol names are printed per cell, so a cell with seven entries
                    // prints five names followed by " ...".
                    if (i < 5)
                        sb.Append("  " + cyk.allSymbols[Service.Y(cellContent)]);
                    else if (i == 5)
                        sb.Append(" ...");
                    ++i;
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Scans every key and copies those in the inclusive range [start, end] by numeric key
        /// value, so which intervals fall inside depends on how Service.pair orders its results.
        /// </summary>
        public SortedMap<int, int[]> subMap(int start, int end)
        {
            SortedMap<int, int[]> matrix = new SortedMap<int, int[]>();
            foreach (int var in Keys)
            {
                if (var >= start && var <= end)
                    matrix.Add(var, get(var));
            }
            return matrix;
        }

        public int[] get(int i)
        {
            return (int[])this[i];
        }

        public void put(int key, int[] value)
        {
            this[key] = value;
        }

        public void remove(int key)
        {
            Remove(key);
        }

        public int size()
        {
            return Count;
        }
    }
}
