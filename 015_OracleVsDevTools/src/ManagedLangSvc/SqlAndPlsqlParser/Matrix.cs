/*
 * Holds the cells of a CYK parse table in a non-generic SortedList keyed by a packed interval.
 * Keys and cell entries are built with Service.pair and split with Service.X and Service.Y. A cell
 * is an int array whose entries pair a split position (X) with a grammar symbol (Y). The lowercase
 * accessors are thin wrappers over the list's indexer and Remove.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser {
  
  
  /**
   * Matrix class represents cells of a CYK algorithm matrix.
   * One cell contains array of integers where for each integer  X is  coordinate in the input  
   * string and Y describes the symbol expansion
   *
   */
  [Serializable]
  public class Matrix : SortedList {

    private CYK cyk;

    /**
     * Constructor
     * @param cyk
     */
    public Matrix(CYK cyk) {
      this.cyk = cyk;
    }

    /// <summary>
    /// False both for a missing cell and for a cell with no entry of that symbol.
    /// </summary>
    public bool contains(int x, int y, int symbol) {
      int[] cell = get(Service.pair(x, y));
      if (cell == null)
        return false;
      foreach (int r in cell) {
        if (Service.Y(r) == symbol)
          return true;
      }
      return false;
    }

    /// <summary>
    /// interval is an already packed key; index must lie inside the cell array or it throws
    /// IndexOutOfRangeException.
    /// </summary>
    public int getSymbol(int interval, int index) {
      int[] cell = get(interval);
      if (cell == null)
        return -1;
      return Service.Y(cell[index]);
    }
    
    public int getIntervalMiddle(int interval, int index) {
      int[] cell = get(interval);
      if (cell == null)
        return -1;
      return Service.X(cell[index]);      
    }
    
    /// <summary>
    /// A cell with seven symbols prints five names and then " ..."; a key whose value is null
    /// throws.
    /// </summary>
    public string toString() {
      StringBuilder retString = new StringBuilder();
      foreach (int i in GetKeyList()) {
        int x = Service.X(i);
        int y = Service.Y(i);
        retString.Append("[" + x + "," + y + ")");
        int[] symbols = get(Service.pair(x, y));

        if (symbols == null) {
          throw new Exception("no value corresponding to the key " + "[" + 
                                                    x + "," + y + ")");
        }

        int cnt = 0;
        foreach (int ii in symbols) {
          if (cnt < 5)
            retString.Append("  " + cyk.allSymbols[Service.Y(ii)]);
          else if (cnt == 5)
            retString.Append(" ...");
          ++cnt;
        }
        retString.Append('\n');
      }

      return retString.ToString();
    }

    /// <summary>
    /// Scans every key, inclusive at both ends; the result is ordered by key.
    /// </summary>
    public SortedMap<int, int[]> subMap(int start, int end) {
      SortedMap<int, int[]> ret = new SortedMap<int, int[]>();
      foreach (int k in Keys) {
        if (k >= start && k <= end) {
          ret.Add(k, get(k));
        }
      }
      return ret;
    }

    /// <summary>
    /// SortedList's indexer yields null for an absent key, so callers get null for an empty cell.
    /// </summary>
    public int[] get(int i) {
      return (int[]) this[i];
    }
    
    /// <summary>
    /// Overwrites an existing cell, whereas SortedList.Add throws on a duplicate key.
    /// </summary>
    public void put(int key, int[] value) {
      this[key] = value;
    }
    
    public void remove(int key) {
      this.Remove(key);
    }

    public int size() {
      return Count;
    }
  }
}
